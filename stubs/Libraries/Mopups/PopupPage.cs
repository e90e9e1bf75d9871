// Stand-in for Mopups (not served): the popup page and its in/out animations. Popups are shown by the device
// (TextDevice's popup layer) over the current page; the animations end at once, so they only hold their settings.
using Mopups.Animations;

namespace Mopups.Pages
{
    public class PopupPage : ContentPage
    {
        public static readonly BindableProperty CloseWhenBackgroundIsClickedProperty = BindableProperty.Create(nameof(CloseWhenBackgroundIsClicked), typeof(bool), typeof(PopupPage), true);
        public static readonly BindableProperty AnimationProperty = BindableProperty.Create(nameof(Animation), typeof(IPopupAnimation), typeof(PopupPage), null,
            defaultValueCreator: _ => new ScaleAnimation());

        public bool CloseWhenBackgroundIsClicked { get => (bool)GetValue(CloseWhenBackgroundIsClickedProperty)!; set => SetValue(CloseWhenBackgroundIsClickedProperty, value); }

        public IPopupAnimation Animation { get => (IPopupAnimation)GetValue(AnimationProperty)!; set => SetValue(AnimationProperty, value); }

        public event EventHandler? BackgroundClicked;
    }
}

namespace Mopups.Enums
{
    public enum MoveAnimationOptions
    {
        Center,
        Left,
        Right,
        Top,
        Bottom
    }
}

namespace Mopups.Animations
{
    using Mopups.Enums;

    public interface IPopupAnimation
    {
    }

    public class FadeAnimation : IPopupAnimation
    {
        public uint DurationIn { get; set; } = 200;
        public uint DurationOut { get; set; } = 200;
        public Easing EasingIn { get; set; } = Easing.Linear;
        public Easing EasingOut { get; set; } = Easing.Linear;
        public bool HasBackgroundAnimation { get; set; } = true;
    }

    public class MoveAnimation : FadeAnimation
    {
        public MoveAnimationOptions PositionIn { get; set; }
        public MoveAnimationOptions PositionOut { get; set; }
    }

    public class ScaleAnimation : MoveAnimation
    {
        public double ScaleIn { get; set; } = 0.8;
        public double ScaleOut { get; set; } = 0.8;
    }
}
