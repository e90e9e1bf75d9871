// Stand-in for Maui.PancakeView (not served): a content view with rounded corners and a border; there is no
// renderer, so it holds the settings.
namespace Maui.PancakeView
{
    public class Border : BindableObject
    {
        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(Border), null);
        public static readonly BindableProperty ThicknessProperty = BindableProperty.Create(nameof(Thickness), typeof(int), typeof(Border), 0);

        public Color? Color { get => (Color?)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }

        public int Thickness { get => (int)GetValue(ThicknessProperty)!; set => SetValue(ThicknessProperty, value); }
    }

    public class PancakeView : ContentView
    {
        public static readonly BindableProperty BorderProperty = BindableProperty.Create(nameof(Border), typeof(Border), typeof(PancakeView), null);
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(CornerRadius), typeof(PancakeView), default(CornerRadius));

        public Border? Border { get => (Border?)GetValue(BorderProperty); set => SetValue(BorderProperty, value); }

        public CornerRadius CornerRadius { get => (CornerRadius)GetValue(CornerRadiusProperty)!; set => SetValue(CornerRadiusProperty, value); }
    }
}
