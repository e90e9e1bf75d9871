using Obvetix.Native.Controls;
using Microsoft.Maui.Handlers;

namespace Obvetix.Native.Platforms.Android.Core;

// The Android handler of HybridWebView: JSBridge raises the page's messages on its HybridWebView.
public class HybridWebViewHandler : ViewHandler<HybridWebView, global::Android.Webkit.WebView>
{
    public HybridWebViewHandler() : base(ViewHandler.ViewMapper)
    {
    }

    public HybridWebView HybridWebView => VirtualView;

    protected override global::Android.Webkit.WebView CreatePlatformView() => new(Context);
}
