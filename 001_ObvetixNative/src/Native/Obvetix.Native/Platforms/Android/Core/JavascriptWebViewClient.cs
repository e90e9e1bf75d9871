using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Webkit;
using Obvetix.Native.Core.Utilities;
using Application = Android.App.Application;
using WebView = Android.Webkit.WebView;

namespace Obvetix.Native.Platforms.Android.Core;

/// <summary>
/// A WebViewClient that runs one fixed script in the page after the base callbacks, both when
/// loading starts and when it finishes.
/// </summary>
public class JavascriptWebViewClient : WebViewClient
{
    private readonly string _javascript;

    /// <summary>
    /// Constructor used when the runtime wraps an existing Java object. Here _javascript stays
    /// null, and the whitespace checks below then skip evaluation.
    /// </summary>
    public JavascriptWebViewClient(IntPtr ptr, JniHandleOwnership handle) : base(ptr, handle) { }

    public JavascriptWebViewClient(string javascript = "") => _javascript = javascript;

    public override void OnPageFinished(WebView view, string url) => CoreUtility.ExecuteBeginMethodOnUI(
        $"{nameof(JavascriptWebViewClient)}.{nameof(OnPageFinished)}",
        delegate
        {
            base.OnPageFinished(view, url);
            if (!string.IsNullOrWhiteSpace(_javascript))
            {
                // A load that reports both events runs the script twice, once from each override.
                // No result callback is passed, so the script's return value is discarded.
                view?.EvaluateJavascript(_javascript, null);
            }
        });

    public override void OnPageStarted(WebView view, string url, Bitmap favicon) => CoreUtility.ExecuteBeginMethodOnUI(
        $"{nameof(JavascriptWebViewClient)}.{nameof(OnPageStarted)}",
        delegate
        {
            base.OnPageStarted(view, url, favicon);
            if (!string.IsNullOrWhiteSpace(_javascript))
            {
                view?.EvaluateJavascript(_javascript, null);
            }
        });
}
