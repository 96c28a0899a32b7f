/*
 * Runs a 3x3 gem board page on top of a single Game1VM and turns its UpdateBoard, Win, Lose and
 * Draw events into gem images, balance text, ResultVM values and navigation to the result route. A
 * gem click charges the bet from ScoreVM.Balance only on a round's first move, then passes the
 * cell index 0..8 to SetPlayerMove; the view model decides the outcome and raises the events
 * handled here. A win draws a line over the winning row, column or diagonal and leaves it visible
 * for 1.5 seconds through a one-shot timer before resetting and navigating. ResetUI is the shared
 * path that resets the view model, re-enables the bet controls and redraws the board.
 */
using System;
using System.Timers;
using PirateTreasure.ViewModels;

namespace PirateTreasure.Views;

public partial class Game1Page : ContentPage
{
	/// <summary>
	/// The one view model for the page's lifetime; its events are subscribed once, in the
	/// constructor.
	/// </summary>
	Game1VM VM;
	/// <summary>
	/// System.Timers timer whose Elapsed runs off the UI thread, so its handler has to dispatch
	/// every UI change.
	/// </summary>
	System.Timers.Timer ResultDelay;

	public Game1Page()
	{
		InitializeComponent();

		VM = new Game1VM();

		// Handlers are attached before the first UpdateBoard so no board change after construction
		// is missed.
		VM.UpdateBoard += VM_UpdateBoard;
		VM.Win += ShowWin;
		VM.Lose += ShowLose;
		VM.Draw += ShowDraw;

		UpdateBoard();

		// 1500 ms with AutoReset off, so each Start from ShowWin fires Elapsed exactly once.
		ResultDelay = new System.Timers.Timer(1500);
		ResultDelay.Elapsed += ResultDelay_Elapsed;
		ResultDelay.AutoReset = false;

		((App)App.Current).Sleep += Game1Page_Sleep;
	}

    private void Game1Page_Sleep(object sender, EventArgs e)
    {
		// Sleeping the app discards the round in progress through ResetUI; the balance is not
		// touched here.
		ResetUI();
    }

    private void ResultDelay_Elapsed(object sender, ElapsedEventArgs e)
	{
		// The line is hidden before ResetUI and navigation so the page comes back without a stale
		// win line.
		Dispatcher.Dispatch(() =>
		{
			ResultLine.IsVisible = false;

			ResetUI();

			Shell.Current.GoToAsync("///result");
		});
	}

    protected override async void OnAppearing()
	{
		base.OnAppearing();

		// Read on every appearance rather than once in the constructor, so values set while the
		// page was away are picked up.
		BackImg.Source = NavigationVM.Background;

		BalanceValue.Text = ScoreVM.Balance.ToString();

		// The shown win amount is twice the bet, e.g. bet 300 shows 600.
		WinValue.Text = (VM.BetSize * 2).ToString();

		// Clearing both flags lets the board accept moves again after returning from another page.
		VM.GameOver = false;
		VM.GameMoveProcessing = false;
		UpdateBoard();
	}

    private void ShowDraw(object sender, EventArgs e)
    {
		// A draw returns the stake taken on the first move, e.g. 1000 minus a 100 bet is 900, and
		// this brings it back to 1000.
		ScoreVM.Balance += VM.BetSize;

		// The balance value changes at once; only the label update goes through the dispatcher.
		Dispatcher.Dispatch(() => {
			BalanceValue.Text = ScoreVM.Balance.ToString();
		});

		ResultVM.IsWin = false;
		ResultVM.Score = 0;
		ResultVM.ReturnTo = PirateTreasure.ViewModels.Navigation.Game1;

		ResetUI();

		Shell.Current.GoToAsync("///result");
	}

    private void ShowLose(object sender, EventArgs e)
    {
		// On a loss the stake was already taken on the first move, so only the label is refreshed.
		Dispatcher.Dispatch(() => {
			BalanceValue.Text = ScoreVM.Balance.ToString();
		});

		ResultVM.IsWin = false;
		ResultVM.Score = 0;
		ResultVM.ReturnTo = PirateTreasure.ViewModels.Navigation.Game1;

		ResetUI();

		Shell.Current.GoToAsync("///result");
	}

