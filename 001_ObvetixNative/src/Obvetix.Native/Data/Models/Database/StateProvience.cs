using Realms;

namespace Obvetix.Native.Data.Models.Database
{
    public class StateProvience : RealmObject
    {
        [PrimaryKey]
        public string state_id { get; set; }
        public string country_id { get; set; }
        public string state_long { get; set; }
        public string state_short { get; set; }
        public string code { get; set; }
    }
}
