/*
 * Picks one of three page templates for each welcome popup fragment, based on the fragment's kind.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI;

namespace Obvetix.Native.Modals;

public class WelcomePopupDataTemplateSelector : BaseDataTemplateSelector
{
    public DataTemplate PageOneItemTemplate { get; set; }
    public DataTemplate PageTwoItemTemplate { get; set; }
    public DataTemplate PageThreeItemTemplate { get; set; }

    protected override DataTemplate OnSelectTemplate(object item, BindableObject container) =>
        ExecuteFunction<DataTemplate>(nameof(OnSelectTemplate), () =>
        {
            // Any item that is not a WelcomePopupFragmentInfo, null included, gets the page-one
            // template.
            if (item is not WelcomePopupFragmentInfo tabInfo) return PageOneItemTemplate;

            // Page one and any unlisted kind share the default arm, so a new kind renders as page
            // one.
            return tabInfo.FragmentKind switch
            {
                WelcomePopupFragmentKind.PageThree => PageThreeItemTemplate,
                WelcomePopupFragmentKind.PageTwo => PageTwoItemTemplate,
                _ => PageOneItemTemplate,
            };
        });
}
