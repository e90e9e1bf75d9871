/*
 * Settings fragment whose view binds to a ProfileIntroViewModel; appear and disappear events await
 * the base handling, then notify that view model, each wrapped by ExecuteMethodAsync under its
 * method name.
 */
using Obvetix.Native.Core;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.UITests.Data;
using Obvetix.Native.ViewModels.Fragments;
using Obvetix.Native.ViewModels.Profile;

namespace Obvetix.Native.Pages.Fragments.Dashboard.Settings;

public partial class SettingsProfileIntroFragment : SettingsDashboardFragment
{
	public SettingsProfileIntroFragment (SettingsDashboardViewModel settingsDashboardViewModel) : base(settingsDashboardViewModel, nameof(SettingsProfileIntroFragment))
	{
		InitializeComponent ();

		// The view model shares the dashboard view model the base constructor received.
		ViewModel = new ProfileIntroViewModel(Navigation, settingsDashboardViewModel);
		BindingContext = ViewModel;
	}

	public ProfileIntroViewModel ViewModel { get; set; }

	public override Task OnAppearingAsync() =>
		ExecuteMethodAsync(nameof(OnAppearingAsync), async () => {
			// Base handling completes before the view model is notified.
			await base.OnAppearingAsync();
			ViewModel.OnAppearing ();
		});

	public override Task OnDisappearingAsync() =>
		ExecuteMethodAsync(nameof(OnDisappearingAsync), async () => {
			// Same order as appearing: base first, then the view model.
			await base.OnDisappearingAsync();
			ViewModel.OnDisappearing ();
		});
}
