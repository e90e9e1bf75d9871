/*
 * Turns off the extra top and bottom font padding that Android adds to the AppCompatTextView
 * behind a Label, once the behavior is attached.
 */
using AndroidX.AppCompat.Widget;
using Obvetix.Native.Core.Utilities;

namespace Obvetix.Native.Behaviors;

// Labels in android has default font paddings that we hope to remove by this behavior.
public class RemoveFontPaddingBehavior : PlatformBehavior<Label, AppCompatTextView>
{
    protected override void OnAttachedTo(Label bindable, AppCompatTextView platformView)
    {
        CoreUtility.ExecuteMethod($"{nameof(RemoveFontPaddingBehavior)}.{nameof(OnAttachedTo)}", () =>
        {
            base.OnAttachedTo(bindable, platformView);
            // Runs after the base call. Detaching does not turn the padding back on, so the
            // setting stays on the native view.
            platformView.SetIncludeFontPadding(false);
        });
    }

    protected override void OnDetachedFrom(Label bindable, AppCompatTextView platformView)
    {
        CoreUtility.ExecuteMethod($"{nameof(RemoveFontPaddingBehavior)}.{nameof(OnDetachedFrom)}", () =>
        {
            base.OnDetachedFrom(bindable, platformView);
        });
    }
}
