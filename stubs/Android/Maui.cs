// Stand-in for MAUI's Android head (MauiApplication, MauiAppCompatActivity): it does the host's
// part as MAUI's Android build does, on the phone stand-in. It installs the Essentials (Preferences
// kept in a file, FileSystem opening the packaged raw assets, Vibration and Browser reporting to
// the device), sets the dispatcher to the UI thread, builds the MauiApp and its App, creates the
// window, drives its lifecycle, and shows alerts and action sheets until they are answered.
using System.Reflection;
using System.Text.Json;
using Android.Runtime;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Hosting;
using Microsoft.Maui.Storage;
using Phone;

namespace Microsoft.Maui
{
    public abstract class MauiApplication : Android.App.Application
    {
        /// <summary>
        /// The handle and ownership are ignored here; MAUI passes them on to Android's Application
        /// base.
        /// </summary>
        protected MauiApplication(IntPtr handle, JniHandleOwnership ownership) { }

        public static MauiApplication Current { get; private set; }
        public IServiceProvider Services { get; private set; }
        public IApplication Application { get; private set; }

        protected abstract MauiApp CreateMauiApp();

        public override void OnCreate()
        {
            Current = this;
            DispatcherProvider.SetCurrent(PhoneDispatcherProvider.Instance);
            PhoneEssentials.Install();
            Services = CreateMauiApp().Services;
            Application = Services.GetRequiredService<IApplication>();
            base.OnCreate();
        }
    }

    public class MauiAppCompatActivity : Android.App.Activity
    {
        IWindow window;
        bool stopped;

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var context = new MauiContext(new PhoneServices(MauiApplication.Current.Services));
            window = MauiApplication.Current.Application.CreateWindow(new ActivationState(context));
            var element = (Controls.Window)window;
            // The window and its pages get handlers whose platform view is a bare object, so
            // nothing is drawn, unlike MAUI's Android build, which creates native views for them.
            element.Handler = new BareElementHandler(context);
            element.DescendantAdded += (_, e) => Attach(e.Element, context);
            // The shell's pages are made later, as they are shown, and get theirs as they are added.
            Attach(element.Page, context);
            if (element.Page is Controls.Shell shell)
            {
                // As the platform's shell renderer does, the shown content's page is made when needed.
                void Show() => ((Controls.IShellContentController)shell.CurrentItem?.CurrentItem?.CurrentItem)?.GetOrCreateContent();
                shell.PropertyChanged += (_, e) =>
                {
                    if (e.PropertyName == nameof(Controls.Shell.CurrentState))
                        Show();
                };
                Show();
            }
            window.Created();
        }

        protected override void OnResume() => window.Activated();

        protected override void OnRestart()
        {
            if (stopped)
                window.Resumed();
            stopped = false;
        }

        protected override void OnPause() => window.Deactivated();

        protected override void OnStop()
        {
            stopped = true;
            window.Stopped();
        }

        /// <summary>The back key: the window's pages answer it first; unanswered, the activity finishes.</summary>
        public override void OnBackPressed()
        {
            // When no page takes the back key, this only records it and the activity stays
            // running, unlike Android, where it finishes.
            if (!window.BackButtonClicked())
                Handset.Report("back: the activity finishes");
        }

        static void Attach(Controls.Element element, IMauiContext context)
        {
            // Only pages get a handler; the views inside them keep none here, where MAUI's Android
            // build gives each shown view a handler of its own.
            if (element is Controls.Page page && page.Handler == null)
                page.Handler = new BareViewHandler(context);
        }
    }

    /// <summary>A handler with no platform view, so MAUI treats the element as shown.</summary>
    sealed class BareElementHandler : ElementHandler<IElement, object>
    {
        public BareElementHandler(IMauiContext context) : base(new PropertyMapper<IElement, BareElementHandler>()) =>
            SetMauiContext(context);

        protected override object CreatePlatformElement() => new();
    }

    sealed class BareViewHandler : ViewHandler<IView, object>
    {
        public BareViewHandler(IMauiContext context) : base(new PropertyMapper<IView, BareViewHandler>()) =>
            SetMauiContext(context);

        protected override object CreatePlatformView() => new();
    }

    /// <summary>The app's services, plus the two keyed services through which MAUI shows alerts.</summary>
    sealed class PhoneServices(IServiceProvider services) : IKeyedServiceProvider
    {
        const string AlertKey = "Microsoft.Maui.Controls.DisplayAlert";
        const string ActionSheetKey = "Microsoft.Maui.Controls.DisplayActionSheet";

        public object GetService(Type serviceType) => services.GetService(serviceType);

        public object GetKeyedService(Type serviceType, object serviceKey) => serviceKey switch
        {
            AlertKey => new Func<Controls.Page, AlertArguments, Task<bool>>(async (page, args) =>
                await Show(args.Title, args.Message, new[] { args.Accept, args.Cancel }) == args.Accept),
            ActionSheetKey => new Func<Controls.Page, ActionSheetArguments, Task<string>>((page, args) =>
                Show(args.Title, null, new[] { args.Cancel, args.Destruction }.Concat(args.Buttons))),
            _ => (services as IKeyedServiceProvider)?.GetKeyedService(serviceType, serviceKey)
        };

        public object GetRequiredKeyedService(Type serviceType, object serviceKey) =>
            GetKeyedService(serviceType, serviceKey) ?? throw new InvalidOperationException($"no service {serviceType} for {serviceKey}");

        static Task<string> Show(string title, string message, IEnumerable<string> buttons)
        {
            var alert = new Alert(title, message, buttons.Where(b => b != null).ToList());
            Handset.Alert = alert;
            return alert.Answer.Task;
        }
    }
}

