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
    }
}
