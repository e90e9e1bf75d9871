using Realms;

namespace Obvetix.Native.Data.Models.Database
{
    public class CountryCode : RealmObject
    {
        [PrimaryKey]
        public string id { get; set; }
        public string country { get; set; }
        public string code { get; set; }
    }
}