    private void ShowWin(object sender, EventArgs e)
	{
		// The line placement and the timer start share one dispatched block, so the 1.5 second
		// delay begins only once the line is shown.
		Dispatcher.Dispatch(() => {
			BalanceValue.Text = ScoreVM.Balance.ToString();

			// Vertical results span all three rows of one column, horizontal results all three
			// columns of one row, and both diagonals cover the whole 3x3 grid with a diagonal
			// image.
			switch (VM.Result)
			{
				case GameResult.Vertical1:
					ResultLine.Source = ImageSource.FromFile("result_line_vertical.png");
					ResultLine.HorizontalOptions = LayoutOptions.Center;
					Grid.SetColumn(ResultLine, 0);
					Grid.SetRow(ResultLine, 0);
					Grid.SetRowSpan(ResultLine, 3);
					Grid.SetColumnSpan(ResultLine, 1);
					break;
				case GameResult.Vertical2:
					ResultLine.Source = ImageSource.FromFile("result_line_vertical.png");
					ResultLine.HorizontalOptions = LayoutOptions.Center;
					Grid.SetColumn(ResultLine, 1);
					Grid.SetRow(ResultLine, 0);
					Grid.SetRowSpan(ResultLine, 3);
					Grid.SetColumnSpan(ResultLine, 1);
					break;
				case GameResult.Vertical3:
					ResultLine.Source = ImageSource.FromFile("result_line_vertical.png");
					ResultLine.HorizontalOptions = LayoutOptions.Center;
					Grid.SetColumn(ResultLine, 2);
					Grid.SetRow(ResultLine, 0);
					Grid.SetRowSpan(ResultLine, 3);
					Grid.SetColumnSpan(ResultLine, 1);
					break;
				case GameResult.Horizontal1:
					ResultLine.Source = ImageSource.FromFile("result_line_horizontal.png");
					ResultLine.VerticalOptions = LayoutOptions.Center;
					Grid.SetColumn(ResultLine, 0);
					Grid.SetRow(ResultLine, 0);
					Grid.SetColumnSpan(ResultLine, 3);
					Grid.SetRowSpan(ResultLine, 1);
					break;
				case GameResult.Horizontal2:
					ResultLine.Source = ImageSource.FromFile("result_line_horizontal.png");
					ResultLine.VerticalOptions = LayoutOptions.Center;
					Grid.SetColumn(ResultLine, 0);
					Grid.SetRow(ResultLine, 1);
					Grid.SetColumnSpan(ResultLine, 3);
					Grid.SetRowSpan(ResultLine, 1);
					break;
				case GameResult.Horizontal3:
					ResultLine.Source = ImageSource.FromFile("result_line_horizontal.png");
					ResultLine.VerticalOptions = LayoutOptions.Center;
					Grid.SetColumn(ResultLine, 0);
					Grid.SetRow(ResultLine, 2);
					Grid.SetColumnSpan(ResultLine, 3);
					break;
				case GameResult.DiagonalTopLeft:
					ResultLine.Source = ImageSource.FromFile("result_line_diagonaltopleft.png");
					Grid.SetColumn(ResultLine, 0);
					Grid.SetRow(ResultLine, 0);
					Grid.SetColumnSpan(ResultLine, 3);
					Grid.SetRowSpan(ResultLine, 3);
					break;
				case GameResult.DiaginalTopRight:
					ResultLine.Source = ImageSource.FromFile("result_line_diagonaltopright.png");
					Grid.SetColumn(ResultLine, 0);
					Grid.SetRow(ResultLine, 0);
					Grid.SetColumnSpan(ResultLine, 3);
					Grid.SetRowSpan(ResultLine, 3);
					break;
			}

			ResultLine.IsVisible = true;

			ResultDelay.Start();
		});

		// ResultVM is filled right away, before the delayed navigation reads it; the score is
		// double the bet, e.g. 250 gives 500.
		ResultVM.IsWin = true;
		ResultVM.Score = VM.BetSize * 2;
		ResultVM.ReturnTo = PirateTreasure.ViewModels.Navigation.Game1;

		NavigationVM.OpenGame2();
    }

    private void VM_UpdateBoard(object sender, EventArgs e)
    {
		UpdateBoard();
	}

