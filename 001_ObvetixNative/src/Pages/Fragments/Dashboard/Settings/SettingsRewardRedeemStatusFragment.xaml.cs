/*
 * Shows a reward redeem status card in the settings dashboard. The constructor builds a
 * RewardRedeemStatusViewModel from the card, this page's Navigation and the shared dashboard view
 * model, then binds the page to it. On appearing and disappearing, the base handler runs first,
 * then the view model's hook.
 */
using System.Runtime.CompilerServices;
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.UITests.Data;
using Obvetix.Native.ViewModels.Fragments;
using Obvetix.Native.ViewModels.Menu;
using Microsoft.Maui.Controls.Xaml;

namespace Obvetix.Native.Pages.Fragments.Dashboard.Settings;

public partial class SettingsRewardRedeemStatusFragment : SettingsDashboardFragment
{
    public SettingsRewardRedeemStatusFragment(RedeemStatusCard redeemStatusCard, SettingsDashboardViewModel settingsDashboardViewModel)
        : base(settingsDashboardViewModel, nameof(SettingsRewardRedeemStatusFragment))
    {
        InitializeComponent();
        ViewModel = new RewardRedeemStatusViewModel(Navigation, redeemStatusCard, settingsDashboardViewModel);
        BindingContext = ViewModel;
    }

    /// <summary>
    /// Typed as the base redeem status view model, so callers reach only that surface.
    /// </summary>
    public BaseRedeemStatusViewModel ViewModel { get; }

    public override Task OnAppearingAsync() => ExecuteMethodAsync(nameof(OnAppearingAsync), async () =>
    {
        await base.OnAppearingAsync();
        ViewModel.OnAppearing();
    }, null, false);
    
    public override Task OnDisappearingAsync() => ExecuteMethodAsync(nameof(OnDisappearingAsync), async () =>
    {
        await base.OnDisappearingAsync();
        ViewModel.OnDisappearing();
    }, null, false);
}
