// Stand-in for SkiaSharp.Extended.UI.Maui (not served): the Lottie animation view. There is no renderer, so it
// holds its source and playback settings; the source is given as a file name, in XAML or in code.
namespace SkiaSharp.Extended.UI.Controls
{
    public enum SKLottieRepeatMode
    {
        Restart,
        Reverse
    }

    public abstract class SKLottieImageSource : Element
    {
        // What XAML's Source="file.json" gives.
        public static implicit operator SKLottieImageSource(string file) => new SKFileLottieImageSource { File = file };
    }

    public class SKFileLottieImageSource : SKLottieImageSource
    {
        public string? File { get; set; }
    }

    public class SKLottieView : TemplatedView
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(SKLottieImageSource), typeof(SKLottieView), null);
        public static readonly BindableProperty RepeatCountProperty = BindableProperty.Create(nameof(RepeatCount), typeof(int), typeof(SKLottieView), 0);
        public static readonly BindableProperty RepeatModeProperty = BindableProperty.Create(nameof(RepeatMode), typeof(SKLottieRepeatMode), typeof(SKLottieView), SKLottieRepeatMode.Restart);
        public static readonly BindableProperty IsAnimationEnabledProperty = BindableProperty.Create(nameof(IsAnimationEnabled), typeof(bool), typeof(SKLottieView), true);

        public SKLottieImageSource? Source { get => (SKLottieImageSource?)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }

        public int RepeatCount { get => (int)GetValue(RepeatCountProperty)!; set => SetValue(RepeatCountProperty, value); }

        public SKLottieRepeatMode RepeatMode { get => (SKLottieRepeatMode)GetValue(RepeatModeProperty)!; set => SetValue(RepeatModeProperty, value); }

        public bool IsAnimationEnabled { get => (bool)GetValue(IsAnimationEnabledProperty)!; set => SetValue(IsAnimationEnabledProperty, value); }

        /// <summary>The length of one play of the loaded animation: none is loaded, as nothing is drawn.</summary>
        public TimeSpan Duration => TimeSpan.Zero;
    }
}

namespace SkiaSharp.Extended.UI.Controls.Converters
{
    using System.ComponentModel;
    using System.Globalization;

    // Turns a file name into a Lottie source.
    public class SKLottieImageSourceConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext? context, Type sourceType) => sourceType == typeof(string);

        public override object? ConvertFrom(ITypeDescriptorContext? context, CultureInfo? culture, object value)
            => value is string file ? new SKFileLottieImageSource { File = file } : base.ConvertFrom(context, culture, value);
    }
}
