/*
 * Exercises the first game, a three-by-three board where the player places blue gems and the
 * device answers with yellow ones. Most tests open Game1Page through the Phone helpers. They tap
 * views by name and read texts, image sources, enabled flags and stored settings. Some tests first
 * lay a prepared board into the view model. The Theory builds a Game1VM directly and calls
 * CheckWinConditions, which tests line detection apart from the page.
 */
using Microsoft.Maui.Controls;
using Phone;
using PirateTreasure.ViewModels;
using Xunit;
using static PirateTreasure.Tests.Phone;

namespace PirateTreasure.Tests;

public class Game1Tests
{
    /// <summary>
    /// Short names, so that the boards below read as three rows of three with the top row first.
    /// </summary>
    const State B = State.Blue, Y = State.Yellow, N = State.None;

    /// <summary>
    /// Overwrites the live view model's board in place from index 0, so the next tap plays on the
    /// laid board.
    /// </summary>
    static void Lay(params State[] board) => board.CopyTo(ViewModel<Game1VM>().Board, 0);

    /// <summary>
    /// Reads the sources of Gem1 to Gem9, where null means an empty cell.
    /// </summary>
    static string[] Gems() => Enumerable.Range(1, 9).Select(i => Source($"Gem{i}")).ToArray();

    [Fact]
    public void TheBet_MovesBy100Within100To900_AndWinShowsTwiceIt()
    {
        Open("Game1");
        PhoneApp.Tap("Minus");
        Assert.Equal(("100", "200"), (Text("Bet"), Text("WinValue")));
        // Eight taps reach 900. The ninth checks that the bet stops there, with the win at 2 × 900
        // = 1800.
        for (var i = 0; i < 9; i++)
            PhoneApp.Tap("Plus");
        Assert.Equal(("900", "1800"), (Text("Bet"), Text("WinValue")));
    }

    [Fact]
    public void TheFirstGem_TakesTheBet_AndTheDeviceAnswersInTheCentreAboutASecondLater()
    {
        Open("Game1");
        PhoneApp.Tap("Gem1");
        // The first gem takes the bet of 100 at once, both on screen and in storage.
        Assert.Equal("2900", Text("BalanceValue"));
        Assert.Equal(2900, Stored("Balance", 0));
        Assert.Equal("gem_blue.png", Source("Gem1"));
        Assert.Null(Source("Gem5"));
        // Gem5 is the centre cell, and the device's yellow gem lands there after a delay, so the
        // test polls.
        WaitUntil(() => Source("Gem5") == "gem_yellow.png");
        PhoneApp.Tap("Gem2");
        // A second gem in the same round charges nothing more.
        Assert.Equal(2900, Stored("Balance", 0));
    }

    [Fact]
    public void ABlueLine_IsShown_ThenTheResultPageOpensWithTwiceTheBet_AndGame2Opens()
    {
        Open("Game1", ("MenuState", 0));
        PhoneApp.Tap("Plus");
        // With the bet at 200, tapping Gem3 completes the top row B B B, so the win is 2 × 200 =
        // 400 and MenuState rises from 0 to 1.
        Lay(B, B, N, Y, Y, N, N, N, N);
        PhoneApp.Tap("Gem3");
        WaitUntil(() => PhoneApp.Find<Image>("ResultLine").IsVisible);
        Assert.Equal("result_line_horizontal.png", Source("ResultLine"));
        WaitFor("ResultPage");
        Assert.Equal("+ 400", Text("Score"));
        Assert.Equal(1, Stored("MenuState", 0));
    }

    [Fact]
    public void AFullBoardWithNoLine_GivesTheBetBack_AndOpensTheResultPage()
    {
        Open("Game1");
        // Gem9 fills the last cell. The rows B Y B, B Y Y and Y B B hold no line of three in any
        // direction, so the round ends without a win.
        Lay(B, Y, B, B, Y, Y, Y, B, N);
        PhoneApp.Tap("Gem9");
        WaitFor("ResultPage");
        Assert.Equal(3100, Stored("Balance", 0));
        Assert.Equal("+ 0", Text("Score"));
    }

    [Fact]
    public void TheDevice_TakesItsOwnWinningMove_ElseBlocksTheFirstLineItFinds()
    {
        Open("Game1");
        // After Gem6 the board is N Y B / N Y B / N N N. Yellow can complete the middle column at
        // Gem8, and the round ends with + 0.
        Lay(N, Y, B, N, Y, N, N, N, N);
        PhoneApp.Tap("Gem6");
        WaitFor("ResultPage");
        Assert.Equal("+ 0", Text("Score"));

        Open("Game1");
        // After Gem2, blue threatens the top row at Gem3 while yellow could finish the middle row
        // at Gem6. The test expects yellow on Gem3 and Gem6 left empty.
        Lay(B, N, N, Y, Y, N, N, N, N);
        PhoneApp.Tap("Gem2");
        WaitUntil(() => Source("Gem3") == "gem_yellow.png");
        Assert.Null(Source("Gem6"));
    }

