/*
 * Creates the Android Lottie view that the handler drives, using the handler's Context.
 */
using Android.Content.Res;
using Com.Airbnb.Lottie;

namespace Obvetix.Native.Core.Elements;

public partial class LottieViewHandler
{
    protected override PlatformLottieAnimationView CreatePlatformView()
    {
        return new PlatformLottieAnimationView(Context);
    }
}
