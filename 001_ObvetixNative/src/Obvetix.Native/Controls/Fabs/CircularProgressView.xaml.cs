/*
 * Draws a circular progress ring for a count against a limit, with the ring color and an
 * exclamation mark that change as the count nears or passes that limit. Callers set Value,
 * MaxValue and the color properties. Changes to Value, MaxValue, ErrorColor or ProgressColor go
 * through OnPropertyChanged into ApplyVisualState, which sets CurrentProgress and
 * CurrentProgressColor and shows or hides the exclamationPoint element from the XAML.
 */
using Obvetix.Native.Core.Elements;
namespace Obvetix.Native.Controls.Fabs;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class CircularProgressView : BaseContentView
{
    private const string DEFAULT_WARNING_COLOR = "#FFCD3C";
    private const string DEFAULT_RING_COLOR = "#2F80ED";
    private const string DEFAULT_TRACK_COLOR = "#D9D9D9";
    private const string DEFAULT_ERROR_COLOR = "#EB5757";
    /// <summary>
    /// Not written by ApplyVisualState, which sets exclamationPoint.IsVisible directly instead.
    /// </summary>
    public static readonly BindableProperty IsExclamationPointVisibleProperty
            = BindableProperty.Create(nameof(IsExclamationPointVisible), typeof(bool), typeof(CircularProgressView));

    public bool IsExclamationPointVisible
    {
        get => (bool)GetValue(IsExclamationPointVisibleProperty);
        set => SetValue(IsExclamationPointVisibleProperty, value);
    }

    /// <summary>
    /// Set by ApplyVisualState to ProgressColor, WarningColor or ErrorColor, so it holds the color
    /// chosen for the current state.
    /// </summary>
    public static readonly BindableProperty CurrentProgressColorProperty
            = BindableProperty.Create(nameof(CurrentProgressColor), typeof(Color), typeof(CircularProgressView), Color.FromArgb(DEFAULT_RING_COLOR));

    public Color CurrentProgressColor
    {
        get => (Color)GetValue(CurrentProgressColorProperty);
        set => SetValue(CurrentProgressColorProperty, value);
    }

    /// <summary>
    /// Set by ApplyVisualState to the fraction Value / MaxValue, or 0 when Value is zero or
    /// negative.
    /// </summary>
    public static readonly BindableProperty CurrentProgressProperty
            = BindableProperty.Create(nameof(CurrentProgress), typeof(double), typeof(CircularProgressView));

    public double CurrentProgress
    {
        get => (double)GetValue(CurrentProgressProperty);
        set => SetValue(CurrentProgressProperty, value);
    }

    public static readonly BindableProperty RingThicknessProperty
            = BindableProperty.Create(nameof(RingThickness), typeof(int), typeof(CircularProgressView), 2);

    public int RingThickness
    {
        get => (int)GetValue(RingThicknessProperty);
        set => SetValue(RingThicknessProperty, value);
    }

    public static readonly BindableProperty ValueProperty
            = BindableProperty.Create(nameof(Value), typeof(int), typeof(CircularProgressView));

    public int Value
    {
        get => (int)GetValue(ValueProperty);
        set => SetValue(ValueProperty, value);
    }

    public static readonly BindableProperty MaxValueProperty
            = BindableProperty.Create(nameof(MaxValue), typeof(int), typeof(CircularProgressView));

    public int MaxValue
    {
        get => (int)GetValue(MaxValueProperty);
        set => SetValue(MaxValueProperty, value);
    }

    public static readonly BindableProperty TrackColorProperty
            = BindableProperty.Create(nameof(TrackColor), typeof(Color), typeof(CircularProgressView), Color.FromArgb(DEFAULT_TRACK_COLOR));

    public Color TrackColor
    {
        get => (Color)GetValue(TrackColorProperty);
        set => SetValue(TrackColorProperty, value);
    }

    public static readonly BindableProperty ProgressColorProperty
            = BindableProperty.Create(nameof(ProgressColor), typeof(Color), typeof(CircularProgressView), Color.FromArgb(DEFAULT_RING_COLOR));

    public Color ProgressColor
    {
        get => (Color)GetValue(ProgressColorProperty);
        set => SetValue(ProgressColorProperty, value);
    }

    public static readonly BindableProperty ErrorColorProperty
           = BindableProperty.Create(nameof(ErrorColor), typeof(Color), typeof(CircularProgressView), Color.FromArgb(DEFAULT_ERROR_COLOR));

    public Color ErrorColor
    {
        get => (Color)GetValue(ErrorColorProperty);
        set => SetValue(ErrorColorProperty, value);
    }

    public static readonly BindableProperty WarningColorProperty
        = BindableProperty.Create(nameof(WarningColor), typeof(Color), typeof(CircularProgressView), Color.FromArgb(DEFAULT_WARNING_COLOR));

    public Color WarningColor
    {
        get => (Color)GetValue(WarningColorProperty);
        set => SetValue(WarningColorProperty, value);
    }

    /// <summary>
    /// The control's name is passed to the base constructor, and InitializeComponent creates the
    /// XAML elements, exclamationPoint among them, which ApplyVisualState uses.
    /// </summary>
    public CircularProgressView() : base(nameof(CircularProgressView))
    {
        InitializeComponent();
    }

    protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string? propertyName = null)
    {
        ExecuteMethod(method: nameof(OnPropertyChanged), executable: () =>
        {
            base.OnPropertyChanged(propertyName);
            // Only these four property names trigger a recompute, so changing WarningColor alone
            // does not recolor a ring that is already in the warning state.
            if (propertyName == nameof(MaxValue) || propertyName == nameof(Value) || propertyName == nameof(ErrorColor) || propertyName == nameof(ProgressColor))
            {
                ApplyVisualState();
            }
            return;
        });
    }

    protected void ApplyVisualState()
    {
        // The work runs inside the base class's ExecuteMethod, tagged with this method's name.
        ExecuteMethod(method: nameof(ApplyVisualState), executable: () =>
        {
            // A zero or negative Value always gives 0 progress, whatever MaxValue is.
            if (Value <= 0)
            {
                CurrentProgress = 0;
            }
            else
            {
                // Cast to double so the division keeps the fraction, for example 3 / 4 gives 0.75
                // rather than 0. It can go above 1, for example 12 / 10 gives 1.2.
                CurrentProgress = (double)Value / MaxValue;
            }

            // This check comes first, so a MaxValue of zero or less always shows the normal color
            // without the mark, and the over-limit test below never compares against a missing
            // limit.
            if (MaxValue <= 0)
            {
                CurrentProgressColor = ProgressColor;
                exclamationPoint.IsVisible = false;
            }
            else if (Value > MaxValue)
            {
                CurrentProgressColor = ErrorColor;
                exclamationPoint.IsVisible = true;
            }
            else if (CurrentProgress > 0.75)
            {
                CurrentProgressColor = WarningColor;
                exclamationPoint.IsVisible = false;
            }
            else
            {
                CurrentProgressColor = ProgressColor;
                exclamationPoint.IsVisible = false;
            }

            return;
        });
    }
}
