/*
 * Chooses the template for each multiple-choice option. ActionTurfOptionItem is tested first and
 * gets SpacerTemplate or TurfTemplate. ActionMultipleChoiceOptionItem is then checked for spacer,
 * then the option's is_other flag, then a non-blank PhotoSource. Anything matching none of these,
 * other item types included, gets StandardTemplate.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI;

namespace Obvetix.Native.Pages.Actions;

public class MultipleChoiceOptionTemplateSelector : BaseDataTemplateSelector
{
    public DataTemplate HeaderTemplate { get; set; }
    public DataTemplate OtherTemplate { get; set; }
    public DataTemplate StandardTemplate { get; set; }
    public DataTemplate PromptTemplate { get; set; }
    public DataTemplate SpacerTemplate { get; set; }
    public DataTemplate ImageTemplate { get; set; }
    public DataTemplate TurfTemplate { get; set; }
    public DataTemplate ErrorTemplate { get; set; }

    protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
    {
        return ExecuteFunction(nameof(MultipleChoiceOptionTemplateSelector) + "." + nameof(OnSelectTemplate), () =>
        {
            if (item is ActionTurfOptionItem item0)
            {
                if (item0.IsSpacer)
                {
                    return SpacerTemplate;
                }

                return TurfTemplate;
            }

            if (item is ActionMultipleChoiceOptionItem item2)
            {
                if (item2.IsSpacer)
                {
                    return SpacerTemplate;
                }

                // An "other" option that also has a photo still gets OtherTemplate, because
                // is_other is checked before PhotoSource.
                if (item2.Option.is_other)
                {
                    return OtherTemplate;
                }

                // A null or whitespace-only PhotoSource leaves the option on StandardTemplate.
                if (!string.IsNullOrWhiteSpace(item2.PhotoSource))
                {
                    return ImageTemplate;
                }
            }

            return StandardTemplate;
        });
    }
}
