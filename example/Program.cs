// The host's part, as Android does it: the process creates MainApplication (whose CreateMauiApp builds the app
// through MauiProgram), the device starts the app, the launcher activity is created; the messages the backend sends (e-mail links, SMS codes) are printed by the device; then typed commands.
using Android.Content;
using Android.Runtime;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Hosting;
using Obvetix.Native;
using Suzy.SDK.Backend;

// the phone's locale: an Android device set to English (United States)
System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = new System.Globalization.CultureInfo("en-US");
var instrumentation = new Android.App.Instrumentation();
var application = new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
instrumentation.CallApplicationOnCreate(application);

using var device = new TextDevice(MauiApp.Current!);
SuzyBackend.MessageDelivered += TextDevice.Print;
Suzy.SDK.Public.API.Dialogs.AlertShown += (message, title) => TextDevice.ShowAlert(title, message, "OK");
var activity = new MainActivity { Intent = new Intent(Intent.ActionMain) };
MainThread.InvokeOnMainThreadAsync(() => instrumentation.CallActivityOnCreate(activity, null)).Wait();
device.WaitIdle();

device.Run(Console.In, Console.Out);
