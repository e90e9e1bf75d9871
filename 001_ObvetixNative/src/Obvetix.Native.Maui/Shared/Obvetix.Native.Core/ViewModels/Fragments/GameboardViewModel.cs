/*
 * Runs a nine-tile mission board. It fetches not-started missions, reconciles them with the tiles
 * saved through TileProtocol, binds the tiles to Tile1–Tile9, Rows, Columns and AllTiles, and
 * animates them in. Opening a tile picks a mission and routes to a survey start, preroll or action
 * page, passing complete, skip, cancel and error callbacks that lead back into this class. Those
 * callbacks drop the later tiles in the tile's column and mark the tile complete. Once nothing
 * active remains, they mark every tile complete, clear TilesInitialized and start a mission fetch
 * that RefillBoardAsync awaits before forcing a rebuild.
 */
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Core.AppPreferences;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.Interfaces;
using Obvetix.Native.Core.MessageData;
using Obvetix.Native.Core.Parameters;
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.Data;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Modals;
using Obvetix.Native.Pages;
using Obvetix.Native.Pages.Actions;
using Obvetix.Native.Pages.Actions.Fragments;
using Obvetix.Native.Pages.Survey;
using Obvetix.Native.Shared;
using Obvetix.Native.ViewModels.Actions;
using Obvetix.Native.ViewModels.Interfaces;
using DynamicData;
using Suzy.SDK.Models;

namespace Obvetix.Native.ViewModels.Fragments;

/// <summary>
/// The base constructor receives the view model's own name, the navigation service and true.
/// Visual, StateVisual and the two dashboard objects are this class's links to the views.
/// AnimateInitial retries until Visual is assigned, while the drop animations read Visual directly.
/// </summary>
public class GameboardViewModel : BaseViewModel
{
    /// <summary>
    /// Holds the mission fetch started when the board clears in AnimateSurveyCancel or
    /// AnimateComplete. RefillBoardAsync waits on it for at most 8000 ms and then sets it back to
    /// null, so a second refill does not wait again.
    /// </summary>
    private Task _refreshMissionsTask;
    /// <summary>
    /// Backing field for TilesInitialized. It becomes true after a full InitializeTilesAsync pass.
    /// It is set false whenever the board must be rebuilt: after a cleared board, after a tap that
    /// found no mission, or when AllTiles is missing as the tab appears.
    /// </summary>
    private bool _tilesInitialized;
    /// <summary>
    /// Created once in OnAppearing and kept for the life of this view model. The completion and
    /// cancel animations read it without a null check, so they rely on OnAppearing having run
    /// first.
    /// </summary>
    private BoardClearedViewModel _boardClearedViewModel;
    /// <summary>
    /// Backing field for board position 1. Tile1 through Tile9 are filled by Position in
    /// ApplyTilesToSelfIfNeeded and also make up Rows and Columns.
    /// </summary>
    private Tile _tile1;
    private Tile _tile2;
    private Tile _tile3;
    private Tile _tile4;
    private Tile _tile5;
    private Tile _tile6;
    private Tile _tile7;
    private Tile _tile8;
    private Tile _tile9;
    /// <summary>
    /// The load paths set the loading, empty and content flags together. Loading is IsLoading true
    /// with the other two false, empty is IsEmpty true with the other two false, and a shown board
    /// is HasBoardContent true with the other two false.
    /// </summary>
    private bool _isLoading;
    private bool _isEmpty;
    private bool _hasBoardContent;
    /// <summary>
    /// Becomes true in OnInitialAnimationComplete, after the first-appear animation has committed
    /// its tile positions. Nothing in this class sets it back to false.
    /// </summary>
    private bool _initialDashboardAnimationsComplete;
    /// <summary>
    /// Both commands are created on first access by the ??= in RefreshMissionCommand and
    /// RefillBoardCommand, then reused for every later access.
    /// </summary>
    private IAsyncRelayCommand _refreshMissionCommand;
    private IAsyncRelayCommand _refillBoardCommand;

    /// <summary>
    /// Only stores the two dashboard objects. BoardClearedViewModel is built later in OnAppearing
    /// and reads StateVisual at that moment, so StateVisual has to be assigned before then for the
    /// cleared-board view model to receive it.
    /// </summary>
    public GameboardViewModel(INavigation navigation, IDashboardVisual dashboardVisual, DashboardViewModel dashboardViewModel) : base(nameof(GameboardViewModel), navigation, true)
    {
        DashboardVisual = dashboardVisual;
        DashboardViewModel = dashboardViewModel;
    }

    /// <summary>
    /// Passed to DashboardVisual.AnimateTileCancelledNotificationAsync in
    /// CloseOrMoveToProgressAsync when a started multi-action mission is cancelled and its tile
    /// leaves the board.
    /// </summary>
    public string Text_Mission_Moved_To_Inprogress => API.Language.Localize(
        I18NTokenSection.dashboard,
        I18NToken.Gameboard_MissionsMoveToProgress,
        "Moved to 'In Progress'");
    /// <summary>
    /// A composite format with one placeholder, stored on a tile as TotalPointsAvailableFormat next
    /// to its TotalPointsAvailable. With the default text, a tile worth 25 points formats as +25.
    /// </summary>
    public string Text_Tile_Points_Format => API.Language.Localize(
        I18NTokenSection.dashboard,
        I18NToken.Gameboard_Tile_Points_Format,
        "+{0}");
    public string Text_Refresh_Button => API.Language.Localize(
        I18NTokenSection.dashboard,
        I18NToken.Gameboard_Tap_To_Refresh_Button,
        "Tap to refresh.");
    /// <summary>
    /// Dashboard-level visual. InitializeTilesAsync awaits its FinishInitialAnimationAsync, and
    /// CloseOrMoveToProgressAsync uses it for the moved-to-in-progress notice, in both cases only
    /// when it is not null.
    /// </summary>
    public IDashboardVisual DashboardVisual { get; set; }
    /// <summary>
    /// Shared dashboard state. This class writes AllowMissionRefresh on it, reads
    /// IsSpringThemeEnabled from it, and starts its popups once the first board animation
    /// completes.
    /// </summary>
    public DashboardViewModel DashboardViewModel { get; set; }

    protected override string AnalyticsPageName => "Dashboard";

    /// <summary>
    /// These three read through API.Application on every access, so they return whatever objects
    /// the application holds at call time.
    /// </summary>
    public Suzy.SDK.Models.AppConfig UIConfig => API.Application.AppConfig;
    public ITileProtocol TileProtocol => API.Application.TileProtocol;
    public IMissionProtocol MissionProtocol => API.Application.MissionProtocol;

    /// <summary>
    /// Guards InitializeTilesAsync. While this is true, a call without force only refreshes
    /// IsLoading and HasBoardContent instead of rebuilding the board.
    /// </summary>
    public bool TilesInitialized
    {
        get => _tilesInitialized;
        set => SetProperty(ref _tilesInitialized, value);
    }
    /// <summary>
    /// The board view. AnimateInitial keeps retrying through CheckIfBoardIsReadyAsync while this is
    /// null, but the cancel and complete animations call it directly.
    /// </summary>
    public IGameboardVisual Visual { get; set; }
    /// <summary>
    /// The cleared-board state view. It is handed to BoardClearedViewModel when that is created,
    /// and RefillBoardAsync asks it to animate its exit.
    /// </summary>
    public IGameboardStateVisual StateVisual { get; set; }

    /// <summary>
    /// Carries the cleared-board screen state. CurrentState switches between the tile board and
    /// other states, and PointsEarned accumulates over the tiles finished on one board.
    /// </summary>
    public BoardClearedViewModel BoardClearedViewModel
    {
        get => _boardClearedViewModel;
        set => SetProperty(ref _boardClearedViewModel, value);
    }

    /// <summary>
    /// The position-1 tile. Every TileN setter raises change notification through SetProperty, so
    /// bindings follow a new tile object after a rebind.
    /// </summary>
    public Tile Tile1
    {
        get => _tile1;
        set => SetProperty(ref _tile1, value);
    }
    public Tile Tile2
    {
        get => _tile2;
        set => SetProperty(ref _tile2, value);
    }
    public Tile Tile3
    {
        get => _tile3;
        set => SetProperty(ref _tile3, value);
    }
    public Tile Tile4
    {
        get => _tile4;
        set => SetProperty(ref _tile4, value);
    }
    public Tile Tile5
    {
        get => _tile5;
        set => SetProperty(ref _tile5, value);
    }
    public Tile Tile6
    {
        get => _tile6;
        set => SetProperty(ref _tile6, value);
    }
    public Tile Tile7
    {
        get => _tile7;
        set => SetProperty(ref _tile7, value);
    }
    public Tile Tile8
    {
        get => _tile8;
        set => SetProperty(ref _tile8, value);
    }
    public Tile Tile9
    {
        get => _tile9;
        set => SetProperty(ref _tile9, value);
    }
    /// <summary>
    /// Columns[c] lists the tiles of column c in Row order 0, 1, 2. The close callbacks scan it to
    /// find the tiles after the finished one that must drop.
    /// </summary>
    public Tile[][] Columns { get; set; }
    /// <summary>
    /// Rows[r] lists row r by column. AnimateInitial walks these arrays, and each tile's Row sets
    /// its staggered start offset.
    /// </summary>
    public Tile[][] Rows { get; set; }
    /// <summary>
    /// Tiles at positions 1 to 9, in the order the saved list gave them. It is null before the
    /// first bind and after an empty-board load, and OnAppearedInTab treats null as not yet loaded.
    /// </summary>
    public Tile[] AllTiles { get; set; }

    public bool IsLoading
    {
        get => _isLoading;
        set => SetProperty(ref _isLoading, value);
    }
    public bool IsEmpty
    {
        get => _isEmpty;
        set => SetProperty(ref _isEmpty, value);
    }
    public bool HasBoardContent
    {
        get => _hasBoardContent;
        set => SetProperty(ref _hasBoardContent, value);
    }
    public bool InitialDashboardAnimationsComplete
    {
        get => _initialDashboardAnimationsComplete;
        set => SetProperty(ref _initialDashboardAnimationsComplete, value);
    }

    /// <summary>
    /// Creates the cleared-board view model on first appearance, wired so its refill runs
    /// RefillBoardAsync, then starts a tile load without force.
    /// </summary>
    public override void OnAppearing()
    {
        ExecuteMethod(nameof(OnAppearing), () =>
        {
            base.OnAppearing();
            Logger.LogDebug(nameof(GameboardViewModel), "OnAppearing");

            if (BoardClearedViewModel == null)
            {
                // RefillAsync points back at this class, so the cleared-board screen can trigger
                // the refill and CurrentState starts on the tile board.
                var boardClearedViewModel = new BoardClearedViewModel(Navigation, DashboardViewModel, StateVisual)
                {
                    RefillAsync = RefillBoardAsync,
                    CurrentState = GameboardState.Tiles
                };
                BoardClearedViewModel = boardClearedViewModel;
            }
            
            
            // Not awaited, since OnAppearing is synchronous, so the load continues after this
            // method returns. With TilesInitialized already true, the load only refreshes
            // IsLoading and HasBoardContent.
            InitializeTilesAsync(false);
        });
    }

