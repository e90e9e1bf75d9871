/*
 * A child list entry that carries the text for adding a new child.
 */
namespace Obvetix.Native.Data.Models.UI
{
    public class ParentAddNewChildItem : ChildItemBase
    {
        public string AddChildText { get; set; }
    }
}
