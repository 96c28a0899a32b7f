/*
 * Reads Android's display metrics from the application context and copies them into the static
 * Screen class, so shared code can use them without platform calls.
 */
using Android.Content.Res;
using Android.OS;
using PirateTreasure.Models;

namespace PirateTreasure.PartialMethods;

public class ScreenSize
{
    double Density { get; set; }
    int WidthDP { get; set; }
    int HeightDP { get; set; }
    int WidthPX { get; set; }
    int HeightPX { get; set; }

    void GetDeviceInfo()
    {
        Density = Android.App.Application.Context.Resources.DisplayMetrics.Density;
        WidthPX = Android.App.Application.Context.Resources.DisplayMetrics.WidthPixels;
        HeightPX = Android.App.Application.Context.Resources.DisplayMetrics.HeightPixels;

        // DP sizes are pixels divided by density, truncated, so 1080 px at density 2.75 gives 392
        // dp.
        WidthDP = (int)(Android.App.Application.Context.Resources.DisplayMetrics.WidthPixels / Android.App.Application.Context.Resources.DisplayMetrics.Density);
        HeightDP = (int)(Android.App.Application.Context.Resources.DisplayMetrics.HeightPixels / Android.App.Application.Context.Resources.DisplayMetrics.Density);
    }

    /// <summary>
    /// Call this before reading Screen, because its values stay zero until then.
    /// </summary>
    public void GetInfo()
    {
        GetDeviceInfo();

        Screen.WidthDP = WidthDP;
        Screen.HeightDP = HeightDP;
        Screen.WidthPX = WidthPX;
        Screen.HeightPX = HeightPX;
        Screen.Density = Density;
    }
}
