/*
 * Builds the tap targets of Braze push notifications on Android. SetContentIntentIfPresent makes a
 * tap on the notification body open MainActivity with the payload extras. AddNotificationActions
 * walks the payload's buttons, and AddNotificationAction turns each one into a NotificationCompat
 * action. Each button carries the payload extras plus its own braze_action_* keys, which
 * DeeplinkProcessor.CheckAndHandleDeeplinks reads back to cancel the notification and follow the
 * button's URI. Each public method runs inside CoreUtility.ExecuteMethod.
 */
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.Core.App;
using Com.Braze.Models.Push;
using Com.Braze.Push;
using Com.Braze.Support;
using Obvetix.Native.Core.Utilities;
using Application = Android.App.Application;

namespace Obvetix.Native.Platforms.Android.Core.Utilities;

public static class BrazeNotificationActionUtility
{
    private const string BRAZE_LOG_TAG = "BrazeNotificationActionUtility";

    public static void SetContentIntentIfPresent(Context context, NotificationCompat.Builder notificationBuilder, global::Android.OS.Bundle notificationExtras) => CoreUtility.ExecuteMethod(
        $"{nameof(BrazeNotificationActionUtility)}.{nameof(SetContentIntentIfPresent)}",
        delegate
        {
            Intent contentIntent = new Intent(context, typeof(MainActivity));
            // SingleTop lets a MainActivity already at the top of its task receive this intent
            // instead of stacking a new instance.
            contentIntent.AddFlags(ActivityFlags.SingleTop);
            _ = contentIntent.PutExtras(notificationExtras);

            // OneShot lets this content intent fire once. The extras bundle is also passed as the
            // activity start options.
            var pendingContentIntent = PendingIntent.GetActivity(context, IntentUtils.RequestCode, contentIntent, PendingIntentFlags.OneShot | PendingIntentFlags.Immutable, notificationExtras);
            _ = notificationBuilder.SetContentIntent(pendingContentIntent);
        });

    public static void AddNotificationActions(NotificationCompat.Builder notificationBuilder, BrazeNotificationPayload payload) => CoreUtility.ExecuteMethod(
        $"{nameof(BrazeNotificationActionUtility)}.{nameof(AddNotificationActions)}",
        delegate
        {
            if (payload.Context == null)
            {
                BrazeLogger.D(BRAZE_LOG_TAG, "Context cannot be null when adding notification buttons.");
                return;
            }

            // Materialized once so it can be counted; a null or empty collection returns here
            // without touching the builder.
            var actionButtons = payload.ActionButtons?.ToList();
            if (actionButtons == null || actionButtons.Count == 0)
            {
                BrazeLogger.D(BRAZE_LOG_TAG, "No action buttons present. Not adding notification actions");
                return;
            }

            foreach (BrazeNotificationPayload.ActionButton actionButton in actionButtons)
            {
                BrazeLogger.V(BRAZE_LOG_TAG, "Adding action button: " + actionButton);
                AddNotificationAction(notificationBuilder, payload, actionButton);
            }
        });

    public static void AddNotificationAction(NotificationCompat.Builder notificationBuilder, BrazeNotificationPayload payload, BrazeNotificationPayload.ActionButton actionButton) => CoreUtility.ExecuteMethod(
        $"{nameof(BrazeNotificationActionUtility)}.{nameof(AddNotificationAction)}",
        delegate
        {
            var context = payload.Context;

            if (context == null)
            {
                BrazeLogger.D(BRAZE_LOG_TAG, "Cannot add notification action with null context from payload");
                return;
            }

            // Copy of the notification extras, so the action keys added below do not change the
            // payload's own bundle. DeeplinkProcessor reads braze_action_index and
            // braze_action_uri from it.
            Bundle bundle = new Bundle(payload.NotificationExtras);
            bundle.PutInt("braze_action_index", actionButton.ActionIndex);
            bundle.PutString("braze_action_type", actionButton.Type);
            bundle.PutString("braze_action_id", actionButton.ActionId);
            bundle.PutString("braze_action_uri", actionButton.Uri);
            bundle.PutString("braze_action_use_webview", actionButton.UseWebview);

            PendingIntent pendingIntent;
            Intent intent;

            // Buttons of type ab_none are sent as a broadcast to the Braze SDK's notification
            // receiver. Every other type opens MainActivity directly, using the same action string
            // and extras.
            if ("ab_none".Equals(actionButton.Type))
            {
                // No default action for the action button
                // Send a broadcast to the notification receiver in the Braze SDK that was
                // set up in the initial SDK configuration and manifest
                BrazeLogger.V(BRAZE_LOG_TAG, $"Adding notification action with type: {actionButton.Type}. Setting intent class to notification receiver: {BrazeNotificationUtils.NotificationReceiverClass}");
                intent = new Intent("com.braze.action.BRAZE_ACTION_CLICKED")
                    .SetClass(context, BrazeNotificationUtils.NotificationReceiverClass);
                intent.PutExtras(bundle);
                // UpdateCurrent overwrites the extras of an existing matching pending intent, so
                // the newest button data wins when the request code and intent match.
                pendingIntent = PendingIntent.GetBroadcast(context, IntentUtils.RequestCode, intent, PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);
            }
            else
            {
                // A default action was specified for the action button 
                BrazeLogger.V(BRAZE_LOG_TAG, "Adding notification action with type: " + actionButton.Type + " Setting intent class to MainActivity");
                // CheckAndHandleDeeplinks matches this action string before it reads
                // braze_action_uri and cancels the notification by its nid extra, so both sides
                // must use the same string.
                intent = new Intent("com.braze.action.BRAZE_ACTION_CLICKED")
                    .SetClass(context, typeof(MainActivity));
                intent.SetFlags(ActivityFlags.SingleTop);

                // Adding extra key-value that can be accessed from MainActivity in case
                // you have any specific logic for the action button
                intent.PutExtras(bundle);

                pendingIntent = PendingIntent.GetActivity(context, IntentUtils.RequestCode, intent, PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);
            }

            // Icon id 0 gives the button no icon. The extras copy lets the action itself carry the
            // same keys as its intent.
            NotificationCompat.Action.Builder builder = new NotificationCompat.Action.Builder(0, actionButton.Text, pendingIntent);
            builder.AddExtras(new Bundle(bundle));

            notificationBuilder.AddAction(builder.Build());
        });
}
