/*
 * Picks the item template for the SMS verification pages. Fragments of kind PageTwo get
 * PageTwoItemTemplate, while any other kind, or any item that is not an
 * SMSVerificationFragmentInfo, gets PageOneItemTemplate.
 */
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Core.Elements;

namespace Obvetix.Native.Pages;

public class SMSVerificationDataTemplateSelector : BaseDataTemplateSelector
{
    public DataTemplate PageOneItemTemplate { get; set; }
    public DataTemplate PageTwoItemTemplate { get; set; }

    protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
    {
        // The choice runs inside the base class's ExecuteFunction, under this method's name.
        return ExecuteFunction(nameof(OnSelectTemplate), () =>
        {
            if (item is SMSVerificationFragmentInfo info)
            {
                return info.FragmentKind switch
                {
                    SMSVerificationFragmentKind.PageTwo => PageTwoItemTemplate,
                    _ => PageOneItemTemplate
                };
            }

            return PageOneItemTemplate;
        });
    }
}
