/*
 * Plain id and text pair for a drop-down entry.
 */
#nullable enable


namespace Obvetix.Native.Data.Models.UI
{
    public class DropDownItem
    {
        public string ID { get; set; }
        public string Text { get; set; }
    }
}
