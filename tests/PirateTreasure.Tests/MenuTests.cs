/*
 * Checks the map menu. It covers which games each MenuState unlocks, the path and ship images, how
 * the theme music follows sleep and navigation, and how a game button's margin follows the
 * display's pixel size and density. StartAtMenu and Open come from the Phone helpers.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Phone;
using Xunit;
using static PirateTreasure.Tests.Phone;

namespace PirateTreasure.Tests;

public class MenuTests
{
    [Fact]
    public void TheTheme_PlaysWhileSoundsAreOn_AndStopsOnLeavingOrSleeping()
    {
        var mark = Mark;
        StartAtMenu();
        Assert.Contains("sound plays pirates.mp3", EventsSince(mark));

        mark = Mark;
        Handset.Sleep();
        Assert.Contains("sound stops pirates.mp3", EventsSince(mark));

        // After sleep, Restart brings the menu back with the theme, and leaving for Game1 stops
        // it.
        Restart();
        WaitFor("MenuPage");
        mark = Mark;
        PhoneApp.Tap("Game1");
        WaitFor("Game1Page");
        Assert.Contains("sound stops pirates.mp3", EventsSince(mark));

        mark = Mark;
        // With Sounds off, a fresh start plays no theme.
        StartAtMenu(("Sounds", false));
        Assert.DoesNotContain("sound plays pirates.mp3", EventsSince(mark));
    }

    [Fact]
    public void AtFirst_OnlyGame1IsOpen()
    {
        StartAtMenu();
        Assert.True(Enabled("Game1"));
        foreach (var game in new[] { "Game2", "Game3", "Game4" })
        {
            Assert.False(Enabled(game));
            // Locked games show at 0.8 opacity, and a tap on one leaves the menu showing.
            Assert.Equal(0.8, PhoneApp.Find<VisualElement>(game).Opacity);
        }
        PhoneApp.Tap("Game2");
        Assert.Equal("MenuPage", Shown);
    }

    [Theory]
    [InlineData(1, "menu_path2.png", "menu_shipright.png")]
    [InlineData(2, "menu_path3.png", "menu_shipleft.png")]
    [InlineData(3, "menu_path4.png", "menu_shipright.png")]
    public void EachMenuState_OpensTheGamesUpToIt_AndMovesTheShip(int state, string path, string ship)
    {
        StartAtMenu(("MenuState", state));
        // Games up to MenuState + 1 are open: state 2 opens Game2 and Game3 but not Game4, and
        // shows menu_path3.png.
        for (var game = 2; game <= 4; game++)
            Assert.Equal(game <= state + 1, Enabled($"Game{game}"));
        Assert.Equal(path, Source("PathImage"));
        Assert.Equal(ship, Source("Ship"));
    }

    /// <summary>
    /// Rows 1 and 3 differ only in density and change the top margin. Rows 2 and 1 differ in height
    /// and density and change the right margin.
    /// </summary>
    [Theory]
    [InlineData(1080, 2400, 3.5f, 230, 0)]
    [InlineData(1080, 1920, 2.75f, 230, -10)]
    [InlineData(1080, 2400, 2.75f, 215, 0)]
    public void TheLayout_FollowsTheDisplay(int width, int height, float density, double game3Top, double game3Right)
    {
        Start(NoService, ("PrivacyWaits", false));
        Handset.WidthPixels = width;
        Handset.HeightPixels = height;
        Handset.Density = density;
        // The display is set after the first start, so the menu reached after the Restart is laid
        // out with it.
        Restart();
        WaitFor("MenuPage");
        Assert.Equal(new Thickness(0, game3Top, game3Right, 0), PhoneApp.Find<View>("Game3").Margin);
    }

    [Fact]
    public void EachOpenGame_AndSettings_OpenFromTheMenu()
    {
        // Opens each game in turn to check that each one can be reached.
        foreach (var game in new[] { "Game1", "Game2", "Game3", "Game4" })
            Open(game);
        StartAtMenu();
        PhoneApp.Tap("Settings");
        WaitFor("SettingsPage");
    }
}
