/*
 * Declares mission operations over SDK models. These cover fetching all, in-progress and
 * not-started missions, and submitting action responses with a Tile for context. They also cover
 * skipping, uploading video for an action, and counting available and weighted tile missions.
 * Synchronous helpers look up, mark, delete and list missions by ID. A points differential can be
 * set from the last mission and then peeked.
 */
using System;
using System.Collections.Generic;
using Obvetix.Native.Data.Models.UI;
using Suzy.SDK;
using Suzy.SDK.Models;
using Suzy.SDK.Models.Requests;
using SpecialTileInfo = Obvetix.Native.Data.Models.UI.SpecialTileInfo;

namespace Obvetix.Native.Core.Interfaces;

public interface IMissionProtocol
{
    /// <summary>
    /// Awaiting this source's Task yields the long total once some code completes it; the property
    /// is get-only, so every caller shares the one source.
    /// </summary>
    TaskCompletionSource<long> TotalMissionCountTaskCompletionSource { get; }

    List<SpecialTileInfo> SpecialTileInfos { get; }

    /// <summary>
    /// isSilent is required and forceRefresh defaults to false, whereas
    /// FetchNotStartedMissionsAsync makes isSilent optional with a default of false.
    /// </summary>
    Task<List<MissionSlimEx>> FetchAllMissionsAsync(bool isSilent, bool forceRefresh = false);

    Task<List<MissionSlimEx>> FetchInProgressMissionsAsync(bool allowStale);

    Task<List<MissionSlimEx>> FetchNotStartedMissionsAsync(bool isSilent = false);

    Task<ItemResult<ActionSlim, UserSlim, ActionSubmitDetail>> SubmitActionResponseAsync(MissionSlimEx mission, ActionSlim action, ActionResponseInput input, Tile tile);

    Task RefreshMissionsAsync(bool isSilent = false);

    Task<MissionSlimEx> FetchMissionAsync(Guid brandID, Guid missionID);

    void SetPointsFromLastMission(int? points);

    int PeekPointsDifferential();

    Task<ActionResult> SkipMissionAsync(MissionSlimEx mission, ActionSlim action, Tile tile);

    /// <summary>
    /// dateTimeOpened is optional and null when omitted.
    /// </summary>
    void MarkMissionInUse(Guid missionID, DateTimeOffset? dateTimeOpened = null);

    void DeleteMission(Guid missionID);

    MissionSlimEx GetMissionByID(Guid missionID);

    List<MissionSlimEx> GetUnstartedMissions();

    List<MissionSlimEx> GetMissionsInProgress();

    int GetMissionsCount();

    void ReplaceMonadicVariant(Guid missionID, Guid variantID);

    Monadic GetMonadic(Guid missionID);

    Task<ItemResult<MissionSlim, string, InteractionResultDetail>> GetFirstActionForMissionAsync(MissionSlim mission);

    bool AreMissionsStale();

    Task<ActionSlim> GetPendingFirstActionAsync(MissionSlim mission);

    bool IsMissionStarted(Guid missionID);

    Task<VideoUploadResult> UploadVideoForActionAsync(MissionSlim mission, Guid actionID, string fileName);

    Task<long> GetAvailableApiMissionsCountAsync();

    /// <summary>
    /// Synchronous, unlike GetAvailableApiMissionsCountAsync: it takes the tile list and returns an
    /// int.
    /// </summary>
    int GetTotalWeightedTileMissions(List<Tile> tiles);

    Task<SpecialTileInfo> GetSpecialTileAsync(Guid specialTileID);

    void SetMissionAsStale();
}
