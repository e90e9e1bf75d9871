using Realms;

namespace Obvetix.Native.Data.Models.Database
{
    public class RewardGroupInfo : RealmObject
    {
        public Guid reward_group_id { get; set; }
        public string reward_group_name { get; set; }
        public int min_points { get; set; }
        public int max_points { get; set; }
        public string photo_url { get; set; }
        public int reward_category { get; set; }

        public bool IsVisaRewardGroup() => reward_group_name?.Contains("visa", StringComparison.OrdinalIgnoreCase) == true;

        public bool IsVenmoOrPaypalRewardGroup() =>
            reward_group_name?.Contains("venmo", StringComparison.OrdinalIgnoreCase) == true
            || reward_group_name?.Contains("paypal", StringComparison.OrdinalIgnoreCase) == true;
    }
}
