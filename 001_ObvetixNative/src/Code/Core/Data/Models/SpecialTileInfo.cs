namespace Obvetix.Native.Data.Models.UI
{
    /// <summary>
    /// Special tile details returned through GetSpecialTileAsync in
    /// MissionSlimEx.GetSpecialTileInfoAsync. Property names are snake_case, and every member is
    /// virtual so subclasses may override it.
    /// </summary>
    public class SpecialTileInfo
    {
        /// <summary>
        /// Gets or sets the special_tile_id.
        /// </summary>
        /// <value>The special_tile_id.</value>
        public virtual string special_tile_id { get; set; }
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public virtual string name { get; set; }
        /// <summary>
        /// Gets or sets the thumbnail_url.
        /// </summary>
        /// <value>The thumbnail_url.</value>
        public virtual string thumbnail_url { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether show_tooltip.
        /// </summary>
        /// <value>The show_tooltip.</value>
        public virtual bool show_tooltip { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether auto_launch.
        /// </summary>
        /// <value>The auto_launch.</value>
        public virtual bool auto_launch { get; set; }
    }
}
