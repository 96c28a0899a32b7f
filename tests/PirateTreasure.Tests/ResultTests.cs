using Microsoft.Maui.Controls;
using Phone;
using SkiaSharp.Extended.UI.Controls;
using PirateTreasure.ViewModels;
using Xunit;
using static PirateTreasure.Tests.Phone;

namespace PirateTreasure.Tests;

public class ResultTests
{
    /// <summary>
    /// Short names keep each nine-cell board readable as three rows of three.
    /// </summary>
    const State B = State.Blue, Y = State.Yellow, N = State.None;

    /// <summary>Plays Game1 to a result: a win when the player completes the top row, else a loss.</summary>
    static void PlayGame1(bool win, params (string Key, object Value)[] stored)
    {
        Open("Game1", stored);
        (win ? new[] { B, B, N, Y, Y, N, N, N, N } : new[] { B, N, N, N, Y, N, N, Y, N }).CopyTo(ViewModel<Game1VM>().Board, 0);
        PhoneApp.Tap("Gem3");
        WaitFor("ResultPage");
    }

    [Fact]
    public void AWin_ShowsTheScore_AddsItToTheBalance_PlaysWinAndVibratesLong()
    {
        var mark = Mark;
        PlayGame1(true);
        Assert.Equal(("+ 200", "win_label.png", "treasure.png"), (Text("Score"), Source("HeaderImg"), Source("Chest")));
        // The fallback of 0 makes this fail unless 3200 was really stored, which is 3000 plus the
        // 200 won.
        Assert.Equal(3200, Stored("Balance", 0));
        Assert.Contains("sound plays win.mp3", EventsSince(mark));
        Assert.Contains("vibrate 2000 ms", EventsSince(mark));
    }

    [Fact]
    public void ALoss_ShowsNothingWon_TheClosedChest_AndPlaysLose()
    {
        var mark = Mark;
        PlayGame1(false);
        Assert.Equal(("+ 0", "lose_label.png", "treasure_closed.png", "restart.png"),
            (Text("Score"), Source("HeaderImg"), Source("Chest"), Source("Next")));
        // With a fallback of 3000 this holds whether the loss stored an unchanged balance or
        // stored none.
        Assert.Equal(3000, Stored("Balance", 3000));
        Assert.Contains("sound plays lose.mp3", EventsSince(mark));
    }

    [Fact]
    public void WithSoundsAndVibrationOff_NothingPlaysOrVibrates()
    {
        var mark = Mark;
        PlayGame1(true, ("Sounds", false), ("Vibration", false));
        Assert.DoesNotContain(EventsSince(mark), e => e.StartsWith("sound plays") || e.StartsWith("vibrate"));
    }

    [Fact]
    public void NextAndBack_ReturnToTheGame_HomeOpensTheMenu_AndSettingsReturnsHere()
    {
        PlayGame1(false);
        PhoneApp.Tap("Next");
        WaitFor("Game1Page");
        // A win after a loss looks like a first win, and coming back from settings pays it no more.
        new[] { B, B, N, Y, Y, N, N, N, N }.CopyTo(ViewModel<Game1VM>().Board, 0);
        PhoneApp.Tap("Gem3");
        WaitFor("ResultPage");
        // The win animation may not be playing yet when the page shows, so the test polls for it.
        WaitUntil(() => PhoneApp.Find<SKLottieView>("Animation").IsPlaying);
        Assert.True(PhoneApp.Find<Image>("Shine").IsVisible && PhoneApp.Find<SKLottieView>("Animation").IsVisible);
        Assert.Equal(1, Grid.GetRow(PhoneApp.Find<Image>("Chest")));
        PhoneApp.Tap("Settings");
        WaitFor("SettingsPage");
        Handset.Back();
        WaitFor("ResultPage");
        // Still 3200 and not 3400, so returning from settings did not pay the win a second time.
        Assert.Equal(("+ 200", 3200), (Text("Score"), Stored("Balance", 0)));
        Handset.Back();
        WaitFor("Game1Page");
        // PlayGame1 starts a fresh phone with a new data folder, so this loss runs on a new
        // balance.
        PlayGame1(false);
        PhoneApp.Tap("Home");
        WaitFor("MenuPage");
    }

    [Fact]
    public void WinningAnEarlierGameAgain_KeepsTheLaterGamesOpen_AfterARestart()
    {
        // A stored MenuState of 2 stays 2 after the Game1 win, and after the restart the menu
        // opens Game3 but not Game4.
        PlayGame1(true, ("MenuState", 2));
        Assert.Equal(2, Stored("MenuState", 0));
        Restart();
        WaitFor("MenuPage");
        Assert.True(Enabled("Game3"));
        Assert.False(Enabled("Game4"));
    }
}
