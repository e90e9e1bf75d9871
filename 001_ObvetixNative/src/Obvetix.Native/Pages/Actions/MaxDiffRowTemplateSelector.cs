/*
 * Chooses templates for a MaxDiff list holding two item types. ActionMaxDiffRowItem gets
 * ImageSelectTemplate or TextSelectTemplate depending on IsImageSelect, and
 * ActionMaxDiffColumnItem gets ColumnTemplate.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI;

namespace Obvetix.Native.Pages.Actions;

public class MaxDiffRowTemplateSelector : BaseDataTemplateSelector
{
    public DataTemplate TextSelectTemplate { get; set; }
    public DataTemplate ImageSelectTemplate { get; set; }
    public DataTemplate ColumnTemplate { get; set; }

    protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
    {
        return ExecuteFunction(nameof(OnSelectTemplate), () =>
        {
            if (item is ActionMaxDiffRowItem item0)
            {
                if (item0.IsImageSelect)
                {
                    return ImageSelectTemplate;
                }

                return TextSelectTemplate;
            }

            if (item is ActionMaxDiffColumnItem)
            {
                return ColumnTemplate;
            }

            // Any other item, including null, gets the text template, the same as a row without
            // images.
            return TextSelectTemplate;
        });
    }
}
