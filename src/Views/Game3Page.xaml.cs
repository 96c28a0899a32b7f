/*
 * Runs a bubble-popping round on a grid of 24 bubbles laid out as six coloured rows of four. The
 * player sets a stake in steps of 100 with Minus and Plus, which also gives one push per 100
 * staked, and then starts the round with Go, after which the stake buttons are locked. Each tap on
 * an unpopped bubble spends a push, hides the bubble image, shows the prize text returned by the
 * view-model and replays a pop animation over that bubble. When the last push is spent, the
 * round's score goes to ResultVM and the page navigates to the result route, calling
 * NavigationVM.OpenGame4 first if the score is above zero. Restart resets the view-model and
 * restores all 24 bubbles, the labels and the stake buttons.
 */
using PirateTreasure.ViewModels;
using PirateTreasure.Models;
using SkiaSharp;
using SkiaSharp.Extended.UI.Controls;

namespace PirateTreasure.Views;

public partial class Game3Page : ContentPage
{
    /// <summary>
    /// Created once in the constructor and never replaced, so the stake, the remaining pushes and
    /// the popped state of each bubble carry over when the page disappears and reappears, until
    /// Restart calls Reset.
    /// </summary>
    Game3VM VM;

    public Game3Page()
    {
        InitializeComponent();
        VM = new Game3VM();
    }

    /// <summary>
    /// Refreshes every label from the view-model and from the static ScoreVM and NavigationVM
    /// values each time the page is shown. This picks up changes made on other pages, such as the
    /// settings or result pages.
    /// </summary>
    protected override void OnAppearing()
    {
        base.OnAppearing();
        BackImg.Source = NavigationVM.Background;
        PushNumber.Text = VM.PushNumber;
        Bet.Text = VM.BetSize.ToString();
        // The balance is read from the static ScoreVM rather than from this page's view-model, so
        // it is shared with the other pages.
        BalanceValue.Text = ScoreVM.Balance.ToString();
        WinValue.Text = VM.CurrentPlayScore.ToString();
    }

    private void Restart_Clicked(object sender, EventArgs e)
    {
        // Reset comes first so that the labels refreshed at the end of this method show the
        // view-model's reset values. The balance label is not refreshed here.
        VM.Reset();
        // Each row of four bubbles has its own colour, from red at the top to purple at the bottom.
        string[] colours = { "popit_red.png", "popit_orange.png", "popit_yellow.png", "popit_green.png", "popit_blue.png", "popit_purple.png" };
        ImageButton[] pops = { Pop1, Pop2, Pop3, Pop4, Pop5, Pop6, Pop7, Pop8, Pop9, Pop10, Pop11, Pop12, Pop13, Pop14, Pop15, Pop16, Pop17, Pop18, Pop19, Pop20, Pop21, Pop22, Pop23, Pop24 };
        Label[] prizes = { Prize1, Prize2, Prize3, Prize4, Prize5, Prize6, Prize7, Prize8, Prize9, Prize10, Prize11, Prize12, Prize13, Prize14, Prize15, Prize16, Prize17, Prize18, Prize19, Prize20, Prize21, Prize22, Prize23, Prize24 };
        for (int i = 0; i < 24; i++)
        {
            // Integer division maps four consecutive bubbles to each colour. For example, i = 0..3
            // gives red, i = 4..7 gives orange, and i = 23 gives 23 / 4 = 5, which is purple.
            pops[i].Source = colours[i / 4];
            // Prize labels are hidden again so that the prizes from the previous round disappear
            // along with the popped state.
            prizes[i].IsVisible = false;
        }
        // Unlocks the stake buttons that Go disables, so a new stake can be chosen before the next
        // round.
        Minus.IsEnabled = true;
        Plus.IsEnabled = true;
        Bet.Text = VM.BetSize.ToString();
        PushNumber.Text = VM.PushNumber;
        WinValue.Text = VM.CurrentPlayScore.ToString();
    }