    /// <summary>
    /// Removes this object's MissionsRetrievedMessage registration when the page goes away.
    /// </summary>
    public override void OnDisappearing()
    {
        ExecuteMethod(nameof(OnDisappearing), () =>
        {
            base.OnDisappearing();
            Messaging.Unregister<MissionsRetrievedMessage>(this);
        });
    }

    /// <summary>
    /// Chooses how to reload when the tab is shown. A missing AllTiles gets a forced first load, a
    /// return from a non-Tiles board state gets a rebuild, and anything else gets a mission fetch
    /// plus initialization. Offline, it only clears IsLoading. A board still empty afterwards may
    /// receive the cleared-board theme.
    /// </summary>
    public Task OnAppearedInTab(bool forceTileInitialization = false)
    {
        return ExecuteMethodAsync(nameof(OnAppearedInTab), async () =>
        {
            Logger.LogDebug(nameof(GameboardViewModel), "OnAppearedInTab");
            
            // Any running board animation is stopped before the flags and tiles change.
            Visual?.StopAnimation();
            if (NetworkProtocol.IsConnectedToInternet())
            {
                if (AllTiles == null)
                {
                    // Resets the flags to the loading state and forces a full build. The return
                    // skips the cleared-theme check at the end of this method.
                    TilesInitialized = false;
                    IsLoading = true;
                    HasBoardContent = false;
                    IsEmpty = false;
                    Logger.LogDebug("No tiles were loaded initially, initializing tiles", nameof(OnAppearedInTab));
                    await InitializeTilesAsync(true);
                    return;
                }
                else if (BoardClearedViewModel != null && BoardClearedViewModel.CurrentState != GameboardState.Tiles)
                {
                    // A state other than Tiles means the board was showing its cleared-board
                    // screen. Switching back to Tiles and zeroing PointsEarned starts a new
                    // per-board points tally.
                    Logger.LogDebug($"Handling coming back to the gameboard tab from {BoardClearedViewModel.CurrentState}",
                        nameof(OnAppearedInTab));
                    IsLoading = true;
                    HasBoardContent = false;
                    IsEmpty = false;    
                    BoardClearedViewModel.CurrentState = GameboardState.Tiles;
                    BoardClearedViewModel.PointsEarned = 0;
                    // Called without force. After a cleared board TilesInitialized is already
                    // false, so this still rebuilds, while an intact board only has its flags
                    // refreshed.
                    await InitializeTilesAsync(false);
                    // Runs after initialization because the popup check needs TilesInitialized
                    // true, AllTiles set and at least one incomplete tile.
                    await ShowPushNotificationPermissionPopupIfNecessaryAsync();
                }
                else
                {
                    Logger.LogDebug("Handling initial load of gameboard", nameof(OnAppearedInTab));
                    // Missions are fetched first without forcing, then the board is built with the
                    // caller's force flag.
                    await MissionProtocol.FetchAllMissionsAsync(false);
                    await InitializeTilesAsync(forceTileInitialization);
                }
            }
            else
            {
                IsLoading = false;
            }

            // Whether online or offline, a board with no content that is still in the Tiles state
            // gets the cleared-board theme, unless the app logged the user out automatically.
            if (HasBoardContent == false &&
                BoardClearedViewModel != null &&
                BoardClearedViewModel.CurrentState == GameboardState.Tiles &&
                API.Application.WasLoggedOutAutomatically == false)
            {
                Logger.LogDebug("Applying cleared board theme", nameof(OnAppearedInTab));
                BoardClearedViewModel.ApplyClearBoardTheme();
            }
        });
    }

    /// <summary>
    /// Recolors the saved tiles from the swatch by list index and stops when either list runs out.
    /// With nine saved tiles and a six-entry swatch, only the first six change. Each color is also
    /// copied to the AllTiles entry with the same Position, and the tile is saved through
    /// TileProtocol.
    /// </summary>
    private void ApplySwatch()
    {
        ExecuteMethod(nameof(ApplySwatch), () =>
        {
            List<Tile> allTiles = TileProtocol.GetAllTiles();

            for (int i = 0; i < allTiles.Count; i++)
            {
                if (i >= API.Application.Swatch.tiles.Length)
                {
                    break;
                }

                Tile tile = allTiles[i];
                tile.Color = Color.FromArgb(API.Application.Swatch.tiles[i]);

                // Matched by Position because AllTiles can hold different objects than the list
                // just read from TileProtocol.
                Tile allTilesTile = AllTiles.FirstOrDefault(x => x.Position == tile.Position);
                if (allTilesTile != null)
                {
                    allTilesTile.Color = tile.Color;
                }

                TileProtocol.UpdateTile(tile);
            }
        });
    }

    /// <summary>
    /// Opens the tapped tile. It picks a mission, plays the intro while any first action loads,
    /// saves the mission claim on the tile, then routes by mission kind. Every route's callbacks
    /// lead back into this class.
    /// </summary>
    public Task OpenTileAsync(Tile tile,
                              Func<MissionSlimEx, Task> tileOutro,
                              Func<MissionSlimEx, Task> tileIntro)
    {
        return ExecuteMethodOrSkipAsync(nameof(OpenTileAsync), async () =>
        {
            // AllowOpening is false on tiles that are mid-drop in AnimateComplete, so taps during
            // that 250 ms motion do nothing.
            if (tile.AllowOpening == false)
            {
                return;
            }
            Visual?.CloseTileTooltip();
            // Refresh stays off until ApplyRefreshMissionButtonIfNecessaryAsync recomputes it.
            // Cancels and completions that leave other tiles on the board both do this.
            DashboardViewModel.AllowMissionRefresh = false;

            MissionSlimEx mission = null;
            if (tile.mission_id != null)
            {
                mission = MissionProtocol.GetMissionByID(tile.mission_id.Value);
            }

            // Fallback order is the first unstarted mission on no tile, else the first unstarted
            // mission even if another tile holds it. With tiles holding 12 and 15 and unstarted
            // missions 12, 15 and 20, this gives 20. With only 12 unstarted, it gives 12.
            if (mission == null)
            {
                var unstartedMissions = MissionProtocol.GetUnstartedMissions();
                var claimedMissions = AllTiles.Where(x => x.mission_id.HasValue).Select(x => x.mission_id.Value).ToArray();
                mission = unstartedMissions.FirstOrDefault(x => claimedMissions.Contains(x.mission_id) == false);
                if (mission == null)
                {
                    mission = unstartedMissions.FirstOrDefault();
                }
            }

            // No unstarted mission exists at all. Every tile is blanked, hidden and saved, then
            // missions are refetched with forceRefresh. The board ends in the empty state whatever
            // that fetch returns.
            if (mission == null)
            {
                foreach (Tile allTile in AllTiles)
                {
                    allTile.Reset();
                    allTile.Blank = true;
                    allTile.mission_id = null;
                    allTile.IsVisible = false;
                    TileProtocol.UpdateTile(allTile);
                }

                // Cleared so that the next InitializeTilesAsync without force rebuilds the board
                // rather than reusing the blanked tiles.
                TilesInitialized = false;
                try
                {
                    IsLoading = true;
                    HasBoardContent = false;
                    IsEmpty = false;
                    await MissionProtocol.FetchAllMissionsAsync(false, forceRefresh: true);
                }
                finally
                {
                    // Runs in finally, so the empty state is shown even when the refetch throws.
                    IsEmpty = true;
                    IsLoading = false;
                }
            }
            else
            {
                // A FoundationalSingleAction mission gets its first action fetched while the intro
                // plays, and the continuation stores it on the mission. A failed fetch surfaces
                // through task.Result in the continuation and then through Task.WhenAll below.
                var getFirstActionTask = Task.CompletedTask;
                if (mission.mission_kind == MissionKind.FoundationalSingleAction)
                {
                    getFirstActionTask = MissionProtocol.GetPendingFirstActionAsync(mission)
                                                        .ContinueWith(task => mission.first_action = task.Result);
                }

                var showTileTask = tileIntro(mission);

                // The claim is saved before routing, so reopening this tile later finds the same
                // mission through GetMissionByID.
                tile.mission_id = mission.mission_id;
                TileProtocol.UpdateTile(tile);
                
                ApplyMonadicVariants(mission);
                
                API.SegmentAnalytics.TrackMissionOpened(mission, tile);

                // Routing waits for both the intro and the first-action fetch, since
                // OpenActionAsync switches on first_action.action_kind.
                await Task.WhenAll(showTileTask, getFirstActionTask);

                // Multi-action missions start at SurveyStartPage, whose continue callback opens
                // the first action or its preroll. Missions that need a preroll go to PrerollPage.
                // All others are tracked as started here and open their action directly without
                // animation.
                if (mission.mission_kind.IsMultiActionMission())
                {
                    var actionRouteInfo = new ActionRouteInfo
                    {
                        Mission = mission,
                        Tile = tile,
                        TileOutroAction = tileOutro,
                        ActionColor = tile.TileColor,
                        OnContinueAction = OpenFirstActionOrPrerollAsync,
                        OnSkipAction = CloseAndRemoveActionTileAsync,
                        OnCancelAction = CloseOrMoveToProgressAsync,
                        OnErrorAction = CloseAndRemoveActionTileAsync
                    };
                    var parameters = new ActionPageParameters<ActionRouteInfo>
                    {
                        Route = actionRouteInfo
                    };
                    await Navigation.GoToAsync<SurveyStartPage, ActionPageParameters<ActionRouteInfo>>(parameters, false);
                }
                else if (mission.ShouldShowPrerollForAction())
                {
                    var actionRouteInfo = new PrerollRouteInfo
                    {
                        Mission = mission,
                        Tile = tile,
                        TileOutroAction = tileOutro,
                        ActionColor = tile.TileColor,
                        OnSkipAction = CloseAndRemoveActionTileAsync,
                        OnCancelAction = CloseOrMoveToProgressAsync,
                        OpenAction = OpenActionAsync,
                        OnErrorAction = CloseAndRemoveActionTileAsync
                    };
                    var parameters = new ActionPageParameters<PrerollRouteInfo>
                    {
                        Route = actionRouteInfo
                    };
                    await Navigation.GoToAsync<PrerollPage, ActionPageParameters<PrerollRouteInfo>>(parameters, false);
                }
                else
                {
                    API.SegmentAnalytics.TrackMissionStarted(mission, tile);
                    await OpenActionAsync(tile, mission, tileOutro);
                }
            }
        });
    }

