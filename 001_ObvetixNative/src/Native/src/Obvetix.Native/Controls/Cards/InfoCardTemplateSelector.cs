/*
 * Chooses a data template for each bound item by the item kind of an InfoCardItem, returning one
 * of three settable templates, or null for any other object or unlisted kind.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.Data.Models.UI;
using Microsoft.Maui.Controls;

namespace Obvetix.Native.Controls.Cards;

public class InfoCardTemplateSelector : BaseDataTemplateSelector
{
    /// <summary>
    /// These templates are assigned from outside; one left unset makes items of its kind resolve to
    /// null.
    /// </summary>
    public DataTemplate TitleTemplate { get; set; }
    public DataTemplate SingleInfoTemplate { get; set; }
    public DataTemplate MultiInfoTemplate { get; set; }

    protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
    {
        // The selection runs inside CoreUtility.ExecuteFunction with a label built from the class
        // and method names, and its result is what this method returns.
        return CoreUtility.ExecuteFunction(
            $"{nameof(InfoCardTemplateSelector)}.{nameof(OnSelectTemplate)}", 
            () =>
            {
                // Get the item type and assign template
                if (item is InfoCardItem model)
                {
                    switch (model.ItemType)
                    {
                        case InfoItemKind.Title:
                            return TitleTemplate;
                        case InfoItemKind.SingleInfoField:
                            return SingleInfoTemplate;
                        case InfoItemKind.MultiInfoField:
                            return MultiInfoTemplate;
                        // Any item kind besides these three yields null, the same as an item that
                        // is not an InfoCardItem.
                        default: return null;
                    }
                }
                return null;
            });
    }
}
