/*
 * Selects a template for the reskinned grid-scale list using only two ActionGridScaleRow flags:
 * horizontal line first, then instruction. Every other row and any non-row item gets RowTemplate.
 */
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.Data.Models.UI;

namespace Obvetix.Native.Pages.Actions;

public class GridScaleReskinOptionTemplateSelector : DataTemplateSelector
{
    public DataTemplate RowTemplate { get; set; }
    public DataTemplate HorizontalLineTemplate { get; set; }
    public DataTemplate InstructionTemplate { get; set; }

    protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
    {
        return CoreUtility.ExecuteFunction<DataTemplate>(nameof(GridScaleReskinOptionTemplateSelector) + "." + nameof(OnSelectTemplate), () =>
        {
            if (item is ActionGridScaleRow item0)
            {
                // IsHeader and IsSpacer are not looked at here, so a header or spacer row without
                // these two flags renders with RowTemplate.
                if (item0.IsHorizontalLine)
                {
                    return HorizontalLineTemplate;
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
