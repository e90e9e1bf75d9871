/*
 * Chooses which of three assigned data templates renders each to-do item, switching on the item's
 * Kind; the selection runs through the base class's ExecuteFunction under the name
 * "OnSelectTemplate".
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI;

namespace Obvetix.Native.Pages.Fragments.Dashboard;

public class ToDoTemplateSelector : BaseDataTemplateSelector
{
    /// <summary>
    /// The null! initializers only silence nullable warnings, so a template left unassigned is
    /// returned as null.
    /// </summary>
    public DataTemplate CellFragmentItemTemplate { get; set; } = null!;
    public DataTemplate HeaderFragmentItemTemplate { get; set; } = null!;
    public DataTemplate GetVerifiedFragmentItemTemplate { get; set; } = null!;

    protected override DataTemplate? OnSelectTemplate(object item, BindableObject container)
    {
        return ExecuteFunction<DataTemplate?>("OnSelectTemplate", delegate
        {
            switch (((ToDoItem)item).Kind)
            {
                case ToDoPageKind.CellFragment:
                    return CellFragmentItemTemplate;
                case ToDoPageKind.InProgressHeader:
                    return HeaderFragmentItemTemplate;
                case ToDoPageKind.GetVerified:
                    return GetVerifiedFragmentItemTemplate;
                // Any unlisted Kind falls back to the cell template.
                default:
                    return CellFragmentItemTemplate;
            }
        });
    }
}