    /// <summary>
    /// Starts a round. A second tap while a round is running is ignored.
    /// </summary>
    private async void Go_Clicked(object sender, EventArgs e)
    {
        if (VM.PlayInProgress)
            return;
        // When the balance is too low, play does not start and the stake stays editable.
        if (await VM.Go())
            return;
        // The stake is fixed for the rest of the round, because pushes have already been derived
        // from it. Only Restart re-enables these buttons.
        Minus.IsEnabled = false;
        Plus.IsEnabled = false;
        PushNumber.Text = VM.PushNumber;
        // The balance label is re-read after VM.Go, so any change Go made to ScoreVM.Balance is
        // shown.
        BalanceValue.Text = ScoreVM.Balance.ToString();
    }

    /// <summary>
    /// Lowers the stake by 100 and recomputes the pushes from it. This page applies no lower bound
    /// of its own.
    /// </summary>
    private void Minus_Clicked(object sender, EventArgs e)
    {
        // Blocks stake changes during a round, in addition to the buttons being disabled.
        if (VM.PlayInProgress)
            return;

        VM.BetSize -= 100;
        Bet.Text = VM.BetSize.ToString();
        // One push per hundred staked, so a bet of 300 gives 3 pushes.
        VM.PushCounter = VM.BetSize / 100;
        PushNumber.Text = VM.PushNumber;
    }

