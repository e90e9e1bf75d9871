/*
 * Page for a custom grid action bound to its view model, plus a selector that picks each grid
 * item's template from its flags; other items get the single-select template.
 */
namespace Obvetix.Native.Pages.Actions;

using Core.Elements;
using Core.Utilities;
using Mopups.Interfaces;
using ViewModels.Actions;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ActionCustomGridPage : BaseContentPage<ActionCustomGridViewModel>
{
	private Data.Models.UI.ActionCustomGridItem _selectedItem = null;
}

public class CustomGridOptionDataTemplateSelector : DataTemplateSelector
{
	public DataTemplate MultiSelectTemplate { get; set; }
	public DataTemplate SingleSelectTemplate { get; set; }
	public DataTemplate NextButtonTemplate { get; set; }
	/// <summary>
	/// The choice is run through CoreUtility.ExecuteFunction under a label built from the class and
	/// method names.
	/// </summary>
	protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
		=> CoreUtility.ExecuteFunction($"{nameof(CustomGridOptionDataTemplateSelector)}.{nameof(OnSelectTemplate)}",
			() =>
			{
                if (item is Data.Models.UI.ActionCustomGridItem viewModel)
                {
                    // IsMultiSelect wins, so an item with both flags set gets the multi-select
                    // template.
                    if (viewModel.IsMultiSelect)
                        return MultiSelectTemplate;
                    else if (viewModel.ShowNextButton)
                        return NextButtonTemplate;
                    else
                        return SingleSelectTemplate;
                }
                // Null items and other types land here.
                return SingleSelectTemplate;
            });
}
