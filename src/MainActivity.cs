/*
 * Android launcher activity that starts the MAUI app in portrait. After base creation it sends
 * three global exception sources to the Android debug log and keeps the screen on. On Android 11
 * and later it draws under the system bars and hides them.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using AndroidX.Core.View;
namespace PirateTreasure
{
    /// <summary>
    /// The listed ConfigurationChanges are handled by the running activity instead of recreating
    /// it. SingleTop reuses an instance already at the top of the stack.
    /// </summary>
    [Activity(Theme = "@style/Maui.SplashTheme", MainLauncher = true, LaunchMode = LaunchMode.SingleTop, ScreenOrientation = ScreenOrientation.SensorPortrait, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize | ConfigChanges.Density)]
    public class MainActivity : MauiAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            AppDomain.CurrentDomain.UnhandledException += HandleUnhandledException;
            System.Threading.Tasks.TaskScheduler.UnobservedTaskException += TaskSchedulerOnUnobservedTaskException;
            AndroidEnvironment.UnhandledExceptionRaiser += HandleAndroidException;
            Window?.AddFlags(WindowManagerFlags.KeepScreenOn);
            // BuildVersionCodes.R is API level 30, so older devices keep the default bars and
            // insets.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.R)
            {
                //Inset-ek figyelembe vételének a tiltása
                WindowCompat.SetDecorFitsSystemWindows(Window, false);

                var controller = new WindowInsetsControllerCompat(Window, Window.DecorView);
                controller.Hide(WindowInsetsCompat.Type.SystemBars());
                // A swipe brings the hidden bars back briefly; they hide again on their own.
                controller.SystemBarsBehavior = (int)WindowInsetsControllerBehavior.ShowTransientBarsBySwipe;
            }
        }
        private void HandleUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Writes the full exception text under the tag "ERROR".
            Log.Debug("ERROR", e.ExceptionObject.ToString());
            new Exception("Unhandled Exception", e.ExceptionObject as Exception);
        }
        static void TaskSchedulerOnUnobservedTaskException(object sender, System.Threading.Tasks.UnobservedTaskExceptionEventArgs unobservedTaskExceptionEventArgs)
        {
            Log.Debug("ERROR", unobservedTaskExceptionEventArgs.Exception.ToString());
            new Exception("TaskSchedulerOnUnobservedTaskException", unobservedTaskExceptionEventArgs.Exception);
        }

        /// <summary>
        /// Only logs; the event is not marked handled, so Android's default handling of the
        /// exception still applies.
        /// </summary>
        private void HandleAndroidException(object sender, RaiseThrowableEventArgs e)
        {
            Log.Debug("ERROR", e.Exception.ToString());

        }
    }
}
