/*
 * Start page that asks Banner to load and reacts to its Done event. It shows the banner image if
 * one arrived, otherwise it moves on. Moving on goes to the privacy page while the "PrivacyWaits"
 * preference is true, which is its default, and to the menu after that.
 */
using PirateTreasure.Models;
namespace PirateTreasure.Views;
public partial class BannerPage : ContentPage
{
    public BannerPage()
    {
        InitializeComponent();
        Banner.Done += Banner_Done;
    }

    private void Banner_Done(object sender, EventArgs e)
    {
        if (Banner.ImgSource == null || Banner.ImgSource.IsEmpty)
        {
            // Done may arrive off the UI thread, so the navigation is dispatched.
            Dispatcher.Dispatch(Next);
            return;
        }

        BannerImage.Source = Banner.ImgSource;
        ShowBanner();
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        await Banner.Get();
    }

    private void Go_Clicked(object sender, EventArgs e)
    {
        Next();
    }

    private void Next()
    {
        // Reads true when the key was never stored, so a first run always lands on the privacy
        // page.
        if (Preferences.Default.Get("PrivacyWaits", true))
            Shell.Current.GoToAsync("///privacy");
        else
            Shell.Current.GoToAsync("///menu");
    }

    private async void BannerImage_Clicked(object sender, EventArgs e)
    {
        if (!string.IsNullOrEmpty(Banner.ActionUrl))
        {
            // The Uri constructor throws if ActionUrl is not an absolute URI.
            var uri = new Uri(Banner.ActionUrl);
            await Browser.Default.OpenAsync(uri, BrowserLaunchMode.External);
        }
        else
        {
            Next();
        }
    }
    private void ShowBanner()
    {
        // The visibility switch runs on the UI thread, like the navigation in Banner_Done.
        Dispatcher.Dispatch(() =>
        {
            BackgroundImage.IsVisible = false;
            BannerImage.IsVisible = true;
            StartGrid.IsVisible = false;
        });
    }
}
