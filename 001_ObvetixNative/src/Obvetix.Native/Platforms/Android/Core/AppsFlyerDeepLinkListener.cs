using Com.Appsflyer.Deeplink;
using Obvetix.Native.Core.Utilities;

namespace Obvetix.Native.Platforms.Android.Core;

// Receives the deep link AppsFlyer resolved (MainActivity.DeepLinkListener) and hands it to DeeplinkProcessor.
public class AppsFlyerDeepLinkListener : Java.Lang.Object, IDeepLinkListener
{
    public void OnDeepLinking(DeepLinkResult result) => CoreUtility.ExecuteMethod(
        $"{nameof(AppsFlyerDeepLinkListener)}.{nameof(OnDeepLinking)}",
        delegate
        {
            if (result?.Status != DeepLinkResult.StatusEnum.Found)
            {
                return;
            }

            new DeeplinkProcessor().ProcessAppsFlyerDeepLinkAsync(result).SafeFireAndForget();
        });
}
