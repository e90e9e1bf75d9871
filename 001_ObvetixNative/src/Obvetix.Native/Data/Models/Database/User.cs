using Realms;

namespace Obvetix.Native.Data.Models.Database
{
    public class User : RealmObject
    {
        public const string SINGLE_ID = "user";

        [PrimaryKey]
        public string id { get; set; } = SINGLE_ID;
        public string user_id { get; set; }
        public string user_profile_id { get; set; }
        public string first_name { get; set; }
        public string last_name { get; set; }
        public string handle { get; set; }
        public string email { get; set; }
        public string api_key { get; set; }
        public string api_secret { get; set; }
        public int current_points { get; set; }
        public string phone_number { get; set; }
        public string display_name { get; set; }
        public int verification_status { get; set; }
        public int? verification_attempt { get; set; }
        public int onboarding_status { get; set; }
        public int profile_state { get; set; }
        public int tutorial_status { get; set; }
        public int tutorial_points { get; set; }
        public DateTimeOffset? last_reward_utc { get; set; }
        public DateTimeOffset? created_utc { get; set; }
        public int avatar_width { get; set; }
        public int avatar_height { get; set; }
        public string avatar_url { get; set; }
        public string json { get; set; }
    }
}
