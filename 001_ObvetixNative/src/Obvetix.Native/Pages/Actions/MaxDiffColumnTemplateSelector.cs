/*
 * Picks the MaxDiff column template: an ActionMaxDiffColumnItem gets LowSelectTemplate when
 * IsLowSelection is true and HighSelectTemplate otherwise.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI;

namespace Obvetix.Native.Pages.Actions;

public class MaxDiffColumnTemplateSelector : BaseDataTemplateSelector
{
    public DataTemplate LowSelectTemplate { get; set; }
    public DataTemplate HighSelectTemplate { get; set; }

    protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
    {
        return ExecuteFunction(nameof(OnSelectTemplate), () =>
        {
            if (item is ActionMaxDiffColumnItem item0)
            {
                if (item0.IsLowSelection)
                {
                    return LowSelectTemplate;
                }

                return HighSelectTemplate;
            }

            // Items that are not column items, null included, fall back to the low-selection
            // template, not the high one.
            return LowSelectTemplate;
        });
    }
}
