// Stand-in for the Android and AndroidX APIs that the app calls (MainActivity.cs, ScreenSize.cs,
// Resource.cs, MainApplication.cs). Nothing here is Android's code: each call does its part on the
// phone stand-in (Phone.Handset), which records window flags, system-bar calls and log lines.
using Phone;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public Android.Content.PM.LaunchMode LaunchMode { get; set; }
        public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
    }

    public class Application : Android.Content.Context
    {
        /// <summary>The running application, set when the phone starts it.</summary>
        public static Android.Content.Context Context { get; internal set; }

        public virtual void OnCreate() { }
    }

    public class Activity : Android.Content.Context
    {
        public Android.Views.Window Window { get; } = new Android.Views.Window();

        protected virtual void OnCreate(Android.OS.Bundle savedInstanceState) { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnRestart() { }
        public virtual void OnBackPressed() { }

        /// <summary>
        /// A launch here runs only OnCreate then OnResume, and a return only OnRestart then
        /// OnResume; Android also calls OnStart after OnCreate and after OnRestart, and this stub
        /// has no OnStart.
        /// </summary>
        internal void PerformCreate() => OnCreate(null);
        internal void PerformResume() => OnResume();
        internal void PerformRestart() => OnRestart();
        internal void PerformStop()
        {
            OnPause();
            OnStop();
        }
    }
}

namespace Android.Content
{
    public class Context
    {
        public Android.Content.Res.Resources Resources => new(new Android.Util.DisplayMetrics
        {
            Density = Handset.Density,
            WidthPixels = Handset.WidthPixels,
            HeightPixels = Handset.HeightPixels
        });
    }
}

namespace Android.Content.Res
{
    public class Resources(Android.Util.DisplayMetrics displayMetrics)
    {
        public Android.Util.DisplayMetrics DisplayMetrics { get; } = displayMetrics;
    }
}

namespace Android.Content.PM
{
    public enum LaunchMode { SingleTop = 1 }

    public enum ScreenOrientation { SensorPortrait = 7 }

    [Flags]
    public enum ConfigChanges { ScreenSize = 1, UiMode = 2, ScreenLayout = 4, SmallestScreenSize = 8, Density = 16 }
}

namespace Android.OS
{
    public class Bundle { }

    public enum BuildVersionCodes { R = 30 }

    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => (BuildVersionCodes)Handset.ApiLevel;
        }
    }
}

namespace Android.Runtime
{
    public enum JniHandleOwnership { DoNotTransfer, TransferLocalRef }

    public class RaiseThrowableEventArgs(Exception exception) : EventArgs
    {
        public Exception Exception { get; } = exception;
        public bool Handled { get; set; }
    }

    public static class AndroidEnvironment
    {
        /// <summary>Hears every exception that escapes the app's code on the UI thread.</summary>
        public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;

        /// <summary>True when a handler marked the exception handled, so the app goes on.</summary>
        internal static bool Raise(Exception exception)
        {
            var args = new RaiseThrowableEventArgs(exception);
            UnhandledExceptionRaiser?.Invoke(null, args);
            return args.Handled;
        }

        /// <summary>A new process starts with no handlers.</summary>
        internal static void Reset() => UnhandledExceptionRaiser = null;
    }
}

namespace Android.Util
{
    public class DisplayMetrics
    {
        public float Density { get; set; }
        public int WidthPixels { get; set; }
        public int HeightPixels { get; set; }
    }

    public static class Log
    {
        /// <summary>
        /// Always returns 0 and writes to the phone's event list instead of logcat, where Android's
        /// Log.d returns the number of bytes written.
        /// </summary>
        public static int Debug(string tag, string msg)
        {
            Handset.Report($"log D/{tag}: {msg}");
            return 0;
        }
    }
}

namespace Android.Views
{
    [Flags]
    public enum WindowManagerFlags { KeepScreenOn = 0x80 }

    public enum WindowInsetsControllerBehavior { ShowTransientBarsBySwipe = 2 }

    public class View { }

    public class Window
    {
        public WindowManagerFlags Flags { get; private set; }
        public View DecorView { get; } = new View();

        public void AddFlags(WindowManagerFlags flags)
        {
            Flags |= flags;
            Handset.Report($"window flags: {Flags}");
        }
    }
}

namespace AndroidX.Core.View
{
    public static class WindowCompat
    {
        /// <summary>
        /// Only records the value; unlike AndroidX, it does not change how the window is laid out
        /// around the system bars.
        /// </summary>
        public static void SetDecorFitsSystemWindows(Android.Views.Window window, bool decorFitsSystemWindows) =>
            Handset.Report($"decor fits system windows: {decorFitsSystemWindows}");
    }

    public static class WindowInsetsCompat
    {
        public static class Type
        {
            /// <summary>The status bar and the navigation bar.</summary>
            public static int SystemBars() => 3;
        }
    }

    public class WindowInsetsControllerCompat
    {
        /// <summary>
        /// Both arguments are ignored, and Hide and SystemBarsBehavior only record their calls, so
        /// nothing reaches a window, unlike AndroidX.
        /// </summary>
        public WindowInsetsControllerCompat(Android.Views.Window window, Android.Views.View view) { }

        public void Hide(int types) =>
            Handset.Report(types == WindowInsetsCompat.Type.SystemBars() ? "system bars hidden" : $"bars hidden: {types}");

        public int SystemBarsBehavior
        {
            get => field;
            set
            {
                field = value;
                Handset.Report($"system bars behavior: {(Android.Views.WindowInsetsControllerBehavior)value}");
            }
        }
    }
}

namespace _Microsoft.Android.Resource.Designer
{
    /// <summary>The build makes this class from the app's resources; the app has none of its own.</summary>
    public class ResourceConstant { }
}