    private void Plus_Clicked(object sender, EventArgs e)
    {
        if (VM.PlayInProgress)
            return;

        // Adds 100 to the stake. For example, 300 becomes 400, and PushCounter becomes 400 / 100 =
        // 4.
        VM.BetSize += 100;
        Bet.Text = VM.BetSize.ToString();
        VM.PushCounter = VM.BetSize / 100;
        PushNumber.Text = VM.PushNumber;
    }
    /// <summary>
    /// Handles a tap on bubble number selectedpop, 1 to 24. It checks the guards, spends a push,
    /// reveals the bubble's prize and animation, and ends the round once no pushes remain. It is
    /// async void, so callers do not wait for the bonus to be collected.
    /// </summary>
    async private void PopIt(int selectedpop)
    {
        // Taps before Go has started a round do nothing.
        if (VM.PlayInProgress == false)
            return;
        // IsPop is zero-based, so bubble 1 is IsPop[0]. A false entry makes the tap do nothing.
        if(VM.IsPop[selectedpop - 1] == false)
            return;
        // Stops taps once every push has been used, including taps that arrive while an earlier
        // pop is still awaiting its bonus.
        if(VM.PushCounter == 0)
            return;
        // The push is spent before the await below. A quick second tap therefore already sees the
        // reduced count, and the total number of pops cannot exceed the pushes bought.
        VM.PushCounter--;
        if(VM.PlayInProgress == false)
        {
            VM.PlayInProgress = true;
            BalanceValue.Text = ScoreVM.Balance.ToString();
        }
        // Stored on the view-model before CollectBonus runs, so the view-model can tell which
        // bubble was popped.
        VM.SelectedPop = selectedpop;
        // The push label updates at once, before the prize for this pop is known.
        PushNumber.Text = VM.PushNumber;
        // Each case names that bubble's own image, prize label and animation number. Within a
        // case, the image is cleared and the label shown first, the label text is filled once the
        // awaited bonus returns, and only then does the pop animation start.
        switch (selectedpop)
        {
            case 1:
                Pop1.Source = null;
                Prize1.IsVisible = true;
                Prize1.Text = await VM.CollectBonus();
                RunAnimation(1);
                break;
            case 2:
                Pop2.Source = null;
                Prize2.IsVisible = true;
                Prize2.Text = await VM.CollectBonus();
                RunAnimation(2);
                break;
            case 3:
                Pop3.Source = null;
                Prize3.IsVisible = true;
                Prize3.Text = await VM.CollectBonus();
                RunAnimation(3);
                break;
            case 4:
                Pop4.Source = null;
                Prize4.IsVisible = true;
                Prize4.Text = await VM.CollectBonus();
                RunAnimation(4);
                break;
            case 5:
                Pop5.Source = null;
                Prize5.IsVisible = true;
                Prize5.Text = await VM.CollectBonus();
                RunAnimation(5);
                break;
            case 6:
                Pop6.Source = null;
                Prize6.IsVisible = true;
                Prize6.Text = await VM.CollectBonus();
                RunAnimation(6);
                break;
            case 7:
                Pop7.Source = null;
                Prize7.IsVisible = true;
                Prize7.Text = await VM.CollectBonus();
                RunAnimation(7);
                break;
            case 8:
                Pop8.Source = null;
                Prize8.IsVisible = true;
                Prize8.Text = await VM.CollectBonus();
                RunAnimation(8);
                break;
            case 9:
                Pop9.Source = null;
                Prize9.IsVisible = true;
                Prize9.Text = await VM.CollectBonus();
                RunAnimation(9);
                break;
            case 10:
                Pop10.Source = null;
                Prize10.IsVisible = true;
                Prize10.Text = await VM.CollectBonus();
                RunAnimation(10);
                break;
            case 11:
                Pop11.Source = null;
                Prize11.IsVisible = true;
                Prize11.Text = await VM.CollectBonus();
                RunAnimation(11);
                break;
            case 12:
                Pop12.Source = null;
                Prize12.IsVisible = true;
                Prize12.Text = await VM.CollectBonus();
                RunAnimation(12);
                break;
            case 13:
                Pop13.Source = null;
                Prize13.IsVisible = true;
                Prize13.Text = await VM.CollectBonus();
                RunAnimation(13);
                break;
            case 14:
                Pop14.Source = null;
                Prize14.IsVisible = true;
                Prize14.Text = await VM.CollectBonus();
                RunAnimation(14);
                break;
            case 15:
                Pop15.Source = null;
                Prize15.IsVisible = true;
                Prize15.Text = await VM.CollectBonus();
                RunAnimation(15);
                break;
            case 16:
                Pop16.Source = null;
                Prize16.IsVisible = true;
                Prize16.Text = await VM.CollectBonus();
                RunAnimation(16);
                break;
            case 17:
                Pop17.Source = null;
                Prize17.IsVisible = true;
                Prize17.Text = await VM.CollectBonus();
                RunAnimation(17);
                break;
            case 18:
                Pop18.Source = null;
                Prize18.IsVisible = true;
                Prize18.Text = await VM.CollectBonus();
                RunAnimation(18);
                break;
            case 19:
                Pop19.Source = null;
                Prize19.IsVisible = true;
                Prize19.Text = await VM.CollectBonus();
                RunAnimation(19);
                break;
            case 20:
                Pop20.Source = null;
                Prize20.IsVisible = true;
                Prize20.Text = await VM.CollectBonus();
                RunAnimation(20);
                break;
            case 21:
                Pop21.Source = null;
                Prize21.IsVisible = true;
                Prize21.Text = await VM.CollectBonus();
                RunAnimation(21);
                break;
            case 22:
                Pop22.Source = null;
                Prize22.IsVisible = true;
                Prize22.Text = await VM.CollectBonus();
                RunAnimation(22);
                break;
            case 23:
                Pop23.Source = null;
                Prize23.IsVisible = true;
                Prize23.Text = await VM.CollectBonus();
                RunAnimation(23);
                break;
            case 24:
                Pop24.Source = null;
                Prize24.IsVisible = true;
                Prize24.Text = await VM.CollectBonus();
                RunAnimation(24);
                break;
        }
        // Read after the awaited bonus, so the running win includes this pop's prize.
        WinValue.Text = VM.CurrentPlayScore.ToString();
        // Spending the last push ends the round. For example, a stake of 300 gives three pops, and
        // the third one reaches this branch.
        if(VM.PushCounter == 0)
        {
            // The result is decided purely by the total score. Any score above zero counts as a
            // win, and zero or below counts as a loss.
            ResultVM.Score = VM.CurrentPlayScore;
            if(ResultVM.Score > 0)
            {
                ResultVM.IsWin = true;
                // On a win, this call is made before navigating to the result route.
                NavigationVM.OpenGame4();
            }
            else
            {
                ResultVM.IsWin = false;
            }
            // Tells the result page which game the round came from.
            ResultVM.ReturnTo = PirateTreasure.ViewModels.Navigation.Game3;
            // The navigation is not awaited, so PopIt finishes while the route change is still in
            // progress.
            Shell.Current.GoToAsync("///result");
        }
    }

    /// <summary>
    /// Each of the 24 click handlers passes its fixed bubble number to PopIt, and the number must
    /// match the bubble's position in the grid. The handler returns without waiting for the pop to
    /// finish.
    /// </summary>
    private void Pop1_Clicked(object sender, EventArgs e)
    {
        PopIt(1);
    }

