using Obvetix.Native.Core;
using Suzy.SDK.Models;

namespace Obvetix.Native.Data.Models.UI.Rewards
{
    public class RewardGroupInfo : PropertyClass
    {
        public Guid RewardGroupID { get; set; }
        public string RewardGroupName { get; set; }
        public int MinPoints { get; set; }
        public int MaxPoints { get; set; }
        public ImageSource Photo { get; set; }
        public RewardCategory RewardCategory { get; set; }
        public List<TrackReward> TrackRewards { get; set; } = new List<TrackReward>();
    }
}
