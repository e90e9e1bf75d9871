/*
 * Picks templates for the monadic multiple-choice list: only an ActionGridScaleRow with IsSpacer
 * true gets SpacerTemplate, and everything else gets RowTemplate.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI;

namespace Obvetix.Native.Pages.Actions;

public class MultipleChoiceOptionMonadicTemplateSelector : BaseDataTemplateSelector
{
    public DataTemplate HeaderTemplate { get; set; }
    public DataTemplate RowTemplate { get; set; }
    public DataTemplate SpacerTemplate { get; set; }
    public DataTemplate PromptTemplate { get; set; }

    protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
    {
        return ExecuteFunction(nameof(MultipleChoiceOptionMonadicTemplateSelector) + "." + nameof(OnSelectTemplate), () =>
        {
            // Both conditions must hold. A non-row item, or a row whose IsSpacer is false, falls
            // through to RowTemplate; header and instruction flags are ignored.
            if (item is ActionGridScaleRow item0 && item0.IsSpacer)
            {
                return SpacerTemplate;
            }

            return RowTemplate;
        });
    }
}
