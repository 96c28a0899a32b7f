/*
 * Runs a four-coin pick screen: the player sets a bet, starts a round through the view model,
 * picks a coin, and the page reveals every coin's prize after a Lottie animation. Round state and
 * prizes live in Game4VM, and the page copies them into labels and writes the outcome into
 * ResultVM for the result screen. The result screen opens when the animation completes, unless the
 * app went to sleep first. Sleeping also resets the round.
 */
using Microsoft.Maui.Controls.Shapes;
using PirateTreasure.ViewModels;
using SkiaSharp.Extended.UI.Controls;

namespace PirateTreasure.Views;

public partial class Game4Page : ContentPage
{
    Game4VM VM;
    /// <summary>
    /// Set while the app is asleep so a finishing animation does not navigate.
    /// </summary>
    bool IsSlept;
    
    public Game4Page() {
        InitializeComponent();
        
        VM = new Game4VM();
        
        (Application.Current as App).Resume += Game4Page_Resume;
        (Application.Current as App).Sleep += Game4Page_Sleep;
    }
    
    private void Game4Page_Resume(object sender, EventArgs e) {
        IsSlept = false;
    }
    

    /// <summary>
    /// Reset runs before the flag is set, so a round interrupted by sleep starts over face-down.
    /// </summary>
    private void Game4Page_Sleep(object sender, EventArgs e) {
        Reset();
        IsSlept = true;
    }
    
    protected override void OnAppearing() {
        base.OnAppearing();

        BackImg.Source = NavigationVM.Background;
        Bet.Text = VM.BetSize.ToString();
        BalanceValue.Text = ScoreVM.Balance.ToString();
        // The shown win is double the bet, e.g. bet 300 gives 600.
        WinValue.Text = (VM.BetSize * 2).ToString();
    }

    protected override void OnDisappearing() {
        base.OnDisappearing();

        VM.StopSound();
    }

    private void Restart_Clicked(object sender, EventArgs e) {
        Reset();
    }
    
    /// <summary>
    /// Restores face-down coins, hides prize labels and re-enables the bet and start buttons
    /// disabled by Go_Clicked.
    /// </summary>
    private void Reset() {
        VM.Reset();
        Coin1.Source = ImageSource.FromFile("coin1.png");
        Value1.IsVisible = false;
        Coin2.Source = ImageSource.FromFile("coin1.png");
        Value2.IsVisible = false;
        Coin3.Source = ImageSource.FromFile("coin1.png");
        Value3.IsVisible = false;
        Coin4.Source = ImageSource.FromFile("coin1.png");
        Value4.IsVisible = false;
        
        Go.IsEnabled = true;
        Minus.IsEnabled = true;
        Plus.IsEnabled = true;

        Bet.Text = VM.BetSize.ToString();

        VM.StopSound();
    }

    private async void Go_Clicked(object sender, EventArgs e) {
        // A false result from the view model locks the betting controls until Reset and refreshes
        // the balance.
        if (!await VM.Go()) {
            Go.IsEnabled = false;
            Minus.IsEnabled = false;
            Plus.IsEnabled = false;
            BalanceValue.Text = ScoreVM.Balance.ToString();
        }
    }

    private void Coin1_Clicked(object sender, EventArgs e) {
        VM.CoinSelected = 1;
        Flip();
    }

    private void Coin2_Clicked(object sender, EventArgs e) {
        VM.CoinSelected = 2;
        Flip();
    }

    private void Coin3_Clicked(object sender, EventArgs e) {
        VM.CoinSelected = 3;
        Flip();
    }

    private void Coin4_Clicked(object sender, EventArgs e) {
        VM.CoinSelected = 4;
        Flip();
    }

    private async void Flip() {
        // Visible prizes mean this round is already flipped, so further coin taps are ignored
        // until Reset.
        if (Value1.IsVisible) {
            return;
        }
        
        // The animation starts without waiting; navigation happens in its completion handler, not
        // here.
        ShowAnimation();

        await VM.Flip();
        
        Coin1.Source = ImageSource.FromFile("coin2.png");
        Value1.IsVisible = true;
        Value1.Text = VM.Prize1Display;
        Coin2.Source = ImageSource.FromFile("coin2.png");
        Value2.IsVisible = true;
        Value2.Text = VM.Prize2Display;
        Coin3.Source = ImageSource.FromFile("coin2.png");
        Value3.IsVisible = true;
        Value3.Text = VM.Prize3Display;
        Coin4.Source = ImageSource.FromFile("coin2.png");
        Value4.IsVisible = true;
        Value4.Text = VM.Prize4Display;
        
        BalanceValue.Text = ScoreVM.Balance.ToString();
        // Score is the chosen coin's prize times the bet, e.g. prize 2 with bet 100 gives 200. The
        // handlers only set values 1 to 4.
        switch (VM.CoinSelected) {
            case 1:
                ResultVM.Score = VM.Prize1 * VM.BetSize;
                break;
            case 2:
                ResultVM.Score = VM.Prize2 * VM.BetSize;
                break;
            case 3:
                ResultVM.Score = VM.Prize3 * VM.BetSize;
                break;
            case 4:
                ResultVM.Score = VM.Prize4 * VM.BetSize;
                break;
        }

        // A zero score counts as a loss.
        if (ResultVM.Score > 0) {
            ResultVM.IsWin = true;
        }
        else {
            ResultVM.IsWin = false;
        }

        ResultVM.ReturnTo = PirateTreasure.ViewModels.Navigation.Game4;
    }

    void ShowAnimation() {
        SKFileLottieImageSource animationSource = new SKFileLottieImageSource {
            File = "coin.json",
        };
        
        // The container is cleared before a new view is built, so each flip plays a fresh
        // animation.
        A1Сontainer.Content = null;
        
        Animation = new SKLottieView {
            Source = animationSource,
            RepeatCount = 0,
        };
        Animation.AnimationCompleted += Animation_AnimationCompleted;
        
        A1Сontainer.Content = Animation;
    }
    
    private void Animation_AnimationCompleted(object sender, EventArgs e) {
        if (!IsSlept) {
            // Navigation is dispatched to the UI thread because the completion event may arrive
            // elsewhere.
            Dispatcher.Dispatch(() => {
                Shell.Current.GoToAsync("///result");
            });
        }
    }

    private void Minus_Clicked(object sender, EventArgs e) {
        VM.BetSize-=100;
        Bet.Text = VM.BetSize.ToString();
        WinValue.Text = (VM.BetSize * 2).ToString();
    }

    private void Plus_Clicked(object sender, EventArgs e) {
        VM.BetSize+=100;
        Bet.Text = VM.BetSize.ToString();
        WinValue.Text = (VM.BetSize * 2).ToString();
    }

    private void Home_Clicked(Object sender, EventArgs e) {
        Shell.Current.GoToAsync("///menu");
    }

    private void Settings_Clicked(Object sender, EventArgs e) {
        // Records this page so the settings screen can return here.
        NavigationVM.PrevPage = "//game4";
        Shell.Current.GoToAsync("///settings");
    }
    
    protected override bool OnBackButtonPressed() {
        Shell.Current.GoToAsync("///menu");
        // Returning true consumes the back press after sending the user to the menu.
        return true;
    }
}