    /// <summary>
    /// Builds or refreshes the board. Offline it returns without touching any flag. An initialized
    /// board without force only has its flags recomputed. Otherwise it fetches not-started
    /// missions, then either keeps the saved layout and animates it in or rebuilds all tiles from
    /// the mission count. Finally it marks the board initialized, sends the tile-count message and
    /// reports analytics.
    /// </summary>
    private Task InitializeTilesAsync(bool force)
    {
        return ExecuteMethodOrSkipAsync(nameof(InitializeTilesAsync), async () =>
        {
            Logger.LogDebug("InitializeTiles Attempt", nameof(InitializeTilesAsync));
            
            if (API.Application.NetworkProtocol.IsConnectedToInternet() == false)
            {
                return;
            }
            
            if (TilesInitialized && force == false) {
                IsLoading = false;
                

                // HasBoardContent becomes true when any bound tile is neither blank nor complete.
                // When AllTiles is null, the previous value is kept.
                if (AllTiles != null)
                {
                    HasBoardContent = AllTiles.Any(tile => !tile.Blank && !tile.Complete);
                }
                Logger.LogDebug($"Tiles already initialized and not forcing. HasBoardContent :: {HasBoardContent}",
                    nameof(InitializeTilesAsync));
                
                return;
            }
            


            // AnimateInitial's completion sends this message, which then runs
            // OnInitialAnimationComplete.
            Messaging.Register<GameboardInitialAnimationCompleteMessage>(this, OnInitialAnimationComplete, true);

            Logger.LogDebug("InitializeTiles Running", nameof(InitializeTilesAsync));
            IsLoading = true;
            HasBoardContent = false;

            if (BoardClearedViewModel != null && BoardClearedViewModel.CurrentState != GameboardState.Tiles)
            {
                BoardClearedViewModel.CurrentState = GameboardState.Tiles;
            }

            // Only not-started missions are fetched, and these are the missions the tiles are
            // matched against below.
            var missions = await MissionProtocol.FetchNotStartedMissionsAsync();

            var tiles = TileProtocol.GetAllTiles();
            // Active tiles are those neither blank nor complete. The shouldAnimate test below
            // checks the same condition on the saved list.
            var visibleTiles = tiles.Where(tile => !tile.Blank && !tile.Complete).ToList();

            var shouldAnimate = tiles.Any(x => x.Complete == false && x.Blank == false);
            // Capped at nine, one mission per board position, so 14 missions give 9 and 4 give 4.
            // The animate check below counts this value down, and the reduced value carries into
            // the rebuild branch.
            var missionCount = missions.Count >= 9 ? 9 : missions.Count;
            // Counts active tiles holding a mission id before stale ids are cleared below. It
            // therefore still includes tiles whose mission was not in this fetch.
            var tileCount = tiles.Count(x => x.Complete == false && x.Blank == false && x.mission_id.HasValue);

            // Keeps the saved layout while it still fits. An active tile whose mission is still
            // fetched keeps it and uses up one mission, and a tile whose mission is gone loses its
            // id. If the remaining active tiles outnumber the remaining missions, the board is
            // rebuilt. For example, 5 missions and 4 active tiles with 3 matched leave 1 tile
            // against 2 missions, so the layout stays. In contrast, 2 missions against 4 stale
            // tiles force a rebuild.
            if (shouldAnimate)
            {
                var existingTiles = visibleTiles.ToList();
                foreach (var tile in existingTiles.Where(x => x.mission_id.HasValue).ToList())
                {
                    if (missions.FirstOrDefault(x => x.mission_id == tile.mission_id.Value) != null)
                    {
                        existingTiles.Remove(tile);
                        missionCount--;
                    }
                    else
                    {
                        tile.mission_id = null;
                        TileProtocol.UpdateTile(tile);
                    }
                }

                if (existingTiles.Count > missionCount)
                {
                    shouldAnimate = false;
                }
            }

            // On the animate path, all tiles start transparent, and active tiles that are hidden
            // are made visible and saved. The saved objects are then bound and animated in.
            if (shouldAnimate)
            {
                foreach (Tile tile in tiles)
                {
                    tile.CurrentOpacity = 0.0;
                    if (tile.Blank == false && tile.Complete == false && tile.IsVisible == false)
                    {
                        tile.IsVisible = true;
                        TileProtocol.UpdateTile(tile);
                    }
                }
                
                // Binding only happens when the bound Tile9 differs from this list's position-9
                // tile, as checked in ApplyTilesToSelfIfNeeded.
                ApplyTilesToSelfIfNeeded(tiles);
                await ApplyRefreshMissionButtonIfNecessaryAsync(AllTiles);
                IsEmpty = false;
                IsLoading = false;
                HasBoardContent = true;
                AnimateInitial();
            }
            else
            {
                try
                {
                    // Nothing to show, because no missions remain and no tile holds one. Every
                    // tile is blanked and AllTiles is set to null, which makes the next
                    // OnAppearedInTab do a forced first load.
                    if (missionCount == 0 && tileCount == 0)
                    {
                        Logger.LogDebug("No missions available, but tiles are showing",
                            nameof(InitializeTilesAsync));
                        IsEmpty = true;
                        HasBoardContent = false;
                        foreach (Tile tile in tiles)
                        {
                            tile.Reset();
                            tile.Blank = true;
                            tile.IsVisible = false;
                            TileProtocol.UpdateTile(tile);
                        }
                        AllTiles = null;
                    }
                    else
                    {
                        // With no saved tiles, the nine default tiles are created and saved before
                        // the loop.
                        if (tiles.Count == 0)
                        {
                            tiles = InsertInitialTiles();
                        }
                        
                        
                        // Tiles are made visible in list order while missions remain, and the rest
                        // become blank and hidden. With four missions and nine tiles, the first
                        // four become visible at opacity 0 with a target of 1, and five stay
                        // blank. This loop sets no mission_id. ApplySpecialTilesIfNeeded,
                        // ApplyTilePointsIfNecessary or OpenTileAsync assign one later.
                        foreach (Tile tile in tiles)
                        {
                            tile.Reset();
                            if (missionCount > 0)
                            {
                                tile.IsVisible = true;
                                tile.CurrentOpacity = 0.0;
                                tile.TargetOpacity = 1.0;
                                tile.TargetTranslationX = 0;
                                tile.TargetTranslationY = 0;
                                missionCount--;
                            }
                            else
                            {
                                tile.Blank = true;
                                tile.IsVisible = false;
                            }

                            TileProtocol.UpdateTile(tile);
                        }

                        // Recounted after the loop. If no tile ended up active, the empty state is
                        // shown and, unlike the branch above, AllTiles keeps its last value.
                        var remainingTileCount = tiles.Count(tile => !tile.Blank && !tile.Complete && tile.IsVisible);
                        if (remainingTileCount == 0)
                        {
                            Logger.LogDebug("No missions available, but an existing clicked tile was available",
                                nameof(InitializeTilesAsync));
                            IsEmpty = true;
                            HasBoardContent = false;
                        }
                        else
                        {
                            ApplyTilesToSelfIfNeeded(tiles);
                            await ApplyRefreshMissionButtonIfNecessaryAsync(AllTiles);
                            IsEmpty = false;
                            HasBoardContent = true;
                            AnimateInitial();
                        }
                    }
                }
                finally
                {
                    // The finally block clears IsLoading even if a step above throws, whether the
                    // result is an empty board or a built one.
                    IsLoading = false;
                }
            }

            // Reached on every path that passed the guard, including the empty board, so
            // TilesInitialized becomes true even when nothing is shown.
            if (DashboardVisual != null)
            {
                await DashboardVisual.FinishInitialAnimationAsync();
            }
            TilesInitialized = true;
            // Tells listeners that the number of active tiles may have changed.
            Messaging.Send<ActiveTilesCountChangedMessage>();

            // Receives the freshly fetched missions so the analytics can compare them with the
            // saved tiles.
            SendAnalyticsForInitializeTiles(missions);
        });
    }

    /// <summary>
    /// Reports board counts from two sources: the bound AllTiles, treated as empty when null, and
    /// the saved tiles. It also reports how many fetched missions are or are not held by a saved
    /// tile. With missions 1, 2 and 3 and saved tiles holding 2 and 7, one mission is claimed and
    /// two are unclaimed.
    /// </summary>
    private void SendAnalyticsForInitializeTiles(List<MissionSlimEx> missions)
    {
        ExecuteMethod(nameof(SendAnalyticsForInitializeTiles), () =>
        {
            var tiles = AllTiles ?? Array.Empty<Tile>();
            var numberOfVisibleTilesWithMissions = tiles.Count(x => x.mission_id.HasValue && x.IsVisible);
            var numberOfVisibleBlankTiles = tiles.Count(x => x.mission_id.HasValue == false && x.IsVisible);
            var visibleTileCount = tiles.Count(x => x.IsVisible);
            var hiddenTileCount = tiles.Count(x => x.IsVisible == false);
            var completedTileCount = tiles.Count(x => x.Complete);
            
            var savedTiles = TileProtocol.GetAllTiles();
            var savedTilesWithMissions = savedTiles.Where(x => x.mission_id.HasValue).ToList();
            var savedTilesThatAreBlank = savedTiles.Count(x => x.mission_id.HasValue == false);
            var savedTilesWithMissionsCount = savedTilesWithMissions.Count;
            var claimedMissions = savedTilesWithMissions.Where(t => t.mission_id.HasValue).Select(x => x.mission_id.Value).ToArray();
            var countOfUnclaimedMissions = missions.Count(x => claimedMissions.Contains(x.mission_id) == false);
            var countOfClaimedMissions = missions.Count(x => claimedMissions.Contains(x.mission_id));
            
            API.SegmentAnalytics.TrackTilesInitialized(
                visibleTileCount,
                numberOfVisibleTilesWithMissions,
                numberOfVisibleBlankTiles,
                completedTileCount,
                hiddenTileCount,
                savedTilesThatAreBlank,
                savedTilesWithMissionsCount,
                countOfUnclaimedMissions,
                countOfClaimedMissions
            );
        });
    }
    
