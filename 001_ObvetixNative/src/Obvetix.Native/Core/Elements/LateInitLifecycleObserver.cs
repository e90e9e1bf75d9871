namespace Obvetix.Native.Core.Elements;

// A platform view that follows the lifecycle of the activity it is attached to (PlatformLottieAnimationView).
public interface LateInitLifecycleObserver
{
    void OnCreate();

    void OnDestroy();
}
