/*
 * Runs a spin-the-wheel game screen. The player sets a stake in steps of 100, and each 100 buys
 * one spin. Go or a tap on the wheel locks the stake and spins. Each spin gets a target angle from
 * the view model, animates the wheel for five seconds and then shows the round's score. Spin, the
 * animation callback and the navigation handlers share the IsRotating flag. After the last spin
 * the page stores the result, calls OpenGame3 on a win and navigates to the result page.
 */
using PirateTreasure.ViewModels;
using Syncfusion.Maui.Buttons;

namespace PirateTreasure.Views;

public partial class Game2Page : ContentPage
{
    private Game2VM VM;      
    /// <summary>
    /// Set from the start of a spin until its animation finishes; while it is set, Spin returns at
    /// once. The navigation handlers clear it.
    /// </summary>
    private bool IsRotating; 

    public Game2Page()
    {
        InitializeComponent();
        VM = new Game2VM();
        var app = (App)App.Current!;
        app.Sleep += Game2Page_Sleep;
    }

    private void Game2Page_Sleep(object? sender, EventArgs e)
    {
        VM.StopSounds();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        BackImg.Source = NavigationVM.Background;
        SpinNumber.Text = VM.SpinNumber;
        BalanceValue.Text = ScoreVM.Balance.ToString();
    }

    private void Restart_Clicked(object sender, EventArgs e)
    {
        VM.Reset();
        SpinNumber.Text = VM.SpinNumber;
        WinValue.Text = "???";
        Minus.IsEnabled = true;
        Plus.IsEnabled = true;
        Bet.Text = VM.BetSize.ToString();
    }

    /// <summary>
    /// Only the first press of a round checks the balance and disables the stake buttons; once
    /// PlayInProgress is set, later presses go straight to Spin.
    /// </summary>
    private async void Go_Clicked(object sender, EventArgs e)
    {
        if (!VM.PlayInProgress)
        {
            // A true result means play must not start, so the stake stays editable.
            bool flag = await VM.CheckLowBalance();
            if (flag)
                return;
                      
            Minus.IsEnabled = false;
            Plus.IsEnabled = false;
            VM.PlayInProgress = true;
            BalanceValue.Text = ScoreVM.Balance.ToString();
            Spin();
        }
        else
        {
            Spin();
        }
    }

    private async void Spin()
    {
        if (IsRotating)
            return;

        // Spins remaining are set from BetSize / 100; at zero a press does nothing.
        if (VM.SpinCounter == 0)
            return; 

        IsRotating = true;   
        VM.SpinCounter--;
        SpinNumber.Text = VM.SpinNumber;

        if (!VM.PlayInProgress)
        {
            VM.PlayInProgress = true;
            BalanceValue.Text = ScoreVM.Balance.ToString();
        }

        _ = VM.CurrentPrize;
        _ = VM.CurrentPrize;
        int currentDegree          = VM.CurrentDiffAngle;

        int end = await VM.Spin();  
        // Adds two full turns, e.g. a target of 90 animates from the current angle to 810 degrees
        // in 5000 ms at 16 ms per frame.
        end += 720;

        Animation a = new Animation(
            v => Wheel.Rotation = v,
            currentDegree,
            end
        );

        a.Commit(
            this,
            "Animation",
            16,
            5000,
            Easing.Linear,
            AnimationIsFinished,
            null
        );
    }


    private void AnimationIsFinished(double d, bool b)
    {
        Dispatcher.Dispatch(() =>
        {
            WinValue.Text = VM.CurrentPlayScore.ToString();
        });

        VM.StopSounds();

        // Leaving the page clears IsRotating, so a spin that finishes after the player has left
        // does not open the result page.
        if (VM.SpinCounter == 0 && IsRotating)
        {      
            ResultVM.Score = VM.CurrentPlayScore;

            if (ResultVM.Score > 0)
            {
                ResultVM.IsWin = true;
                NavigationVM.OpenGame3();
            }
            else
            {
                ResultVM.IsWin = false;
            }

            ResultVM.ReturnTo = PirateTreasure.ViewModels.Navigation.Game2;
            Shell.Current.GoToAsync("///result");
        }
        IsRotating = false;
    }

    private void Minus_Clicked(object sender, EventArgs e)
    {
        if (VM.PlayInProgress)
            return;

        VM.BetSize -= 100;
        Bet.Text = VM.BetSize.ToString();
        // Each 100 of stake buys one spin, e.g. a stake of 300 gives 3 spins.
        VM.SpinCounter = VM.BetSize / 100;
        SpinNumber.Text = VM.SpinNumber;
    }

    private void Plus_Clicked(object sender, EventArgs e)
    {
        if (VM.PlayInProgress)
            return;

        VM.BetSize += 100;
        Bet.Text = VM.BetSize.ToString();
        VM.SpinCounter = VM.BetSize / 100;
        SpinNumber.Text = VM.SpinNumber;
    }

    private void Wheel_Clicked(object sender, EventArgs e)
    {
        // A tap on the wheel starts play as Go does: the balance check first, then the stake locked.
        Go_Clicked(sender, e);
    }

    private void Home_Clicked(object sender, EventArgs e)
    {
        IsRotating = false;
        Shell.Current.GoToAsync("///menu");
    }

    private void Settings_Clicked(object sender, EventArgs e)
    {
        IsRotating = false;
        // Records this route so the settings page has a page to return to.
        NavigationVM.PrevPage = "//game2";
        Shell.Current.GoToAsync("///settings");
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        VM.StopSounds();
        IsRotating = false;
    }

    protected override bool OnBackButtonPressed()
    {
        IsRotating = false;
        Shell.Current.GoToAsync("///menu");
        // Returning true consumes the back press, and the app goes to the menu instead.
        return true;
    }
}
