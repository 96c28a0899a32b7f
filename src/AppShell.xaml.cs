/*
 * Creates the app's Shell and loads the layout declared in its XAML.
 */
namespace PirateTreasure
{
    public partial class AppShell : Shell
    {
        public AppShell()
        {
            InitializeComponent();
        }
    }
}