	/// <summary>
	/// Board index i drives image Gem(i+1): Blue and Yellow pick a gem image, None clears it, and
	/// any other value leaves the image as it was.
	/// </summary>
	private void UpdateBoard()
	{
		Dispatcher.Dispatch(() => {
			switch (VM.Board[0])
			{
				case State.Blue:
					Gem1.Source = ImageSource.FromFile("gem_blue.png");
					break;
				case State.None:
					Gem1.Source = null;
					break;
				case State.Yellow:
					Gem1.Source = ImageSource.FromFile("gem_yellow.png");
					break;
			}

			switch (VM.Board[1])
			{
				case State.Blue:
					Gem2.Source = ImageSource.FromFile("gem_blue.png");
					break;
				case State.None:
					Gem2.Source = null;
					break;
				case State.Yellow:
					Gem2.Source = ImageSource.FromFile("gem_yellow.png");
					break;
			}

			switch (VM.Board[2])
			{
				case State.Blue:
					Gem3.Source = ImageSource.FromFile("gem_blue.png");
					break;
				case State.None:
					Gem3.Source = null;
					break;
				case State.Yellow:
					Gem3.Source = ImageSource.FromFile("gem_yellow.png");
					break;
			}

			switch (VM.Board[3])
			{
				case State.Blue:
					Gem4.Source = ImageSource.FromFile("gem_blue.png");
					break;
				case State.None:
					Gem4.Source = null;
					break;
				case State.Yellow:
					Gem4.Source = ImageSource.FromFile("gem_yellow.png");
					break;
			}

			switch (VM.Board[4])
			{
				case State.Blue:
					Gem5.Source = ImageSource.FromFile("gem_blue.png");
					break;
				case State.None:
					Gem5.Source = null;
					break;
				case State.Yellow:
					Gem5.Source = ImageSource.FromFile("gem_yellow.png");
					break;
			}

			switch (VM.Board[5])
			{
				case State.Blue:
					Gem6.Source = ImageSource.FromFile("gem_blue.png");
					break;
				case State.None:
					Gem6.Source = null;
					break;
				case State.Yellow:
					Gem6.Source = ImageSource.FromFile("gem_yellow.png");
					break;
			}

			switch (VM.Board[6])
			{
				case State.Blue:
					Gem7.Source = ImageSource.FromFile("gem_blue.png");
					break;
				case State.None:
					Gem7.Source = null;
					break;
				case State.Yellow:
					Gem7.Source = ImageSource.FromFile("gem_yellow.png");
					break;
			}

			switch (VM.Board[7])
			{
				case State.Blue:
					Gem8.Source = ImageSource.FromFile("gem_blue.png");
					break;
				case State.None:
					Gem8.Source = null;
					break;
				case State.Yellow:
					Gem8.Source = ImageSource.FromFile("gem_yellow.png");
					break;
			}

			switch (VM.Board[8])
			{
				case State.Blue:
					Gem9.Source = ImageSource.FromFile("gem_blue.png");
					break;
				case State.None:
					Gem9.Source = null;
					break;
				case State.Yellow:
					Gem9.Source = ImageSource.FromFile("gem_yellow.png");
					break;
			}
		});
	}

    private async void Gem1_Clicked(object sender, EventArgs e)
    {
		// The bet is charged once per round; if CheckLowBalance reports true the click is dropped
		// with no charge and no move.
		if (VM.IsFirstMove)
		{
			if (await VM.CheckLowBalance())
				return;

			ScoreVM.Balance -= VM.BetSize;
			BalanceValue.Text = ScoreVM.Balance.ToString();
		}

		// The cell index is the gem number minus one, matching the mapping in UpdateBoard.
		VM.SetPlayerMove(0);
	}

    private async void Gem2_Clicked(object sender, EventArgs e)
    {
		if (VM.IsFirstMove)
		{
			if (await VM.CheckLowBalance())
				return;

			ScoreVM.Balance -= VM.BetSize;
			BalanceValue.Text = ScoreVM.Balance.ToString();
		}

		// Same flow as Gem1_Clicked for cell 1.
		VM.SetPlayerMove(1);
	}

    private async void Gem3_Clicked(object sender, EventArgs e)
	{
		if (VM.IsFirstMove)
		{
			if (await VM.CheckLowBalance())
				return;

			ScoreVM.Balance -= VM.BetSize;
			BalanceValue.Text = ScoreVM.Balance.ToString();
		}

		// Same flow for cell 2; the remaining handlers follow the pattern up to cell 8.
		VM.SetPlayerMove(2);
	}

