using Obvetix.Native.Core;
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.ViewModels;

namespace Obvetix.Native.Data.Models.DeepLinkRoutes;

/// <summary>
/// obvetix://dashboard: the gameboard.
/// </summary>
public class DashboardDeepLinkRoute : DeepLinkRoute
{
	public override Task ProcessRouteAsync(string data, BaseViewModel currentViewModel)
	{
		return CoreUtility.ExecuteMethodOnUIAsync("DashboardDeepLinkRoute.ProcessRouteAsync", async () =>
		{
			var dashboardViewModel = await NavigateToDashboardAsync(currentViewModel);
			if (dashboardViewModel is null)
				return;

			dashboardViewModel.SwitchTab(DashboardItemKind.Gameboard);
		});
	}
}
