/*
 * Opens the settings page from the menu on a fresh phone. Checks its switches, the background
 * stepper and the score reset against the stored preferences, including after a restart that keeps
 * the same data folder.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Phone;
using PirateTreasure.ViewModels;
using Syncfusion.Maui.Buttons;
using Xunit;
using static PirateTreasure.Tests.Phone;

namespace PirateTreasure.Tests;

public class SettingsTests
{
    static void OpenSettings(params (string Key, object Value)[] stored)
    {
        StartAtMenu(stored);
        PhoneApp.Tap("Settings");
        WaitFor("SettingsPage");
    }

    [Fact]
    public void TheSwitches_ShowTheStoredValues_AndStoreEachChange()
    {
        OpenSettings(("Vibration", false));
        // Sounds was not stored, so it shows its default of on.
        Assert.Equal((true, false), (PhoneApp.Find<SfSwitch>("Sounds").IsOn, PhoneApp.Find<SfSwitch>("Vibration").IsOn));
        PhoneApp.Tap("Sounds");
        PhoneApp.Tap("Vibration");
        // Each tap flips one switch and stores its new value at once, without leaving the page.
        Assert.Equal((false, true), (Stored("Sounds", true), Stored("Vibration", false)));
        Assert.Equal(Color.FromArgb("#9B4005"), PhoneApp.Find<SfSwitch>("Sounds").SwitchSettings.TrackBackground);
    }

    [Fact]
    public void UpAndDown_StepThroughTheBackgrounds_StopAtTheEnds_AndAreKept()
    {
        OpenSettings();
        // From background 1, three taps reach 4; the fourth tap shows the stepper stops there, and
        // the page background follows the preview.
        for (var i = 0; i < 4; i++)
            PhoneApp.Tap("Up");
        Assert.Equal(("settings_background_preview4.png", "background4.png"), (Source("Preview"), Source("BackImg")));
        PhoneApp.Tap("Down");
        Assert.Equal(("settings_background_preview3.png", "background3.png"), (Source("Preview"), Source("BackImg")));
        Assert.Equal(3, Stored("BackgroundNumber", 1));

        // Restart keeps the data folder, so the stored 3 picks background3 for the game page.
        Restart();
        WaitFor("MenuPage");
        PhoneApp.Tap("Game1");
        WaitFor("Game1Page");
        Assert.Equal("background3.png", Source("BackImg"));
        PhoneApp.Tap("Settings");
        WaitFor("SettingsPage");
        // Three taps from 3 would go past 1; the stepper stops at 1 and stores it.
        for (var i = 0; i < 3; i++)
            PhoneApp.Tap("Down");
        Assert.Equal(("settings_background_preview1.png", 1), (Source("Preview"), Stored("BackgroundNumber", 1)));
    }

    [Fact]
    public void ResetScore_AsksFirst_AndOkResetsTheBalanceAlone()
    {
        OpenSettings(("Balance", 500), ("MenuState", 3), ("Vibration", false));
        PhoneApp.Tap("ResetScore");
        Assert.Equal("Confirmation", Handset.Alert.Title);
        Handset.Answer("Cancel");
        // Cancel leaves the stored balance of 500.
        Assert.Equal(500, Stored("Balance", 3000));

        PhoneApp.Tap("ResetScore");
        Handset.Answer("OK");
        // OK sets the balance back to 3000 and leaves the other stored values, such as MenuState
        // and Vibration.
        Assert.Equal((3000, 3, false), (ScoreVM.Balance, Stored("MenuState", 0), Stored("Vibration", true)));
        Restart();
        WaitFor("MenuPage");
    }

    [Fact]
    public void Home_OpensTheMenu_AndBackReturnsToThePageThatOpenedSettings()
    {
        OpenSettings();
        Handset.Back();
        WaitFor("MenuPage");
        PhoneApp.Tap("Settings");
        WaitFor("SettingsPage");
        PhoneApp.Tap("Home");
        WaitFor("MenuPage");
    }
}
