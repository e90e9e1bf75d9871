using Android.App;
using Android.Runtime;
using Com.Appsflyer;

namespace Obvetix.Native;

[Application]
public class MainApplication : MauiApplication
{
    public MainApplication(IntPtr handle, JniHandleOwnership ownership) : base(handle, ownership)
    {
    }

    protected override MauiApp CreateMauiApp() => MauiProgram.CreateMauiApp();

    public override void OnCreate()
    {
        base.OnCreate();

        // AppsFlyer hands the deep links it resolves (app links the activity opens with, OneLinks) to the listener MainActivity keeps
        AppsFlyerLib.Instance.SubscribeForDeepLink(MainActivity.DeepLinkListener);
        AppsFlyerLib.Instance.Start(this);
    }
}
