// Stands in for the Lottie Android binding (Com.Airbnb.Lottie, not served): nothing is drawn; the view keeps the
// animation file it was given and whether it plays.
namespace Com.Airbnb.Lottie
{
    using Android.App;
    using Android.Content;

    public class LottieAnimationView : Android.Widget.ImageView
    {
        public LottieAnimationView(Context? context) : base(context) { }

        public string? AnimationName { get; private set; }
        public bool IsAnimating { get; private set; }

        public void SetAnimation(string? assetName) => AnimationName = assetName;
        public void PlayAnimation() => IsAnimating = true;
        public void CancelAnimation() => IsAnimating = false;

        /// <summary>Finds the activity whose lifecycle the view follows: the context when it is one.</summary>
        protected bool TryAttachLifecycle(Context? context, out Activity? activity)
        {
            activity = context as Activity;
            return activity != null;
        }
    }
}
