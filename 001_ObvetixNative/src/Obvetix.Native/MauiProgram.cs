/*
 * Builds the MAUI application: it registers the app class, the toolkit, SkiaSharp, the popup and
 * dialog libraries, a HybridWebView handler, the bundled fonts and the app's own services. It then
 * adjusts several built-in Android control handlers and routes unhandled and unobserved exceptions
 * to the crash reporting service. The built service provider is published through ServiceHelper,
 * so static code such as DefaultExceptionHandler and Lifecycle can resolve services. The handler
 * mapper changes are static and apply to every control of that type app-wide.
 */
using Obvetix.Native.Controls;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Effects;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Controls.Handlers.Items;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;
using Obvetix.Native.Core.Interfaces;
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.Core;
using CommunityToolkit.Maui;
using Controls.UserDialogs.Maui;
using Mopups.Hosting;
using SkiaSharp.Views.Maui.Controls.Hosting;
using Obvetix.Native.Platforms.Android.Core;


namespace Obvetix.Native;

public static class MauiProgram
{
    public static MauiApp CreateMauiApp()
    {
        var builder = MauiApp.CreateBuilder();
        builder
            .UseMauiApp<MainApp>()
            .UseMauiCommunityToolkit()
            .UseSkiaSharp()
            .ConfigureMopups()
            .UseUserDialogs()
            .ConfigureMauiHandlers(handlers =>
            {
                handlers.AddHandler<HybridWebView, HybridWebViewHandler>();
            })
            .ConfigureFonts(fonts =>
            {
                // The second argument is the alias that styles use as FontFamily, and the first
                // must match a font file bundled with the app.
                fonts.AddFont("Quicksand-Regular.ttf", "QuicksandRegular");
                fonts.AddFont("Quicksand-Medium.ttf", "QuicksandMedium");
                fonts.AddFont("Quicksand-SemiBold.ttf", "QuicksandSemiBold");
                fonts.AddFont("Quicksand-Bold.ttf", "QuicksandBold");
                fonts.AddFont("Barlow-Regular.ttf", "BarlowRegular");
                fonts.AddFont("Barlow-Medium.ttf", "BarlowMedium");
                fonts.AddFont("Barlow-Bold.ttf", "BarlowBold");
                fonts.AddFont("ObveTixIcon.ttf", "ObveTixIcon");
            })
            .InjectObvetix()
            .BuildSentry();

        // The mapper entries are appended to the static handler mappers, so they affect every
        // Entry, Editor, Picker and WebView created afterwards.
        ModifyDefaultHandlers();
        // ExceptionObject is typed object, so the as cast yields null for non-Exception objects.
        // UnobservedTaskException fires when a faulted task is collected without its exception
        // ever being observed.
        AppDomain.CurrentDomain.UnhandledException += (sender, args) => DefaultExceptionHandler(args.ExceptionObject as Exception);
        TaskScheduler.UnobservedTaskException += (sender, args) => DefaultExceptionHandler(args.Exception);

        var app = builder.Build();
        // The provider is stored statically so code outside constructor injection, such as the
        // exception handler and Lifecycle, can look up services.
        Core.ServiceHelper.Current = app.Services;
        return app;
    }

    static void ModifyDefaultHandlers()
    {
        ScrollViewHandler.Mapper.AppendToMapping(
            "Bounceless", (handler, view) =>
            {
                CoreUtility.ExecuteMethod("MauiProgram.ScrollViewHandler", () =>
                {
                }, false);
            });

        CollectionViewHandler.Mapper.AppendToMapping(
            "Bounceless", (handler, view) =>
            {
                CoreUtility.ExecuteMethod("MauiProgram.CollectionViewHandler", () =>
                {
                }, false);
            });

        // EntryTextRemoveUnderline
        EntryHandler.Mapper.AppendToMapping(
            "BorderlessEntry", (handler, view) =>
            {
                CoreUtility.ExecuteMethod("MauiProgram.EntryHandler", () =>
                {
                    // Clearing the native background removes the Android EditText underline, and
                    // zero padding drops the default inset so the text lines up with the MAUI
                    // layout.
                    handler.PlatformView.Background = null;
                    handler.PlatformView.SetPadding(0, 0, 0, 0);
                }, false);
            });

        EditorHandler.Mapper.AppendToMapping(
            "BorderlessEditor", (handler, view) =>
            {
                CoreUtility.ExecuteMethod("MauiProgram.EditorHandler", () =>
                {
                    handler.PlatformView.Background = null;
                    handler.PlatformView.SetPadding(0, 0, 0, 0);
                }, false);
            });

        PickerHandler.Mapper.AppendToMapping(
            "BorderlessPicker", (handler, view) =>
            {
                CoreUtility.ExecuteMethod("MauiProgram.PickerHandler", () =>
                {
                    // Only the background is cleared here; the Picker keeps its native padding,
                    // unlike Entry and Editor.
                    handler.PlatformView.Background = null;
                }, false);
            });

        // apply the title color to the placeholder text of the Picker control
        PickerHandler.Mapper.AppendToMapping(
            "PlaceholderColor", (handler, view) =>
            {
                CoreUtility.ExecuteMethod("MauiProgram.PickerHandler", () =>
                {
                    // On Android the Picker's Title is shown as the hint while nothing is
                    // selected, so this colors that placeholder with TitleColor instead of the
                    // default hint color.
                    handler.PlatformView.SetHintTextColor(
                                handler.VirtualView.TitleColor.ToPlatform());
                }, false);
            });

        // Despite the key name, this entry turns on pinch zoom and the built-in zoom controls for
        // every WebView.
        WebViewHandler.Mapper.AppendToMapping("ClearBackground", (handler, view) =>
        {
            CoreUtility.ExecuteMethod("MauiProgram.WebViewHandler", () =>
            {
                handler.PlatformView.Settings.SetSupportZoom(true);
                handler.PlatformView.Settings.BuiltInZoomControls = true;
            }, false);
        });
    }

    private static void DefaultExceptionHandler(Exception ex)
    {
        CoreUtility.ExecuteMethod("MauiProgram.DefaultExceptionHandler", () =>
        {

            // The service may not be resolvable, so TrackError runs only when a reporter is
            // actually returned.
            var crashReportingService = Core.ServiceHelper.GetService<Core.Interfaces.IObvetixCrashReporting>();
            crashReportingService?.TrackError(ex);

        }, false);

    }

    #region Lifecycle events

    /// <summary>
    /// Logs the event name and appends the type in parentheses when one is given. For example,
    /// Lifecycle("OnResume", "Android") logs "Lifecycle event: OnResume (Android)", while a null
    /// type logs just "Lifecycle event: OnResume". It returns true in every case, and the log is
    /// skipped when no ILogger resolves.
    /// </summary>
    internal static bool Lifecycle(string eventName, string type = null)
    {
        Core.ServiceHelper.GetService<Core.Interfaces.ILogger>()?.LogDebug($"Lifecycle event: {eventName}{(type is null ? string.Empty : $" ({type})")}", "CreateMauiApp");
        return true;
    }

    #endregion
}
