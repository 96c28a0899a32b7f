/*
 * Code-behind for the menu page: it plays a theme track while the page is shown, stops it when the
 * page disappears or the app sleeps, and lays out the map controls. On each appearance it opens
 * the audio asset, replaces the previous player and then calls AdjustUI. AdjustUI scales sizes
 * through Screen.GetPixelSize, picks margins for one of three screen cases, then unlocks game
 * buttons and moves the ship according to VM.State. Click handlers navigate by Shell routes.
 */
using Plugin.Maui.Audio;
using PirateTreasure.PartialMethods;
using PirateTreasure.ViewModels;

namespace PirateTreasure.Views;

public partial class MenuPage : ContentPage
{
	/// <summary>
	/// Created once in the constructor; AdjustUI reads its State on every appearance.
	/// </summary>
	private readonly MenuVM VM;
	/// <summary>
	/// Replaced on each appearance, so callers use null-conditional access until the first
	/// appearance has created it.
	/// </summary>
	private IAudioPlayer ThemePlayer;

	public MenuPage()
	{
		InitializeComponent();
		VM = new MenuVM();
		((App)Application.Current).Sleep += MenuPage_Sleep;
	}

	private void MenuPage_Sleep(object sender, EventArgs e)
	{
		// Also reached when the app sleeps before any player exists, hence the null check.
		ThemePlayer?.Stop();
	}

	/// <summary>
	/// Opens a new stream and player on every appearance, releasing the last one, so ThemePlayer
	/// is null until the first await finishes.
	/// </summary>
	protected override async void OnAppearing()
	{
		base.OnAppearing();
		var audioManager = AudioManager.Current;
		var stream = await FileSystem.OpenAppPackageFileAsync("pirates.mp3");
		// The previous player is disposed before the new one is stored, so only the newest player
		// remains referenced here.
		ThemePlayer?.Dispose();
		ThemePlayer = audioManager.CreatePlayer(stream);
		// With no stored value the preference reads true, so music plays on first launch.
		if (Preferences.Default.Get<bool>("Sounds", true))
		{
			ThemePlayer.Play();
		}
		// Runs after the await, so layout changes are applied only once the audio file has been
		// opened.
		AdjustUI();
	}

	protected override void OnDisappearing()
	{
		base.OnDisappearing();
		ThemePlayer?.Stop();
	}

