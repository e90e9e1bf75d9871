/*
 * Settings account fragment that wraps an account view model and forwards its appearing and
 * disappearing events to it, each after the base handler finishes.
 */
namespace Obvetix.Native.Pages.Fragments.Dashboard.Settings;

public partial class SettingsAccountFragment : SettingsDashboardFragment
{
	public SettingsAccountFragment(ViewModels.Fragments.SettingsDashboardViewModel settingsDashboardViewModel) : base(settingsDashboardViewModel, nameof(SettingsAccountFragment))
	{
		InitializeComponent();

		// The account view model gets this fragment's Navigation and the shared settings view
		// model, and then becomes the binding context.
		ViewModel = new(Navigation, settingsDashboardViewModel);
		BindingContext = ViewModel;
	}

	public ViewModels.Menu.AccountViewModel ViewModel { get; set; }

	public override Task OnAppearingAsync()
	{
		return ExecuteMethodAsync(
			nameof(OnAppearingAsync),
			async () =>
			{
				// The base appearing logic is awaited before the view model is told.
				await base.OnAppearingAsync();

				ViewModel.OnAppearing();
			});
	}

	public override Task OnDisappearingAsync()
	{
		return ExecuteMethodAsync(
			nameof(OnDisappearingAsync),
			async () =>
			{
				// The base disappearing logic is awaited before the view model is told.
				await base.OnDisappearingAsync();

				ViewModel.OnDisappearing();
			});
	}
}