namespace Phone
{
    sealed class PhoneDispatcherProvider : IDispatcherProvider
    {
        public static readonly PhoneDispatcherProvider Instance = new();

        public IDispatcher GetForCurrentThread() =>
            Handset.UiThread is { IsCurrent: true } looper ? new PhoneDispatcher(looper) : null;
    }

    sealed class PhoneDispatcher(Looper looper) : IDispatcher
    {
        public bool IsDispatchRequired => !looper.IsCurrent;

        public bool Dispatch(Action action) => looper.Enqueue(action);

        public bool DispatchDelayed(TimeSpan delay, Action action)
        {
            Task.Delay(delay).ContinueWith(_ => looper.Enqueue(action));
            return looper.IsRunning;
        }

        public IDispatcherTimer CreateTimer() => new PhoneTimer(looper);
    }

    sealed class PhoneTimer(Looper looper) : IDispatcherTimer
    {
        Timer timer;

        public TimeSpan Interval { get; set; }
        public bool IsRepeating { get; set; } = true;
        public bool IsRunning => timer != null;
        public event EventHandler Tick;

        public void Start()
        {
            Stop();
            timer = new Timer(_ => looper.Enqueue(() =>
            {
                if (!IsRepeating)
                    Stop();
                Tick?.Invoke(this, EventArgs.Empty);
            }), null, Interval, IsRepeating ? Interval : Timeout.InfiniteTimeSpan);
        }

        public void Stop()
        {
            timer?.Dispose();
            timer = null;
        }
    }

    /// <summary>The Essentials that MAUI's Android build would set, installed through their internal setters.</summary>
    static class PhoneEssentials
    {
        public static void Install()
        {
            Set(typeof(Preferences), "SetDefault", new FilePreferences());
            Set(typeof(FileSystem), "SetCurrent", new PackageFileSystem());
            Set(typeof(Vibration), "SetDefault", new DeviceVibration());
            Set(typeof(Browser), "SetDefault", new DeviceBrowser());
        }

        static void Set(Type type, string method, object implementation) =>
            type.GetMethod(method, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)!.Invoke(null, new[] { implementation });
    }

    /// <summary>Preferences kept in DataFolder/preferences.json, so stored values survive a restart.</summary>
    sealed class FilePreferences : IPreferences
    {
        readonly object gate = new();
        string FilePath => Path.Combine(Handset.DataFolder, "preferences.json");

        Dictionary<string, string> Load() => File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
            : new Dictionary<string, string>();

        void Save(Dictionary<string, string> values)
        {
            Directory.CreateDirectory(Handset.DataFolder);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }

        static string Key(string key, string sharedName) => sharedName == null ? key : $"{sharedName}/{key}";

        public bool ContainsKey(string key, string sharedName = null)
        {
            lock (gate) return Load().ContainsKey(Key(key, sharedName));
        }

        public void Remove(string key, string sharedName = null)
        {
            lock (gate)
            {
                var values = Load();
                values.Remove(Key(key, sharedName));
                Save(values);
            }
        }

        public void Clear(string sharedName = null)
        {
            lock (gate)
            {
                var values = Load();
                foreach (var key in values.Keys.Where(k => sharedName == null ? !k.Contains('/') : k.StartsWith(sharedName + "/")).ToList())
                    values.Remove(key);
                Save(values);
            }
        }

        public void Set<T>(string key, T value, string sharedName = null)
        {
            lock (gate)
            {
                var values = Load();
                // A null value is stored as an empty string, where MAUI's Preferences removes the
                // key; any type is accepted through Convert, where MAUI rejects types it does not
                // support.
                values[Key(key, sharedName)] = Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
                Save(values);
            }
        }

        public T Get<T>(string key, T defaultValue, string sharedName = null)
        {
            lock (gate)
                return Load().TryGetValue(Key(key, sharedName), out var value)
                    ? (T)Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture)
                    : defaultValue;
        }
    }

    /// <summary>The app package's raw assets are the files under Resources/Raw beside the app.</summary>
    sealed class PackageFileSystem : IFileSystem
    {
        static string Packaged(string filename) => Path.Combine(AppContext.BaseDirectory, "Resources", "Raw", filename);

        public string CacheDirectory => Directory.CreateDirectory(Path.Combine(Handset.DataFolder, "cache")).FullName;
        public string AppDataDirectory => Directory.CreateDirectory(Path.Combine(Handset.DataFolder, "files")).FullName;

        public Task<Stream> OpenAppPackageFileAsync(string filename) => Task.FromResult<Stream>(File.OpenRead(Packaged(filename)));

        public Task<bool> AppPackageFileExistsAsync(string filename) => Task.FromResult(File.Exists(Packaged(filename)));
    }

    sealed class DeviceVibration : IVibration
    {
        /// <summary>
        /// IsSupported is always true and Vibrate only records the duration; no hardware vibrates.
        /// </summary>
        public bool IsSupported => true;
        public void Vibrate() => Vibrate(TimeSpan.FromMilliseconds(500));
        public void Vibrate(TimeSpan duration) => Handset.Report($"vibrate {duration.TotalMilliseconds} ms");
        public void Cancel() => Handset.Report("vibration cancelled");
    }

    sealed class DeviceBrowser : IBrowser
    {
        public Task<bool> OpenAsync(Uri uri, BrowserLaunchOptions options)
        {
            // Only records the address: no browser opens, the options are ignored and true is
            // always returned.
            Handset.Report($"browser opens {uri}");
            return Task.FromResult(true);
        }
    }
}