    /// <summary>
    /// Binds a tile list to this view model unless the same position-9 object is already bound. In
    /// that case AllTiles, special tiles, points, the TileN properties, Rows and Columns all stay
    /// as they were.
    /// </summary>
    private void ApplyTilesToSelfIfNeeded(List<Tile> tiles)
    {
        ExecuteMethod(nameof(ApplyTilesToSelfIfNeeded), () =>
        {
            if (Tile9 != null && Tile9 == tiles.FirstOrDefault(x => x.Position == 9))
            {
                return;
            }

            AllTiles = tiles.Where(x => x.Position is >= 1 and <= 9).ToArray();
            // Special tiles are applied before points because both fill tiles that have no
            // mission_id. Going first lets special missions claim the free tiles before
            // ApplyTilePointsIfNecessary hands out the rest.
            ApplySpecialTilesIfNeeded(AllTiles);
            ApplyTilePointsIfNecessary(AllTiles);
            // Read from the full list, so a position missing from it leaves that property null,
            // and Rows and Columns then hold a null entry.
            Tile1 = tiles.FirstOrDefault(x => x.Position == 1);
            Tile2 = tiles.FirstOrDefault(x => x.Position == 2);
            Tile3 = tiles.FirstOrDefault(x => x.Position == 3);
            Tile4 = tiles.FirstOrDefault(x => x.Position == 4);
            Tile5 = tiles.FirstOrDefault(x => x.Position == 5);
            Tile6 = tiles.FirstOrDefault(x => x.Position == 6);
            Tile7 = tiles.FirstOrDefault(x => x.Position == 7);
            Tile8 = tiles.FirstOrDefault(x => x.Position == 8);
            Tile9 = tiles.FirstOrDefault(x => x.Position == 9);

            // Columns[c] holds positions c+1, c+4 and c+7 in Row order. Rows[r] holds positions
            // 3r+1 to 3r+3.
            Columns = new Tile[3][];
            Columns[0] = new[] { Tile1, Tile4, Tile7 };
            Columns[1] = new[] { Tile2, Tile5, Tile8 };
            Columns[2] = new[] { Tile3, Tile6, Tile9 };
            Rows = new Tile[3][];
            Rows[0] = new[] { Tile1, Tile2, Tile3 };
            Rows[1] = new[] { Tile4, Tile5, Tile6 };
            Rows[2] = new[] { Tile7, Tile8, Tile9 };
        });
    }

    /// <summary>
    /// When points on tiles are enabled, labels each visible tile that holds a mission with that
    /// mission's TotalPoints. Spare unstarted missions go to tiles that have none. A visible tile
    /// whose mission is no longer unstarted joins the tiles without a mission and may be given a
    /// new one.
    /// </summary>
    private void ApplyTilePointsIfNecessary(Tile[] allTiles)
    {
        ExecuteMethod(nameof(ApplyTilePointsIfNecessary), () =>
        {
            if (!IsShowPointsOnTilesEnabled)
            {
                return;
            }

            var visibleTiles = allTiles.Where(i => i.IsVisible).ToList();
            // Taken from all tiles, not only visible ones, so hidden tiles without a mission can
            // also be assigned one here.
            var blankTiles = allTiles.Where(t => t.mission_id.HasValue == false).ToList();
            var tilesWithMissions = visibleTiles.Where(v => v.mission_id.HasValue).ToList();
            var missions = MissionProtocol.GetUnstartedMissions();
            var notFoundTilesOnMissions = new List<Tile>();
            foreach (var tile in tilesWithMissions)
            {
                var foundMission = missions.FirstOrDefault(x => x.mission_id == tile.mission_id);
                if (foundMission == null)
                {
                    notFoundTilesOnMissions.Add(tile);
                }
                else
                {
                    tile.TotalPointsAvailableFormat = Text_Tile_Points_Format;
                    tile.TotalPointsAvailable = foundMission.TotalPoints;
                }
            }

            // remove tiles that aren't found
            tilesWithMissions.RemoveMany(notFoundTilesOnMissions);
            // add the blank tiles that crossed over
            blankTiles.AddRange(notFoundTilesOnMissions);

            var missionIDsOnTiles = tilesWithMissions.Select(@as => @as.mission_id.Value).ToList();

            // make sure they have different missions
            var missionsForBlankTiles = missions.Where(mission => !missionIDsOnTiles.Contains(mission.mission_id))
                                                .ToList()
                                                .Take(blankTiles.Count)
                                                .ToList();
            // Missions already on kept tiles are excluded, and at most one mission is taken per
            // free tile. With unstarted A, B, C and D, a kept tile holding A and two free tiles, B
            // and C are assigned in order and D is left over.
            foreach (var t in blankTiles)
            {
                var missionSlimEx = missionsForBlankTiles.FirstOrDefault();
                if (missionSlimEx == null)
                {
                    // Ends the whole pass at the first free tile that gets no mission, so later
                    // free tiles keep neither a mission nor points.
                    return;
                }

                missionsForBlankTiles.Remove(missionSlimEx);
                
                t.TotalPointsAvailableFormat = Text_Tile_Points_Format;
                t.TotalPointsAvailable = missionSlimEx.TotalPoints;
                t.mission_id = missionSlimEx.mission_id;
                TileProtocol.UpdateTile(t);
            }
        });
    }

    /// <summary>
    /// Marks visible tiles as special for unstarted missions that have special tile info. Missions
    /// whose info asks for auto-launch or a tooltip are left out. Tiles already holding an eligible
    /// special mission keep it, and the remaining eligible missions are placed in free visible
    /// tiles starting at position 7.
    /// </summary>
    private void ApplySpecialTilesIfNeeded(Tile[] allTiles)
    {
        ExecuteMethod(nameof(ApplySpecialTilesIfNeeded), () =>
        {
            var visibleTiles = allTiles.Where(tile => tile.IsVisible).ToList();
            var tileCount = visibleTiles.Count;

            if (tileCount == 0)
            {
                return;
            }

            // Every visible tile loses its special flag first, so only missions still eligible on
            // this pass mark a tile again.
            foreach (var tile in visibleTiles)
            {
                tile.IsSpecialTile = false;
                tile.SpecialTileInfo = null;
            }

            if (MissionProtocol.SpecialTileInfos == null ||
                MissionProtocol.SpecialTileInfos.Count == 0)
            {
                return;
            }

            var unstartedSpecialTileMissions = MissionProtocol.GetUnstartedMissions()
                .Where(t => t.HasSpecialTile)
                .ToList();

            // Collected before the auto-launch and tooltip missions are removed. A tile holding
            // one of those missions is therefore matched below, finds no entry in the reduced list
            // and stays unmarked.
            var specialMissionIDs = unstartedSpecialTileMissions.Select(t => t.mission_id).ToList();

            var autoLaunchOrTooltipMissions = new List<MissionSlimEx>();

            foreach (var mission in unstartedSpecialTileMissions)
            {
                var specialTileInfo = MissionProtocol.SpecialTileInfos.FirstOrDefault(t => t.special_tile_id == mission.SpecialTileID);

                if (specialTileInfo == null)
                {
                    continue;
                }

                if (specialTileInfo.auto_launch || specialTileInfo.show_tooltip)
                {
                    autoLaunchOrTooltipMissions.Add(mission);
                }
            }
            
            unstartedSpecialTileMissions.RemoveMany(autoLaunchOrTooltipMissions);
                
            var currentSpecialTiles = visibleTiles
                .Where(x => x.mission_id.HasValue && specialMissionIDs.Contains(x.mission_id.Value)).ToList();

            // Each tile already holding an eligible special mission is marked, and its mission is
            // removed from the list so it is not placed a second time.
            if (currentSpecialTiles.Count > 0)
            {
                foreach (var existingTile in currentSpecialTiles)
                {
                    var specialMission = unstartedSpecialTileMissions.FirstOrDefault(t => t.mission_id == existingTile.mission_id.Value);
                    if (specialMission == null)
                    {
                        continue;
                    }

                    var specialTileInfo = MissionProtocol.SpecialTileInfos.FirstOrDefault(t => t.special_tile_id == specialMission.SpecialTileID);
                    if (specialTileInfo != null)
                    {
                        existingTile.IsSpecialTile = true;
                        existingTile.SpecialTileInfo = specialTileInfo;
                    }
                    unstartedSpecialTileMissions.Remove(specialMission);
                }
            }

            // if there are no special missions remaining, we are done
            if (unstartedSpecialTileMissions.Count == 0)
            {
                return;
            }

            // Only visible tiles without a mission count as free slots for special missions.
            var currentUnclaimedTileCount = visibleTiles.Count(t => t.mission_id.HasValue == false);

            // if there is nowhere to put a special tile, bail out
            if (currentUnclaimedTileCount == 0)
            {
                return;
            }

            var currentSpecialTileCount = visibleTiles.Count(t => t.IsSpecialTile);
            
            // With one free slot and a special tile already on the board, the last slot is not
            // given a second special mission.
            if ((currentUnclaimedTileCount == 1 && currentSpecialTileCount > 0))
            {
                return;
            }
            
            // At most one mission per free slot, so 5 remaining missions and 3 free slots keep the
            // first 3.
            if (unstartedSpecialTileMissions.Count > currentUnclaimedTileCount)
            {
                unstartedSpecialTileMissions = unstartedSpecialTileMissions.Take(currentUnclaimedTileCount).ToList();
            }

            if (unstartedSpecialTileMissions.Count == 0)
            {
                return;
            }
            
            // Positions grouped by row. The loop walks row index 2, then 1, then 0, each from left
            // to right, so positions are tried in the order 7, 8, 9, 4, 5, 6, 1, 2, 3.
            var allTilesToUse = new[]
            {
                new[] { 1, 2, 3 },
                new[] { 4, 5, 6 },
                new[] { 7, 8, 9 },
            };
            
            for (int rowIndex = 2; rowIndex >= 0; rowIndex--)
            {
                if (unstartedSpecialTileMissions.Any() == false)
                {
                    break;
                }

                var tileRow = allTilesToUse[rowIndex];
                for (int index = 0; index <= 2; index++)
                {
                    if (unstartedSpecialTileMissions.Any() == false)
                    {
                        break;
                    }

                    var tileValue = tileRow[index];
                    // Position p is read from allTiles[p - 1]. A shorter array, such as six tiles
                    // when p is 7, skips that position.
                    if (allTiles.Length < tileValue)
                    {
                        continue;
                    }

                    var tile = allTiles[tileValue - 1];
                    if (!tile.mission_id.HasValue &&
                        tile.IsVisible)
                    {
                        var specialMission = unstartedSpecialTileMissions.FirstOrDefault();                        
                        var specialTileInfo =
                            MissionProtocol.SpecialTileInfos.FirstOrDefault(t => t.special_tile_id == specialMission.SpecialTileID);

                        // Without matching info the mission is still removed below. It is dropped
                        // for this pass and the tile stays free.
                        if (specialTileInfo != null)
                        {
                            tile.IsSpecialTile = true;
                            tile.SpecialTileInfo = specialTileInfo;
                            tile.mission_id = specialMission.mission_id;
                            TileProtocol.UpdateTile(tile);
                        }

                        unstartedSpecialTileMissions.Remove(specialMission);
                    }
                }
            }
        });
    }

    /// <summary>
    /// Turns the refresh button on only when the user may refresh, few enough tiles are active and
    /// more missions exist than are showing. With 2 visible tiles and 5 missions the mission-count
    /// test passes, and with 5 and 5 it fails.
    /// </summary>
    private Task ApplyRefreshMissionButtonIfNecessaryAsync(Tile[] allTiles)
    {
        return ExecuteMethodAsync(nameof(ApplyRefreshMissionButtonIfNecessaryAsync), async () =>
        {
            if (!_SDKExtensions.AllowMissionRefresh(CurrentUser))
            {
                DashboardViewModel.AllowMissionRefresh = false;
                return;
            }

            var visibleTileCount = allTiles
                                   .Count(tile => tile.IsVisible && !tile.Complete && !tile.Blank);

            // Waits until this task source has been completed with the total mission count, so the
            // method cannot finish before then.
            var totalMissionCount = await MissionProtocol.TotalMissionCountTaskCompletionSource.Task;

            DashboardViewModel.AllowMissionRefresh = visibleTileCount <= AppAssumptions.MAX_MISSIONS_FOR_REFRESH &&
                                                     totalMissionCount > visibleTileCount;
        });
    }

