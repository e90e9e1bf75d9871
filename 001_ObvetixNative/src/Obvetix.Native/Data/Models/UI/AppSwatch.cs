namespace Obvetix.Native.Data.Models.UI
{
    /// <summary>
    /// The colors of the gameboard: its background and one per tile.
    /// </summary>
    public class AppSwatch
    {
        public string background { get; set; }
        public string[] tiles { get; set; }
    }
}
