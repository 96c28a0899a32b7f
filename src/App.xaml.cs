/*
 * Builds the app shell, registers the component license and reads screen info at startup. It then
 * picks the shared background image for NavigationVM from a stored preference. It also re-raises
 * the platform sleep and resume callbacks as plain events that other code can subscribe to.
 */
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Media;
using Microsoft.Maui.Storage;
using PirateTreasure.Models;
using PirateTreasure.PartialMethods;
using PirateTreasure.ViewModels;
using Syncfusion.Licensing;
namespace PirateTreasure
{
    public partial class App : Application
    {
        public event EventHandler Sleep;
        public event EventHandler Resume;

        public App()
        {
            InitializeComponent();
            SyncfusionLicenseProvider.RegisterLicense("YOUR-SYNCFUSION-LICENSE-KEY");
            MainPage = new AppShell();
            var screen = new ScreenSize();
            screen.GetInfo();
            // An unset preference reads as 1. Any value outside 1–4 takes the default branch, so 7
            // gives background.png, the same image as 1.
            switch (Preferences.Default.Get<int>("BackgroundNumber", 1))
            {
                case 1:
                    NavigationVM.Background = "background.png";
                    break;
                case 2:
                    NavigationVM.Background = "background2.png";
                    break;
                case 3:
                    NavigationVM.Background = "background3.png";
                    break;

                case 4:
                    NavigationVM.Background = "background4.png";
                    break;

                default:
                    NavigationVM.Background = "background.png";
                    break;
            }
        }
        protected override void OnResume()
        {
            base.OnResume();
            // Raised after the base call with a null sender, so handlers must not rely on the
            // sender argument.
            Resume?.Invoke(null, new EventArgs());
        }
        protected override void OnSleep()
        {
            Sleep?.Invoke(null, new EventArgs());
        }
    }
}
