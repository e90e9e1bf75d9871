namespace Obvetix.Native.Pages.Fragments.Dashboard.Settings;

public partial class SettingsRewardRedemptionListFragment : global::Obvetix.Native.Pages.Fragments.Dashboard.Settings.SettingsDashboardFragment, global::Obvetix.Native.ViewModels.Interfaces.IRewardRedemptionListPageVisual, global::Obvetix.Native.ViewModels.Interfaces.ILoadingVisual
{
}
