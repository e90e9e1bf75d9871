using Realms;

namespace Obvetix.Native.Data.Models.Database
{
    public class Monadic : RealmObject
    {
        [PrimaryKey]
        public string mission_id { get; set; }
        public string monadic_variant_id { get; set; }
        public DateTimeOffset assigned_stamp_utc { get; set; }
    }
}
