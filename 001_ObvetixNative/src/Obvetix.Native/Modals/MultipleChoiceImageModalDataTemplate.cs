/*
 * Chooses how each item in a MAUI list is displayed, giving every item the single ImageTemplate
 * whatever the item or its container.
 */
using Microsoft.Maui.Controls;
using Obvetix.Native.Core.Elements;

namespace Obvetix.Native.Modals
{
    public class MultipleChoiceImageModalDataTemplate : BaseDataTemplateSelector
    {
        public DataTemplate ImageTemplate { get; set; }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            return ExecuteFunction(nameof(OnSelectTemplate), () =>
            {
                // Returns null unless ImageTemplate has been assigned.
                return ImageTemplate;
            });
        }
    }
}
