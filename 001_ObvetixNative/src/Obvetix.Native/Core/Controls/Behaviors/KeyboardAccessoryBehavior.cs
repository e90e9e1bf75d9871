/*
 * An Android platform behavior for any view. It declares two attached properties,
 * PrevTargetElement and NextTargetElement, which let markup name the elements before and after a
 * given view. It also offers localized "Prev" and "Next" texts, which are read through the API
 * service. The attach and detach hooks shown only forward to the base class.
 */
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.Interfaces;
using Obvetix.Native.Core.Utilities;

namespace Obvetix.Native.Behaviors;

public class KeyboardAccessoryBehavior : PlatformBehavior<View, Android.Views.View>
{
    /// <summary>
    /// The value is stored on the view it is attached to, not on the behavior. It must be a
    /// VisualElement and defaults to null.
    /// </summary>
    public static readonly BindableProperty PrevTargetElementProperty =
    BindableProperty.CreateAttached(
        "PrevTargetElement",
        typeof(VisualElement),
        typeof(KeyboardAccessoryBehavior),
        default(VisualElement));

    /// <summary>
    /// Returns null when no previous target has been set on the view.
    /// </summary>
    public static VisualElement GetPrevTargetElement(BindableObject view)
    {
        return (VisualElement)view.GetValue(PrevTargetElementProperty);
    }

    public static void SetPrevTargetElement(BindableObject view, VisualElement value)
    {
        view.SetValue(PrevTargetElementProperty, value);
    }

    public static readonly BindableProperty NextTargetElementProperty =
    BindableProperty.CreateAttached(
        "NextTargetElement",
        typeof(VisualElement),
        typeof(KeyboardAccessoryBehavior),
        default(VisualElement));

    public static VisualElement GetNextTargetElement(BindableObject view)
    {
        return (VisualElement)view.GetValue(NextTargetElementProperty);
    }

    public static void SetNextTargetElement(BindableObject view, VisualElement value)
    {
        view.SetValue(NextTargetElementProperty, value);
    }

    protected override void OnAttachedTo(View bindable, Android.Views.View platformView)
    {
        CoreUtility.ExecuteMethod($"{nameof(KeyboardAccessoryBehavior)}.{nameof(OnAttachedTo)}", () =>
        {
            base.OnAttachedTo(bindable, platformView);
        });
    }

    protected override void OnDetachedFrom(View bindable, Android.Views.View platformView)
    {
        CoreUtility.ExecuteMethod($"{nameof(KeyboardAccessoryBehavior)}.{nameof(OnDetachedFrom)}", () =>
        {
            base.OnDetachedFrom(bindable, platformView);
        });
    }

    /// <summary>
    /// Looked up again on every read, with "Prev" passed as the last argument to Localize. The API
    /// must already be set, or this throws.
    /// </summary>
    public string Text_Prev
    {
        get
        {
            return API.Language.Localize(I18NTokenSection.general, I18NToken.KeyboardAccessory_Prev, "Prev");
        }
    }
    public string Text_Next
    {
        get
        {
            return API.Language.Localize(I18NTokenSection.general, I18NToken.KeyboardAccessory_Next, "Next");
        }
    }

    /// <summary>
    /// Resolved from ServiceHelper when the behavior is constructed. The protected setter lets
    /// subclasses replace it.
    /// </summary>
    public IObvetixAPI API { get; protected set; } = ServiceHelper.GetService<IObvetixAPI>();
}
