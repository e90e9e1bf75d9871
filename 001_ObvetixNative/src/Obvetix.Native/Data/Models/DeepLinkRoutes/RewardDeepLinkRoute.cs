using Obvetix.Native.Core;
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.ViewModels;

namespace Obvetix.Native.Data.Models.DeepLinkRoutes;

/// <summary>
/// obvetix://rewards: the rewards tab.
/// </summary>
public class RewardDeepLinkRoute : DeepLinkRoute
{
	public override Task ProcessRouteAsync(string data, BaseViewModel currentViewModel)
	{
		return CoreUtility.ExecuteMethodOnUIAsync("RewardDeepLinkRoute.ProcessRouteAsync", async () =>
		{
			var dashboardViewModel = await NavigateToDashboardAsync(currentViewModel);
			if (dashboardViewModel is null)
				return;

			dashboardViewModel.SwitchTab(DashboardItemKind.Rewards);
		});
	}
}
