using Newtonsoft.Json;
using Suzy.SDK.Models;
using DbModels = Obvetix.Native.Data.Models.Database;
using UIRewards = Obvetix.Native.Data.Models.UI.Rewards;

namespace Obvetix.Native.Core
{
    public static class _SDKMapping
    {
        /// <summary>
        /// The stored member as the SDK knows it, with what changed locally since it was stored.
        /// </summary>
        public static UserSlim ToSDKModel(this DbModels.User user)
        {
            if (user == null || string.IsNullOrEmpty(user.json))
                return null;

            var result = JsonConvert.DeserializeObject<UserSlim>(user.json);
            result.api_key = user.api_key;
            result.api_secret = user.api_secret;
            result.total_points = user.current_points;
            result.verification_status = (VerificationStatus)user.verification_status;
            result.verification_attempts = user.verification_attempt;

            return result;
        }

        public static AppConfig ToSDKModel(this DbModels.Config config)
        {
            if (config == null || string.IsNullOrEmpty(config.json))
                return null;

            return JsonConvert.DeserializeObject<AppConfig>(config.json);
        }

        public static UIRewards.UserTrackRewardGoalEx ToUIModel(this UserTrackRewardGoal goal, TrackReward trackReward)
        {
            if (goal == null)
                return null;

            return new UIRewards.UserTrackRewardGoalEx
            {
                user_track_reward_goal_id = goal.user_track_reward_goal_id,
                user_id = goal.user_id,
                track_reward_id = goal.track_reward_id,
                goal_start_utc = goal.goal_start_utc,
                user_reward_goal_status = goal.user_reward_goal_status,
                TrackReward = trackReward,
                points_required = trackReward?.points_required ?? 0,
                reward_name = trackReward?.reward_name,
                reward_value = (decimal)(trackReward?.reward_value ?? 0),
                reward_photo = trackReward?.photo
            };
        }
    }
}
