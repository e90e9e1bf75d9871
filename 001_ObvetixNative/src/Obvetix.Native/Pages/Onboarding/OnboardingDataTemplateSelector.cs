/*
 * Chooses which of three page templates renders an onboarding item from the item's fragment kind,
 * falling back to the first page's template in every other case.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI;
using Microsoft.Maui.Controls;

namespace Obvetix.Native.Pages.Onboarding;

public class OnboardingDataTemplateSelector : BaseDataTemplateSelector
{
    /// <summary>
    /// Each template is assigned by the consumer; one left unset is returned as null for its kind.
    /// </summary>
    public DataTemplate PageOneItemTemplate { get; set; }
    public DataTemplate PageTwoItemTemplate { get; set; }
    public DataTemplate PageThreeItemTemplate { get; set; }

    protected override DataTemplate OnSelectTemplate(
        object item,
        BindableObject container
    )
    {
        // Selection runs through the base class's ExecuteFunction, labelled with this method's
        // name.
        return ExecuteFunction(
            nameof(OnSelectTemplate),
            () =>
            {
                if (item is OnboardingFragmentInfo info)
                {
                    switch (info.FragmentKind)
                    {
                        case OnboardingFragmentKind.PageThree:
                            return PageThreeItemTemplate;
                        case OnboardingFragmentKind.PageTwo:
                            return PageTwoItemTemplate;
                        case OnboardingFragmentKind.PageOne:
                        // Kinds not listed here share the page-one template.
                        default:
                            return PageOneItemTemplate;
                    }
                }

                // Items of any other type, and null, also get the page-one template.
                return PageOneItemTemplate;
            },
            null,
            false
        );
    }
}
