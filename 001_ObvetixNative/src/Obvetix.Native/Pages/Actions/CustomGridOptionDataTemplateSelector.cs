using Obvetix.Native.Core.Utilities;

namespace Obvetix.Native.Pages.Actions;

// The custom grid's choice template selector, as the left-out other version of ActionCustomGridPage
// (src/Pages/Actions/ActionCustomGridPage.xaml.cs) holds it; the built page asks for it as the resource "optionTemplateSelector".
public class CustomGridOptionDataTemplateSelector : DataTemplateSelector
{
	public DataTemplate MultiSelectTemplate { get; set; }
	public DataTemplate SingleSelectTemplate { get; set; }
	public DataTemplate NextButtonTemplate { get; set; }
	protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
		=> CoreUtility.ExecuteFunction($"{nameof(CustomGridOptionDataTemplateSelector)}.{nameof(OnSelectTemplate)}",
			() =>
			{
                if (item is Data.Models.UI.ActionCustomGridItem viewModel)
                {
                    if (viewModel.IsMultiSelect)
                        return MultiSelectTemplate;
                    else if (viewModel.ShowNextButton)
                        return NextButtonTemplate;
                    else
                        return SingleSelectTemplate;
                }
                return SingleSelectTemplate;
            });
}
