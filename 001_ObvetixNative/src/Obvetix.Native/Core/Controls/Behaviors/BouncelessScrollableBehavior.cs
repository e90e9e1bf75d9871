/*
 * A platform behavior for a MAUI ScrollView backed by an Android ScrollView. Both hooks only
 * forward to the base class, each inside CoreUtility.ExecuteMethod with a "Class.Method" label.
 */
using Android.OS;
using Obvetix.Native.Core.Utilities;

namespace Obvetix.Native.Behaviors;

public class BouncelessScrollableBehavior : PlatformBehavior<ScrollView, Android.Widget.ScrollView>
{
    protected override void OnAttachedTo(ScrollView bindable, Android.Widget.ScrollView platformView)
    {
        CoreUtility.ExecuteMethod($"{nameof(BouncelessScrollableBehavior)}.{nameof(OnAttachedTo)}", () =>
        {
            base.OnAttachedTo(bindable, platformView);
        });
    }

    protected override void OnDetachedFrom(ScrollView bindable, Android.Widget.ScrollView platformView)
    {
        CoreUtility.ExecuteMethod($"{nameof(BouncelessScrollableBehavior)}.{nameof(OnDetachedFrom)}", () =>
        {
            base.OnDetachedFrom(bindable, platformView);
        });
    }
}
