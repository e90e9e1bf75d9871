using Obvetix.Native.Core;
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.ViewModels;

namespace Obvetix.Native.Data.Models.DeepLinkRoutes;

/// <summary>
/// obvetix://inprogress: the missions in progress (the to-do tab).
/// </summary>
public class InProgressDeepLinkRoute : DeepLinkRoute
{
	public override Task ProcessRouteAsync(string data, BaseViewModel currentViewModel)
	{
		return CoreUtility.ExecuteMethodOnUIAsync("InProgressDeepLinkRoute.ProcessRouteAsync", async () =>
		{
			var dashboardViewModel = await NavigateToDashboardAsync(currentViewModel);
			if (dashboardViewModel is null)
				return;

			dashboardViewModel.SwitchTab(DashboardItemKind.ToDo);
		});
	}
}
