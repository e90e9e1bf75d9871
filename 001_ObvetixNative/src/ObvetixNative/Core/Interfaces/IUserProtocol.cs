using System;
using System.Threading.Tasks;
using Obvetix.Native.Data.Models.Database;
using Suzy.SDK;
using Suzy.SDK.Models;
using Suzy.SDK.Models.Requests;

namespace Obvetix.Native.Core.Interfaces
{
    /// <summary>
    /// Holds the current user and the calls that change or verify that user.
    /// </summary>
    public interface IUserProtocol
    {
        UserSlim CurrentUser { get; }
        /// <summary>
        /// Call BeginTrackPointsDifferential first so there is a start value before incrementing or
        /// ending the differential.
        /// </summary>
        void IncrementPointsDifferential();

        /// <summary>
        /// Helper function to get the final difference in cell reward info.
        /// </summary>
        void EndTrackPointsDifferential();
        /// <summary>
        /// Sets the track start points for the differential.  This is used to send up to the interstitial scene 
        /// to show the user what they've earned so far
        /// </summary>
        void BeginTrackPointsDifferential();
        /// <summary>
        /// shouldReplaceApiKeyAndSecret defaults to false, so a caller has to opt in to replacing
        /// the API key and secret.
        /// </summary>
        User ReplaceUser(UserSlim user, bool shouldReplaceApiKeyAndSecret = false);
        Task RefreshUserIfRequiredAsync(bool forceRefresh = false);
        Task<bool> IsUserOptedInSMSAsync();
        Task<bool> SMSOptInAsync();
        Task<bool> SMSOptOutAsync();
        Task MarkAnnouncementOptInCompleteAsync(Legal legal);
        Task<ItemResult<UserSlim, string, InteractionResultDetail>> RequestVerificationCaptchaAsync(string token);
        /// <summary>
        /// VerifyPhoneStartAsync and VerifyPhoneCompleteAsync are a pair: start with the phone
        /// number, then complete with the verification code.
        /// </summary>
        Task<ItemResult<string, UserSlim, InteractionResultDetail>> VerifyPhoneStartAsync(string phoneNumber);
        Task<ItemResult<bool, UserSlim, InteractionResultDetail>> VerifyPhoneCompleteAsync(string verificationCode);
        Task<Guid> VerifyFaceAsync(VisionVerificationKind faceKind, byte[] imageBytes);
        /// <summary>
        /// Sends the given push notification token to us so we can properly contact the user.
        /// </summary>
        Task SendPushNotificationTokenAsync(string token);
        Task<string> GetLoginTokenAsync();
        Task<ItemResult<UserSlim, UINotificationMessage, InteractionResultDetail>> RegisterAsync(RegisterInput registerInput);
        Task<ItemResult<int>> GetMemberReferralPointsAsync();
        Task<ListResult<MemberReferralPointInfo>> GetMemberReferralDetailsAsync(Guid memberReferralID);
        /// <summary>
        /// take defaults to 1 here and in GetUserRewardsAsync, so a call without an argument asks
        /// for a single item.
        /// </summary>
        Task<ListResult<MemberReferralInfo>> GetMemberReferralsAsync(int take = 1);
        Task<ListResult<UserTrackRewardSlim>> GetUserRewardsAsync(int take = 1);
        Task<ListResult<IncentiveProgramSlim>> GetIncentiveProgramsAsync();
        Task<ItemResult<UserSlim>> UpdateUserAsync(UserUpdateInput userInput);
        Task<ActionResult> VerifyEmailStartAsync(string registerInput);
        Task<ItemResult<bool, UserSlim, InteractionResultDetail>> VerifyEmailCompleteAsync(string confirmToken);
    }
}
