/*
 * Settings dashboard fragment that builds a profile-complete view model from the
 * incomplete-profile flag and the shared dashboard view model, binds the page to it, and passes
 * appearing and disappearing on to it after the base handlers run.
 */
using System.Threading.Tasks;
using Obvetix.Native.Controls.Fabs;
using Obvetix.Native.ViewModels.Fragments;
using Obvetix.Native.ViewModels.Profile;
using Microsoft.Maui.Controls.Xaml;

namespace Obvetix.Native.Pages.Fragments.Dashboard.Settings;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SettingsProfileCompleteFragment : SettingsDashboardFragment
{
	#region Public Properties

    public ProfileCompleteViewModel ViewModel { get; set; }

    #endregion

    #region Constructors

    public SettingsProfileCompleteFragment(
        bool wasProfileIncomplete,
        SettingsDashboardViewModel settingsDashboardViewModel) : base(settingsDashboardViewModel, nameof(SettingsProfileCompleteFragment))
    {
        InitializeComponent();

        // Gets the same dashboard view model instance that the base constructor received.
        ViewModel = new ProfileCompleteViewModel(
            wasProfileIncomplete: wasProfileIncomplete,
            settingsDashboardViewModel: settingsDashboardViewModel);

        // Set only after ViewModel exists, so bindings resolve against it.
        BindingContext = ViewModel;
    }

    #endregion

    #region Framework Overrides 

    /// <summary>
    /// Runs inside ExecuteMethodAsync under this method's name, with the base handler awaited
    /// before the view model's.
    /// </summary>
    public override async Task OnAppearingAsync() =>
        await ExecuteMethodAsync(nameof(OnAppearingAsync), async () =>
        {
            await base.OnAppearingAsync();
            ViewModel.OnAppearing();
        }, null, false);

    /// <summary>
    /// Keeps the same order as appearing: base first, then the view model.
    /// </summary>
    public override async Task OnDisappearingAsync() =>
        await ExecuteMethodAsync(nameof(OnDisappearingAsync), async () =>
        {
            await base.OnDisappearingAsync();
            ViewModel.OnDisappearing();
        }, null, false);

    #endregion
}
