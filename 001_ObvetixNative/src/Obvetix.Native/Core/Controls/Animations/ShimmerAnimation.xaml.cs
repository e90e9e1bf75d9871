/*
 * A content view that scales its animation view when its size changes, so that content with a
 * fixed width-to-height ratio of 4.52 covers the view whatever its shape. The bindable
 * ShouldPlayAnimation flag is exposed, and the grid container's binding context is set to the
 * control itself so XAML bindings inside it can read the control's properties.
 */
using System.ComponentModel;
using Obvetix.Native.Core.Elements;

namespace Obvetix.Native.Controls.Animations;

public partial class ShimmerAnimation : BaseContentView
{
    public static BindableProperty ShouldPlayAnimationProperty = BindableProperty.Create(nameof(ShouldPlayAnimation), typeof(bool), typeof(ShimmerAnimation), null, BindingMode.OneWay);
    private const double _widthToHeightRatio = 4.52;

    public ShimmerAnimation() : base(nameof(ShimmerAnimation))
    {
        InitializeComponent();

        gridContainer.BindingContext = this;
    }

    public bool ShouldPlayAnimation
    {
        get => (bool)GetValue(ShouldPlayAnimationProperty);
        set => SetValue(ShouldPlayAnimationProperty, value);
    }

    private void OnAnimationViewPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        ExecuteMethod(nameof(OnAnimationViewPropertyChanged), () => {
            if (e.PropertyName == WidthProperty.PropertyName || e.PropertyName == HeightProperty.PropertyName)
            {
                // Both sides must be positive before dividing, which also skips the zero-size
                // passes that happen before layout.
                if (animationView.Width > 0 && animationView.Height > 0)
                {
                    if (animationView.Width / animationView.Height > _widthToHeightRatio)
                    {
                        // Example for a wide view: width 904 and height 100 give a ratio of 9.04,
                        // so height becomes 452, scale is 904 / 452 = 2, and Scale is set to 3.
                        double height = animationView.Height * _widthToHeightRatio;
                        double scale = animationView.Width / height;
                        animationView.Scale = scale * 1.5;
                    }
                    else if (animationView.Width / animationView.Height < _widthToHeightRatio)
                    {
                        // Example for a narrow view: width 200 and height 100 give a ratio of 2,
                        // so width becomes about 44.25 and Scale is about 2.26. At exactly 4.52
                        // neither branch runs and Scale is left as it was.
                        double width = animationView.Width / _widthToHeightRatio;
                        double scale = animationView.Height / width;
                        animationView.Scale = scale;
                    }
                }
            }
        });
    }
}