    /// <summary>
    /// Creates and saves the nine default tiles, replacing any saved ones. Position is row * 3 +
    /// column + 1 and takes swatch entry position - 1. For example, row 1, column 2 is position 6
    /// with entry 5, so the swatch needs at least nine entries.
    /// </summary>
    private List<Tile> InsertInitialTiles()
    {
        return ExecuteFunction(nameof(InsertInitialTiles), () =>
        {
            var tiles = new List<Tile>
            {
                new()
                {
                    Color = Color.FromArgb(API.Application.Swatch.tiles[0]),
                    Position = 1,
                    Column = 0,
                    Row = 0,
                    TargetOpacity = 1.0
                },
                new()
                {
                    Color = Color.FromArgb(API.Application.Swatch.tiles[1]),
                    Position = 2,
                    Column = 1,
                    Row = 0,
                    TargetOpacity = 1.0
                },
                new()
                {
                    Color = Color.FromArgb(API.Application.Swatch.tiles[2]),
                    Position = 3,
                    Column = 2,
                    Row = 0,
                    TargetOpacity = 1.0
                },
                new()
                {
                    Color = Color.FromArgb(API.Application.Swatch.tiles[3]),
                    Position = 4,
                    Column = 0,
                    Row = 1,
                    TargetOpacity = 1.0
                },
                new()
                {
                    Color = Color.FromArgb(API.Application.Swatch.tiles[4]),
                    Position = 5,
                    Column = 1,
                    Row = 1,
                    TargetOpacity = 1.0
                },
                new()
                {
                    Color = Color.FromArgb(API.Application.Swatch.tiles[5]),
                    Position = 6,
                    Column = 2,
                    Row = 1,
                    TargetOpacity = 1.0
                },
                new()
                {
                    Color = Color.FromArgb(API.Application.Swatch.tiles[6]),
                    Position = 7,
                    Column = 0,
                    Row = 2,
                    TargetOpacity = 1.0
                },
                new()
                {
                    Color = Color.FromArgb(API.Application.Swatch.tiles[7]),
                    Position = 8,
                    Column = 1,
                    Row = 2,
                    TargetOpacity = 1.0
                },
                new()
                {
                    Color = Color.FromArgb(API.Application.Swatch.tiles[8]),
                    Position = 9,
                    Column = 2,
                    Row = 2,
                    TargetOpacity = 1.0
                }
            };
            // Saved here because InitializeTilesAsync reads tiles back from TileProtocol rather
            // than from this list.
            TileProtocol.ReplaceAllTiles(tiles);

            return tiles;
        });
    }

    /// <summary>
    /// Retry step for AnimateInitial. It waits 50 ms and then posts AnimateInitial to the main
    /// thread, which schedules this again while Visual is null or TranslationDistanceY is still
    /// about zero.
    /// </summary>
    private Task CheckIfBoardIsReadyAsync()
    {
        return ExecuteMethodAsync(nameof(CheckIfBoardIsReadyAsync), async () =>
        {
            Logger.LogDebug("Gameboard isn't rendered yet, waiting", nameof(CheckIfBoardIsReadyAsync));
            await Task.Delay(50);
            
            // In case when Visual.TranslationDistanceY is not set yet
            BeginInvokeOnMainThread(AnimateInitial);
        });
    }

    /// <summary>
    /// Plays the first-appear animation. Each active tile keeps its current Y, raised to 0 if
    /// negative, as its target, and it starts transparent, offset by a row-dependent multiple of
    /// TranslationDistanceY. With a distance of 100, row 0 starts at -300, row 1 at -200 and row 2
    /// at -100.
    /// </summary>
    private void AnimateInitial()
    {
        ExecuteMethod(nameof(AnimateInitial), () =>
        {
            // With CurrentUser null, nothing animates and no retry is scheduled.
            if (CurrentUser == null)
            {
                return;
            }
            
            if (Visual == null)
            {
                CheckIfBoardIsReadyAsync().SafeFireAndForget();
                return;
            }

            var translationDistanceY = Visual.TranslationDistanceY;
            if (translationDistanceY.IsSignificantlyEqualTo(0.0))
            {
                //check again 
                CheckIfBoardIsReadyAsync().SafeFireAndForget();
                return;
            }

            var allTiles = Rows[0].Concat(Rows[1]).Concat(Rows[2]).ToList();
            foreach (Tile tile in allTiles)
            {
                if (tile != null && tile.Blank == false && tile.Complete == false)
                {
                    tile.TargetTranslationY = tile.CurrentTranslationY;
                    if (tile.TargetTranslationY < 0)
                    {
                        tile.TargetTranslationY = 0;
                    }
                    tile.CurrentOpacity = 0.0;
                    tile.CurrentScale = 1.0;
                    tile.CurrentRotation = 0.0;
                    if (tile.Row == 0)
                    {
                        tile.CurrentTranslationY = -3 * translationDistanceY;
                    }
                    else if (tile.Row == 1)
                    {
                        tile.CurrentTranslationY = -2 * translationDistanceY;
                    }
                    else if (tile.Row == 2)
                    {
                        tile.CurrentTranslationY = -1 * translationDistanceY;
                    }
                }
            }

            // On completion, each active tile is committed to its target Y (0 if that is negative)
            // and its target opacity, then saved. The completion message then runs
            // OnInitialAnimationComplete.
            Visual.AnimateInitialAppear(450, 100, Rows[0], Rows[1], Rows[2], () =>
            {
                CoreUtility.ExecuteMethod(nameof(GameboardViewModel) + ".AnimateInitialAppear.OnComplete", () =>
                {
                    foreach (Tile tile in Rows[0].Concat(Rows[1]).Concat(Rows[2]).ToList())
                    {
                        if (tile.Blank == false && tile.Complete == false)
                        {
                            var targetTranslationY = 0.0;
                            if (tile.TargetTranslationY >= 0)
                            {
                                targetTranslationY = tile.TargetTranslationY;
                            }
                            tile.CurrentTranslationY = targetTranslationY;
                            tile.CurrentOpacity = tile.TargetOpacity;
                            TileProtocol.UpdateTile(tile);
                        }
                    }
                    
                    Messaging.Send<GameboardInitialAnimationCompleteMessage>();

                    if (BoardClearedViewModel != null)
                    {
                        // The cleared-board spring theme flag is copied from preferences, where
                        // AnimateComplete stores it.
                        var value = AppPreferencesUtility.GetHasUserClearedBoardSpringTheme();
                        BoardClearedViewModel.SpringTheme_HasUserClearedBoard = value;
                    }
                });
            });
        });
    }

    /// <summary>
    /// Removes a cancelled tile. The active tiles after it in its column drop one step, and if no
    /// other active tile remains the whole board is cleared and a mission fetch starts.
    /// </summary>
    private void AnimateSurveyCancel(Tile cancelledTile, List<Tile> tilesToDrop)
    {
        ExecuteMethod(nameof(AnimateSurveyCancel), () =>
        {
            foreach (Tile tile in tilesToDrop)
            {
                // CurrentDrop rises by one up to 2 and sets the target offset. With
                // TranslationDistanceY 100, a first drop targets 100, a second targets 200, and a
                // tile already at 2 stays at 200.
                tile.CurrentDrop = Math.Min(tile.CurrentDrop + 1, 2);
                tile.TargetTranslationY = Visual.TranslationDistanceY * tile.CurrentDrop;
                TileProtocol.UpdateTile(tile);
            }

            cancelledTile.TargetOpacity = 0.0;


            // The cancelled tile is not yet Complete, so it is excluded by Position. A true result
            // means it was the last active tile.
            bool boardHasCleared = AllTiles.Count(x => x.Complete == false &&
                                                       x.Blank == false &&
                                                       x.Position != cancelledTile.Position) == 0;

            if (boardHasCleared)
            {
                // On a cleared board, all tiles are marked complete without animation.
                // TilesInitialized is cleared so the refill rebuilds, and the fetch is kept in
                // _refreshMissionsTask for RefillBoardAsync.
                foreach (var tile in AllTiles)
                {
                    tile.Complete = true;
                    tile.IsVisible = false;
                    TileProtocol.UpdateTile(tile);
                }
                
                TilesInitialized = false;

                _refreshMissionsTask = MissionProtocol.FetchNotStartedMissionsAsync(true);
                BoardClearedViewModel.ApplyClearBoardTheme();
            }
            else
            {
                // Runs a 250 ms motion with no finishing tiles, moving the dropped tiles and
                // fading the cancelled tile. The callback then commits the targets and saves each
                // tile.
                Visual.AnimateTileMotion(250, Array.Empty<Tile>(), tilesToDrop.ToArray(), new[] { cancelledTile }, () =>
                {
                    cancelledTile.CurrentOpacity = cancelledTile.TargetOpacity;
                    cancelledTile.IsVisible = false;
                    cancelledTile.Complete = true;
                    cancelledTile.CurrentScale = 1.0;
                    cancelledTile.CurrentRotation = 0.0;
                    TileProtocol.UpdateTile(cancelledTile);
                    
                    foreach (Tile tile in tilesToDrop)
                    {
                        tile.CurrentTranslationX = tile.TargetTranslationX;
                        tile.CurrentTranslationY = tile.TargetTranslationY;
                        tile.CurrentOpacity = tile.TargetOpacity;
                        TileProtocol.UpdateTile(tile);
                    }
                });
            }
        });
    }
    
