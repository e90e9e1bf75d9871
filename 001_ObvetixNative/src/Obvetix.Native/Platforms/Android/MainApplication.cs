using Android.App;
using Android.Runtime;
using Com.Appsflyer;
using Com.Braze;
using Com.Braze.Events;
using Com.Braze.UI;
using Obvetix.Native.Platforms.Android.Core;

namespace Obvetix.Native;

[Application]
public class MainApplication : MauiApplication, IEventSubscriber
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

        // Braze builds the push notifications with our factory, opens the URIs of its messages with BrazeNavigator
        // and hands its push notification events to Trigger
        Braze.CustomBrazeNotificationFactory = new CustomBrazeNotificationFactory();
        BrazeDeeplinkHandler.SetBrazeDeeplinkHandler(new BrazeNavigator());
        Braze.GetInstance(this).SubscribeToPushNotificationEvents(this);
    }

    // A push notification received or opened: DeeplinkProcessor takes the deep link its key-value pairs carry
    public void Trigger(Java.Lang.Object pushEvent) => new DeeplinkProcessor().ProcessBrazeDeepLinkAsync((BrazePushEvent)pushEvent).SafeFireAndForget();
}
