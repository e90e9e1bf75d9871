using Realms;

namespace Obvetix.Native.Data.Models.Database
{
    public class Ethnicity : RealmObject
    {
        [PrimaryKey]
        public string ethnicity_id { get; set; }
        public string ethnicity_name { get; set; }
        public string external_identifier { get; set; }
        public int priority { get; set; }
    }
}
