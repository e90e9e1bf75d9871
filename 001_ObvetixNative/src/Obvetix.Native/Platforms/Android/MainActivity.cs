/*
 * The Android entry activity declares the custom scheme and the verified https links that open the
 * app, sets window flags, and initializes Firebase and the MAUI platform. It hands every launching
 * or newly delivered intent to DeeplinkProcessor. Because the launch mode is SingleInstance, a
 * link that arrives while the activity exists comes through OnNewIntent rather than a fresh
 * OnCreate, so both paths run the same deep link check. It also forwards one notification
 * permission result to listeners registered with IViewPlatform.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.Core.App;
using Com.Appsflyer.Deeplink;
using Com.Appsflyer.Share;
using Obvetix.Native.Core.Interfaces;
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.Platforms.Android.Core;
using Firebase;
using Microsoft.Maui;
using System.Linq;

namespace Obvetix.Native;

[Activity(Label = "Obvetix", Icon = "@mipmap/app_icon", Theme = "@style/Maui.SplashTheme", MainLauncher = true, LaunchMode = LaunchMode.SingleInstance, NoHistory = false, ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
[
    IntentFilter
    (
        new[] { Android.Content.Intent.ActionView },
        DataScheme = "obvetix",
        Categories = new[] { Android.Content.Intent.CategoryDefault, Android.Content.Intent.CategoryBrowsable }
    ),
    // fpii url enables app link which doesn't prompt the user
    IntentFilter
    (
    
        new[] { Android.Content.Intent.ActionView },
        AutoVerify = true,
        DataHost = "links.rewards-app.example",
        DataScheme = "https",
        DataPathPrefix = "/fpii",
        Categories = new[] { Android.Content.Intent.CategoryDefault, Android.Content.Intent.CategoryBrowsable }
    ),
    IntentFilter
    (
    
        new[] { Android.Content.Intent.ActionView },
        AutoVerify = true,
        DataHost = "dev.survey-platform.example",
        DataScheme = "https",
        Categories = new[] { Android.Content.Intent.CategoryDefault, Android.Content.Intent.CategoryBrowsable }
    ),
    IntentFilter
    (
    
        new[] { Android.Content.Intent.ActionView },
        AutoVerify = true,
        DataHost = "www.rewards-app.example",
        DataScheme = "https",
        Categories = new[] { Android.Content.Intent.CategoryDefault, Android.Content.Intent.CategoryBrowsable }
    )]
public class MainActivity : MauiAppCompatActivity
{
    private static AppsFlyerDeepLinkListener _deepLinkListener;
    // The listener is created on first access and held statically, so all activity instances share
    // one listener.
    public static AppsFlyerDeepLinkListener DeepLinkListener => _deepLinkListener ?? (_deepLinkListener = new AppsFlyerDeepLinkListener());
    protected override void OnCreate(Bundle savedInstanceState)
    {
        CoreUtility.ExecuteMethod("MainActivity.OnCreate", () =>
        {
            // The secure flag blocks screenshots and hides the content in the recent apps preview.
            // It is set before base.OnCreate so the window is protected from its first frame.
            Window?.SetFlags(WindowManagerFlags.Secure, WindowManagerFlags.Secure);

            // Firebase is initialized before base.OnCreate, so it is ready before the MAUI window
            // and pages are set up.
            FirebaseApp.InitializeApp(this);

            Window?.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);

            base.OnCreate(savedInstanceState);

            Platform.Init(this, savedInstanceState);

            //NOTE: Process deep link if the application just launched
            DeeplinkProcessor deeplinkProcessor = new DeeplinkProcessor();
            // Reading Intent here checks the link that launched the app, if there was one.
            deeplinkProcessor.CheckAndHandleDeeplinks(Intent);
        });
    }

    protected override void OnNewIntent(Android.Content.Intent intent)
    {
        CoreUtility.ExecuteMethod("MainActivity.OnNewIntent", () =>
        {
            base.OnNewIntent(intent);
            // Replacing the activity's Intent makes later reads of Intent see this link rather
            // than the one the activity was launched with.
            Intent = intent;

            DeeplinkProcessor deeplinkProcessor = new DeeplinkProcessor();
            deeplinkProcessor.CheckAndHandleDeeplinks(intent);
        });
    }

    public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
    {
        CoreUtility.ExecuteMethod("MainActivity.OnRequestPermissionsResult", () =>
        {
            // FirstOrDefault returns null when PostNotifications is absent, so this test passes
            // only when that permission is in the result and the request code matches. The grant
            // results are never inspected, and the listeners receive only the request code.
            if ((requestCode == 999999) && (!string.IsNullOrWhiteSpace(permissions.FirstOrDefault(x => x == Android.Manifest.Permission.PostNotifications))))
            {
                Core.ServiceHelper.GetService<IViewPlatform>().NotifyNotificationStatusListeners(requestCode);
            }

            // Base handling runs after the listeners for every request, whether it matched or not.
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        });
    }
}
