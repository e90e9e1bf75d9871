using Obvetix.Native.Core;
using Suzy.SDK.Models;

namespace Obvetix.Native.Data.Models.UI.Rewards
{
    public class TrackReward : PropertyClass
    {
        public Guid TrackRewardID { get; set; }
        public Guid TrackID { get; set; }
        public Guid RewardGroupID { get; set; }
        public string RewardName { get; set; }
        public int PointsRequired { get; set; }
        public bool Enabled { get; set; }
        public decimal RewardValue { get; set; }
        public string ExternalIdentifier { get; set; }
        public int Priority { get; set; }
        public RewardCategory RewardCategory { get; set; }
    }
}