    private void Pop2_Clicked(object sender, EventArgs e)
    {
        PopIt(2);
    }

    private void Pop3_Clicked(object sender, EventArgs e)
    {
        PopIt(3);
    }

    private void Pop4_Clicked(object sender, EventArgs e)
    {
        PopIt(4);
    }

    private void Pop5_Clicked(object sender, EventArgs e)
    {
        PopIt(5);
    }

    private void Pop6_Clicked(object sender, EventArgs e)
    {
        PopIt(6);
    }

    private void Pop7_Clicked(object sender, EventArgs e)
    {
        PopIt(7);
    }

    private void Pop8_Clicked(object sender, EventArgs e)
    {
        PopIt(8);
    }

    private void Pop9_Clicked(object sender, EventArgs e)
    {
        PopIt(9);
    }

    private void Pop10_Clicked(object sender, EventArgs e)
    {
        PopIt(10);
    }

    private void Pop11_Clicked(object sender, EventArgs e)
    {
        PopIt(11);
    }

    private void Pop12_Clicked(object sender, EventArgs e)
    {
        PopIt(12);
    }

    private void Pop13_Clicked(object sender, EventArgs e)
    {
        PopIt(13);
    }

    private void Pop14_Clicked(object sender, EventArgs e)
    {
        PopIt(14);
    }

    private void Pop15_Clicked(object sender, EventArgs e)
    {
        PopIt(15);
    }

    private void Pop16_Clicked(object sender, EventArgs e)
    {
        PopIt(16);
    }

    private void Pop17_Clicked(object sender, EventArgs e)
    {
        PopIt(17);
    }

    private void Pop18_Clicked(object sender, EventArgs e)
    {
        PopIt(18);
    }

    private void Pop19_Clicked(object sender, EventArgs e)
    {
        PopIt(19);
    }

    private void Pop20_Clicked(object sender, EventArgs e)
    {
        PopIt(20);
    }

    private void Pop21_Clicked(object sender, EventArgs e)
    {
        PopIt(21);
    }

    private void Pop22_Clicked(object sender, EventArgs e)
    {
        PopIt(22);
    }

    private void Pop23_Clicked(object sender, EventArgs e)
    {
        PopIt(23);
    }

