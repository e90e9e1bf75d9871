using Realms;

namespace Obvetix.Native.Data.Models.Database
{
    public class State : RealmObject
    {
        public const string SINGLE_ID = "state";

        [PrimaryKey]
        public string id { get; set; } = SINGLE_ID;
        public DateTimeOffset? MissionsRetrievedUTC { get; set; }
        public int SwatchOffset { get; set; }
    }
}
