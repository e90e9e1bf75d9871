using Com.Appsflyer.Share;
using Obvetix.Native.Core;
using Obvetix.Native.Core.MessageData;

namespace Obvetix.Native.Platforms.Android.Core;

// Makes the member's invite link (a referral OneLink, read back by DeeplinkProcessor as deep_link_value "referral" with
// the token in deep_link_sub1) and hands the result to FriendReferralsViewModel as a FriendReferralMessage.
public class ReferralLinkListener : Java.Lang.Object, CreateOneLinkHttpTask.IResponseListener
{
    public static void GenerateLink(string referralToken) =>
        ShareInviteHelper.GenerateInviteUrl(Microsoft.Maui.ApplicationModel.Platform.CurrentActivity)
            .AddParameter("deep_link_value", "referral")
            .AddParameter("deep_link_sub1", referralToken)
            .GenerateLink(Microsoft.Maui.ApplicationModel.Platform.CurrentActivity, new ReferralLinkListener());

    public void OnResponse(string oneLinkUrl) => Messaging.Send(new FriendReferralMessage { IsSuccess = true, Url = oneLinkUrl });

    public void OnResponseError(string error) => Messaging.Send(new FriendReferralMessage { IsSuccess = false });
}
