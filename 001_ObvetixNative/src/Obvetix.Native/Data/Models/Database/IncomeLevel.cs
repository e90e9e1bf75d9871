using Realms;

namespace Obvetix.Native.Data.Models.Database
{
    public class IncomeLevel : RealmObject
    {
        [PrimaryKey]
        public string income_level_id { get; set; }
        public string income_level_name { get; set; }
        public string external_identifier { get; set; }
        public int priority { get; set; }
    }
}
