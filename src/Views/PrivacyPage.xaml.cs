/*
 * Code-behind for the privacy page: tapping the link opens it in an external browser, while
 * accepting saves a false PrivacyWaits preference and then navigates to the menu.
 */
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Storage;

namespace PirateTreasure.Views;

public partial class PrivacyPage : ContentPage
{
	public PrivacyPage()
	{
		InitializeComponent();
	}



    private async void PrivacyUrlTapped(object sender, TappedEventArgs args)
    {
        await Browser.Default.OpenAsync(new Uri("https://privacy.example"), BrowserLaunchMode.External);
    }

    private void Accept_Clicked(object sender, EventArgs e)
    {
        // Preferences persist across app launches.
        Preferences.Set("PrivacyWaits", false);
        // The "///" prefix makes this an absolute route.
        Shell.Current.GoToAsync("///menu");
    }
}
