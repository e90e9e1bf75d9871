/*
 * A content view showing an image with rounded corners. Callers set one bindable double,
 * CornerRadius, plus ImageSource and Aspect. The OnPropertyChanged override turns each
 * CornerRadius change into a uniform CornerRadius struct and stores it in Radius.
 */
namespace Obvetix.Native.Controls;

public partial class RoundImage : Obvetix.Native.Core.Elements.BaseContentView
{
    private CornerRadius _radius;

    public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(double), typeof(RoundImage));

    public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(nameof(ImageSource), typeof(ImageSource), typeof(RoundImage));

    public static readonly BindableProperty AspectProperty = BindableProperty.Create(nameof(Aspect), typeof(Aspect), typeof(RoundImage));
    
    public RoundImage()
        : base(nameof(RoundImage))
    {
        InitializeComponent();
    }

    /// <summary>
    /// Radius is not bindable and is only filled from CornerRadius.
    /// </summary>
    public CornerRadius Radius
    {
        get => _radius;
        set => SetProperty(ref _radius, value);
    }

    public double CornerRadius
    {
        get => (double)GetValue(CornerRadiusProperty);
        set => SetValue(CornerRadiusProperty, value);
    }

    public ImageSource ImageSource
    {
        get => (ImageSource)GetValue(ImageSourceProperty);
        set => SetValue(ImageSourceProperty, value);
    }

    public Aspect Aspect
    {
        get => (Aspect)GetValue(AspectProperty);
        set => SetValue(AspectProperty, value);
    }

    protected override void OnPropertyChanged(string? propertyName = null)
    {
        // The handler body runs through ExecuteMethod, which is passed this method's name.
        ExecuteMethod(
            nameof(OnPropertyChanged),
            () =>
            {
                // The base notification runs first, so the CornerRadius change is reported before
                // Radius is updated.
                base.OnPropertyChanged(propertyName);
                if (propertyName == CornerRadiusProperty.PropertyName)
                {
                    // For example, CornerRadius 12 gives Radius (12, 12, 12, 12), which is the
                    // same radius on all four corners.
                    Radius = new(CornerRadius, CornerRadius, CornerRadius, CornerRadius);
                }
            });
    }
}
