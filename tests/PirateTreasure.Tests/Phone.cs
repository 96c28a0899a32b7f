using System.Reflection;
using System.Text.Json;
using Microsoft.Maui.Controls;
using Phone;
using PirateTreasure.Models;
using PirateTreasure.ViewModels;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PirateTreasure.Tests;

/// <summary>Starts the app on the phone stand-in as the start command does, one app at a time.</summary>
static class Phone
{
    /// <summary>A closed port on this machine: no banner service answers there.</summary>
    public const string NoService = "http://127.0.0.1:9/welcomeScreen";

    /// <summary>A fresh phone with the given stored values, started with the banner at that address.</summary>
    public static void Start(string banner = NoService, params (string Key, object Value)[] stored)
    {
        Handset.DataFolder = Directory.CreateTempSubdirectory("phone").FullName;
        Handset.ApiLevel = 34;
        Handset.WidthPixels = 1080;
        Handset.HeightPixels = 2400;
        Handset.Density = 2.75f;
        var values = new Dictionary<string, string>();
        foreach (var (key, value) in stored)
            values[key] = Convert.ToString(value);
        File.WriteAllText(Path.Combine(Handset.DataFolder, "preferences.json"), JsonSerializer.Serialize(values));
        Restart(banner);
    }

    /// <summary>Quits the app and starts it again on the same phone, as a new process.</summary>
    public static void Restart(string banner = NoService)
    {
        Handset.Quit();
        // A new process has none of the last one's static state.
        typeof(Banner).GetField("Done", BindingFlags.Static | BindingFlags.NonPublic)!.SetValue(null, null);
        Banner.ActionUrl = null;
        Banner.ImgSource = null;
        NavigationVM.PrevPage = null;
        Environment.SetEnvironmentVariable("BANNER_SERVICE_URL", banner);
        PhoneApp.Start();
    }

    /// <summary>Starts with privacy accepted, and waits for the menu.</summary>
    public static void StartAtMenu(params (string Key, object Value)[] stored)
    {
        Start(NoService, [("PrivacyWaits", false), .. stored]);
        WaitFor("MenuPage");
    }

    /// <summary>From the menu, opens a game by its button.</summary>
    public static void Open(string game, params (string Key, object Value)[] stored)
    {
        StartAtMenu([("MenuState", 3), .. stored]);
        PhoneApp.Tap(game);
        WaitFor(game + "Page");
    }

    public static string Shown => PhoneApp.Page?.GetType().Name;

    public static void WaitFor(string page, int milliseconds = 10000) => WaitUntil(() => Shown == page, milliseconds);

    public static void WaitUntil(Func<bool> condition, int milliseconds = 10000)
    {
        for (var waited = 0; !condition(); waited += 50)
        {
            Assert.True(waited < milliseconds, $"waited {milliseconds} ms on {Shown}:\n{PhoneApp.Show()}");
            PhoneApp.Wait(50);
        }
    }

    public static string Text(string name) => PhoneApp.Find<Label>(name).Text;

    public static string Source(string name) => PhoneApp.Find<Element>(name) switch
    {
        Image image => (image.Source as FileImageSource)?.File,
        ImageButton button => (button.Source as FileImageSource)?.File,
        _ => null
    };

    public static bool Enabled(string name) => PhoneApp.Find<VisualElement>(name).IsEnabled;

    /// <summary>Everything the app did to the device since the mark.</summary>
    public static IEnumerable<string> EventsSince(int mark) => Handset.Events.Skip(mark);

    public static int Mark => Handset.Events.Count;

    public static T Stored<T>(string key, T fallback) => Preferences.Default.Get(key, fallback);

    /// <summary>The page's view model, to lay a board before a move.</summary>
    public static T ViewModel<T>() => (T)PhoneApp.Page.GetType().GetField("VM", BindingFlags.Instance | BindingFlags.NonPublic)!.GetValue(PhoneApp.Page);
}
