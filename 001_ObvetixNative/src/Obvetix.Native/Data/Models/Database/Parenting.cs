using Realms;

namespace Obvetix.Native.Data.Models.Database
{
    public class Parenting : RealmObject
    {
        [PrimaryKey]
        public string parenting_id { get; set; }
        public string parenting_name { get; set; }
        public string external_identifier { get; set; }
        public int priority { get; set; }
    }
}
