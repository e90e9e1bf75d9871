/*
 * Builds the cell for the high column: a checkmark selection box that binds to each column item's
 * selection state and command. It is disabled while the fragment's view model is submitting, and
 * takes its colors from the theme.
 */
using Obvetix.Native.Controls;
using Obvetix.Native.Data.Models.UI;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace Obvetix.Native.Pages.Actions.Fragments;

public partial class ActionMaxDiffFragment
{
	private object LoadHighColumnTemplate()
	{
		var selectionBox = new SelectionBox();
		selectionBox.SetValue(SelectionBox.SelectionBoxKindProperty, SelectionBoxKind.checkmark);
		selectionBox.SetBinding(SelectionBox.IsSelectedProperty, new Binding(nameof(ActionMaxDiffColumnItem.IsSelected)));

		// Looks up the converter in this fragment's own resources first, then in the
		// application's.
		var negateBoolConverter = Resources.TryGetValue("NegateBoolConverter", out var localConverter)
			? localConverter
			: Application.Current?.Resources["NegateBoolConverter"];
		// Unlike the other bindings, which read the item, this binding's source is the fragment,
		// so it reads the fragment's view model.
		selectionBox.SetBinding(SelectionBox.IsSelectionEnabledProperty,
			new Binding("ViewModel.IsSubmitting", converter: (IValueConverter)negateBoolConverter, source: this));

		selectionBox.SetBinding(SelectionBox.CommandProperty, new Binding(nameof(ActionMaxDiffColumnItem.Command)));
		// Passes the item itself as the command parameter.
		selectionBox.SetBinding(SelectionBox.CommandParameterProperty, new Binding("."));
		selectionBox.SetDynamicResource(SelectionBox.SelectionBoxBackgroundColorProperty, "ThemePrimary");
		selectionBox.SetDynamicResource(SelectionBox.SelectionBoxBorderColorProperty, "ThemePrimary");
		selectionBox.SetValue(View.MarginProperty, new Thickness(26, 0, 0, 0));
		return selectionBox;
	}
}
