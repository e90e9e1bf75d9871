using Obvetix.Native.Data.Models.UI;

namespace Obvetix.Native.Pages.Fragments.Dashboard;

/// <summary>
/// The dashboard's rewards tab.
/// </summary>
public class DashboardRewardsView : ContentView
{
	public static readonly BindableProperty RewardsItemProperty = BindableProperty.Create(nameof(RewardsItem), typeof(DashboardItem), typeof(DashboardRewardsView), null);

	public DashboardRewardsView()
	{
		Content = new RedeemFragment();
	}

	public DashboardItem RewardsItem { get => (DashboardItem)GetValue(RewardsItemProperty); set => SetValue(RewardsItemProperty, value); }
}
