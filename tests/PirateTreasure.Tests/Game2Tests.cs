/*
 * Exercises the wheel game. The bet buys one spin per 100, Go or a first tap on the wheel takes
 * the bet, and each later tap spins while no spin is running. The page tests drive the app through
 * the Phone helpers. EachPrize builds a Game2VM and calls Spin directly to check the prize table.
 */
using Phone;
using PirateTreasure.ViewModels;
using Xunit;
using static PirateTreasure.Tests.Phone;

namespace PirateTreasure.Tests;

public class Game2Tests
{
    [Fact]
    public void Go_TakesTheBet_AndEachSpinAddsItsPrize_ThenTheResultPageOpens()
    {
        Open("Game2", ("MenuState", 1));
        PhoneApp.Tap("Plus");
        // A bet of 200 buys two spins.
        Assert.Equal(("200", "2"), (Text("Bet"), Text("SpinNumber")));
        var mark = Mark;
        PhoneApp.Tap("Go");
        // Go takes the 200 and already uses the first spin, leaving 1.
        Assert.Equal("2800", Text("BalanceValue"));
        Assert.False(Enabled("Minus") || Enabled("Plus"));
        Assert.Equal("1", Text("SpinNumber"));
        Assert.Contains("sound plays spin.mp3", EventsSince(mark));

        // While the wheel turns, another tap is ignored.
        PhoneApp.Tap("Wheel");
        Assert.Equal("1", Text("SpinNumber"));
        // WinValue leaves ??? once the spin has ended and its prize is added.
        WaitUntil(() => Text("WinValue") != "???");
        PhoneApp.Tap("Wheel");
        Assert.Equal("0", Text("SpinNumber"));
        WaitFor("ResultPage");
        // A score above 0 is a win and moves MenuState to 2; otherwise MenuState becomes 1.
        Assert.Equal(ResultVM.Score > 0, ResultVM.IsWin);
        Assert.Equal(ResultVM.Score > 0 ? 2 : 1, Stored("MenuState", 0));
        Assert.Equal($"+ {(ResultVM.IsWin ? ResultVM.Score : 0)}", Text("Score"));
    }

    [Fact]
    public void TappingTheWheelFirst_TakesTheBet_AndItsLastSpinOpensTheResultPage()
    {
        Open("Game2");
        PhoneApp.Tap("Wheel");
        // With a bet of 100, the first tap on the wheel both takes the bet and uses the only spin.
        Assert.Equal(("2900", "0"), (Text("BalanceValue"), Text("SpinNumber")));
        Assert.False(Enabled("Minus") || Enabled("Plus"));
        WaitFor("ResultPage");
    }

    [Fact]
    public void EachPrize_AddsItsValue_AndStopsTheWheelAtItsAngle()
    {
        Start();
        var game = new Game2VM();
        // Each prize's score and the angle Spin returns. The angles step by 45 degrees, from 0 for
        // a prize of 100, through 45 for 800, down to 315 for a prize of 0.
        var table = new Dictionary<WheelValue, (int Score, int Angle)>
        {
            [WheelValue.Zero] = (0, 315), [WheelValue.OneHundred] = (100, 0), [WheelValue.ThreeHundred] = (300, 270),
            [WheelValue.FourHundred] = (400, 225), [WheelValue.FiveHundred] = (500, 180), [WheelValue.SixHundred] = (600, 135),
            [WheelValue.SevenHundred] = (700, 90), [WheelValue.EightHundred] = (800, 45)
        };
        // 300 spins make it likely that every prize comes up. A prize missing from the table would
        // throw KeyNotFoundException.
        for (var i = 0; i < 300; i++)
        {
            var before = game.CurrentPlayScore;
            var angle = game.Spin().Result;
            Assert.Equal(table[game.CurrentPrize], (game.CurrentPlayScore - before, angle));
        }
    }

    [Fact]
    public void ABetAboveTheBalance_AsksToReset_AndDoesNotSpin_FromGoOrTheWheel()
    {
        // A balance of 50 is below the bet of 100, so both Go and the wheel must stop at the
        // alert.
        Open("Game2", ("Balance", 50));
        PhoneApp.Tap("Go");
        Handset.Answer("No");
        Assert.True(Enabled("Plus"));
        Assert.Equal(("50", "1"), (Text("BalanceValue"), Text("SpinNumber")));
        PhoneApp.Tap("Wheel");
        Assert.Equal("Low balance", Handset.Alert?.Title);
        Handset.Answer("No");
        Assert.Equal(("50", "1"), (Text("BalanceValue"), Text("SpinNumber")));
        PhoneApp.Tap("Go");
        Handset.Answer("Yes");
        WaitFor("SettingsPage");
        Handset.Back();
        WaitFor("Game2Page");
    }

    [Fact]
    public void Restart_RestoresOneSpinForABetOf100_AndSleepStopsTheSpinSound()
    {
        Open("Game2");
        PhoneApp.Tap("Plus");
        PhoneApp.Tap("Plus");
        PhoneApp.Tap("Go");
        var mark = Mark;
        // Sleeping during the spin stops its sound. Restart then resets the bet, the spin count
        // and the win text.
        Handset.Sleep();
        Assert.Contains("sound stops spin.mp3", EventsSince(mark));
        Handset.Resume();
        PhoneApp.Tap("Restart");
        Assert.Equal(("100", "1", "???"), (Text("Bet"), Text("SpinNumber"), Text("WinValue")));
        Assert.True(Enabled("Minus") && Enabled("Plus"));
    }
}
