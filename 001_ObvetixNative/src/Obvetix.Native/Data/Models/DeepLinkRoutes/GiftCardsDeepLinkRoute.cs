using Obvetix.Native.Core;
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.ViewModels;
using Suzy.SDK.Models;

namespace Obvetix.Native.Data.Models.DeepLinkRoutes;

/// <summary>
/// obvetix://giftcards: every gift card reward (the rewards' "see all").
/// </summary>
public class GiftCardsDeepLinkRoute : DeepLinkRoute
{
	public override Task ProcessRouteAsync(string data, BaseViewModel currentViewModel)
	{
		return CoreUtility.ExecuteMethodOnUIAsync("GiftCardsDeepLinkRoute.ProcessRouteAsync", async () =>
		{
			var dashboardViewModel = await NavigateToDashboardAsync(currentViewModel);
			if (dashboardViewModel is null)
				return;

			dashboardViewModel.SwitchTab(DashboardItemKind.Rewards);
			await dashboardViewModel.RedeemViewModel.OnSeeAllTappedAsync(RewardCategory.giftcard);
		});
	}
}
