using Realms;

namespace Obvetix.Native.Data.Models.Database
{
    public class RedeemStatusCard : RealmObject
    {
        [PrimaryKey]
        public string UserTrackRewardId { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }
        public string RequestDate { get; set; }
        public int Year { get; set; }
        public string Points { get; set; }
        public string Photo { get; set; }
        public int Status { get; set; }
        public string Email { get; set; }
        public int RewardCategory { get; set; }
        public string StatusText { get; set; }
    }
}