    /// <summary>
    /// Removes a finished tile and adds the points differential to PointsEarned. If other active
    /// tiles remain, the tiles after it drop and opening is blocked during the motion. If it was
    /// the last active tile, the board is cleared, recolored from the swatch and a mission fetch
    /// starts.
    /// </summary>
    private void AnimateComplete(Tile finishedTile, List<Tile> tilesToDrop)
    {
        ExecuteMethod(nameof(AnimateComplete), () =>
        {
            foreach (Tile tile in tilesToDrop)
            {
                tile.CurrentDrop = Math.Min(tile.CurrentDrop + 1, 2);
                tile.TargetTranslationY = Visual.TranslationDistanceY * tile.CurrentDrop;
                TileProtocol.UpdateTile(tile);
            }

            finishedTile.TargetOpacity = 0.0;
            
            // PointsEarned sums the tiles finished since the last reset to 0, which happens in
            // RefillBoardAsync or OnAppearedInTab.
            this.BoardClearedViewModel.PointsEarned += MissionProtocol.PeekPointsDifferential();

            // Stays 0 when AllTiles is null, which sends this call into the cleared-board branch.
            var numberOfLeftoverTiles = 0;
            if (AllTiles != null)
            {
                numberOfLeftoverTiles = AllTiles.Count(x => x.Complete == false &&
                                                            x.Blank == false &&
                                                            x.Position != finishedTile.Position);
            }
            
            if (numberOfLeftoverTiles == 0)
            {
                // The spring-theme preference is stored only while the theme is enabled and only
                // for a user whose verification_status is Completed.
                if (DashboardViewModel.IsSpringThemeEnabled &&
                    CurrentUser.verification_status == VerificationStatus.Completed)
                {
                    AppPreferencesUtility.SetUserHasClearedBoardSpringTheme();
                }

                API.Application.UserProtocol.EndTrackPointsDifferential();
                Visual.AnimateTileMotion(250, new[] { finishedTile }, null, null, () =>
                {
                    finishedTile.CurrentOpacity = finishedTile.TargetOpacity;
                    finishedTile.Complete = true;
                    finishedTile.IsVisible = false;
                    finishedTile.CurrentScale = 1.0;
                    finishedTile.CurrentRotation = 0.0;
                    TileProtocol.UpdateTile(finishedTile);

                    foreach (Tile tile in AllTiles)
                    {
                        tile.Complete = true;
                        tile.IsVisible = false;
                        TileProtocol.UpdateTile(tile);
                    }
                    // ApplySwatch runs after all tiles are marked complete, so the saved tiles
                    // carry swatch colors into the next build.
                    ApplySwatch();
                    
                    TilesInitialized = false;
                    DashboardViewModel.AllowMissionRefresh = false;
                    _refreshMissionsTask = MissionProtocol.FetchNotStartedMissionsAsync(true);
                    BoardClearedViewModel.ApplyClearBoardTheme();                    

                    // The onboarding focus popup is started without waiting, for a user whose
                    // onboarding is complete and whose tutorial status is Tutorial_Button_Clicked.
                    if (CurrentUser.onboarding_status == OnboardingStatus.Complete && 
                        CurrentUser.tutorial_status == TutorialStatus.Tutorial_Button_Clicked)
                    {
                        Navigation.ShowModalAsync<OnboardingFocusPopup>(true, shellNavigationEnabled: false).SafeFireAndForget();
                    }
                });
            }
            else
            {
                // The dropping tiles and the finished tile refuse taps until the 250 ms motion
                // ends. The callback reopens only the dropped tiles, because the finished tile is
                // now complete.
                foreach (Tile tile in tilesToDrop)
                {
                    tile.AllowOpening = false;
                }

                finishedTile.AllowOpening = false;

                Visual.AnimateTileMotion(250, new[] { finishedTile }, tilesToDrop.ToArray(), null, () =>
                {
                    tilesToDrop.ForEach(tile => tile.AllowOpening = true);

                    finishedTile.CurrentOpacity = finishedTile.TargetOpacity;
                    finishedTile.IsVisible = false;
                    finishedTile.Complete = true;
                    finishedTile.CurrentScale = 1.0;
                    finishedTile.CurrentRotation = 0.0;
                    TileProtocol.UpdateTile(finishedTile);

                    foreach (Tile tile in tilesToDrop)
                    {
                        tile.CurrentTranslationX = tile.TargetTranslationX;
                        tile.CurrentTranslationY = tile.TargetTranslationY;
                        tile.CurrentOpacity = tile.TargetOpacity;
                        TileProtocol.UpdateTile(tile);
                    }

                    // Recomputes refresh after the move, which can turn back on the button that
                    // OpenTileAsync turned off.
                    ApplyRefreshMissionButtonIfNecessaryAsync(AllTiles).SafeFireAndForget();
                });
            }
            // Sent right after the animation starts, before any callback marks the finished tile
            // complete.
            Messaging.Send<ActiveTilesCountChangedMessage>();
        });
    }

    /// <summary>
    /// Offers push permission at most once, as recorded in preferences. It only does so on an
    /// initialized board that still has an incomplete tile, for a verified user who has not seen
    /// the popup and has not granted permission.
    /// </summary>
    protected Task ShowPushNotificationPermissionPopupIfNecessaryAsync()
    {
        return ExecuteMethodAsync(nameof(ShowPushNotificationPermissionPopupIfNecessaryAsync), async () =>
        {
            if (TilesInitialized == false || AllTiles == null)
            {
                return;
            }
            
            var hasIncompleteTiles = AllTiles.Any(t => t.Complete == false);
            if (hasIncompleteTiles == false)
            {
                return;
            }

            var granted = await API.ViewPlatform.HasPushNotificationPermissionsAsync();
            var hasShownPushNotificationsPopup = AppPreferencesUtility.HasShownPushNotificationsPopup();
            
            var shouldShowPopup = CurrentUser.verification_status == VerificationStatus.Completed &&
                                  hasShownPushNotificationsPopup == false &&
                                  granted == false;

            if (shouldShowPopup)
            {
                // The preference is written before the modal opens, so the popup is not offered
                // again even if showing it fails.
                AppPreferencesUtility.SetHasShownPushNotificationsPopup();
                await Navigation.ShowModalAsync<PushNotificationPermissionPopup>(true, shellNavigationEnabled: false);
            }
        });
    }
    
    /// <summary>
    /// Continue callback from SurveyStartPage. It either opens a preroll whose completion goes to
    /// CloseWithPointsOrMoveToNextAsync, or tracks the start and opens the first action directly,
    /// in both cases with animation.
    /// </summary>
    protected Task OpenFirstActionOrPrerollAsync(ActionRouteInfo actionRouteInfo)
    {
        return ExecuteMethodAsync(nameof(OpenFirstActionOrPrerollAsync), async () =>
        {
            if (actionRouteInfo.Mission.ShouldShowPrerollForAction())
            {
                var route = new PrerollRouteInfo
                {
                    Mission = actionRouteInfo.Mission,
                    Tile = actionRouteInfo.Tile,
                    TileOutroAction = actionRouteInfo.TileOutroAction,
                    ActionColor = actionRouteInfo.Tile.TileColor,
                    OnCompleteAction = CloseWithPointsOrMoveToNextAsync,
                    OnCancelAction = CloseOrMoveToProgressAsync,
                    OnSkipAction = CloseAndRemoveActionTileAsync,
                    OpenAction = OpenActionAsync,
                    OnErrorAction = CloseAndRemoveActionTileAsync
                };
                var parameters = new ActionPageParameters<PrerollRouteInfo>
                {
                    Route = route
                };
                await Navigation.GoToAsync<PrerollPage, ActionPageParameters<PrerollRouteInfo>>(parameters, true);
            }
            else
            {
                API.SegmentAnalytics.TrackMissionStarted(actionRouteInfo.Mission, actionRouteInfo.Tile);
                await OpenActionAsync(actionRouteInfo.Tile, actionRouteInfo.Mission, actionRouteInfo.TileOutroAction, true);
            }
        });
        
    }
    
    /// <summary>
    /// Completion callback of SurveyEndPage. It returns to the root page, removes the tile, then
    /// broadcasts the user's current total points.
    /// </summary>
    protected Task CloseAndRemoveSurveyEndTileAsync(ActionRouteInfo actionRouteInfo)
    {
        return ExecuteMethodOnUIAsync(nameof(CloseAndRemoveSurveyEndTileAsync), async () =>
        {
            await Navigation.PopToRootAsync(false);
            await CloseAndRemoveActionTileAsync(actionRouteInfo);
            Messaging.Send<PointsChangedMessage>(new PointsChangedMessage
            {
                Points = CurrentUser.total_points,
            });
        });
    }
    
    /// <summary>
    /// Shared path for skip, error and single-action completion. It plays the outro, collects the
    /// tiles after the finished one in its column, clears deep link data and hands the tiles to
    /// AnimateComplete.
    /// </summary>
    protected Task CloseAndRemoveActionTileAsync(ActionRouteInfo actionRouteInfo)
    {
        return ExecuteMethodAsync(nameof(CloseAndRemoveActionTileAsync), async () =>
        {
            if (actionRouteInfo.TileOutroAction != null)
            {
                await actionRouteInfo.TileOutroAction.Invoke(actionRouteInfo.Mission);
            }
            var currentColumnTiles = Columns[actionRouteInfo.Tile.Column];
            var tilesToDrop = new List<Tile>();
            var shouldAddToList = false;
            // A tile after the finished one drops only if it is active and its Row exceeds its
            // CurrentDrop. A row-2 tile dropped once gives 2 - 1 = 1 and drops again, while a
            // row-1 tile dropped once gives 0 and stays.
            foreach (Tile tile in currentColumnTiles)
            {
                if (actionRouteInfo.Tile.Position == tile.Position)
                {
                    // the board's tile at the mission's position (the board may have been rebuilt while the mission was open)
                    actionRouteInfo.Tile = tile;
                    shouldAddToList = true;
                }
                else if (shouldAddToList && tile.Complete == false && tile.Blank == false && (tile.Row - tile.CurrentDrop) > 0)
                {
                    tilesToDrop.Add(tile);
                }
            }
            API.DeepLinkManager?.ResetDeeplinkData();
            AnimateComplete(actionRouteInfo.Tile, tilesToDrop);
        });
    }
    
    /// <summary>
    /// Cancel callback. It returns to the root and plays the outro. Only a started multi-action
    /// mission has its tile removed as moved to in progress, while unstarted or single-action
    /// missions stay on the board. Refresh is recomputed in every case.
    /// </summary>
    protected Task CloseOrMoveToProgressAsync(ActionRouteInfo actionRouteInfo)
    {
        return ExecuteMethodOnUIAsync(nameof(CloseOrMoveToProgressAsync), async () =>
        {
            await Navigation.PopToRootAsync(false);
            if (actionRouteInfo.TileOutroAction != null)
            {
                await actionRouteInfo.TileOutroAction.Invoke(actionRouteInfo.Mission);
            }
            if (actionRouteInfo.Mission.mission_kind.IsMultiActionMission() && actionRouteInfo.Mission.has_started == true)
            {
                var currentColumnTiles = Columns[actionRouteInfo.Tile.Column];
                var tilesToDrop = new List<Tile>();
                bool shouldCaptureTile = false;
                foreach (var tile in currentColumnTiles)
                {
                    if (actionRouteInfo.Tile.Position == tile.Position)
                    {
                        actionRouteInfo.Tile = tile;
                        shouldCaptureTile = true;
                    }
                    else if (shouldCaptureTile && tile.Complete == false && tile.Blank == false && (tile.Row - tile.CurrentDrop) > 0)
                    {
                        tilesToDrop.Add(tile);
                    }
                }
                            
                AnimateSurveyCancel(actionRouteInfo.Tile, tilesToDrop);
                // The moved-to-in-progress notice waits one second after the cancel animation
                // starts.
                await Task.Delay(1000);
                if (DashboardVisual != null)
                {
                    await DashboardVisual.AnimateTileCancelledNotificationAsync(actionRouteInfo.Tile.TileColor,
                                                                                Text_Mission_Moved_To_Inprogress);
                }
            }

            await ApplyRefreshMissionButtonIfNecessaryAsync(AllTiles);
        });
    }
    
