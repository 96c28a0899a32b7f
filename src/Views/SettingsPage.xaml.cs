/*
 * Settings screen that stores sound, vibration and the chosen background in Preferences, and lets
 * the player clear the saved score. The switches write their new state straight to the "Sounds"
 * and "Vibration" keys, which the constructor reads back with true as the default. The background
 * is an index from 1 to 4 under "BackgroundNumber". Stepping that index updates the preview, this
 * page's own background and the shared NavigationVM.Background that OnAppearing reads.
 */
using PirateTreasure.ViewModels;
using Syncfusion.Maui.Buttons;

namespace PirateTreasure.Views;

public partial class SettingsPage : ContentPage
{
    public SettingsPage()
    {
        InitializeComponent();
        Sounds.IsOn = Preferences.Default.Get("Sounds", true);
        Vibration.IsOn = Preferences.Default.Get("Vibration", true);
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // This is read on each appearance rather than in the constructor, so the page shows the
        // current value of the shared NavigationVM.Background.
        BackImg.Source = NavigationVM.Background;
    }

    private void Sounds_StateChanged(object sender, SwitchStateChangedEventArgs e)
    {
        // NewValue is a nullable bool, and .Value assumes the switch always reports a definite on
        // or off state.
        Preferences.Default.Set("Sounds", e.NewValue.Value);
    }

    private void Vibration_StateChanged(object sender, SwitchStateChangedEventArgs e)
    {
        Preferences.Default.Set("Vibration", e.NewValue.Value);
    }

    private async void ResetScore_Clicked(object sender, EventArgs e)
    {

        // Nothing is cleared unless "OK" was chosen.
        if (await Application.Current.MainPage.DisplayAlert("Confirmation", "Would you like to reset you score?", "OK", "Cancel"))
        {
            // Only the score goes back to its default; the other settings and the privacy
            // acceptance stay.
            Preferences.Default.Remove("Balance");
        }
    }

    protected override bool OnBackButtonPressed()
    {
        // Navigation starts without being awaited. Returning true marks the back press as handled,
        // so the platform's default pop does not also run.
        Shell.Current.GoToAsync(NavigationVM.PrevPage);

        return true;
    }

    private void Home_Clicked(object sender, EventArgs e)
    {
        // The leading "///" makes this an absolute Shell route to the menu.
        Shell.Current.GoToAsync("///menu");
    }

    private void Up_Clicked(object sender, EventArgs e)
    {
        // The index stops at 4 and does not wrap around. For example, a stored 2 becomes 3 and
        // shows background3.png. A stored value outside the range, such as 7, becomes 8, falls to
        // the default branch and resets everything to 1.
        int current = Preferences.Default.Get("BackgroundNumber", 1);
        if (current != 4)
        {
            current++;
            switch (current)
            {
                case 1:
                default:
                    // The first full background file has no number suffix, unlike backgrounds 2 to
                    // 4.
                    Preview.Source = "settings_background_preview1.png";
                    NavigationVM.Background = "background.png";
                    BackImg.Source = "background.png";
                    Preferences.Default.Set("BackgroundNumber", 1);
                    break;
                case 2:
                    Preview.Source = "settings_background_preview2.png";
                    NavigationVM.Background = "background2.png";
                    BackImg.Source = "background2.png";
                    Preferences.Default.Set("BackgroundNumber", 2);
                    break;
                case 3:
                    Preview.Source = "settings_background_preview3.png";
                    NavigationVM.Background = "background3.png";
                    BackImg.Source = "background3.png";
                    Preferences.Default.Set("BackgroundNumber", 3);
                    break;
                case 4:
                    Preview.Source = "settings_background_preview4.png";
                    NavigationVM.Background = "background4.png";
                    BackImg.Source = "background4.png";
                    Preferences.Default.Set("BackgroundNumber", 4);
                    break;
            }
        }
    }

    private void Down_Clicked(object sender, EventArgs e)
    {
        // This mirrors Up_Clicked but stops at 1. For example, a stored 3 becomes 2 and shows
        // background2.png, while a stored 0 becomes -1 and is reset to 1 by the default branch.
        int current = Preferences.Default.Get("BackgroundNumber", 1);
        if (current != 1)
        {
            current--;
            switch (current)
            {
                case 1:
                default:
                    Preview.Source = "settings_background_preview1.png";
                    NavigationVM.Background = "background.png";
                    BackImg.Source = "background.png";
                    Preferences.Default.Set("BackgroundNumber", 1);
                    break;
                case 2:
                    Preview.Source = "settings_background_preview2.png";
                    NavigationVM.Background = "background2.png";
                    BackImg.Source = "background2.png";
                    Preferences.Default.Set("BackgroundNumber", 2);
                    break;
                case 3:
                    Preview.Source = "settings_background_preview3.png";
                    NavigationVM.Background = "background3.png";
                    BackImg.Source = "background3.png";
                    Preferences.Default.Set("BackgroundNumber", 3);
                    break;
                case 4:
                    Preview.Source = "settings_background_preview4.png";
                    NavigationVM.Background = "background4.png";
                    BackImg.Source = "background4.png";
                    Preferences.Default.Set("BackgroundNumber", 4);
                    break;
            }
        }
    }
}
