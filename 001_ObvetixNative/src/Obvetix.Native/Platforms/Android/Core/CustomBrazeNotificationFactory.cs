using Android.App;
using AndroidX.Core.App;
using Com.Braze;
using Com.Braze.Models.Push;
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.Platforms.Android.Core.Utilities;

namespace Obvetix.Native.Platforms.Android.Core;

// Builds Braze's push notifications: a tap opens MainActivity with the push's extras, each action button its own intent.
public class CustomBrazeNotificationFactory : Java.Lang.Object, IBrazeNotificationFactory
{
    public Notification CreateNotification(BrazeNotificationPayload payload) => CoreUtility.ExecuteFunction(
        $"{nameof(CustomBrazeNotificationFactory)}.{nameof(CreateNotification)}",
        () =>
        {
            var notificationBuilder = new NotificationCompat.Builder(payload.Context);
            BrazeNotificationActionUtility.SetContentIntentIfPresent(payload.Context, notificationBuilder, payload.NotificationExtras);
            BrazeNotificationActionUtility.AddNotificationActions(notificationBuilder, payload);
            return notificationBuilder.Build();
        });
}