    /// <summary>
    /// The cases are blue down the left column, yellow from top right to bottom left, and yellow
    /// along the bottom row.
    /// </summary>
    [Theory]
    [InlineData(new[] { B, N, N, B, N, N, B, N, N }, GameResult.Vertical1, true)]
    [InlineData(new[] { N, N, Y, N, Y, N, Y, N, N }, GameResult.DiaginalTopRight, false)]
    [InlineData(new[] { N, N, N, N, N, N, Y, Y, Y }, GameResult.Horizontal3, false)]
    public void EveryLine_EndsTheGame_AsAWinForBlueOrALossForYellow(State[] board, GameResult line, bool win)
    {
        Start();
        var game = new Game1VM();
        var won = false;
        var lost = false;
        game.Win += (_, _) => won = true;
        game.Lose += (_, _) => lost = true;
        board.CopyTo(game.Board, 0);
        // For a line, CheckWinConditions returns true and sets Result to it. It raises Win for a
        // blue line and Lose for a yellow one.
        Assert.True(game.CheckWinConditions());
        Assert.Equal((line, win, !win), (game.Result, won, lost));
    }

    [Fact]
    public void TheWholeBalance_CanBeBet_AndABetAboveTheBalance_AsksToReset_AndChargesNothing()
    {
        Open("Game1", ("Balance", 100));
        // With a balance of 100, a bet of 100 is still allowed and leaves 0.
        PhoneApp.Tap("Gem1");
        Assert.Equal(("0", 0), (Text("BalanceValue"), Stored("Balance", 3000)));
        WaitUntil(() => Source("Gem5") != null);
        PhoneApp.Tap("Restart");
        // The bet of 100 now exceeds the balance of 0, so the tap raises the Low balance alert
        // instead of placing a gem. No stays on the page, and Yes after Go opens settings.
        PhoneApp.Tap("Gem1");
        Assert.Equal("Low balance", Handset.Alert.Title);
        Handset.Answer("No");
        Assert.Equal("Game1Page", Shown);
        Assert.Null(Source("Gem1"));
        Assert.Equal(0, Stored("Balance", 3000));
        PhoneApp.Tap("Go");
        Handset.Answer("Yes");
        WaitFor("SettingsPage");
        Handset.Back();
        WaitFor("Game1Page");
    }

    [Fact]
    public void Go_LocksTheBet_AndRestart_ClearsTheBoardAndTheBet()
    {
        Open("Game1");
        PhoneApp.Tap("Plus");
        PhoneApp.Tap("Go");
        // Go disables Minus, Plus and itself, so the bet cannot change during the round.
        Assert.False(Enabled("Minus") || Enabled("Plus") || Enabled("Go"));
        PhoneApp.Tap("Gem1");
        WaitUntil(() => Source("Gem5") != null);
        PhoneApp.Tap("Restart");
        Assert.True(Enabled("Minus") && Enabled("Plus") && Enabled("Go"));
        Assert.Equal("100", Text("Bet"));
        Assert.All(Gems(), Assert.Null);
    }

    [Fact]
    public void Sleep_DiscardsTheRound()
    {
        Open("Game1");
        PhoneApp.Tap("Gem1");
        WaitUntil(() => Source("Gem5") != null);
        // Sleeping and resuming empties all nine cells, even though a blue and a yellow gem were
        // placed.
        Handset.Sleep();
        Handset.Resume();
        Assert.All(Gems(), Assert.Null);
    }

    [Fact]
    public void HomeAndBack_OpenTheMenu_AndSettingsReturnsHere()
    {
        Open("Game1");
        // The Home button and the hardware back both lead to the menu, while back from settings
        // returns to the game.
        PhoneApp.Tap("Home");
        WaitFor("MenuPage");
        PhoneApp.Tap("Game1");
        WaitFor("Game1Page");
        Handset.Back();
        WaitFor("MenuPage");
        PhoneApp.Tap("Game1");
        WaitFor("Game1Page");
        PhoneApp.Tap("Settings");
        WaitFor("SettingsPage");
        Handset.Back();
        WaitFor("Game1Page");
    }
}