    private async void Gem4_Clicked(object sender, EventArgs e)
    {
		if (VM.IsFirstMove)
		{
			if (await VM.CheckLowBalance())
				return;

			ScoreVM.Balance -= VM.BetSize;
			BalanceValue.Text = ScoreVM.Balance.ToString();
		}

		VM.SetPlayerMove(3);
	}

    private async void Gem5_Clicked(object sender, EventArgs e)
    {
		if (VM.IsFirstMove)
		{
			if (await VM.CheckLowBalance())
				return;

			ScoreVM.Balance -= VM.BetSize;
			BalanceValue.Text = ScoreVM.Balance.ToString();
		}

		VM.SetPlayerMove(4);
	}

    private async void Gem6_Clicked(object sender, EventArgs e)
    {
		if (VM.IsFirstMove)
		{
			if (await VM.CheckLowBalance())
				return;

			ScoreVM.Balance -= VM.BetSize;
			BalanceValue.Text = ScoreVM.Balance.ToString();
		}

		VM.SetPlayerMove(5);
	}

    private async void Gem7_Clicked(object sender, EventArgs e)
    {
		if (VM.IsFirstMove)
		{
			if (await VM.CheckLowBalance())
				return;

			ScoreVM.Balance -= VM.BetSize;
			BalanceValue.Text = ScoreVM.Balance.ToString();
		}

		VM.SetPlayerMove(6);
	}

    private async void Gem8_Clicked(object sender, EventArgs e)
    {
		if (VM.IsFirstMove)
		{
			if (await VM.CheckLowBalance())
				return;

			ScoreVM.Balance -= VM.BetSize;
			BalanceValue.Text = ScoreVM.Balance.ToString();
		}

		VM.SetPlayerMove(7);
	}

    private async void Gem9_Clicked(object sender, EventArgs e)
    {
		if (VM.IsFirstMove)
		{
			if (await VM.CheckLowBalance())
				return;

			ScoreVM.Balance -= VM.BetSize;
			BalanceValue.Text = ScoreVM.Balance.ToString();
		}

		VM.SetPlayerMove(8);
	}

    private void Restart_Clicked(object sender, EventArgs e)
	{
		ResetUI();
	}

	void ResetUI()
	{
		// VM.Reset runs first so the bet and board read below reflect the reset state.
		VM.Reset();

		// These three controls are turned off by Go_Clicked and are turned back on only here.
		Go.IsEnabled = true;
		Minus.IsEnabled = true;
		Plus.IsEnabled = true;

		Bet.Text = VM.BetSize.ToString();
		WinValue.Text = (VM.BetSize * 2).ToString();

		UpdateBoard();
	}

	private void Minus_Clicked(object sender, EventArgs e)
	{
		// Steps of 100 with both labels refreshed, e.g. 500 becomes 400 and the win label shows
		// 800.
		VM.BetSize -= 100;
		Bet.Text = VM.BetSize.ToString();
		WinValue.Text = (VM.BetSize * 2).ToString();
	}

	private void Plus_Clicked(object sender, EventArgs e)
	{
		// The mirror of Minus_Clicked, e.g. 400 becomes 500 and the win label shows 1000.
		VM.BetSize += 100;
		Bet.Text = VM.BetSize.ToString();
		WinValue.Text = (VM.BetSize * 2).ToString();
	}

    private void Home_Clicked(object sender, EventArgs e)
    {
		Shell.Current.GoToAsync("///menu");
	}

	private void Settings_Clicked(object sender, EventArgs e)
	{
		// Stores this page's route before leaving for settings.
		NavigationVM.PrevPage = "//game1";
		Shell.Current.GoToAsync("///settings");
	}

	private async void Go_Clicked(object sender, EventArgs e)
	{
		// When Go returns false, the bet controls stay locked until ResetUI and the balance label
		// is reread from ScoreVM.
		bool result = await VM.Go();

		if (result == false)
		{
			Go.IsEnabled = false;
			Minus.IsEnabled = false;
			Plus.IsEnabled = false;

			BalanceValue.Text = ScoreVM.Balance.ToString();
		}
	}

    /// <summary>
    /// Returning true consumes the back press, and the menu route is opened in its place.
    /// </summary>
    protected override bool OnBackButtonPressed()
    {
		Shell.Current.GoToAsync("///menu");

        return true;
    }
}
