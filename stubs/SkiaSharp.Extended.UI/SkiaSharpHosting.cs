// Stand-in for SkiaSharp.Views.Maui.Controls' builder call: SKLottieView draws nothing here, so
// there is no handler to register.
using Microsoft.Maui.Hosting;

namespace SkiaSharp.Views.Maui.Controls.Hosting;

public static class AppHostBuilderExtensions
{
    public static MauiAppBuilder UseSkiaSharp(this MauiAppBuilder builder) => builder;
}
