/*
 * Gives any Layout rounded corners by setting its Clip to a rounded rectangle the size of the
 * layout, using LayoutCornerRadius. The clip is rebuilt on every SizeChanged, because a fixed
 * geometry does not follow later resizes.
 */
using Microsoft.Maui.Controls.Shapes;
using Obvetix.Native.Core.Utilities;

namespace Obvetix.Native.Behaviors;

// This behavior class is created for attaching rounded corners into Grids, AbsoluteLayout, and other Layout derivatives.
public class LayoutRoundedCornersBehavior : Behavior<Layout>
{
    /// <summary>
    /// Assigned once in the static constructor below, before any instance can use it.
    /// </summary>
    public static BindableProperty LayoutCornerRadiusProperty;

    public CornerRadius LayoutCornerRadius
    {
        get { return (CornerRadius)GetValue(LayoutCornerRadiusProperty); }
        set
        {
            SetValue(LayoutCornerRadiusProperty, value);
        }
    }

    private void OnLayoutSizeChanged(object sender, EventArgs e)
    {
        CoreUtility.ExecuteMethod($"{nameof(LayoutRoundedCornersBehavior)}.{nameof(OnLayoutSizeChanged)}", () =>
        {
            if (sender is Layout layout)
            {
                // The rectangle starts at 0,0 because Clip is in the layout's own coordinates. A
                // change to LayoutCornerRadius alone takes effect only at the next size change.
                layout.Clip = new RoundRectangleGeometry(LayoutCornerRadius, new Rect(0, 0, layout.Width, layout.Height));
            }
        });
    }

    protected override void OnAttachedTo(Layout layout)
    {
        CoreUtility.ExecuteMethod($"{nameof(LayoutRoundedCornersBehavior)}.{nameof(OnAttachedTo)}", () =>
        {
            base.OnAttachedTo(layout);
            // Removing the handler before adding it means attaching twice to the same layout still
            // leaves a single subscription.
            layout.SizeChanged -= OnLayoutSizeChanged;
            layout.SizeChanged += OnLayoutSizeChanged;
        });
    }

    protected override void OnDetachingFrom(Layout layout)
    {
        CoreUtility.ExecuteMethod($"{nameof(LayoutRoundedCornersBehavior)}.{nameof(OnDetachingFrom)}", () =>
        {
            base.OnDetachingFrom(layout);
            layout.SizeChanged -= OnLayoutSizeChanged;
        });
    }

    static LayoutRoundedCornersBehavior()
    {
        LayoutCornerRadiusProperty = BindableProperty.Create(nameof(LayoutCornerRadius),typeof(CornerRadius),typeof(LayoutRoundedCornersBehavior),null);
    }
}
