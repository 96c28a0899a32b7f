// Stand-in for the phone itself: its settings (API level, display, where app data is kept), the UI
// thread, what the app did to the device, the open alert, and the launch of an app as Android
// does it (the [Application] class, then the MainLauncher activity).
using System.Collections.Concurrent;
using System.Reflection;
using Android.Runtime;

namespace Phone;

public static class Handset
{
    // Each setting comes from an environment variable of the same name, else a common phone.
    public static int ApiLevel { get; set; } = Setting("PHONE_API_LEVEL", 34);
    public static int WidthPixels { get; set; } = Setting("PHONE_WIDTH_PX", 1080);
    public static int HeightPixels { get; set; } = Setting("PHONE_HEIGHT_PX", 2400);
    public static float Density { get; set; } = Setting("PHONE_DENSITY", 2.75f);
    public static string DataFolder { get; set; } = Environment.GetEnvironmentVariable("PHONE_DATA_DIR")
        ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".phone-data");

    static readonly List<string> events = new();

    /// <summary>Everything the app did to the device, in order.</summary>
    public static IReadOnlyList<string> Events
    {
        get { lock (events) return events.ToArray(); }
    }

    public static void Report(string what)
    {
        lock (events) events.Add(what);
    }

    public static Looper UiThread { get; private set; }
    public static Android.App.Activity Activity { get; private set; }

    /// <summary>The exception that ended the app, or null while it runs.</summary>
    public static Exception Crash { get; private set; }

    public static Alert Alert { get; internal set; }

    /// <summary>
    /// Starts the app in a fresh process: the assembly's [Application] class is created and gets
    /// OnCreate, then the MainLauncher activity is created and resumed, all on a new UI thread.
    /// </summary>
    public static void Launch(Assembly app)
    {
        Quit();
        AndroidEnvironment.Reset();
        Crash = null;
        Alert = null;
        UiThread = new Looper();
        var types = app.GetTypes();
        var applicationType = types.Single(t => t.GetCustomAttribute<Android.App.ApplicationAttribute>() != null);
        var activityType = types.Single(t => t.GetCustomAttribute<Android.App.ActivityAttribute>()?.MainLauncher == true);
        UiThread.Run(() =>
        {
            var application = (Android.App.Application)Activator.CreateInstance(applicationType, IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
            Android.App.Application.Context = application;
            application.OnCreate();
            Activity = (Android.App.Activity)Activator.CreateInstance(activityType);
            Activity.PerformCreate();
            Activity.PerformResume();
        });
        UiThread.WaitIdle();
    }

    /// <summary>The home button: the activity is paused and stopped, the app sleeps.</summary>
    public static void Sleep() => UiThread.Run(() => Activity.PerformStop());

    /// <summary>Back to the app: the activity restarts and resumes.</summary>
    public static void Resume() => UiThread.Run(() =>
    {
        Activity.PerformRestart();
        Activity.PerformResume();
    });

    /// <summary>The back key.</summary>
    public static void Back() => UiThread.Run(() => Activity.OnBackPressed());

    /// <summary>Ends the process, as Android does when the app is closed.</summary>
    public static void Quit()
    {
        UiThread?.Quit();
        UiThread = null;
    }

    /// <summary>Presses one of the open alert's buttons.</summary>
    public static void Answer(string button)
    {
        var alert = Alert ?? throw new InvalidOperationException("no alert is open");
        if (!alert.Buttons.Contains(button))
            throw new ArgumentException($"the alert has no button '{button}'");
        Alert = null;
        alert.Answer.SetResult(button);
        UiThread.WaitIdle();
    }

    internal static void Crashed(Exception exception)
    {
        Crash = exception;
        Report($"app ended: {exception.GetType().Name}: {exception.Message}");
    }

    static T Setting<T>(string name, T fallback) where T : IParsable<T> =>
        T.TryParse(Environment.GetEnvironmentVariable(name), System.Globalization.CultureInfo.InvariantCulture, out var value) ? value : fallback;
}

/// <summary>An alert or action sheet on the screen, waiting for one of its buttons.</summary>
public sealed class Alert(string title, string message, IReadOnlyList<string> buttons)
{
    public string Title { get; } = title;
    public string Message { get; } = message;
    public IReadOnlyList<string> Buttons { get; } = buttons;
    internal TaskCompletionSource<string> Answer { get; } = new(TaskCreationOptions.RunContinuationsAsynchronously);
}

/// <summary>
/// The UI thread: runs queued work in order, is the app's SynchronizationContext, and hands an
/// exception that escapes the app's code to AndroidEnvironment; unhandled, it ends the app.
/// </summary>
public sealed class Looper : SynchronizationContext
{
    readonly BlockingCollection<Action> queue = new();
    readonly Thread thread;
    int busy;

    public Looper()
    {
        thread = new Thread(Loop) { IsBackground = true, Name = "main" };
        thread.Start();
    }

    public bool IsCurrent => Thread.CurrentThread == thread;
    public bool IsRunning => !queue.IsAddingCompleted;

    public bool Enqueue(Action action)
    {
        if (queue.IsAddingCompleted)
            return false;
        Interlocked.Increment(ref busy);
        try { queue.Add(action); }
        catch (InvalidOperationException) { Interlocked.Decrement(ref busy); return false; }
        return true;
    }

    /// <summary>Runs the action on this thread and waits for it.</summary>
    public void Run(Action action)
    {
        if (IsCurrent)
        {
            action();
            return;
        }
        using var done = new ManualResetEventSlim();
        if (Enqueue(() => { try { action(); } finally { done.Set(); } }))
            while (!done.Wait(50) && IsRunning) { }
        WaitIdle();
    }

    /// <summary>Waits until the queue has stayed empty for a short while.</summary>
    public void WaitIdle(int quietMilliseconds = 60)
    {
        var quiet = 0;
        while (quiet < quietMilliseconds && IsRunning)
        {
            Thread.Sleep(10);
            quiet = Volatile.Read(ref busy) == 0 ? quiet + 10 : 0;
        }
    }

    public void Quit() => queue.CompleteAdding();

    public override void Post(SendOrPostCallback d, object state) => Enqueue(() => d(state));

    public override SynchronizationContext CreateCopy() => this;

    void Loop()
    {
        SetSynchronizationContext(this);
        foreach (var action in queue.GetConsumingEnumerable())
        {
            try
            {
                action();
            }
            catch (Exception exception)
            {
                if (!AndroidEnvironment.Raise(exception))
                {
                    Handset.Crashed(exception);
                    queue.CompleteAdding();
                }
            }
            finally
            {
                Interlocked.Decrement(ref busy);
            }
        }
    }
}
