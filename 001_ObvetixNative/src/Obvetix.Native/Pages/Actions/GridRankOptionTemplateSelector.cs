/*
 * Picks the DataTemplate for each rank-grid list item. ActionGridRankItem flags are tested in a
 * fixed order (header, spacer, instruction, divider), and the first flag that is true decides the
 * template. Rows with no flag set, and items of any other type, get RowTemplate.
 */
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.Data.Models.UI;

namespace Obvetix.Native.Pages.Actions;

public class GridRankOptionTemplateSelector : DataTemplateSelector
{
    public DataTemplate HeaderTemplate { get; set; }
    public DataTemplate RowTemplate { get; set; }
    public DataTemplate SpacerTemplate { get; set; }
    public DataTemplate InstructionTemplate { get; set; }
    public DataTemplate DividerTemplate { get; set; }

    protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
    {
        return CoreUtility.ExecuteFunction<DataTemplate>(nameof(GridRankOptionTemplateSelector) + "." + nameof(OnSelectTemplate), () =>
        {
            // Order matters when several flags are set: an item that is both header and divider
            // gets HeaderTemplate, because that check returns first.
            if (item is ActionGridRankItem item0)
            {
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

                if (item0.IsDivider)
                {
                    return DividerTemplate;
                }
            }

            // A template property that markup never assigned is null, and that null is what gets
            // returned.
            return RowTemplate;
        });
    }
}
