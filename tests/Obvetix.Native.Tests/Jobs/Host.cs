using Android.Content;
using Android.Runtime;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Hosting;
using Microsoft.Maui.Storage;
using Obvetix.Native.Core.AppPreferences;
using Suzy.SDK.Backend;

namespace Obvetix.Native.Tests.Jobs;

// Starts the app as the Android host does (the example's steps) on a fresh backend, preferences and database.
internal static class Host
{
    public static TextDevice Start()
    {
        SuzyBackend.Reset();
        Preferences.Clear();
        SecureStorage.RemoveAll();
        var instrumentation = new Android.App.Instrumentation();
        instrumentation.CallApplicationOnCreate(new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer));
        AppPreferencesUtility.DeleteAppPreferences();

        var device = new TextDevice(MauiApp.Current!);
        var activity = new MainActivity { Intent = new Intent(Intent.ActionMain) };
        MainThread.InvokeOnMainThreadAsync(() => instrumentation.CallActivityOnCreate(activity, null)).Wait();
        device.WaitIdle();
        return device;
    }
}
