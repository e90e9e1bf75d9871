/*
 * Hosts a settings dashboard page whose view model is built from a menu head and a URL, then bound
 * to the page. Appearing and disappearing events run the base handling first and then notify that
 * view model, each through ExecuteMethodAsync under the method's own name.
 */
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.ViewModels.Fragments;
using Obvetix.Native.ViewModels.Menu;

namespace Obvetix.Native.Pages.Fragments.Dashboard.Settings;

public partial class SettingsMenuWebFragment : SettingsDashboardFragment
{
	public MenuWebViewModel ViewModel { get; set; }

	public SettingsMenuWebFragment(MenuHead menuHead, string url, SettingsDashboardViewModel settingsDashboardViewModel) : base(settingsDashboardViewModel, nameof(SettingsMenuWebFragment))
	{
		InitializeComponent();

		// Built after InitializeComponent and handed this page's Navigation.
		ViewModel = new MenuWebViewModel(Navigation, settingsDashboardViewModel, menuHead, url);
		BindingContext = ViewModel;
	}

	public override Task OnAppearingAsync() => ExecuteMethodAsync(nameof(OnAppearingAsync), async () =>
	{
		await base.OnAppearingAsync();
		// The view model hears of appearing only after the base handler finishes.
		ViewModel.OnAppearing();
	});
	
	public override Task OnDisappearingAsync() => ExecuteMethodAsync(nameof(OnDisappearingAsync), async () =>
	{
		await base.OnDisappearingAsync();
		ViewModel.OnDisappearing();
	});
}