	private void AdjustUI()
	{
		MainGrid.RowDefinitions[0].Height = Screen.GetPixelSize(38);
		MainGrid.RowDefinitions[1].Height = Screen.GetPixelSize(210);
		Settings.HeightRequest = Screen.GetPixelSize(30);
		MapBackgroundGrid.HeightRequest = Screen.GetPixelSize(210);

		// The cases are checked in order, so density wins: density 3.5 with HeightDP 700 takes the
		// first branch, not the short-screen one.
		if (Screen.Density > 3)
		{
			PathImage.Margin = new Thickness(0, 80, 0, 0);
			PathImage.HeightRequest = Screen.GetPixelSize(150);
			BottomTreasure.HorizontalOptions = LayoutOptions.Start;
			BottomTreasure.HeightRequest = Screen.GetPixelSize(120);
			BottomTreasure.Margin = new Thickness(0, 0, 0, -120);
			Game1.Margin = new Thickness(0, 10, 0, 0);
			Game3.Margin = new Thickness(0, 230, 0, 0);
			Game4.Margin = new Thickness(0, 320, 250, 0);
			Ship.Margin = new Thickness(0, 20, 200, 0);
		}
		else if (Screen.HeightDP < 800)
		{
			Game1.Margin = new Thickness(0, 10, 0, 0);
			Game3.Margin = new Thickness(0, 230, -10, 0);
			Game4.Margin = new Thickness(0, 320, 250, 0);
			BottomTreasure.HeightRequest = Screen.GetPixelSize(120);
			BottomTreasure.HorizontalOptions = LayoutOptions.Start;
			BottomTreasure.Margin = new Thickness(0, 0, 0, -120);
		}
		else
		{
			Game3.Margin = new Thickness(0, 215, 0, 0);
			BottomTreasure.HeightRequest = Screen.GetPixelSize(180);
			BottomTreasure.HorizontalOptions = LayoutOptions.Start;
			BottomTreasure.Margin = new Thickness(0, 0, 0, -70);
		}

		// All four game buttons get the same scaled height in every screen case.
		Game1.HeightRequest = Screen.GetPixelSize(30);
		Game2.HeightRequest = Screen.GetPixelSize(30);
		Game3.HeightRequest = Screen.GetPixelSize(30);
		Game4.HeightRequest = Screen.GetPixelSize(30);

		BottomTreasure.VerticalOptions = LayoutOptions.End;

		// Each state enables buttons up to its own number and dims the rest to 0.8 opacity; Game1
		// is never disabled here.
		switch (VM.State)
		{
			case MenuState.Game1:
				Game2.IsEnabled = false;
				Game3.IsEnabled = false;
				Game4.IsEnabled = false;
				Game2.Opacity = 0.8;
				Game3.Opacity = 0.8;
				Game4.Opacity = 0.8;
				break;
			case MenuState.Game2:
				// The ship image and path image change with progress, and the ship margin repeats
				// the same three screen cases in the same order.
				Ship.Source = ImageSource.FromFile("menu_shipright.png");
				PathImage.Source = ImageSource.FromFile("menu_path2.png");
				Game2.IsEnabled = true;
				Game3.IsEnabled = false;
				Game4.IsEnabled = false;
				Game2.Opacity = 1;
				Game3.Opacity = 0.8;
				Game4.Opacity = 0.8;
				if (Screen.Density > 3)
				{
					Ship.Margin = new Thickness(0, 160, 150, 0);
				}
				else if (Screen.HeightDP < 800)
				{
					Ship.Margin = new Thickness(0, 150, 145, 0);
				}
				else
				{
					Ship.Margin = new Thickness(0, 150, 150, 0);
				}
				break;
			case MenuState.Game3:
				Ship.Source = ImageSource.FromFile("menu_shipleft.png");
				PathImage.Source = ImageSource.FromFile("menu_path3.png");
				Game2.IsEnabled = true;
				Game3.IsEnabled = true;
				Game4.IsEnabled = false;
				Game2.Opacity = 1;
				Game3.Opacity = 1;
				Game4.Opacity = 0.8;
				if (Screen.Density > 3)
				{
					Ship.Margin = new Thickness(0, 250, 180, 0);
				}
				else if (Screen.HeightDP < 800)
				{
					Ship.Margin = new Thickness(0, 225, 180, 0);
				}
				else
				{
					Ship.Margin = new Thickness(0, 210, 180, 0);
				}
				break;
			case MenuState.Game4:
				Ship.Source = ImageSource.FromFile("menu_shipright.png");
				PathImage.Source = ImageSource.FromFile("menu_path4.png");
				Game2.IsEnabled = true;
				Game3.IsEnabled = true;
				Game4.IsEnabled = true;
				Game2.Opacity = 1;
				Game3.Opacity = 1;
				Game4.Opacity = 1;
				if (Screen.Density > 3)
				{
					Ship.Margin = new Thickness(0, 360, 150, 0);
				}
				else if (Screen.HeightDP < 800)
				{
					Ship.Margin = new Thickness(0, 340, 150, 0);
				}
				else
				{
					Ship.Margin = new Thickness(0, 320, 150, 0);
				}
				break;
		}
	}

	private void Settings_Clicked(object sender, EventArgs e)
	{
		// The return route is stored before navigation starts, so it is already set when the
		// settings page appears.
		NavigationVM.PrevPage = "//menu";
		Shell.Current.GoToAsync("///settings", true);
	}

	private void Game1_Clicked(object sender, EventArgs e)
	{
		// Navigation is started without awaiting; the handler returns while the animated
		// transition runs.
		Shell.Current.GoToAsync("///game1", true);
	}
	private void Game2_Clicked(object sender, EventArgs e)
	{
		Shell.Current.GoToAsync("///game2", true);
	}
	private void Game3_Clicked(object sender, EventArgs e)
	{
		Shell.Current.GoToAsync("///game3", true);
	}
	private void Game4_Clicked(object sender, EventArgs e)
	{
		Shell.Current.GoToAsync("///game4", true);
	}
}
