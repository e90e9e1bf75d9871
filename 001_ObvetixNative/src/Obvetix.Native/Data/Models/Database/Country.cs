using Realms;

namespace Obvetix.Native.Data.Models.Database
{
    public class Country : RealmObject
    {
        [PrimaryKey]
        public string country_id { get; set; }
        public string country_name { get; set; }
        public int priority { get; set; }
        public string code { get; set; }
    }
}
