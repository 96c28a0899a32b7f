/*
 * Holds the route to return to after settings, and raises the stored MenuState level when games
 * unlock.
 */
namespace PirateTreasure.ViewModels
{
    public static class NavigationVM
    {
        public static string PrevPage { get; set; } // На какую страницу нужно будет возвращать

        public static string Background { get; set; } // Background activity

        /// <summary>
        /// Only ever raises the level: with level 3, OpenGame2 leaves 3; with level 0, it sets 1.
        /// </summary>
        public static void OpenGame2()
        {
            if (Preferences.Default.Get("MenuState", 0) < 1)
                Preferences.Default.Set("MenuState", 1);
        }

		public static void OpenGame3()
		{
            if (Preferences.Default.Get("MenuState", 0) < 2)
                Preferences.Default.Set("MenuState", 2);
		}

		public static void OpenGame4()
		{
			if (Preferences.Default.Get("MenuState", 0) < 3)
				Preferences.Default.Set("MenuState", 3);
		}
	}
}
