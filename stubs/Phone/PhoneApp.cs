// Stand-in for the phone's screen and touch: starts the app on the Android stand-in, reads what
// the page that is up shows (its named elements, found as the page's fields) and taps them.
using System.Reflection;
using System.Text;
using Microsoft.Maui.Controls;
using SkiaSharp.Extended.UI.Controls;
using Syncfusion.Maui.Buttons;

namespace Phone;

public static class PhoneApp
{
    static int shownEvents;

    public static void Start()
    {
        shownEvents = Handset.Events.Count;
        Handset.Launch(typeof(PirateTreasure.App).Assembly);
    }

    /// <summary>The page that is up.</summary>
    public static Page Page => OnUiThread(() => Shell.Current?.CurrentPage);

    /// <summary>The element that the page holds in the field of that name.</summary>
    public static T Find<T>(string name) where T : Element => (T)Find(name);

    /// <summary>
    /// A tap here clicks an ImageButton or raises a view's TapGestureRecognizers, and does nothing
    /// for other controls such as a Button or a switch, unlike a real touch.
    /// </summary>
    public static void Tap(string name)
    {
        var element = Find(name) ?? throw new ArgumentException($"{Page?.GetType().Name} has no element '{name}'");
        Handset.UiThread.Run(() =>
        {
            switch (element)
            {
                case ImageButton imageButton:
                    imageButton.SendClicked();
                    break;
                case View view when view.IsEnabled:
                    foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>())
                        typeof(TapGestureRecognizer).GetMethod("SendTapped", BindingFlags.Instance | BindingFlags.NonPublic)!
                            .Invoke(tap, new object[] { view, null });
                    break;
            }
        });
    }

    public static void Wait(int milliseconds)
    {
        Thread.Sleep(milliseconds);
        Handset.UiThread?.WaitIdle();
    }

    /// <summary>What a person sees: the page, its visible named elements, the open alert, and what
    /// the app did to the device since the last look.</summary>
    public static string Show()
    {
        var text = new StringBuilder();
        if (Handset.UiThread?.IsRunning == true)
            Handset.UiThread.Run(() => Describe(text));
        var events = Handset.Events;
        for (; shownEvents < events.Count; shownEvents++)
            text.AppendLine($"device: {events[shownEvents]}");
        if (Handset.Crash != null)
            text.AppendLine("the app has ended");
        return text.ToString();
    }

    static void Describe(StringBuilder text)
    {
        var page = Shell.Current?.CurrentPage;
        text.AppendLine($"page: {page?.GetType().Name}");
        // Only elements held in the page's own fields are listed, and Look gives null for types
        // other than the five it knows, so those stay out, unlike a real screen that shows every
        // visible element.
        foreach (var field in Fields(page))
        {
            if (field.GetValue(page) is VisualElement element && Visible(element) && Look(element) is string look)
                text.AppendLine($"  {field.Name}: {look}{(element.IsEnabled ? "" : ", disabled")}{(element.Opacity < 1 ? $", opacity {element.Opacity}" : "")}");
        }
        if (Handset.Alert is Alert alert)
            text.AppendLine($"alert: {alert.Title}{(alert.Message == null ? "" : $" - {alert.Message}")} [{string.Join("] [", alert.Buttons)}]");
    }

    static string Look(VisualElement element) => element switch
    {
        Label label => $"\"{label.Text}\"",
        ImageButton button => $"button {Source(button.Source)}",
        Image image => $"image {Source(image.Source)}",
        SfSwitch toggle => $"switch {(toggle.IsOn == true ? "on" : "off")}",
        SKLottieView lottie => $"animation {lottie.Source} {(lottie.IsPlaying ? "playing" : "still")}",
        _ => null
    };

    static string Source(ImageSource source) => source switch
    {
        null => "(none)",
        FileImageSource file => file.File,
        StreamImageSource => "(downloaded image)",
        _ => source.ToString()
    };

    static bool Visible(VisualElement element)
    {
        for (Element e = element; e is VisualElement v; e = e.Parent)
            if (!v.IsVisible)
                return false;
        return true;
    }

    static IEnumerable<FieldInfo> Fields(Page page) => page == null ? [] :
        page.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly)
            .Where(f => typeof(Element).IsAssignableFrom(f.FieldType));

    static Element Find(string name) => OnUiThread(() =>
    {
        var page = Shell.Current?.CurrentPage;
        return Fields(page).FirstOrDefault(f => f.Name == name)?.GetValue(page) as Element;
    });

    static T OnUiThread<T>(Func<T> read)
    {
        T value = default;
        Handset.UiThread.Run(() => value = read());
        return value;
    }
}
