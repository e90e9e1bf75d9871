using Realms;

namespace Obvetix.Native.Data.Models.Database
{
    public class Tile : RealmObject
    {
        [PrimaryKey]
        public int position { get; set; }
        public string color { get; set; }
        public int column { get; set; }
        public int row { get; set; }
        public bool complete { get; set; }
        public bool blank { get; set; }
        public bool is_visible { get; set; }
        public double current_translation_x { get; set; }
        public double current_translation_y { get; set; }
        public int current_drop { get; set; }
        public double current_opacity { get; set; }
        public double current_scale { get; set; }
        public double current_rotation { get; set; }
        public string mission_id { get; set; }
    }
}
