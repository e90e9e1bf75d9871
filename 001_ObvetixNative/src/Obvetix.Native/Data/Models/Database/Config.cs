using Realms;

namespace Obvetix.Native.Data.Models.Database
{
    public class Config : RealmObject
    {
        public const string SINGLE_ID = "config";

        [PrimaryKey]
        public string id { get; set; } = SINGLE_ID;
        public DateTimeOffset? checked_utc { get; set; }
        public string json { get; set; }
    }
}
