/*
 * Declares a cross-platform view with two bindable properties, Reload and FilePath, and a handler
 * that forwards each of them to a platform Lottie animation view. When either property changes,
 * the mapper calls MapReload or MapFilePath. Each of these reads the value from the LottieView and
 * hands it to PlatformView, which CreatePlatformView builds.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Microsoft.Maui.Handlers;

namespace Obvetix.Native.Core.Elements;

// https://github.com/dotnet/maui/wiki/Platform-Integration
public class LottieView : Microsoft.Maui.Controls.View
{
    public static readonly BindableProperty ReloadProperty = BindableProperty.Create(nameof(Reload), typeof(bool), typeof(LottieView), false);

    public static readonly BindableProperty FilePathProperty = BindableProperty.Create(nameof(FilePath), typeof(string), typeof(LottieView), null);

    public bool Reload
    {
        get => (bool)GetValue(ReloadProperty);
        set => SetValue(ReloadProperty, value);
    }
    
    public string FilePath
    {
        get => (string)GetValue(FilePathProperty);
        set => SetValue(FilePathProperty, value);
    }
}

public partial class LottieViewHandler : ViewHandler<Microsoft.Maui.Controls.View, PlatformLottieAnimationView>
{
    /// <summary>
    /// Builds a new mapper on each access and extends the base ViewMapper, so standard view
    /// properties still map; the keys must match the LottieView property names.
    /// </summary>
    public static PropertyMapper<Microsoft.Maui.Controls.View, LottieViewHandler> LottieViewMapper => new PropertyMapper<Microsoft.Maui.Controls.View, LottieViewHandler>(ViewMapper)
    {
        [nameof(LottieView.Reload)] = (handler, view) => handler.MapReload(view),
        [nameof(LottieView.FilePath)] = (handler, view) => handler.MapFilePath(view)
    };

    public LottieViewHandler() : base(LottieViewMapper)
    {
    }

    private void MapReload(Microsoft.Maui.Controls.View view)
    {
        // The handler is typed on the general View, so a view of any other type is ignored.
        if (view is not LottieView lottieView) 
            return;
        
        // Passes the flag through unchanged; the platform view only starts playing when it is
        // true.
        PlatformView.PlayAnimation(lottieView.Reload);
    }   
    
    private void MapFilePath(Microsoft.Maui.Controls.View view)
    {
        if (view is not LottieView lottieView) 
            return;
        
        PlatformView.SetAnimation(lottieView.FilePath);
    }
}