    /// <summary>
    /// Runs after an action completes. A completed multi-action mission goes to the survey end
    /// page, and one still in progress goes to the next action's preroll or page. A single-action
    /// mission removes its tile and broadcasts points. A completed special tile then prompts for
    /// push permission, once per user preference.
    /// </summary>
    protected Task CloseWithPointsOrMoveToNextAsync(ActionRouteInfo actionRouteInfo)
    {
        return ExecuteMethodAsync(nameof(CloseWithPointsOrMoveToNextAsync), async () =>
        {
            ApplyMonadicVariants(actionRouteInfo.Mission);
            if (actionRouteInfo.Mission.mission_kind.IsMultiActionMission())
            {
                if (actionRouteInfo.Mission.mission_status == MissionStatus.Completed)
                {
                    var route = new ActionRouteInfo
                    {
                        Mission = actionRouteInfo.Mission,
                        Tile = actionRouteInfo.Tile,
                        ActionColor = actionRouteInfo.Tile.TileColor,
                        OnCompleteAction = CloseAndRemoveSurveyEndTileAsync,
                        TileOutroAction = actionRouteInfo.TileOutroAction,
                    };
                    var parameters = new ActionPageParameters<ActionRouteInfo>()
                    {
                        Route = route
                    };
                    await Navigation.GoToAsync<SurveyEndPage, ActionPageParameters<ActionRouteInfo>>(parameters, true);
                    // Checked after navigating to SurveyEndPage. The data is read again after the
                    // prompt returns true, so the special-tile flag is written onto the latest
                    // stored copy.
                    var promptData = AppPreferencesUtility.GetPushNotificationPromptData();
                    if (actionRouteInfo.Tile.IsSpecialTile && promptData.HasPromptedForSpecialTile == false)
                    {
                        if (await PromptForPushNotificationPermissionIfNecessaryAsync())
                        {
                            promptData = AppPreferencesUtility.GetPushNotificationPromptData();
                            promptData.HasPromptedForSpecialTile = true;
                            AppPreferencesUtility.SetPushNotificationPromptData(promptData);
                        }
                    }
                }
                else if (actionRouteInfo.Mission.ShouldShowPrerollForAction())
                {
                    // The caller's OnCancelAction is carried over here rather than set to
                    // CloseOrMoveToProgressAsync.
                    var prerollActionRouteInfo = new PrerollRouteInfo()
                    {
                        Mission = actionRouteInfo.Mission,
                        Tile = actionRouteInfo.Tile,
                        TileOutroAction = actionRouteInfo.TileOutroAction,
                        ActionColor = actionRouteInfo.Tile.TileColor,
                        OnCancelAction = actionRouteInfo.OnCancelAction,
                        OnSkipAction = CloseAndRemoveActionTileAsync,
                        OpenAction = OpenActionAsync,
                        OnErrorAction = CloseAndRemoveActionTileAsync
                    };
                    var parameters = new ActionPageParameters<PrerollRouteInfo>
                    {
                        Route = prerollActionRouteInfo
                    };
                    await Navigation.GoToAsync<PrerollPage, ActionPageParameters<PrerollRouteInfo>>(parameters, false);
                }
                else
                {
                    await OpenActionAsync(actionRouteInfo.Tile, actionRouteInfo.Mission, actionRouteInfo.TileOutroAction, true);
                }
            }
            else
            {
                await CloseAndRemoveActionTileAsync(actionRouteInfo);
                Messaging.Send<PointsChangedMessage>(new PointsChangedMessage
                {
                    Points = CurrentUser.total_points,
                });
                var promptData = AppPreferencesUtility.GetPushNotificationPromptData();
                if (actionRouteInfo.Tile.IsSpecialTile && promptData.HasPromptedForSpecialTile == false)
                {
                    if (await PromptForPushNotificationPermissionIfNecessaryAsync())
                    {
                        promptData = AppPreferencesUtility.GetPushNotificationPromptData();
                        promptData.HasPromptedForSpecialTile = true;
                        AppPreferencesUtility.SetPushNotificationPromptData(promptData);
                    }
                }
            }
        });
    }
    
    /// <summary>
    /// The non-animated form, used by OpenTileAsync and as the preroll's OpenAction.
    /// </summary>
    protected Task OpenActionAsync(Tile tile,
                                   MissionSlimEx missionSlim,
                                   Func<MissionSlimEx, Task> tileOutroAction)
    {
        return ExecuteMethodAsync(nameof(OpenActionAsync), async () =>
        {
            await OpenActionAsync(tile, missionSlim, tileOutroAction, false);
        });
    }
    
    /// <summary>
    /// Opens the page for the mission's first action, so first_action must be set because it is
    /// read before the switch. Kinds that open a page get a route whose complete, skip, cancel and
    /// error callbacks point back into this class. The other kinds only run the tile outro, so no
    /// page opens and no close callback runs.
    /// </summary>
    protected Task OpenActionAsync(Tile tile,
                                   MissionSlimEx missionSlim,
                                   Func<MissionSlimEx, Task> tileOutroAction,
                                   bool animated)
    {
        return ExecuteMethodAsync(nameof(OpenActionAsync), async () =>
        {
            Logger.LogDebug($"Action type :: {missionSlim.first_action.action_kind}", nameof(OpenActionAsync));
            Logger.LogDebug($"Brand ID :: {missionSlim.brand_id}", nameof(OpenActionAsync));
            Logger.LogDebug($"Mission ID :: {missionSlim.mission_id}", nameof(OpenActionAsync));

            switch (missionSlim.first_action.action_kind)
            {
                case ActionKind.Single_Choice_Poll_Type:
                case ActionKind.Star_Single_Choice_Poll_Type:
                {
                    var actionRouteInfo = new ActionRouteInfo
                    {
                        Mission = missionSlim,
                        Tile = tile,
                        ActionColor = tile.TileColor,
                        TileOutroAction = tileOutroAction,
                        OnCompleteAction = CloseWithPointsOrMoveToNextAsync,
                        OnSkipAction = CloseAndRemoveActionTileAsync,
                        OnCancelAction = CloseOrMoveToProgressAsync,
                        OnErrorAction = CloseAndRemoveActionTileAsync
                    };
                    var parameters = new ActionPageParameters<ActionRouteInfo>()
                    {
                        Route = actionRouteInfo
                    };
                    await Navigation.GoToAsync<ActionMultipleChoicePage, ActionPageParameters<ActionRouteInfo>>(parameters, animated);
                }
                break;

                case ActionKind.Checkbox_Question_Type:
                {
                    var actionRouteInfo = new ActionRouteInfo
                    {
                        Mission = missionSlim,
                        Tile = tile,
                        ActionColor = tile.TileColor,
                        TileOutroAction = tileOutroAction,
                        OnCompleteAction = CloseWithPointsOrMoveToNextAsync,
                        OnSkipAction = CloseAndRemoveActionTileAsync,
                        OnCancelAction = CloseOrMoveToProgressAsync,
                        OnErrorAction = CloseAndRemoveActionTileAsync
                    };
                    var parameters = new ActionPageParameters<ActionRouteInfo>
                    {
                        Route = actionRouteInfo
                    };
                    // Checkbox questions are split by tutorial_map_kind. Drop-down and date picker
                    // kinds get their own pages, the listed profile kinds only run the outro, and
                    // every other kind gets an open-ended page.
                    switch (missionSlim.tutorial_map_kind)
                    {
                        case TutorialMapKind.Multi_Select_Dropdown:
                            await Navigation.GoToAsync<ActionDropDownPage, ActionPageParameters<ActionRouteInfo>>(parameters,
                                animated);
                            break;
                        case TutorialMapKind.Date_Picker:
                            await Navigation.GoToAsync<ActionDatePickerPage, ActionPageParameters<ActionRouteInfo>>(parameters,
                                animated);
                            break;
                        case TutorialMapKind.Company_Size:
                        case TutorialMapKind.Employment_Type:
                        case TutorialMapKind.Household_Income:
                        case TutorialMapKind.Household_Size:
                        case TutorialMapKind.Marital_Status:
                        case TutorialMapKind.Website_URL:
                        case TutorialMapKind.Job_Title:
                        case TutorialMapKind.Newly_Entered_Civilian_Labor_Force_Percentage:
                            await tileOutroAction(missionSlim);
                            break;
                        case TutorialMapKind.NULL_VALUE:
                        default:
                            // The property pattern matches only when first_action and its
                            // open_ended are non-null and openended_kind is Numeric.
                            // IsReskinActionsEnabled then chooses a fragment hosted in
                            // ParentActionPage over the standalone page.
                            if (missionSlim.first_action?.open_ended is { openended_kind: ActionStructureOpenEndedKind.Numeric })
                            {
                                if (IsReskinActionsEnabled)
                                {
                                    await ShowActionPageAsync<ActionNumericOpenEndedFragment, ActionOpenEndedViewModel>(parameters, ParentActionFragmentType.NumericOpenEnded, animated);
                                }
                                else
                                {
                                    await Navigation.GoToAsync<ActionNumericOpenEndedPage, ActionPageParameters<ActionRouteInfo>>(
                                    parameters, animated);   
                                }
                            }
                            else
                            {
                                if (IsReskinActionsEnabled)
                                {
                                    await ShowActionPageAsync<ActionOpenEndedFragment, ActionOpenEndedViewModel>(parameters, ParentActionFragmentType.OpenEnded, animated);   
                                }
                                else
                                {
                                    await Navigation.GoToAsync<ActionOpenEndedPage, ActionPageParameters<ActionRouteInfo>>(parameters, animated);   
                                }
                            }
                            break;
                    }
                }
                break;

                case ActionKind.Grid_Type:
                case ActionKind.Alt_Grid_Type:
                {
                    var actionRouteInfo = new ActionRouteInfo
                    {
                        Mission = missionSlim,
                        Tile = tile,
                        ActionColor = tile.TileColor,
                        TileOutroAction = tileOutroAction,
                        OnCompleteAction = CloseWithPointsOrMoveToNextAsync,
                        OnSkipAction = CloseAndRemoveActionTileAsync,
                        OnCancelAction = CloseOrMoveToProgressAsync,
                        OnErrorAction = CloseAndRemoveActionTileAsync
                    };
                    var parameters = new ActionPageParameters<ActionRouteInfo>
                    {
                        Route = actionRouteInfo
                    };
                    // Grid actions open a scale page for Rating and a rank page for Rank. Other
                    // grid kinds only run the outro.
                    switch (missionSlim.first_action.grid.grid_kind)
                    {
                        case ActionStructureGridKind.Rating:
                            if (IsReskinActionsEnabled)
                            {
                                await ShowActionPageAsync<ActionGridScaleFragment, ActionGridScaleViewModel>(parameters, ParentActionFragmentType.Scale, animated);
                            }
                            else
                            {
                                await Navigation.GoToAsync<ActionGridScalePage, ActionPageParameters<ActionRouteInfo>>(parameters,
                                animated);   
                            }
                            break;
                        case ActionStructureGridKind.Rank:
                            await Navigation.GoToAsync<ActionGridRankPage, ActionPageParameters<ActionRouteInfo>>(parameters,
                                animated);
                            break;
                        default:
                            tileOutroAction?.Invoke(missionSlim);
                            break;
                    };
                }
                break;

                case ActionKind.Grid_Table_Type:
                {
                    var actionRouteInfo = new ActionRouteInfo
                    {
                        Mission = missionSlim,
                        Tile = tile,
                        ActionColor = tile.TileColor,
                        TileOutroAction = tileOutroAction,
                        OnCompleteAction = CloseWithPointsOrMoveToNextAsync,
                        OnSkipAction = CloseAndRemoveActionTileAsync,
                        OnCancelAction = CloseOrMoveToProgressAsync,
                        OnErrorAction = CloseAndRemoveActionTileAsync
                    };
                    var parameters = new ActionPageParameters<ActionRouteInfo>
                    {
                        Route = actionRouteInfo
                    };
                    await Navigation.GoToAsync<ActionCustomGridPage, ActionPageParameters<ActionRouteInfo>>(parameters,
                        animated);
                }
                break;

                case ActionKind.Video_Open_Ended:
                {
                    var actionRouteInfo = new ActionRouteInfo
                    {
                        Mission = missionSlim,
                        Tile = tile,
                        ActionColor = tile.TileColor,
                        TileOutroAction = tileOutroAction,
                        OnCompleteAction = CloseWithPointsOrMoveToNextAsync,
                        OnSkipAction = CloseAndRemoveActionTileAsync,
                        OnCancelAction = CloseOrMoveToProgressAsync,
                        OnErrorAction = CloseAndRemoveActionTileAsync
                    };
                    var parameters = new ActionPageParameters<ActionRouteInfo>
                    {
                        Route = actionRouteInfo
                    };
                    await Navigation.GoToAsync<ActionVideoOpenEndedPage, ActionPageParameters<ActionRouteInfo>>(parameters,
                        animated);
                }
                break;

                case ActionKind.Double_Handled_Image_Poll_Type:
                {
                    var actionRouteInfo = new ActionRouteInfo
                    {
                        Mission = missionSlim,
                        Tile = tile,
                        ActionColor = tile.TileColor,
                        TileOutroAction = tileOutroAction,
                        OnCompleteAction = CloseWithPointsOrMoveToNextAsync,
                        OnSkipAction = CloseAndRemoveActionTileAsync,
                        OnCancelAction = CloseOrMoveToProgressAsync,
                        OnErrorAction = CloseAndRemoveActionTileAsync
                    };
                    var parameters = new ActionPageParameters<ActionRouteInfo>
                    {
                        Route = actionRouteInfo
                    };
                    if (IsReskinActionsEnabled)
                    {
                        await ShowActionPageAsync<ActionMaxDiffFragment, ActionMaxDiffViewModel>(parameters, ParentActionFragmentType.MaxDiff, animated);
                    }
                    else
                    {
                        await Navigation.GoToAsync<ActionMaxDiffPage, ActionPageParameters<ActionRouteInfo>>(parameters, animated);   
                    }
                }
                break;

                case ActionKind.NULL_VALUE:
                case ActionKind.Basic_Open_Ended_Type:
                case ActionKind.Audio_Open_Ended:
                case ActionKind.Native_Form_Type:
                case ActionKind.Image_Open_Ended_Type:
                case ActionKind.Group_Poll:
                case ActionKind.File_Upload_Receipt_Scanner:
                case ActionKind.Thirst_Meter_Start:
                case ActionKind.Thirst_Meter_Update:
                case ActionKind.Branch_Poll:
                case ActionKind.Confirmation_Type:
                case ActionKind.Basic_Open_Ended_With_Verb:
                case ActionKind.Share_Link:
                case ActionKind.Emotion_Type:
                default:
                    tileOutroAction?.Invoke(missionSlim);
                    break;
            }
        });
    }

