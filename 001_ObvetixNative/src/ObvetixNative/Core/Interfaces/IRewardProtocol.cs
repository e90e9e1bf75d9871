/*
 * Declares the reward contract: asynchronous calls that fetch, set or delete the reward goal,
 * search reward groups and run redemption, returning SDK wrappers such as ItemResult, ListResult
 * and ActionResult, plus synchronous methods that store and return redeem status cards and read
 * reward groups held locally.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Data.Models.UI.Rewards;
using Suzy.SDK;
using Suzy.SDK.Models;
using Suzy.SDK.Models.Responses;

namespace Obvetix.Native.Core.Interfaces
{
    public interface IRewardProtocol
    {
        void CacheLanguageTokens();
        Task<UserTrackRewardGoalEx> GetRewardGoalMilestoneIfNecessaryAsync();
        /// <summary>
        /// shouldForceRefresh defaults to false, so callers that omit it never request a forced
        /// refresh.
        /// </summary>
        Task<UserTrackRewardGoalEx> GetRewardGoalAsync(bool shouldForceRefresh = false);
        Task<List<RewardGroupInfo>> SearchRewardGoalRewardsAsync(string keyword);
        /// <summary>
        /// Takes the UI TrackReward but returns a result carrying the SDK TrackReward; both are
        /// fully qualified because both imported namespaces hold a type of that name.
        /// </summary>
        Task<ItemResult<UserTrackRewardGoal, Suzy.SDK.Models.TrackReward>> SetRewardGoalAsync(Obvetix.Native.Data.Models.UI.Rewards.TrackReward reward);
        Task<ActionResult> DeleteRewardGoalAsync(Guid userTrackRewardGoalID);
        Task<int> GetMaxRewardGoalPointsAsync();
        void ClearRewardGoal();
        void CacheRedeemStatusCards(List<RedeemStatusCard> redeemStatusCards);
        List<RedeemStatusCard> GetRedeemStatusCards();
        List<RewardGroupInfo> GetAllRewardGroupsFromLocal();
        Task<RewardGroupInfo> GetRewardGroupAsync(Guid rewardGroupId);
        Task<RewardGroupInfo> GetRewardGroupAsync(string brandName);
        Task<List<CompositeTrackReward>> GetAvailableRewardsForRewardGoalAsync(string keyword, int points, LimitationOperator limitationOperator);
        Task<ItemResult<UserSlim, string, InteractionResultDetail>> RequestRewardAsync(Guid rewardID);
        Task<ItemResult<UserTrackRewardSlim>> GetRedeemCardDetailStatusAsync(Guid id);
        Task<List<RewardGroupInfo>> SearchRewardsAsync(string keyword, CancellationToken cancellationToken, RewardCategory? rewardCategory=null);
        Task<RewardGoalProgressData> GetRewardGoalProgressDataAsync(bool shouldForceRefresh);
        Task<ListResult<UserTrackRewardSlim>> GetRedeemCardStatusesAsync(int skipCount = 0);
        Task<ItemResult<UserTrackRewardSlim>> VerifyRedeemStartAsync(UserTrackRewardSlim userTrackReward);
        /// <summary>
        /// Takes the same UserTrackRewardSlim as the start call plus a verification code, and
        /// returns the three-part result type that RequestRewardAsync also uses.
        /// </summary>
        Task<ItemResult<UserSlim, string, InteractionResultDetail>> VerifyRedeemCompleteAsync(UserTrackRewardSlim userTrackReward, string verificationCode);
        void ReplaceRedeemStatusCardsLocally(List<RedeemStatusCard> cards);
        List<RedeemStatusCard> GetRedeemStatusCardsLocally();
    }
}
