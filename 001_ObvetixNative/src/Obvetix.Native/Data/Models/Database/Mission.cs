using Realms;

namespace Obvetix.Native.Data.Models.Database
{
    public class Mission : RealmObject
    {
        [PrimaryKey]
        public string mission_id { get; set; }
        public bool has_started { get; set; }
        public int mission_kind { get; set; }
        public DateTimeOffset stamp_utc { get; set; }
        public int weight { get; set; }
        public DateTimeOffset? in_use { get; set; }
        public string json { get; set; }
    }
}
