/*
 * Exposes the menu's unlock level as MenuState, stored as an integer under the MenuState
 * preference with a default of 0, so it persists between launches.
 */
namespace PirateTreasure.ViewModels
{
    public class MenuVM
    {
       
        private int StoredState 
        { 
            get => Preferences.Default.Get("MenuState", 0); 
            set => Preferences.Default.Set("MenuState", value); 
        } 
        public MenuState State // Состояние меню. Показывать игры только если они открыты
        {
            get => (MenuState)(StoredState);
            set => StoredState = (int)value;
        }

        public MenuVM()
        {

        }
    }
}
