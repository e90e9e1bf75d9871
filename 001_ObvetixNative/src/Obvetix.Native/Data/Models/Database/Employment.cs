using Realms;

namespace Obvetix.Native.Data.Models.Database
{
    public class Employment : RealmObject
    {
        [PrimaryKey]
        public string employment_id { get; set; }
        public string employment_name { get; set; }
        public string external_identifier { get; set; }
        public int priority { get; set; }
    }
}
