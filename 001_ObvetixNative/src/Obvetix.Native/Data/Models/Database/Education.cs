using Realms;

namespace Obvetix.Native.Data.Models.Database
{
    public class Education : RealmObject
    {
        [PrimaryKey]
        public string education_id { get; set; }
        public string education_name { get; set; }
        public string external_identifier { get; set; }
        public int priority { get; set; }
    }
}
