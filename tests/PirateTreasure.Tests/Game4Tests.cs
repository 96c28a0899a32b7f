/*
 * Exercises the coin game. After Go, a tap on any of the four coins takes the bet, shows all four
 * multipliers and flips the coins. The result page opens when the flip animation ends. The score
 * is the bet times the multiplier of the tapped coin. NoRound checks the draws of Game4VM.Flip
 * directly.
 */
using Microsoft.Maui.Controls;
using Phone;
using PirateTreasure.ViewModels;
using SkiaSharp.Extended.UI.Controls;
using Xunit;
using static PirateTreasure.Tests.Phone;

namespace PirateTreasure.Tests;

public class Game4Tests
{
    [Fact]
    public void ACoin_TakesTheBet_FlipsAllFour_AndTheResultPageOpensWhenTheAnimationEnds()
    {
        Open("Game4");
        PhoneApp.Tap("Go");
        Assert.False(Enabled("Minus") || Enabled("Plus") || Enabled("Go"));
        var mark = Mark;
        PhoneApp.Tap("Coin2");
        Assert.Equal("2900", Text("BalanceValue"));
        var game = ViewModel<Game4VM>();
        Assert.Equal(new[] { game.Prize1Display, game.Prize2Display, game.Prize3Display, game.Prize4Display },
            new[] { Text("Value1"), Text("Value2"), Text("Value3"), Text("Value4") });
        // Coin4's image turning to coin2.png shows that every coin flips, not only the tapped one.
        Assert.Equal("coin2.png", Source("Coin4"));
        Assert.True(PhoneApp.Find<SKLottieView>("Animation").IsPlaying);
        Assert.Contains("sound plays coin.mp3", EventsSince(mark));

        PhoneApp.Tap("Coin3");
        // A second coin in the same round takes no further bet.
        Assert.Equal(2900, Stored("Balance", 0));
        WaitFor("ResultPage");
        Assert.Equal((game.Prize2 * 100, game.Prize2 > 0), (ResultVM.Score, ResultVM.IsWin));
    }

    [Fact]
    public void NoRound_HasAllCoinsAtX1OrAllAtX0()
    {
        Start(NoService, ("Balance", 20000));
        var game = new Game4VM();
        for (var i = 0; i < 200; i++)
        {
            game.Flip().Wait();
            var prizes = new[] { game.Prize1, game.Prize2, game.Prize3, game.Prize4 };
            // Each multiplier lies between 0 and 3, and no round gives all four coins 1 or all
            // four 0.
            Assert.All(prizes, p => Assert.InRange(p, 0, 3));
            Assert.False(prizes.All(p => p == 1) || prizes.All(p => p == 0));
        }
    }

    [Fact]
    public void WhileTheAppSleeps_NoResultPageOpens_AndRestartTurnsTheCoinsBack()
    {
        Open("Game4");
        PhoneApp.Tap("Coin1");
        Handset.Sleep();
        // After three seconds asleep, the game page must still be showing once the app resumes.
        PhoneApp.Wait(3000);
        Handset.Resume();
        Assert.Equal("Game4Page", Shown);

        // A new tap after resuming, followed by Restart, turns Coin1 back and hides its value.
        PhoneApp.Tap("Coin1");
        PhoneApp.Tap("Restart");
        Assert.Equal("coin1.png", Source("Coin1"));
        Assert.False(PhoneApp.Find<Label>("Value1").IsVisible);
    }

    [Fact]
    public void Go_WithABetAboveTheBalance_AsksToReset_AndLeavesTheBetOpen()
    {
        Open("Game4", ("Balance", 50));
        PhoneApp.Tap("Go");
        Assert.Equal("Low balance", Handset.Alert.Title);
        Handset.Answer("No");
        Assert.True(Enabled("Go") && Enabled("Plus"));
        PhoneApp.Tap("Go");
        Handset.Answer("Yes");
        WaitFor("SettingsPage");
        Handset.Back();
        WaitFor("Game4Page");
    }
}
