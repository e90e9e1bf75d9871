/*
 * A MAUI shadow that sets its own radius, brush, offset and opacity from a single enum value each
 * time that value changes. The change handling runs inside CoreUtility.ExecuteMethod, labelled
 * with the class and method name.
 */
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.Utilities;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Obvetix.Native.Controls
{
    public class CTShadow : Shadow
    {
        public static BindableProperty ShadowWeightKindProperty = BindableProperty.Create(nameof(ShadowWeightKindProperty),
            typeof(ShadowWeightKind),
            typeof(CTShadow),
            null);

        public ShadowWeightKind ShadowWeightKind
        {
            get => (ShadowWeightKind)GetValue(ShadowWeightKindProperty);
            set => SetValue(ShadowWeightKindProperty, value);
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            CoreUtility.ExecuteMethod(nameof(CTShadow) + "." + nameof(OnPropertyChanged), () =>
            {
                // The base call runs first so the normal Shadow change notification still happens
                // before any presets are applied.
                base.OnPropertyChanged(propertyName);

                if (propertyName == ShadowWeightKindProperty.PropertyName)
                {
                    // Only DarkmodeLight has a preset; any other kind leaves the current radius,
                    // brush, offset and opacity unchanged.
                    switch (ShadowWeightKind)
                    {
                        case ShadowWeightKind.DarkmodeLight:
                            Radius = 7;
                            Brush = (Brush)ResourcesUtility.GetColorResource("Black", Colors.Black);
                            // An offset of (0, 8) moves the shadow 8 units straight down with no
                            // horizontal shift.
                            Offset = new Point(0, 8);
                            Opacity = 0.8f;
                            break;
                    }
                }
            });
        }
    }
}
