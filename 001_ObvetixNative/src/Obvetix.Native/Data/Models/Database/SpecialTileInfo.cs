using Realms;

namespace Obvetix.Native.Data.Models.Database
{
    public class SpecialTileInfo : RealmObject
    {
        [PrimaryKey]
        public string special_tile_id { get; set; }
        public string name { get; set; }
        public string thumbnail_url { get; set; }
        public bool show_tooltip { get; set; }
        public bool auto_launch { get; set; }
    }
}