    /// <summary>
    /// Hosts an action fragment inside ParentActionPage. The view model is resolved from services
    /// and given the navigation, the fragment type name as track_prefix, and the parameters under
    /// their CLR type name, which for this generic type is ActionPageParameters`1.
    /// </summary>
    private Task ShowActionPageAsync<TPageType, TViewModelType>(ActionPageParameters<ActionRouteInfo> parameters,
                                                                       ParentActionFragmentType fragmentType, bool animated)
                                                                       where TViewModelType :
                                                                       ActionViewModel<ActionRouteInfo>
    {
        return ExecuteMethodAsync(nameof(ShowActionPageAsync), async () =>
        {
            IDictionary<string, object> queryParameters = new Dictionary<string, object>
            {
                {"navigation", Navigation},
                {"track_prefix", typeof(TPageType).Name},
                {typeof(ActionPageParameters<ActionRouteInfo>).Name, parameters},
            };
            var viewModel = ServiceHelper.GetService<TViewModelType>();
            viewModel.ApplyQueryAttributes(queryParameters);

            var pageParameters = new ParentActionPageParameters
            {
                ActionViewModel = viewModel,
                FragmentType = fragmentType
            };
            await Navigation.GoToAsync<ParentActionPage, ParentActionPageParameters>(pageParameters, animated);
        });
    }

    public IAsyncRelayCommand RefreshMissionCommand => _refreshMissionCommand ??=
        new AsyncRelayCommand(RefreshMissionAsync);

    /// <summary>
    /// Manual refresh. It turns the button off, marks missions stale, replaces the saved tiles with
    /// the nine defaults and then forces a full build.
    /// </summary>
    public Task RefreshMissionAsync()
    {
        return ExecuteMethodAsync(nameof(RefreshMissionAsync), async () =>
        {
            DashboardViewModel.AllowMissionRefresh = false;
            HasBoardContent = false;
            
            MissionProtocol.SetMissionAsStale();
            InsertInitialTiles();
            await InitializeTilesAsync(true);
        });
    }

    public IAsyncRelayCommand RefillBoardCommand => _refillBoardCommand ??= new AsyncRelayCommand(RefillBoardAsync);
    /// <summary>
    /// Refill from the cleared-board screen. It shows loading and waits up to 8000 ms for the fetch
    /// started when the board cleared. It then resets the cleared state and points, forces a build
    /// and offers push permission. Task.WhenAny does not rethrow, so a failed or slow fetch only
    /// ends the wait.
    /// </summary>
    public Task RefillBoardAsync()
    {
        return ExecuteMethodAsync(nameof(RefillBoardAsync), async () =>
        {
            DashboardViewModel.AllowMissionRefresh = false;
            await BoardClearedViewModel.SetAsLoadingAsync();

            if (_refreshMissionsTask != null)
            {
                await Task.WhenAny(_refreshMissionsTask, Task.Delay(8000));
                _refreshMissionsTask = null;
            }
            BoardClearedViewModel.RefreshButtonState = ButtonLoadingState.NotLoading;
            StateVisual?.AnimateStateExit();
            BoardClearedViewModel.CurrentState = GameboardState.Tiles;
            BoardClearedViewModel.PointsEarned = 0;

            HasBoardContent = false;
            await InitializeTilesAsync(true);
            await ShowPushNotificationPermissionPopupIfNecessaryAsync();
        });
    }

    /// <summary>
    /// Runs when the first-appear animation completes. It marks the animations done and starts the
    /// dashboard popups and auto-launch checks without awaiting them.
    /// </summary>
    public void OnInitialAnimationComplete(GameboardInitialAnimationCompleteMessage message)
    {
        ExecuteMethodOrSkip(nameof(OnInitialAnimationComplete), () =>
        {
            InitialDashboardAnimationsComplete = true;
            DashboardViewModel.ShowSummerThemePopupIfNecessaryAsync().SafeFireAndForget();
            DashboardViewModel.ShowChallengesIntroModalIfNecessaryAsync().SafeFireAndForget();
            DashboardViewModel.ShowChallengeMilestoneIfNecessaryAsync().SafeFireAndForget();
            DashboardViewModel.ShowStreakInfiniteMilestonesIfNecessaryAsync(false).SafeFireAndForget();
            DashboardViewModel.ProcessAutoLaunchMissionIfNecessaryAsync().SafeFireAndForget();
            DashboardViewModel.ProcessTileTooltipMissionIfNecessary();
        });
    }

    /// <summary>
    /// Debug aid. It plays a tile's intro with the first unstarted mission that is not
    /// SurveyMissionMultiAction, and marks the tile complete in storage and in memory. After
    /// waiting a second, it runs the normal completion path with the same callbacks OpenActionAsync
    /// uses.
    /// </summary>
    public class DebugHelper : BaseClass
    {
        private GameboardViewModel _gameBoardViewModel;

        public DebugHelper() : base(nameof(DebugHelper)) { }

        public bool SkipTilesFromDatabase { get; set; } = false;

        public async Task DebugAnimation(GameboardViewModel gameBoardViewModel, Tile tile, Func<MissionSlimEx, Task> tileIntro, Func<MissionSlimEx, Task> tileOutro)
        {
            await ExecuteMethodAsync(nameof(DebugAnimation), async () =>
                        {
                            _gameBoardViewModel = gameBoardViewModel;
                            // ADHOC_DEBUGGING is raised for the run and lowered once the
                            // completion path returns.
                            ObvetixDatabase.ADHOC_DEBUGGING = true;

                            // open
                            var missions = _gameBoardViewModel.MissionProtocol.GetUnstartedMissions();
                            var mission  = missions.FirstOrDefault(x => x.mission_kind != MissionKind.SurveyMissionMultiAction);

                            await tileIntro(mission);

                            API.Application.TileProtocol.SetTileAsComplete(tile);
                            tile.Complete = true;

                            await Task.Delay(1000);
                            var actionRouteInfo = new ActionRouteInfo
                            {
                                Mission = mission,
                                Tile = tile,
                                ActionColor = tile.TileColor,
                                TileOutroAction = tileOutro,
                                OnCompleteAction = _gameBoardViewModel.CloseWithPointsOrMoveToNextAsync,
                                OnSkipAction = _gameBoardViewModel.CloseAndRemoveActionTileAsync,
                                OnCancelAction = _gameBoardViewModel.CloseOrMoveToProgressAsync,
                                OnErrorAction = _gameBoardViewModel.CloseAndRemoveActionTileAsync
                            };
                            await _gameBoardViewModel.CloseWithPointsOrMoveToNextAsync(actionRouteInfo);

                            ObvetixDatabase.ADHOC_DEBUGGING = false;
                        });
        }
    }
}
