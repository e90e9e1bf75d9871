using Android.Content;
using Android.Net;
using Com.Appsflyer;
using Com.Braze.Enums;
using Com.Braze.Events;
using Com.Braze.Models.Push;
using Com.Braze.Push;
using Obvetix.Native.Core;
using Obvetix.Native.Core.AppPreferences;
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.Data.Models;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Newtonsoft.Json;
using Application = Android.App.Application;

namespace Obvetix.Native.Platforms.Android.Core;

/// <summary>
/// Turns AppsFlyer results, Braze push events and incoming intents into DeepLinkResult values for
/// DeepLinkManager. Mission links also save MissionRetrievalData to app preferences.
/// </summary>
public class DeeplinkProcessor : BaseClass
{
    public DeeplinkProcessor() : base(nameof(DeeplinkProcessor)) { }

    protected MainApp MainApp => Microsoft.Maui.Controls.Application.Current as MainApp;

    public Task ProcessAppsFlyerDeepLinkAsync(Com.Appsflyer.Deeplink.DeepLinkResult result) => ExecuteMethodAsync(
        nameof(ProcessAppsFlyerDeepLinkAsync),
        async () =>
        {
            // These two variables are used in Segment Analytics tracking, and are pulled from the result.DeepLink.ClickEvent values when available
            string brandId = null;  // The id for the brand that the referral was from, if it was a brand referral
            string missionId = null; // The id for the mission the user was referred to

            string promotionToken = null; // The token for the survey or game in a mission
            string rewardGroupId = null; // The id for the reward group and reward

            string rewardStatusId = null; // The id for the reward status

            string referralData = null; // The referral data from the deep_link_sub1 field

            // A null result or a missing deep link value ends the call, with no tracking and no
            // dispatch.
            if (result?.DeepLink != null && result.DeepLink.DeepLinkValue != null)
            {
                // The value is lowercased so the comparisons below also match mixed-case values,
                // e.g. "Mission" becomes "mission". Segment below still receives the value in its
                // original case.
                DeepLinkResult deepLinkResult = new DeepLinkResult() { DeepLinkValue = result.DeepLink.DeepLinkValue.ToLower() };

                // Without a ClickEvent the link is still tracked and dispatched, but Data stays
                // unset.
                if (result.DeepLink.ClickEvent != null)
                {
                    // Determine the type of deep link by parsing the fields from the deep link data return in the ClickEvent AppsFlyer object
                    // If the deep link is a referral, get the value of the deep_link_sub1 field if available
                    if (deepLinkResult.DeepLinkValue == "referral")
                    {
                        referralData = result.DeepLink.ClickEvent.OptString("deep_link_sub1");
                        if (!string.IsNullOrWhiteSpace(referralData))
                        {
                            deepLinkResult.Data = referralData;
                        }
                    }

                    // If the deep link is for a mission, get the mission id, the brand id, and the data to save locally 
                    if (deepLinkResult.DeepLinkValue == "mission")
                    {
                        missionId = result.DeepLink.ClickEvent.OptString("mission_id");
                        brandId = result.DeepLink.ClickEvent.OptString("brand_id");
                        // Both ids must be present and must parse as GUIDs before mission data is
                        // saved. Otherwise the link still dispatches as "mission" with no Data.
                        // The lowercased ids are also what Segment receives.
                        if (!string.IsNullOrWhiteSpace(missionId) && !string.IsNullOrWhiteSpace(brandId))
                        {
                            missionId = missionId.ToLower();
                            brandId = brandId.ToLower();
                            if (Guid.TryParse(missionId, out var missionIdGuid) && Guid.TryParse(brandId, out var brandIdGuid))
                            {
                                MissionRetrievalData missionData = new MissionRetrievalData(brandIdGuid, missionIdGuid);
                                AppPreferencesUtility.SetDeepLinkMissionData(missionData);
                                deepLinkResult.Data = JsonConvert.SerializeObject(missionData);
                            }
                        }
                    }


                    // If the deep link is for a promotion, parse the promotion token
                    if (deepLinkResult.DeepLinkValue == "promotion")
                    {
                        promotionToken = result.DeepLink.ClickEvent.OptString("promotion_token");
                        // The deep link could be promotion token in the deep-link_sub1 
                        if (string.IsNullOrWhiteSpace(promotionToken))
                        {
                            promotionToken = result.DeepLink.ClickEvent.OptString("deep_link_sub1");
                        }

                        if (!string.IsNullOrWhiteSpace(promotionToken))
                        {
                            deepLinkResult.Data = promotionToken;
                        }
                    }

                    // If the deep link is for a reward group, parse the reward group id
                    if (deepLinkResult.DeepLinkValue == "rewardgroup")
                    {
                        rewardGroupId = result.DeepLink.ClickEvent.OptString("reward_group_id");
                        // The deep link could be reward group id in the deep-link_sub1 
                        if (string.IsNullOrWhiteSpace(rewardGroupId))
                        {
                            rewardGroupId = result.DeepLink.ClickEvent.OptString("deep_link_sub1");
                        }

                        if (!string.IsNullOrWhiteSpace(rewardGroupId))
                        {
                            deepLinkResult.Data = rewardGroupId;
                        }
                    }

                    // If the deep link is for a reward status, parse the reward status id
                    if (deepLinkResult.DeepLinkValue == "rewardstatusdetail")
                    {
                        rewardStatusId = result.DeepLink.ClickEvent.OptString("redeemstatus_id");
                        // The deep link could be reward status id in the deep-link_sub1 
                        if (string.IsNullOrWhiteSpace(rewardStatusId))
                        {
                            rewardStatusId = result.DeepLink.ClickEvent.OptString("deep_link_sub1");
                        }

                        if (!string.IsNullOrWhiteSpace(rewardStatusId))
                        {
                            deepLinkResult.Data = rewardStatusId;
                        }
                    }
                }

                // Update Segment with the deep link data
                try
                {
                    MainApp.API.SegmentAnalytics.TrackDeepLinkOpened(
                        VersionTracking.CurrentVersion,
                        "AppsFlyer",
                        result.DeepLink.Campaign,
                        result.DeepLink.DeepLinkValue,
                        result.DeepLink.MediaSource,
                        brandId,
                        missionId,
                        promotionToken,
                        referralData,
                        rewardStatusId,
                        rewardGroupId);
                }
                catch (Exception telemetryError)
                {
                    CoreUtility.Logger.LogError("AppsFlyerDeepLinkListener.ProcessAppsFlyerDeepLinkAsync", telemetryError);
                }

                await MainApp.API.DeepLinkManager.ProcessDeepLinkAsync(deepLinkResult);
            }
        });

