using Suzy.SDK.Models;

namespace Obvetix.Native.Data.Models.UI.Rewards
{
    /// <summary>
    /// The member's reward goal with the reward it aims at.
    /// </summary>
    public class UserTrackRewardGoalEx : UserTrackRewardGoal
    {
        public Suzy.SDK.Models.TrackReward TrackReward { get; set; }
        public int points_required { get; set; }
        public string reward_name { get; set; }
        public decimal reward_value { get; set; }
        public Asset reward_photo { get; set; }

        public string RewardPhotoUrl => reward_photo?.GetThumbData()?.url;

        public ImageSource RewardPhoto => string.IsNullOrWhiteSpace(RewardPhotoUrl) ? null : ImageSource.FromUri(new Uri(RewardPhotoUrl));
    }
}
