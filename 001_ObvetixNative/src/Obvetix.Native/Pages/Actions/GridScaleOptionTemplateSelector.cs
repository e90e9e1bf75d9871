/*
 * Chooses the DataTemplate for grid-scale list items by testing ActionGridScaleRow flags in order
 * (header, spacer, instruction) and returning the first match. Unflagged rows and non-row items
 * fall back to RowTemplate. Unlike the rank selector, this one has no divider case.
 */
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.Data.Models.UI;

namespace Obvetix.Native.Pages.Actions;

public class GridScaleOptionTemplateSelector : DataTemplateSelector
{
    public DataTemplate HeaderTemplate { get; set; }
    public DataTemplate RowTemplate { get; set; }
    public DataTemplate SpacerTemplate { get; set; }
    public DataTemplate InstructionTemplate { get; set; }

    protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
    {
        return CoreUtility.ExecuteFunction<DataTemplate>(nameof(GridScaleOptionTemplateSelector) + "." + nameof(OnSelectTemplate), () =>
        {
            if (item is ActionGridScaleRow item0)
            {
                // A row flagged as both header and spacer gets HeaderTemplate, because this check
                // runs first.
                if (item0.IsHeader)
                {
                    return HeaderTemplate;
                }

                if (item0.IsSpacer)
                {
                    return SpacerTemplate;
                }

                if (item0.IsInstruction)
                {
                    return InstructionTemplate;
                }
            }

            return RowTemplate;
        });
    }
}
