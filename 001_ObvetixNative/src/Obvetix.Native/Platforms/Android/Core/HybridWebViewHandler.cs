using Obvetix.Native.Controls;
using Microsoft.Maui.Handlers;

namespace Obvetix.Native.Platforms.Android.Core;

// The Android handler of HybridWebView: loads its page (Uri, with HtmlReplacements, at Domain) and lets the page's
// invokeCSharpAction reach JSBridge, which raises the page's messages on its HybridWebView.
public class HybridWebViewHandler : ViewHandler<HybridWebView, global::Android.Webkit.WebView>
{
    private const string JavascriptFunction = "function invokeCSharpAction(data){jsBridge.invokeAction(data);}";

    public HybridWebViewHandler() : base(ViewHandler.ViewMapper)
    {
    }

    public HybridWebView HybridWebView => VirtualView;

    protected override global::Android.Webkit.WebView CreatePlatformView() => new(Context);

    protected override void ConnectHandler(global::Android.Webkit.WebView platformView)
    {
        base.ConnectHandler(platformView);

        platformView.SetWebViewClient(new JavascriptWebViewClient(JavascriptFunction));
        platformView.AddJavascriptInterface(new JSBridge(this), "jsBridge");

        using var reader = new StreamReader(FileSystem.OpenAppPackageFileAsync(VirtualView.Uri).Result);
        var html = reader.ReadToEnd();
        foreach (var replacement in VirtualView.HtmlReplacements ?? new())
        {
            html = html.Replace(replacement.Key, replacement.Value);
        }

        platformView.LoadDataWithBaseURL(VirtualView.Domain, html, "text/html", "UTF-8", null);
    }
}
