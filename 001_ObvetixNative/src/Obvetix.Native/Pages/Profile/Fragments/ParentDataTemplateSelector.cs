/*
 * Picks a template for each list item, showing a child entry or an add-new-child entry, with the
 * choice run through the base class's ExecuteFunction.
 */
using Microsoft.Maui.Controls;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Core.Elements;

namespace Obvetix.Native.Pages.Profile.Fragments;

public class ParentDataTemplateSelector : BaseDataTemplateSelector
{
    public DataTemplate AddNewChildItemTemplate { get; set; }
    public DataTemplate ChildItemTemplate { get; set; }

    protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
    {
        return ExecuteFunction(nameof(OnSelectTemplate), () =>
        {
            // A null item or any non-ParentChildItem gets AddNewChildItemTemplate.
            return item is ParentChildItem ? ChildItemTemplate : AddNewChildItemTemplate;
        }, null, false);
    }
}
