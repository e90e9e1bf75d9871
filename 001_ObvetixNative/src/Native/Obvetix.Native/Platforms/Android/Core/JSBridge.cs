using Android.Webkit;
using Obvetix.Native.Core.Utilities;
using Java.Interop;
using Microsoft.Maui.Controls;
using Newtonsoft.Json;

namespace Obvetix.Native.Platforms.Android.Core;

/// <summary>
/// Exposes two methods to JavaScript in an Android WebView. invokeAction forwards a string to the
/// HybridWebView of a weakly held handler, and verisoulHandler forwards a string to a callback
/// supplied at construction. Each instance is built with just one of the two targets.
/// </summary>
public class JSBridge : Java.Lang.Object
{
    /// <summary>
    /// Weak reference so the bridge, which stays reachable from the WebView, does not keep the
    /// handler alive; once it is collected, invokeAction does nothing.
    /// </summary>
    private readonly WeakReference<HybridWebViewHandler> _handler;
    private readonly Action<string> _verisoulResponseHandler;

    public JSBridge(HybridWebViewHandler handler) => _handler = new WeakReference<HybridWebViewHandler>(handler);

    public JSBridge(Action<string> verisoulResponseHandler) => _verisoulResponseHandler = verisoulResponseHandler;

    [JavascriptInterface, Export("invokeAction")]
    public void InvokeAction(string data) => CoreUtility.ExecuteMethod(
        $"{nameof(JSBridge)}.{nameof(InvokeAction)}",
        delegate
        {
            if (_handler.TryGetTarget(out var hybridWebViewHandler))
            {
                hybridWebViewHandler.HybridWebView.RaiseEvent(data);
            }
        });

    [JavascriptInterface, Export("verisoulHandler")]
    public void VerisoulHandler(string data) => CoreUtility.ExecuteMethod(
        $"{nameof(JSBridge)}.{nameof(VerisoulHandler)}",
        delegate
        {
            _verisoulResponseHandler?.Invoke(data);
        });
}
