using Obvetix.Native.Core;
using Obvetix.Native.Core.AppPreferences;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.Parameters;
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Modals;
using Obvetix.Native.Pages.Fragments.Dashboard;
using Obvetix.Native.ViewModels;
using Obvetix.Native.Shared;

using static Obvetix.Native.Core.AppAssumptions;

namespace Obvetix.Native.Data.Models.DeepLinkRoutes;

/// <summary>
/// Opens the mission named by the brand and mission ids stored in app preferences. It opens a
/// gameboard tile when the mission has not started, and a to-do cell when it has.
/// </summary>
public class MissionDeepLinkRoute : DeepLinkRoute
{
	public string Text_Mission_Closed_Title =>
		API.Language.Localize(I18NTokenSection.general, I18NToken.App_DeepLink_Mission_Closed_Title, "You just missed it!");
	
	public string Text_Mission_Closed_Body =>
		API.Language.Localize(I18NTokenSection.general, I18NToken.App_DeepLink_Mission_Closed_Body, "This survey has been filled. Check your board for more.");
	
	public string Text_Mission_Closed_ButtonText =>
		API.Language.Localize(I18NTokenSection.general, I18NToken.App_DeepLink_Mission_Closed_ButtonText, "Keep earning");
	
	public string Text_Mission_Skipped_Title =>
		API.Language.Localize(I18NTokenSection.general, I18NToken.App_DeepLink_Mission_Skipped_Title, "This survey is no longer available.");
	
	public string Text_Mission_Skipped_Body =>
		API.Language.Localize(I18NTokenSection.general, I18NToken.App_DeepLink_Mission_Skipped_Body, "Check your board for more!");
	
	public string Text_Mission_Skipped_ButtonText =>
		API.Language.Localize(I18NTokenSection.general, I18NToken.App_DeepLink_Mission_Skipped_ButtonText, "Keep earning");
	
	public string Text_Mission_Answered_Title =>
		API.Language.Localize(I18NTokenSection.general, I18NToken.App_DeepLink_Mission_Answered_Title, "Nice! You beat us to it.");
	
	public string Text_Mission_Answered_Body =>
		API.Language.Localize(I18NTokenSection.general, I18NToken.App_DeepLink_Mission_Answered_Body, "You've already completed this survey. Check your board for more.");
	
	public string Text_Mission_Answered_ButtonText =>
		API.Language.Localize(I18NTokenSection.general, I18NToken.App_DeepLink_Mission_Answered_ButtonText, "Ok");

