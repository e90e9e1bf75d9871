using Obvetix.Native.Core;
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.ViewModels;

namespace Obvetix.Native.Data.Models.DeepLinkRoutes;

/// <summary>
/// obvetix://rewardgroup/{id}: the reward group with that id.
/// </summary>
public class RewardGroupDeepLinkRoute : DeepLinkRoute
{
	public override Task ProcessRouteAsync(string data, BaseViewModel currentViewModel)
	{
		return CoreUtility.ExecuteMethodOnUIAsync("RewardGroupDeepLinkRoute.ProcessRouteAsync", async () =>
		{
			var dashboardViewModel = await NavigateToDashboardAsync(currentViewModel);
			if (dashboardViewModel is null)
				return;

			dashboardViewModel.SwitchTab(DashboardItemKind.Rewards);
			if (Guid.TryParse(data, out Guid rewardGroupId))
				await dashboardViewModel.RedeemViewModel.GoToRewardGroupAsync(rewardGroupId);
		});
	}
}
