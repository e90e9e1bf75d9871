/*
 * Builds the selection box for a low column of the max-diff fragment. Its selected state and
 * command bind to the column item, and it is disabled while the fragment's view model is
 * submitting.
 */
using System;
using Obvetix.Native.Controls;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.ViewModels.Actions;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Layouts;


namespace Obvetix.Native.Pages.Actions.Fragments;

public partial class ActionMaxDiffFragment : BaseActionContentView
{
	private object LoadLowColumnTemplate() => new MaxDiffSelectionBoxTemplate(this).LoadDataTemplate();

	private sealed class MaxDiffSelectionBoxTemplate
	{
		private readonly ActionMaxDiffFragment maxDiffFragment;

		internal MaxDiffSelectionBoxTemplate(ActionMaxDiffFragment maxDiffFragment)
		{
			this.maxDiffFragment = maxDiffFragment;
		}

		internal object LoadDataTemplate()
		{
			SelectionBox selectionBox = new SelectionBox
			{
				SelectionBoxKind = SelectionBoxKind.x
			};

			selectionBox.SetBinding(SelectionBox.IsSelectedProperty, new Binding(nameof(ActionMaxDiffColumnItem.IsSelected)));

			// The fragment's own resources are checked first, then the application's resources, so
			// a page-level converter overrides the app-wide one.
			object negateBoolConverter = maxDiffFragment.Resources.TryGetValue("NegateBoolConverter", out object converter)
				? converter
				: Application.Current?.Resources["NegateBoolConverter"];
			// Source points at the fragment because the box's binding context is the column item,
			// which has no ViewModel path.
			selectionBox.SetBinding(SelectionBox.IsSelectionEnabledProperty, new Binding("ViewModel.IsSubmitting")
			{
				Source = maxDiffFragment,
				Converter = (IValueConverter)negateBoolConverter
			});

			selectionBox.SetBinding(SelectionBox.CommandProperty, new Binding(nameof(ActionMaxDiffColumnItem.Command)));
			// "." passes the whole column item to the command.
			selectionBox.SetBinding(SelectionBox.CommandParameterProperty, new Binding("."));

			// Dynamic resources make the colours follow theme changes at runtime.
			selectionBox.SetDynamicResource(SelectionBox.SelectionBoxBackgroundColorProperty, "ThemePrimary");
			selectionBox.SetDynamicResource(SelectionBox.SelectionBoxBorderColorProperty, "ThemePrimary");

			selectionBox.Margin = new Thickness(15.0, 0.0, 26.0, 0.0);
			return selectionBox;
		}
	}
}
