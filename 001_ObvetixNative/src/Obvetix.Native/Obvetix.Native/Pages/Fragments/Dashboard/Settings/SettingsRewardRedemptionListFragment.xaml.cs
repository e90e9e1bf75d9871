namespace Obvetix.Native.Pages.Fragments.Dashboard.Settings;

public partial class SettingsRewardRedemptionListFragment : SettingsDashboardFragment, global::Obvetix.Native.ViewModels.Interfaces.IRewardRedemptionListPageVisual, global::Obvetix.Native.ViewModels.Interfaces.ILoadingVisual
{
}
