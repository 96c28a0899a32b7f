/*
 * Shows the outcome of a round. On each appearance the page loads win and lose sounds, then uses
 * ResultVM.IsWin to pick the images, chest row, shine and animation, credit the score once, play a
 * sound when the "Sounds" preference allows it, and vibrate. Audio stops when the page disappears
 * or the app sleeps. Next and the back button both return to the game that ResultVM.ReturnTo
 * names, and Settings records this page in NavigationVM.PrevPage before leaving.
 */
using Plugin.Maui.Audio;
using SkiaSharp.Extended.UI.Controls;
using PirateTreasure.ViewModels;

namespace PirateTreasure.Views;

public partial class ResultPage : ContentPage
{
    /// <summary>
    /// These players belong to the latest appearance and stay null while OnAppearing awaits the
    /// sound files, so every stop call is null-conditional.
    /// </summary>
    IAudioPlayer WinPlayer;
    IAudioPlayer LosePlayer;

	public ResultPage()
	{
		InitializeComponent();

        (App.Current as App).Sleep += ResultPage_Sleep;
	}

    /// <summary>
    /// Subscribed in the constructor to the app's Sleep event, so sound is stopped when the app
    /// goes to the background.
    /// </summary>
    private void ResultPage_Sleep(object sender, EventArgs e)
    {
        WinPlayer?.Stop();
        LosePlayer?.Stop();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();

        WinPlayer?.Stop();
        LosePlayer?.Stop();
    }

    protected async override void OnAppearing()
    {
        base.OnAppearing();

        BackImg.Source = NavigationVM.Background;
        // New players are created on each appearance, so the fields always hold the players from
        // the latest visit; the last visit's are released first. Sleep or OnDisappearing may come
        // before OnAppearing has assigned them.
        WinPlayer?.Dispose();
        LosePlayer?.Dispose();
        // Nulling the fields before the awaits means a stop call made while the files load finds
        // null instead of the players that were just disposed.
        WinPlayer = LosePlayer = null;
        WinPlayer = AudioManager.Current.CreatePlayer(await FileSystem.OpenAppPackageFileAsync("win.mp3"));
        LosePlayer = AudioManager.Current.CreatePlayer(await FileSystem.OpenAppPackageFileAsync("lose.mp3"));

        if (ResultVM.IsWin)
        {
            // The view changes, including the credit, are queued to the dispatcher, so they may
            // run after the sound and vibration calls below.
            Dispatcher.Dispatch(() =>
            {
                HeaderImg.Source = ImageSource.FromFile("win_label.png");
                Chest.Source = ImageSource.FromFile("treasure.png");
                Next.Source = ImageSource.FromFile("cont.png");

                Shine.IsVisible = true;
                // The page is kept between rounds, so a win undoes what an earlier loss changed.
                Animation.IsVisible = true;
                Animation.IsAnimationEnabled = true;
                Grid.SetRow(Chest, 1);

                // For example, a Score of 50 shows "+ 50" and, on the first showing only, raises
                // Balance by 50.
                Score.Text = "+ " + ResultVM.Score;
                // A round's winnings are added once, not again when the page appears after
                // settings.
                if (!ResultVM.IsCredited)
                    ScoreVM.Balance += ResultVM.Score;
                ResultVM.IsCredited = true;
            });

            // When the "Sounds" preference has never been saved, it counts as on.
            if (Preferences.Default.Get("Sounds", true))
            {
                WinPlayer.Play();
            }
            VibrationVM.VibrateLong();
        }
        else
        {
            Dispatcher.Dispatch(() =>
            {
                Animation.IsVisible = false;
                Animation.IsAnimationEnabled = false;
                HeaderImg.Source = ImageSource.FromFile("lose_label.png");
                Chest.Source = ImageSource.FromFile("treasure_closed.png");
                Next.Source = ImageSource.FromFile("restart.png");
                Shine.IsVisible = false;
                Score.Text = "+ 0";

                // Moves the closed chest down to the last row, clearing the score row.
                Grid.SetRow(Chest, 3);
            });

            if (Preferences.Default.Get("Sounds", true))
            {
                LosePlayer.Play();
            }
            VibrationVM.VibrateLong();
        }
    }

    /// <summary>
    /// A ReturnTo value that is not one of the four game cases leaves navigation unchanged.
    /// </summary>
    private void Next_Clicked(object sender, EventArgs e)
    {
        switch (ResultVM.ReturnTo) 
        {
            case PirateTreasure.ViewModels.Navigation.Game1:
                Shell.Current.GoToAsync("///game1");
                break;

            case PirateTreasure.ViewModels.Navigation.Game2:
                Shell.Current.GoToAsync("///game2");
                break;

            case PirateTreasure.ViewModels.Navigation.Game3:
                Shell.Current.GoToAsync("///game3");
                break;

            case PirateTreasure.ViewModels.Navigation.Game4:
                Shell.Current.GoToAsync("///game4");
                break;
        }
    }

    private void Home_Clicked(object sender, EventArgs e)
    {
        Shell.Current.GoToAsync("///menu");
    }

    private void Settings_Clicked(object sender, EventArgs e)
    {
        // The settings page can read this value to know where to return.
        NavigationVM.PrevPage = "//result";
        Shell.Current.GoToAsync("///settings");
    }

    protected override bool OnBackButtonPressed()
    {
        switch (ResultVM.ReturnTo)
        {
            case PirateTreasure.ViewModels.Navigation.Game1:
                Shell.Current.GoToAsync("///game1");
                break;

            case PirateTreasure.ViewModels.Navigation.Game2:
                Shell.Current.GoToAsync("///game2");
                break;

            case PirateTreasure.ViewModels.Navigation.Game3:
                Shell.Current.GoToAsync("///game3");
                break;

            case PirateTreasure.ViewModels.Navigation.Game4:
                Shell.Current.GoToAsync("///game4");
                break;
        }

        // Returning true consumes the system back press even when no case matches, so the default
        // back navigation never runs.
        return true;
    }
}
