/*
 * Settings fragment that builds a CreditsViewModel, makes it the page's binding context, and
 * passes appearing and disappearing events on to it after the base fragment has handled them.
 */
using Obvetix.Native.ViewModels.Fragments;
using Obvetix.Native.ViewModels.Menu;
using Obvetix.Native.Controls.Menu;

namespace Obvetix.Native.Pages.Fragments.Dashboard.Settings;

public partial class SettingsCreditsFragment : SettingsDashboardFragment
{
    public SettingsCreditsFragment(SettingsDashboardViewModel settingsDashboardViewModel) : base(settingsDashboardViewModel, "SettingsMenuWebFragment")
    {
        InitializeComponent();
        // Navigation is read here, after the base constructor has run, and handed to the view
        // model along with the shared settings view model.
        ViewModel = new CreditsViewModel(Navigation, settingsDashboardViewModel);
        BindingContext = ViewModel;
    }
    
    public CreditsViewModel ViewModel { get; set; }
    
    public override Task OnAppearingAsync()
    {
        return ExecuteMethodAsync(nameof(OnAppearingAsync), async () =>
        {
            // The base handler is awaited before the view model's hook runs, and disappearing
            // follows the same order.
            await base.OnAppearingAsync();
            ViewModel.OnAppearing();
        });
    }
    
    public override Task OnDisappearingAsync()
    {
        return ExecuteMethodAsync(nameof(OnDisappearingAsync), async () =>
        {
            await base.OnDisappearingAsync();
            ViewModel.OnDisappearing();
        });
    }
}
