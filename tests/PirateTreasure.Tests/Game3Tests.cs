/*
 * Exercises the bubble game. The bet buys one push per 100, and each push pops a bubble that
 * reveals a prize, which either adds to the running win or multiplies it. A test can fix the
 * prizes by copying them over the start of the view model's Board before Go.
 */
using Microsoft.Maui.Controls;
using Phone;
using PirateTreasure.ViewModels;
using SkiaSharp.Extended.UI.Controls;
using Xunit;
using static PirateTreasure.Tests.Phone;

namespace PirateTreasure.Tests;

public class Game3Tests
{
    [Fact]
    public void Go_GivesAPushPer100_EachBubbleShowsItsPrize_AndTheLastPushOpensTheResultPage()
    {
        Open("Game3", ("MenuState", 2));
        // Bubbles 1 to 5 get 50, x2, 100, x3 and 0. Four taps on Plus make the bet 500, so Go
        // leaves a balance of 2500 and five pushes.
        new[] { Prize.Fifty, Prize.Double, Prize.OneHundred, Prize.Triple, Prize.Zero }.CopyTo(ViewModel<Game3VM>().Board, 0);
        for (var i = 0; i < 4; i++)
            PhoneApp.Tap("Plus");
        PhoneApp.Tap("Go");
        Assert.Equal(("2500", "5"), (Text("BalanceValue"), Text("PushNumber")));
        Assert.False(Enabled("Minus") || Enabled("Plus"));

        var mark = Mark;
        PhoneApp.Tap("Pop1");
        // Popping Pop1 shows its 50, hides the bubble image and plays its animation and sound. A
        // second tap on it uses no push.
        Assert.Equal(("50", "50", "4"), (Text("Prize1"), Text("WinValue"), Text("PushNumber")));
        Assert.Null(Source("Pop1"));
        Assert.True(PhoneApp.Find<SKLottieView>("Animation1").IsPlaying);
        Assert.Contains("sound plays pop.mp3", EventsSince(mark));
        PhoneApp.Tap("Pop1");
        Assert.Equal("4", Text("PushNumber"));

        // The win goes 50 × 2 = 100, then 100 + 100 = 200, then 200 × 3 = 600.
        foreach (var (pop, prize, win) in new[] { (2, "x2", "100"), (3, "100", "200"), (4, "x3", "600") })
        {
            PhoneApp.Tap($"Pop{pop}");
            Assert.Equal((prize, win), (Text($"Prize{pop}"), Text("WinValue")));
        }
        // Pop5 holds Zero and is the last push, so the win stays 600, the result page opens and
        // MenuState moves to 3.
        PhoneApp.Tap("Pop5");
        WaitFor("ResultPage");
        Assert.Equal("+ 600", Text("Score"));
        Assert.Equal(3, Stored("MenuState", 0));

        PhoneApp.Tap("Next");
        WaitFor("Game3Page");
        // After Next no round has started, so a tap reveals nothing.
        PhoneApp.Tap("Pop6");
        Assert.False(PhoneApp.Find<Label>("Prize6").IsVisible);
    }

    [Fact]
    public void TapsBeforeGo_DoNothing_AndRestart_GivesAFreshClosedBoard()
    {
        Open("Game3");
        PhoneApp.Tap("Pop1");
        Assert.False(PhoneApp.Find<Label>("Prize1").IsVisible);
        PhoneApp.Tap("Plus");
        PhoneApp.Tap("Go");
        // Pop24 is popped so that Restart has an opened bubble to close.
        PhoneApp.Tap("Pop24");
        PhoneApp.Tap("Restart");
        Assert.Equal(("popit_red.png", "popit_purple.png"), (Source("Pop1"), Source("Pop24")));
        Assert.False(PhoneApp.Find<Label>("Prize24").IsVisible);
        Assert.Equal(("100", "1"), (Text("Bet"), Text("PushNumber")));
        Assert.True(Enabled("Minus") && Enabled("Plus"));
    }

    [Fact]
    public void ABetAboveTheBalance_AsksToReset_AndGivesNoPushes()
    {
        Open("Game3", ("Balance", 50));
        PhoneApp.Tap("Go");
        Handset.Answer("No");
        PhoneApp.Tap("Pop1");
        Assert.False(PhoneApp.Find<Label>("Prize1").IsVisible);
        Assert.Equal(50, Stored("Balance", 0));
        PhoneApp.Tap("Go");
        Handset.Answer("Yes");
        WaitFor("SettingsPage");
        Handset.Back();
        WaitFor("Game3Page");
    }
}
