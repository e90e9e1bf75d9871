using Obvetix.Native.Core;
using Obvetix.Native.ViewModels;

namespace Obvetix.Native.Data.Models.DeepLinkRoutes;

/// <summary>
/// What the app does with one kind of deep link, and what the member must be for it to be done now
/// (else it is kept and done later: deferred processing).
/// </summary>
public abstract class DeepLinkRoute
{
	private const int DASHBOARD_LOAD_POLL_MILLISECONDS = 200;

	public bool IsLoggedInRequired { get; set; }

	public bool IsVerifiedRequired { get; set; }

	public bool IsLatestAppRequired { get; set; }

	public bool HasDeferredProcessing { get; set; }

	protected MainApp MainApp => Application.Current as MainApp;

	public abstract Task ProcessRouteAsync(string data, BaseViewModel currentViewModel);

	/// <summary>
	/// Waits until the dashboard's tiles are loaded; false when they are not after
	/// <see cref="AppAssumptions.MAX_DEEPLINK_DASHBOARD_LOAD_WAIT_IN_SECONDS"/>.
	/// </summary>
	/// (The dashboard is read late-bound so that the routes, and the services that know them, build without it.)
	public async Task<bool> WaitForDashboardToCompleteLoadingAsync(BaseViewModel dashboardViewModel)
	{
		dynamic dashboard = dashboardViewModel;
		DateTime giveUpTime = DateTime.Now.AddSeconds(AppAssumptions.MAX_DEEPLINK_DASHBOARD_LOAD_WAIT_IN_SECONDS);
		while (dashboard.GameboardViewModel?.TilesInitialized != true)
		{
			if (DateTime.Now > giveUpTime)
				return false;

			await Task.Delay(DASHBOARD_LOAD_POLL_MILLISECONDS);
		}

		return true;
	}

	/// <summary>
	/// Brings the member back to the dashboard, the root page, closing the popups and pages above it.
	/// </summary>
	protected async Task NavigateToDashboardIfNecessaryAsync(BaseViewModel currentViewModel)
	{
		await API.PopupNavigation.PopAllIfNecessaryAsync();
		if (currentViewModel?.Navigation?.NavigationStack.Count > 1)
			await currentViewModel.Navigation.PopToRootPageAsync();
	}
}
