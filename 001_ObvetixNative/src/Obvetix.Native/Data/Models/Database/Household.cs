using Realms;

namespace Obvetix.Native.Data.Models.Database
{
    public class Household : RealmObject
    {
        [PrimaryKey]
        public string household_id { get; set; }
        public string household_name { get; set; }
        public string external_identifier { get; set; }
        public int priority { get; set; }
    }
}
