using Realms;

namespace Obvetix.Native.Data.Models.Database
{
    public class TrackReward : RealmObject
    {
        public Guid track_reward_id { get; set; }
        public Guid track_id { get; set; }
        public Guid reward_group_id { get; set; }
        public string reward_name { get; set; }
        public int points_required { get; set; }
        public bool enabled { get; set; }
        public double reward_value { get; set; }
        public string external_identifier { get; set; }
        public int priority { get; set; }
    }
}
