// Stands in for MAUI's Android part (compiled into the MAUI stand-in, as Microsoft.Maui carries it on Android):
// MauiApplication, MauiAppCompatActivity, Essentials' Platform, the handlers' Context and FormsEditText.
// The host creates MainApplication and calls OnCreate (Android.App.Instrumentation plays the system's calls);
// MauiApplication.OnCreate builds the MauiApp through CreateMauiApp; the activity becomes Platform.CurrentActivity.
using Android.Content;
using Android.OS;
using Android.Runtime;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Hosting;

namespace Microsoft.Maui
{
    public abstract class MauiApplication : Android.App.Application
    {
        protected MauiApplication() { }
        protected MauiApplication(IntPtr handle, JniHandleOwnership ownership) : base(handle, ownership) { }

        /// <summary>The application the host created last.</summary>
        public static MauiApplication Current { get; private set; } = null!;

        public IServiceProvider Services { get; protected set; } = null!;

        public IApplication Application => Services.GetRequiredService<IApplication>();

        protected abstract MauiApp CreateMauiApp();

        public override void OnCreate()
        {
            base.OnCreate();
            Current = this;
            Services = CreateMauiApp().Services;
        }
    }

    public class MauiAppCompatActivity : AndroidX.AppCompat.App.AppCompatActivity
    {
        public MauiAppCompatActivity() { }

        protected override void OnCreate(Bundle? savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Microsoft.Maui.ApplicationModel.Platform.Init(this, savedInstanceState);
        }
    }
}

namespace Microsoft.Maui.ApplicationModel
{
    /// <summary>Essentials' Android entry: the application context and the activity in front.</summary>
    public static class Platform
    {
        public static Context AppContext => Android.App.Application.Context;

        public static Android.App.Activity? CurrentActivity { get; private set; }

        public static void Init(Android.App.Activity activity, Bundle? bundle) => CurrentActivity = activity;
    }
}

namespace Microsoft.Maui.Handlers
{
    public abstract partial class ViewHandler
    {
        /// <summary>The Android context platform views are made with: the activity in front, else the application.</summary>
        public Context Context => (Context?)Microsoft.Maui.ApplicationModel.Platform.CurrentActivity ?? Microsoft.Maui.ApplicationModel.Platform.AppContext;
    }
}
