// Stand-in for SkiaSharp.Extended.UI.Maui's SKLottieView: it loads its Lottie file from the app
// package with the served SkiaSharp.Skottie and, drawing nothing, plays it for its duration
// RepeatCount + 1 times (-1: for ever), then raises AnimationCompleted.
using System.ComponentModel;
using System.Globalization;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using LottieAnimation = SkiaSharp.Skottie.Animation;

namespace SkiaSharp.Extended.UI.Controls;

[TypeConverter(typeof(SKLottieImageSourceConverter))]
public abstract class SKLottieImageSource
{
    internal abstract Task<LottieAnimation> LoadAsync();
}

public class SKFileLottieImageSource : SKLottieImageSource
{
    public string File { get; set; }

    internal override async Task<LottieAnimation> LoadAsync()
    {
        using var stream = await FileSystem.OpenAppPackageFileAsync(File);
        using var reader = new StreamReader(stream);
        // A file that fails to parse throws here, out of the async void Load; the real view raises
        // AnimationFailed instead.
        return LottieAnimation.TryParse(await reader.ReadToEndAsync(), out var animation)
            ? animation
            : throw new InvalidDataException($"{File} is not a Lottie animation");
    }

    public override string ToString() => File;
}

/// <summary>Lets XAML name the file: Source="loading.json".</summary>
public sealed class SKLottieImageSourceConverter : TypeConverter
{
    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => sourceType == typeof(string);

    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) =>
        new SKFileLottieImageSource { File = (string)value };
}

public class SKLottieView : View
{
    public static readonly BindableProperty SourceProperty = BindableProperty.Create(
        nameof(Source), typeof(SKLottieImageSource), typeof(SKLottieView), propertyChanged: (b, _, _) => ((SKLottieView)b).Load());

    public static readonly BindableProperty RepeatCountProperty = BindableProperty.Create(
        nameof(RepeatCount), typeof(int), typeof(SKLottieView), 0);

    public static readonly BindableProperty IsAnimationEnabledProperty = BindableProperty.Create(
        nameof(IsAnimationEnabled), typeof(bool), typeof(SKLottieView), true, propertyChanged: (b, _, _) => ((SKLottieView)b).PlayWhenReady());

    LottieAnimation animation;
    int playing;

    public SKLottieImageSource Source
    {
        get => (SKLottieImageSource)GetValue(SourceProperty);
        set => SetValue(SourceProperty, value);
    }

    public int RepeatCount
    {
        get => (int)GetValue(RepeatCountProperty);
        set => SetValue(RepeatCountProperty, value);
    }

    public bool IsAnimationEnabled
    {
        get => (bool)GetValue(IsAnimationEnabledProperty);
        set => SetValue(IsAnimationEnabledProperty, value);
    }

    /// <summary>True while the animation runs.</summary>
    public bool IsPlaying => playing > 0;

    public event EventHandler AnimationCompleted;

    async void Load()
    {
        animation = null;
        var source = Source;
        var loaded = source == null ? null : await source.LoadAsync();
        if (source != Source)
            return;
        animation = loaded;
        PlayWhenReady();
    }

    async void PlayWhenReady()
    {
        var current = animation;
        if (current == null || !IsAnimationEnabled || Interlocked.CompareExchange(ref playing, 1, 0) != 0)
            return;
        try
        {
            // RepeatCount is read at each pass, so a value set after Source still counts.
            for (var pass = 0; RepeatCount < 0 || pass <= RepeatCount; pass++)
            {
                await Task.Delay(current.Duration);
                // Turning IsAnimationEnabled off ends the run without AnimationCompleted. Turning
                // it on again starts over from the first pass, not from where it stopped.
                if (!IsAnimationEnabled || current != animation)
                    return;
            }
        }
        finally
        {
            playing = 0;
        }
        AnimationCompleted?.Invoke(this, EventArgs.Empty);
    }
}