	/// <summary>
	/// Deep link data is reset only on a fetch error, on an unworkable tile, or after a to-do cell
	/// opens. Every other early return leaves it stored.
	/// </summary>
	public override Task ProcessRouteAsync(string data, BaseViewModel currentViewModel)
	{
		return CoreUtility.ExecuteMethodOnUIAsync("MissionDeepLinkRoute.ProcessRouteAsync", async () =>
		{
			API.Logger.LogDebug("started", "ProcessRouteAsync");

			try
			{
				// A caching failure is logged and swallowed so the route still runs; the Localize
				// calls carry their own default text.
				API.Language.CacheTokenValuesForSections(I18NTokenSection.general);	
			}
			catch (Exception ex)
			{
				API.Logger.LogError("MissionDeepLinkRoute.ProcessRouteAsync.CacheTokenValuesForSections", ex);
			}

			
			//create a navigation process for mission deeplinking. for notifications.
			await NavigateToDashboardIfNecessaryAsync(currentViewModel);

			//get the dashview model from the app itself
			var dashViewModel = ((MainApp) Application.Current).GetDashboardViewModel();

			API.Logger.LogDebug("checking for dashboard VM", "ProcessRouteAsync");

			// local variable will be null if the binding context for this page isn't a dashview model
			if (dashViewModel is null)
			{
				API.Logger.LogDebug(
					"Something happened...the dashboard page's binding context was not the DashboardViewModel",
					"ProcessRouteAsync");
				return;
			}

			API.Logger.LogDebug("making sure tiles are initialized", "ProcessRouteAsync");

			// On timeout the stored deep link data is left in place.
			if (!await WaitForDashboardToCompleteLoadingAsync(dashViewModel))
			{
				API.Logger.LogDebug("waited for 30 seconds, not initialized yet. quitting", "ProcessRouteAsync");
				return;
			}

			API.Logger.LogDebug("we have a deeplink mission to process", "ProcessRouteAsync");

			var missionRetrievalData = AppPreferencesUtility.GetDeepLinkMissionData();

			if (missionRetrievalData != null)
			{
				API.Logger.LogDebug(
					$"mission data :: brand_id - {missionRetrievalData.BrandID} :: mission_id - {missionRetrievalData.MissionID}",
					"ProcessRouteAsync");

				var deepLinkMission =
					await API.Application.MissionProtocol.FetchMissionAsync(missionRetrievalData.BrandID,
						missionRetrievalData.MissionID);

				API.Logger.LogDebug($"Finished fetching the mission information :: Is null :: {deepLinkMission is null}", "ProcessRouteAsync");
				
				// The error flag wins even when a mission object came back.
				if (API.DeepLinkManager.HasDeepLinkMissionError || deepLinkMission is null)
				{
					//Assume that if we have a deep link mission error then there was a problem
					// but honestly this a safety check in case the FetchMissionAsync came up null
					if (!API.DeepLinkManager.HasDeepLinkMissionError)
					{
						API.Logger.LogDebug("mission data not found", "ProcessRouteAsync");
						// Setting a code here is required: ProcessDeeplinkMissionErrorAsync reads
						// the code with a null-forgiving Value. NotFound falls to the default
						// "closed" alert.
						API.DeepLinkManager.DeepLinkMissionErrorCode =
							RespondProtocolErrorCodes.NotFound; //default it to 404
                    }

					API.Logger.LogDebug($"Has mission deeplinking error :: " +
					                    $"{API.DeepLinkManager.DeepLinkMissionErrorCode}", "ProcessRouteAsync");

					//we need to spit out a modal letting the user know they got a ginormous fail whale.
					await ProcessDeeplinkMissionErrorAsync();

					// Runs after the modal call returns, so the alert is shown before the data is
					// cleared.
					API.DeepLinkManager.ResetDeeplinkData(); //get rid of the stuff that failed, needs new info
					return;
				}
				
				//ok it's not null, make sure it is a mission that can be deeplinked
				if (!deepLinkMission.has_started)
				{
					API.Logger.LogDebug("mission has not been started", "ProcessRouteAsync");
					
					//check to see if we are on the gameboard
					if (dashViewModel.CurrentPagePosition is not 0)
					{
						API.Logger.LogDebug("switching to the gameboard before getting tiles", "ProcessRouteAsync");
						//we're not, so we need to switch to the gameboard
						dashViewModel.SwitchTab(DashboardItemKind.Gameboard);
					}
					
					API.Logger.LogDebug("finding a tile to use for the mission", "ProcessRouteAsync");
					
					//assign the found mission to a tile
					//  this will assign, but not open it
					var tile = dashViewModel.AssignMissionToTile(missionRetrievalData.MissionID, false);

					//This mission or tile is not workable do not render in onwards
					if (tile.Complete || tile.Blank || !tile.IsVisible)
					{
						API.DeepLinkManager.ResetDeeplinkData();
						tile = null;
					}

					if (tile != null)
					{
						API.Logger.LogDebug("tile is found", "ProcessRouteAsync");
						
						//get the target tile
						if ((dashViewModel.GameboardViewModel.Visual as PlayFragment)?.Fragments[tile.Position]
							is WeakReference<TileFragment> targetTile)
						{
							targetTile.TryGetTarget(out TileFragment tileFragment);

							if (tileFragment is not null)
							{
								API.Logger.LogDebug("opening tile", "ProcessRouteAsync");
								//then open the tile and everything should be fine(?)
								await dashViewModel.GameboardViewModel.OpenTileAsync(
									tile,
									tileFragment.AnimateBackIn,
									tileFragment.AnimateOut);
							}
						}

					}
				}
				else
				{
					API.Logger.LogDebug("mission has been started", "ProcessRouteAsync");
					
					//check to see if we are parked on the to-do
					if (dashViewModel.CurrentPagePosition is not 1)
					{
						API.Logger.LogDebug("switching to the todo tab before getting cells", "ProcessRouteAsync");
						//switch us to the to-do
						dashViewModel.SwitchTab(DashboardItemKind.ToDo);				
					}
					
					API.Logger.LogDebug("making sure the cells are populated", "ProcessRouteAsync");

					// Polls every 200 ms until the cells exist. The deadline is checked after each
					// delay, so there is always at least one wait. A limit of N seconds allows
					// about 5×N checks.
					DateTime startTime = DateTime.Now;
					while (dashViewModel.ToDoViewModel.ToDoCells is null)
					{
						API.Logger.LogDebug(
							"Mission deeplink :: waiting for todo cells to initialize", "ProcessRouteAsync");
						
						await Task.Delay(200);
							
						//wait for dashboard to initialize.
						if (startTime.AddSeconds(
							    MAX_DEEPLINK_DASHBOARD_LOAD_WAIT_IN_SECONDS) <
						    DateTime.Now)
						{
							API.Logger.LogDebug("waited for 30 seconds, not initialized yet. quitting", "ProcessRouteAsync");
							return;
						}
					}
					
					API.Logger.LogDebug("finding a cell for the mission", "ProcessRouteAsync");
					
					//Find the cell that contains the deeplink mission
					var cell = dashViewModel.ToDoViewModel.ToDoCells.FirstOrDefault(item =>
						item.Cell?.mission_id == deepLinkMission.mission_id)?.Cell;

					if (cell != null)
					{
						API.Logger.LogDebug("cell found, opening cell", "ProcessRouteAsync");
						await dashViewModel.ToDoViewModel.OpenCellAsync(cell);
						// Cleared only once a cell was found and opened. If no cell matches, the
						// data stays stored.
						API.DeepLinkManager.ResetDeeplinkData();
					}
				}
			}

			API.Logger.LogDebug("completed", "ProcessRouteAsync");
		});
	}

