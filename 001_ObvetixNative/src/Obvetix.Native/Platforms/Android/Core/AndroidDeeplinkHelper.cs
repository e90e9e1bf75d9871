/*
 * Routes an Android launch intent to a handler. Intents that carry extras (push notifications or
 * Braze action clicks) are dispatched by their URI string, and a plain VIEW intent with a host is
 * treated as an app deep link. Custom-scheme links become a DeepLinkResult holding the URI host,
 * which is passed to the running MainApp's deep link manager without awaiting. Links containing
 * "onelink" go to AppsFlyer attribution, and other links open in the browser only when the webview
 * flag parsed true. All work runs inside CoreUtility.ExecuteMethod under a name built from the
 * class and method.
 */
using Android.App;
using Android.Content;
using AsyncAwaitBestPractices;
using Com.Appsflyer;
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.Data.Models;
using Java.Net;

namespace Obvetix.Native.Platforms.Android.Core;

public static class AndroidDeeplinkHelper
{
    public static void CheckAndHandleDeeplinks(Intent intent)
    {
        CoreUtility.ExecuteMethod(nameof(AndroidDeeplinkHelper) + "." + nameof(CheckAndHandleDeeplinks), () =>
        {
            if (intent != null)
            {
                // The extras path is taken when extras exist and the intent is either not a VIEW
                // with data or explicitly carries "uri". A VIEW intent with data and extras but no
                // "uri" falls through to the host-only branch below.
                if (intent.Extras != null && (intent.Action != Intent.ActionView || intent.Data == null || intent.HasExtra("uri"))) {
                    // A missing or unparsable flag leaves useWebView false.
                    _ = bool.TryParse(intent.GetStringExtra("ab_use_webview"), out bool useWebView);
                    var uriString = intent.GetStringExtra("uri");
                    // Yields -1 when there is no "nid" extra.
                    var id = intent.GetIntExtra("nid", -1);
                    var applicationContext = global::Android.App.Application.Context;
                    if (intent.Action == "com.braze.action.BRAZE_ACTION_CLICKED")
                    {
                        var actionIndex = -1;
                        // If there is no index extra, -1 is kept and the per-button flag lookup is
                        // skipped.
                        actionIndex = intent.GetIntExtra("braze_action_index", actionIndex);
                        if (actionIndex >= 0)
                        {
                            // For example, index 2 gives "ab_a2_use_webview". This per-action flag
                            // replaces the notification-level value, and a missing key resets it
                            // to false.
                            var webViewKey = "ab_a*_use_webview".Replace("*", actionIndex.ToString());
                            _ = bool.TryParse(intent.GetStringExtra(webViewKey), out useWebView);
                        }
                        // The action URI replaces any "uri" extra, even when it is null.
                        uriString = intent.GetStringExtra("braze_action_uri");
                        Com.Braze.Push.BrazeNotificationUtils.CancelNotification(applicationContext, id);
                    }
                    if (!string.IsNullOrWhiteSpace(uriString)) {
                        // Checks run in order: custom scheme first, then "onelink", then the
                        // webview fallback; a URI matching none is ignored.
                        var uri = new System.Uri(uriString);
                        if (uriString.StartsWith("obvetix://"))
                        {
                            var deepLinkResult = new DeepLinkResult()
                            {
                                DeepLinkValue = uri.Host
                            };
                            // If the current application is not MainApp, nothing is dispatched.
                            if (Microsoft.Maui.Controls.Application.Current is not MainApp mainApp) return;
                            mainApp.API.DeepLinkManager.ProcessDeepLinkAsync(deepLinkResult).SafeFireAndForget();
                        }
                        else if (uriString.Contains("onelink"))
                        {
                            AppsFlyerLib.Instance.PerformOnAppAttribution(applicationContext, new URI(uriString));
                        }
                        else if (useWebView)
                        {
                            Microsoft.Maui.ApplicationModel.Browser.OpenAsync(uri).SafeFireAndForget();
                        }
                    }
                }
                else if (intent.Action == Intent.ActionView && intent.Data != null && !string.IsNullOrWhiteSpace(intent.Data.Host))
                {
                    var deepLinkResult = new DeepLinkResult()
                    {
                        DeepLinkValue = intent.Data.Host
                    };
                    if (Microsoft.Maui.Controls.Application.Current is not MainApp mainApp) return;
                    mainApp.API.DeepLinkManager.ProcessDeepLinkAsync(deepLinkResult).SafeFireAndForget();
                }
            }
        });
    }
}
