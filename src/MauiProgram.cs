/*
 * Builds the MAUI host with App as the root, registers the Syncfusion and SkiaSharp handlers, and
 * adds three fonts.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Hosting;
using SkiaSharp.Extended.UI.Controls;
using SkiaSharp.Views.Maui.Controls.Hosting;
using Syncfusion.Maui.Core.Hosting;

namespace PirateTreasure
{
    public static class MauiProgram
    {
        public static MauiApp CreateMauiApp()
        {
            var builder = MauiApp.CreateBuilder();
            builder.UseMauiApp<App>().ConfigureSyncfusionCore().UseSkiaSharp()
                .ConfigureFonts(fonts =>
                {
                    // The first argument is the bundled font file; the second is the alias that
                    // FontFamily refers to.
                    fonts.AddFont("OpenSans-Regular.ttf", "OpenSansRegular");
                    fonts.AddFont("OpenSans-Semibold.ttf", "OpenSansSemibold");
                    fonts.AddFont("Grobold-Regular.ttf", "GroboldRegular");
                });

            return builder.Build();
        }
    }
}