	private Task ProcessDeeplinkMissionErrorAsync()
	{
		return CoreUtility.ExecuteMethodAsync("ProcessDeeplinkMissionErrorAsync", async () =>
		{
			var parameters = new GenericAlertParameters();

			// Both call paths set the code before this point: either the error flag is raised or
			// NotFound is assigned.
			switch (API.DeepLinkManager.DeepLinkMissionErrorCode!.Value)
			{
				//a 409 is typically because the mission is already answered and has been deemed stale code-wise.
				case RespondProtocolErrorCodes.MissionStale:
					parameters.Title = Text_Mission_Answered_Title;
					parameters.Body = Text_Mission_Answered_Body;
					parameters.ButtonText = Text_Mission_Answered_ButtonText;
					parameters.Image = "checkmark_green.png";
					parameters.HasImage = true;
					break;
				//a 402 is for when a mission gets locked.
				case RespondProtocolErrorCodes.MissionLocked:
					parameters.Title = Text_Mission_Skipped_Title;
					parameters.Body = Text_Mission_Skipped_Body;
					parameters.ButtonText = Text_Mission_Skipped_ButtonText;
					parameters.Icon = ObveTixIcons.ClockTwo;
					parameters.HasIcon = true;
					break;
				//the rest of the errors you'll probably see is either a 404 or [401, 403, 405, 406, 407, 408]
				//  either way it's safe to load the mission closed one.
				default:
					parameters.Title = Text_Mission_Closed_Title;
					parameters.Body = Text_Mission_Closed_Body;
					parameters.ButtonText = Text_Mission_Closed_ButtonText;
					parameters.Icon = ObveTixIcons.ClockTwo;
					parameters.HasIcon = true;
					break;
			}

			await this.MainApp.Navigation
				.ShowModalAsync<GenericAlertPopup, GenericAlertParameters>(parameters, animate: true);
		});
	}
}
