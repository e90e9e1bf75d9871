using Obvetix.Native.Core;
using Obvetix.Native.ViewModels;

namespace Obvetix.Native.Data.Models.DeepLinkRoutes;

/// <summary>
/// Handles one kind of deep link, now or deferred.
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
	public async Task<bool> WaitForDashboardToCompleteLoadingAsync(DashboardViewModel dashboardViewModel)
	{
		DateTime giveUpTime = DateTime.Now.AddSeconds(AppAssumptions.MAX_DEEPLINK_DASHBOARD_LOAD_WAIT_IN_SECONDS);
		while (dashboardViewModel.GameboardViewModel?.TilesInitialized != true)
		{
			if (DateTime.Now > giveUpTime)
				return false;

			await Task.Delay(DASHBOARD_LOAD_POLL_MILLISECONDS);
		}

		return true;
	}

	/// <summary>
	/// Brings the member back to the dashboard and gives its view model (null when the dashboard is not the root page).
	/// </summary>
	protected async Task<DashboardViewModel> NavigateToDashboardAsync(BaseViewModel currentViewModel)
	{
		await NavigateToDashboardIfNecessaryAsync(currentViewModel);
		return MainApp.GetDashboardViewModel();
	}

	/// <summary>
	/// Brings the member back to the dashboard (closing popups and pages above it) unless it is shown.
	/// </summary>
	protected async Task NavigateToDashboardIfNecessaryAsync(BaseViewModel currentViewModel)
	{
		if (currentViewModel is DashboardViewModel)
			return;

		await API.PopupNavigation.PopAllIfNecessaryAsync();
		if (currentViewModel?.Navigation != null)
			await currentViewModel.Navigation.PopToRootPageAsync();
	}
}
