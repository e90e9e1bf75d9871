using Realms;

namespace Obvetix.Native.Data.Models.Database
{
    public class Relationship : RealmObject
    {
        [PrimaryKey]
        public string relationship_id { get; set; }
        public string relationship_name { get; set; }
        public string external_identifier { get; set; }
        public int priority { get; set; }
    }
}