    public Task ProcessBrazeDeepLinkAsync(BrazePushEvent pushEvent) => ExecuteMethodAsync(
        nameof(ProcessBrazeDeepLinkAsync),
        async () =>
        {
            Logger.LogDebug("Braze push notification triggered", nameof(ProcessBrazeDeepLinkAsync));
            Logger.LogDebug($"EventType: {pushEvent.EventType}", nameof(ProcessBrazeDeepLinkAsync));

            // Received pushes are only logged. Only an opened notification dispatches, and any
            // other event type does nothing.
            if (pushEvent.EventType == BrazePushEventType.NotificationReceived)
            {
                return;
            }

            if (pushEvent.EventType == BrazePushEventType.NotificationOpened)
            {
                DeepLinkResult deepLinkResult = new DeepLinkResult();
                // With no extras nothing is tracked or dispatched.
                if (pushEvent.NotificationPayload?.Extras != null)
                {
                    string brandId = null;  // The id for the brand that the referral was from, if it was a brand referral
                    string missionId = null; // The id for the mission the user was referred to
                    IDictionary<string, string> extras = pushEvent.NotificationPayload.Extras;

                    // If the deep link is a referral, get the value of the referral key if available
                    if (extras.TryGetValue("referral", out string referralData))
                    {
                        deepLinkResult.DeepLinkValue = "referral";
                        if (!string.IsNullOrWhiteSpace(referralData))
                        {
                            deepLinkResult.Data = referralData;
                        }
                        else
                        {
                            return;
                        }
                    }

                    // Only the presence of the "mission" key matters; its value is not read. Both
                    // ids must be valid GUIDs, or the whole push is dropped.
                    if (extras.TryGetValue("mission", out string missionData))
                    {
                        deepLinkResult.DeepLinkValue = "mission";

                        if (extras.TryGetValue("mission_id", out missionId))
                        {
                            missionId = missionId.ToLower();
                        }

                        if (extras.TryGetValue("brand_id", out brandId))
                        {
                            brandId = brandId.ToLower();
                        }

                        if (!string.IsNullOrWhiteSpace(missionId) && !string.IsNullOrWhiteSpace(brandId) && Guid.TryParse(missionId, out var missionIdGuid) && Guid.TryParse(brandId, out var brandIdGuid))
                        {
                            MissionRetrievalData missionDataItem = new MissionRetrievalData(brandIdGuid, missionIdGuid);
                            AppPreferencesUtility.SetDeepLinkMissionData(missionDataItem);
                            deepLinkResult.Data = JsonConvert.SerializeObject(missionDataItem);
                        }
                        else
                        {
                            return;
                        }
                    }

                    if (extras.TryGetValue("promotion", out string promotionToken))
                    {
                        deepLinkResult.DeepLinkValue = "promotion";
                        if (!string.IsNullOrWhiteSpace(promotionToken))
                        {
                            deepLinkResult.Data = promotionToken;
                        }
                        else
                        {
                            return;
                        }
                    }

                    if (extras.TryGetValue("rewardgroup", out string rewardGroupId))
                    {
                        deepLinkResult.DeepLinkValue = "rewardgroup";
                        if (!string.IsNullOrWhiteSpace(rewardGroupId))
                        {
                            deepLinkResult.Data = rewardGroupId;
                        }
                        else
                        {
                            return;
                        }
                    }

                    if (extras.TryGetValue("redeemstatus_id", out string rewardStatusId))
                    {
                        // Here the value is the extras key itself, whereas the AppsFlyer path uses
                        // "rewardstatusdetail".
                        deepLinkResult.DeepLinkValue = "redeemstatus_id";
                        if (!string.IsNullOrWhiteSpace(rewardStatusId))
                        {
                            deepLinkResult.Data = rewardStatusId;
                        }
                        else
                        {
                            return;
                        }
                    }

                    // Update Segment with the deep link data
                    try
                    {
                        // A push carries no campaign or media source, so empty strings are sent.
                        MainApp.API.SegmentAnalytics.TrackDeepLinkOpened(
                            VersionTracking.CurrentVersion,
                            "Braze",
                            string.Empty,
                            deepLinkResult.DeepLinkValue,
                            string.Empty,
                            brandId,
                            missionId,
                            promotionToken,
                            referralData,
                            rewardStatusId,
                            rewardGroupId);
                    }
                    catch (Exception telemetryError)
                    {
                        CoreUtility.Logger.LogError("DeeplinkProcessor.ProcessAppsFlyerDeepLinkAsync", telemetryError);
                    }

                    await MainApp.API.DeepLinkManager.ProcessDeepLinkAsync(deepLinkResult);
                }
            }
        });

