/*
 * Chooses a DataTemplate for each registration list item by its fragment kind, from four templates
 * set through the public properties; page one is the fallback.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI;
using Microsoft.Maui.Controls;

namespace Obvetix.Native.Pages
{
    public class RegistrationDataTemplateSelector : BaseDataTemplateSelector
    {
        public DataTemplate PageOneItemTemplate { get; set; }

        public DataTemplate PageTwoItemTemplate { get; set; }

        public DataTemplate PageFourItemTemplate { get; set; }

        public DataTemplate PageThreeItemTemplate { get; set; }

        /// <summary>
        /// The selection runs as a lambda passed to the base class's ExecuteFunction along with
        /// this method's name, null and false; the lambda's result is the chosen template.
        /// </summary>
        protected override DataTemplate OnSelectTemplate(object? item, BindableObject? container) => this.ExecuteFunction(nameof(this.OnSelectTemplate), () =>
        {
            if (item is RegistrationFragmentInfo registrationInfo)
            {
                switch (registrationInfo.FragmentKind)
                {
                    case RegistrationFragmentKind.PageThree:
                        return this.PageThreeItemTemplate;
                    case RegistrationFragmentKind.PageFour:
                        return this.PageFourItemTemplate;
                    case RegistrationFragmentKind.PageTwo:
                        return this.PageTwoItemTemplate;
                    case RegistrationFragmentKind.PageOne:
                    // PageOne and any kind without its own case both reach here, so a newly added
                    // kind shows page one until it gets a case.
                    default:
                        return this.PageOneItemTemplate;
                }
            }
            else
            {
                // Null items and items of any other type also get the page-one template.
                return this.PageOneItemTemplate;
            }
        }, null, false);
    }
}