    private void Pop24_Clicked(object sender, EventArgs e)
    {
        PopIt(24);
    }
    /// <summary>
    /// Restarts the pop animation over bubble num, from 1 to 24. All cases share one Lottie source
    /// loaded from pop.json.
    /// </summary>
    private void RunAnimation(int num)
    {
        SKFileLottieImageSource source = new()
        {
            File = "pop.json",
        };
        switch (num)
        {
            case 1:
                // The container is emptied and given a newly built animation view. Because the
                // view is new on every call, the animation plays from the start each time, even
                // for a bubble whose previous animation already finished.
                A1Сontainer.Content = null;
                Animation1 = new()
                {
                    Source = source,
                    RepeatCount = 0
                };
                A1Сontainer.Content = Animation1;
                break;
            case 2:
                A2Сontainer.Content = null;
                Animation2 = new()
                {
                    Source = source,
                    RepeatCount = 0
                };
                A2Сontainer.Content = Animation2;
                break;
            case 3:
                A3Сontainer.Content = null;
                Animation3 = new()
                {
                    Source = source,
                    RepeatCount = 0
                };
                A3Сontainer.Content = Animation3;
                break;
            case 4:
                A4Сontainer.Content = null;
                Animation4 = new()
                {
                    Source = source,
                    RepeatCount = 0
                };
                A4Сontainer.Content = Animation4;
                break;
            case 5:
                A5Сontainer.Content = null;
                Animation5 = new()
                {
                    Source = source,
                    RepeatCount = 0
                };
                A5Сontainer.Content = Animation5;
                break;
            case 6:
                A6Сontainer.Content = null;
                Animation6 = new()
                {
                    Source = source,
                    RepeatCount = 0
                };
                A6Сontainer.Content = Animation6;
                break;
            case 7:
                A7Сontainer.Content = null;
                Animation7 = new()
                {
                    Source = source,
                    RepeatCount = 0
                };
                A7Сontainer.Content = Animation7;
                break;
            case 8:
                A8Сontainer.Content = null;
                Animation8 = new()
                {
                    Source = source,
                    RepeatCount = 0
                };
                A8Сontainer.Content = Animation8;
                break;
            case 9:
                A9Сontainer.Content = null;
                Animation9 = new()
                {
                    Source = source,
                    RepeatCount = 0
                };
                A9Сontainer.Content = Animation9;
                break;
            case 10:
                A10Сontainer.Content = null;
                Animation10 = new()
                {
                    Source = source,
                    RepeatCount = 0
                };
                A10Сontainer.Content = Animation10;
                break;
            case 11:
                A11Сontainer.Content = null;
                Animation11 = new()
                {
                    Source = source,
                    RepeatCount = 0
                };
                A11Сontainer.Content = Animation11;
                break;
            case 12:
                A12Сontainer.Content = null;
                Animation12 = new()
                {
                    Source = source,
                    RepeatCount = 0
                };
                A12Сontainer.Content = Animation12;
                break;
            case 13:
                A13Сontainer.Content = null;
                Animation13 = new()
                {
                    Source = source,
                    RepeatCount = 0
                };
                A13Сontainer.Content = Animation13;
                break;
            case 14:
                A14Сontainer.Content = null;
                Animation14 = new()
                {
                    Source = source,
                    RepeatCount = 0
                };
                A14Сontainer.Content = Animation14;
                break;
            case 15:
                A15Сontainer.Content = null;
                Animation15 = new()
                {
                    Source = source,
                    RepeatCount = 0
                };
                A15Сontainer.Content = Animation15;
                break;
            case 16:
                A16Сontainer.Content = null;
                Animation16 = new()
                {
                    Source = source,
                    RepeatCount = 0
                };
                A16Сontainer.Content = Animation16;
                break;
            case 17:
                A17Сontainer.Content = null;
                Animation17 = new()
                {
                    Source = source,
                    RepeatCount = 0
                };
                A17Сontainer.Content = Animation17;
                break;
            case 18:
                A18Сontainer.Content = null;
                Animation18 = new()
                {
                    Source = source,
                    RepeatCount = 0
                };
                A18Сontainer.Content = Animation18;
                break;
            case 19:
                A19Сontainer.Content = null;
                Animation19 = new()
                {
                    Source = source,
                    RepeatCount = 0
                };
                A19Сontainer.Content = Animation19;
                break;
            case 20:
                A20Сontainer.Content = null;
                Animation20 = new()
                {
                    Source = source,
                    RepeatCount = 0
                };
                A20Сontainer.Content = Animation20;
                break;
            case 21:
                A21Сontainer.Content = null;
                Animation21 = new()
                {
                    Source = source,
                    RepeatCount = 0
                };
                A21Сontainer.Content = Animation21;
                break;
            case 22:
                A22Сontainer.Content = null;
                Animation22 = new()
                {
                    Source = source,
                    RepeatCount = 0
                };
                A22Сontainer.Content = Animation22;
                break;
            case 23:
                A23Сontainer.Content = null;
                Animation23 = new()
                {
                    Source = source,
                    RepeatCount = 0
                };
                A23Сontainer.Content = Animation23;
                break;
            case 24:
                A24Сontainer.Content = null;
                Animation24 = new()
                {
                    Source = source,
                    RepeatCount = 0
                };
                A24Сontainer.Content = Animation24;
                break;
        }
    }

    /// <summary>
    /// Leaves for the menu route without resetting the view-model, so the round's state is still
    /// there if this page is shown again.
    /// </summary>
    private void Home_Clicked(object sender, EventArgs e)
    {
        Shell.Current.GoToAsync("///menu");
    }

    private void Settings_Clicked(object sender, EventArgs e)
    {
        // Stores this page's route in NavigationVM.PrevPage before opening the settings route.
        NavigationVM.PrevPage = "//game3";
        Shell.Current.GoToAsync("///settings");
    }

    /// <summary>
    /// Sends the hardware back button to the menu route, the same as the Home button. The
    /// navigation is started but not awaited, so the method returns true straight away.
    /// </summary>
    protected override bool OnBackButtonPressed()
    {
        // главное — сразу «съесть» событие
        Shell.Current.GoToAsync("///menu");
        return true;            // true ⇒ стандартное поведение блокируется
    }
}
