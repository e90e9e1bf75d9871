/*
 * Extends Braze's deep link handler so that Braze's default navigation still happens, then adds
 * app-specific routing. GetIntentFlags only passes through to the base inside
 * CoreUtility.ExecuteFunction. GotoUri sends URIs containing "onelink" to AppsFlyer attribution
 * and custom-scheme URIs to the MainApp deep link manager with the lowercased host. This path has
 * no browser fallback.
 */
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.Data.Models;
using Android.Content;
using AsyncAwaitBestPractices;
using AndroidUri = Android.Net.Uri;
using Com.Appsflyer;
using CoreUtility = Obvetix.Native.Core.Utilities.CoreUtility;
using Java.Net;

namespace Obvetix.Native.Platforms.Android.Core;

[System.Diagnostics.CodeAnalysis.SuppressMessage("Interoperability", "CA1416:Validate platform compatibility", Justification = "<Pending>")]
public class BrazeNavigator : Com.Braze.UI.BrazeDeeplinkHandler
{
    public override int GetIntentFlags(Com.Braze.IBrazeDeeplinkHandler.IntentFlagPurpose intentFlagPurpose)
    {
        return CoreUtility.ExecuteFunction(
            nameof(BrazeNavigator) + "." + nameof(GetIntentFlags),
            () => base.GetIntentFlags(intentFlagPurpose));
    }

    public override void GotoUri(global::Android.Content.Context context, Com.Braze.UI.Actions.UriAction uriAction)
    {
        CoreUtility.ExecuteMethod(nameof(BrazeNavigator) + "." + nameof(GotoUri), () =>
        {
            // Base navigation runs first, so the extra routing happens in addition to it rather
            // than instead of it.
            base.GotoUri(context, uriAction);

            var uri = uriAction.Uri;

            var stringUri = uri.ToString();
            if (!string.IsNullOrWhiteSpace(stringUri))
            {
                // This check comes before the scheme check, so a custom-scheme URI containing
                // "onelink" goes to AppsFlyer instead.
                if(stringUri.Contains("onelink"))
                {
                    var javaUri = new URI(stringUri);
                    AppsFlyerLib.Instance.PerformOnAppAttribution(context, javaUri);
                }
                else if (stringUri.StartsWith("obvetix://"))
                {
                    var deepLinkResult = new DeepLinkResult()
                    {
                        DeepLinkValue = uri.Host.ToLower()
                    };
                    // If no MainApp is running, the link is dropped after base navigation.
                    if (Microsoft.Maui.Controls.Application.Current is not MainApp mainApp) return;
                    mainApp.API.DeepLinkManager.ProcessDeepLinkAsync(deepLinkResult).SafeFireAndForget();
                }
            }
        });
    }
}
