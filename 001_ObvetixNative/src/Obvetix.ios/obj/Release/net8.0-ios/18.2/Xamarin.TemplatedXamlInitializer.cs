/*
 * Builds a fresh view per call: an income household fragment, bound to the
 * IncomeHouseholdViewModel of the surrounding binding context, wrapped in a content view with top
 * spacing.
 */
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Pages.Profile.Fragments;
using Obvetix.Native.ViewModels.Interfaces;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
#nullable disable

namespace Obvetix.Native.Pages.Fragments.Dashboard.Settings
{
	public partial class SettingsProfileFormShellFragment : SettingsDashboardFragment, IProfileFormShellVisual
	{
		private static object LoadIncomeTemplate()
		{
			var incomeHouseholdFragment = new IncomeHouseholdFragment();
			// A binding on BindingContext resolves against the inherited parent context, so this
			// fragment receives that context's IncomeHouseholdViewModel.
			incomeHouseholdFragment.SetBinding(BindableObject.BindingContextProperty, new Binding(nameof(ProfileShellFragmentInfo.IncomeHouseholdViewModel)));

			var contentView = new ContentView
			{
				Margin = new Thickness(0, 20, 0, 0),
				Content = incomeHouseholdFragment
			};
			return contentView;
		}
	}
}
