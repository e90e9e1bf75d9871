/*
 * Android Lottie view driven by the handler. It plays its animation on the UI thread when Reload
 * is true and cancels it on OnDestroy.
 */
using Android.Content;
using Android.App;
using Android.Graphics;
using Android.Util;

namespace Obvetix.Native.Core.Elements;

public class PlatformLottieAnimationView : Com.Airbnb.Lottie.LottieAnimationView, LateInitLifecycleObserver
{
    private readonly Activity? _activity;

    public PlatformLottieAnimationView(Context? context) : base(context)
    {
        // TryAttachLifecycle also yields the activity that later play requests need.
        TryAttachLifecycle(context, out _activity);
    }

    public void OnCreate()
    {
        // noop
    }

    public void OnDestroy()
    {
        CancelAnimation();
    }

    public void PlayAnimation(bool reload)
    {
        if (!reload) 
            return;
        
        // If no activity was obtained at construction, the play request is dropped.
        if (_activity == null)
            return;

        _activity.RunOnUiThread(delegate
        {
            PlayAnimation();
        });
    }
}
