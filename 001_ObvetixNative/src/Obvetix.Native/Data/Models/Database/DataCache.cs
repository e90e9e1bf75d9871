using Realms;

namespace Obvetix.Native.Data.Models.Database
{
    public class DataCache : RealmObject
    {
        [PrimaryKey]
        public string cache_id { get; set; }
        public string cache_type { get; set; }
        public DateTimeOffset cache_date { get; set; }
    }
}