    /// <summary>
    /// Routes an incoming intent in priority order: email verification links, then Braze
    /// notification extras, then plain VIEW intents by host.
    /// </summary>
    public void CheckAndHandleDeeplinks(Intent intent)
    {
        void ExecuteMethod()
        {
            if (intent == null)
            {
                return;
            }

            string action = intent.DataString;

            // Detect email verification token 
            if (!string.IsNullOrEmpty(action) && action.Contains("verify?token="))
            {
                string token = string.Empty;

                // Get the query string from the intent
                global::Android.Net.Uri uriData = global::Android.Net.Uri.Parse(action);
                if (uriData?.QueryParameterNames != null)
                {
                    {
                        // Loop through the query string names to find the token
                        foreach (string queryString in uriData.QueryParameterNames)
                        {
                            // Get the token value
                            if (queryString.ToLower() == "token")
                            {
                                token = uriData.GetQueryParameter(queryString);
                            }
                        }
                    }
                }

                // Only if we have a token value will we process the email verification complete async from the MainApp class
                if (!string.IsNullOrWhiteSpace(token))
                {
                    MainApp.ProcessEmailVerificationCompleteAsync(token);
                }

                return;
            }

            // Otherwise not an email verification so it's probably a deep link
            // Support for Braze deep links
            if (intent.Extras != null)
            {
                // A missing or unparseable extra leaves useWebView false.
                bool.TryParse(intent.GetStringExtra("ab_use_webview"), out bool useWebView);
                string uri = intent.GetStringExtra("uri");
                int notificationId = intent.GetIntExtra("nid", -1);

                Context context = Application.Context;

                // Button taps, built by BrazeNotificationActionUtility, take the URI and webview
                // flag from that button. For example, index 2 reads "ab_a2_use_webview".
                if (intent.Action == "com.braze.action.BRAZE_ACTION_CLICKED")
                {
                    int actionButtonIndex = -1;
                    actionButtonIndex = intent.GetIntExtra("braze_action_index", actionButtonIndex);

                    if (actionButtonIndex >= 0)
                    {
                        string useWebViewExtraKey = "ab_a*_use_webview".Replace("*", actionButtonIndex.ToString());
                        bool.TryParse(intent.GetStringExtra(useWebViewExtraKey), out useWebView);
                    }

                    // This overwrites uri even when the extra is missing. A button without a URI
                    // then falls through to the VIEW check.
                    uri = intent.GetStringExtra("braze_action_uri");

                    BrazeNotificationUtils.CancelNotification(context, notificationId);
                }

                if (!string.IsNullOrWhiteSpace(uri))
                {
                    // System.Uri throws on a relative or malformed string, before any routing
                    // happens.
                    System.Uri uriData = new System.Uri(uri);
                    if (uri.StartsWith("obvetix://"))
                    {
                        DeepLinkResult deepLinkResult = new DeepLinkResult() { DeepLinkValue = uriData.Host };

                        MainApp.API.DeepLinkManager.ProcessDeepLinkAsync(deepLinkResult).SafeFireAndForget();
                        return;
                    }

                    // OneLink URLs are handed to AppsFlyer attribution instead of being dispatched
                    // here.
                    if (uri.Contains("onelink"))
                    {
                        AppsFlyerLib.Instance.PerformOnAppAttribution(context, new Java.Net.URI(uri));
                        return;
                    }

                    // Other URIs open only when the webview flag is set. Otherwise they fall
                    // through to the VIEW check.
                    if (useWebView)
                    {
                        Browser.OpenAsync(uriData).SafeFireAndForget();
                        return;
                    }
                }
            }
            // Plain VIEW intents dispatch only their host, under the same rule as the custom
            // scheme above.
            if (intent.Action == Intent.ActionView && intent.Data != null && !string.IsNullOrWhiteSpace(intent.Data.Host))
            {
                DeepLinkResult deepLinkResult = new DeepLinkResult() { DeepLinkValue = intent.Data.Host };

                MainApp.API.DeepLinkManager.ProcessDeepLinkAsync(deepLinkResult).SafeFireAndForget();
            }
        }

        base.ExecuteMethod(nameof(CheckAndHandleDeeplinks), ExecuteMethod);
    }
}
