using System.Net.Http;
using Obvetix.Native.Core.Interfaces;
using Obvetix.Native.Data.Models.UI;
using Suzy.SDK;
using Suzy.SDK.Models;
using Suzy.SDK.Models.Requests;
using SpecialTileInfo = Obvetix.Native.Data.Models.UI.SpecialTileInfo;

namespace Obvetix.Native.Core.Protocols
{
    /// <summary>
    /// The member's missions: fetched from the backend, kept in the database (not started, in progress),
    /// answered, skipped, and the points the last finished mission earned.
    /// </summary>
    public class MissionProtocol : BaseProtocol, IMissionProtocol
    {
        /// <summary>
        /// Missions fetched longer ago than this are fetched again.
        /// </summary>
        public static readonly TimeSpan MISSIONS_STALE_AFTER = TimeSpan.FromMinutes(15);

        private readonly object _sync = new object();
        private TaskCompletionSource<long> _totalMissionCount = new TaskCompletionSource<long>(TaskCreationOptions.RunContinuationsAsynchronously);
        private Task<List<MissionSlimEx>> _fetchTask;
        private int _pointsFromLastMission;

        public MissionProtocol() : base(nameof(MissionProtocol))
        {
        }

        public TaskCompletionSource<long> TotalMissionCountTaskCompletionSource => _totalMissionCount;

        public List<SpecialTileInfo> SpecialTileInfos { get; private set; } = new List<SpecialTileInfo>();

        #region Fetching

        public Task<List<MissionSlimEx>> FetchAllMissionsAsync(bool isSilent, bool forceRefresh = false)
        {
            return ExecuteFunctionAsync(nameof(FetchAllMissionsAsync), async () =>
            {
                if (forceRefresh || AreMissionsStale() || GetMissionsCount() == 0)
                {
                    await RefreshMissionsAsync(isSilent);
                }

                var missions = GetUnstartedMissions();
                missions.AddRange(GetMissionsInProgress());
                return missions;
            });
        }

        public Task<List<MissionSlimEx>> FetchInProgressMissionsAsync(bool allowStale)
        {
            return ExecuteFunctionAsync(nameof(FetchInProgressMissionsAsync), async () =>
            {
                if (!allowStale && AreMissionsStale())
                {
                    await RefreshMissionsAsync(true);
                }
                return GetMissionsInProgress();
            });
        }

        public Task<List<MissionSlimEx>> FetchNotStartedMissionsAsync(bool isSilent = false)
        {
            return ExecuteFunctionAsync(nameof(FetchNotStartedMissionsAsync), async () =>
            {
                // Fetched once per start too: the total and the special tiles come with the missions.
                if (AreMissionsStale() || GetUnstartedMissions().Count == 0 || !_totalMissionCount.Task.IsCompleted)
                {
                    await RefreshMissionsAsync(isSilent);
                }
                return GetUnstartedMissions();
            });
        }

        public Task RefreshMissionsAsync(bool isSilent = false)
        {
            Task<List<MissionSlimEx>> task;
            lock (_sync)
            {
                // One fetch at a time: callers that ask while one runs wait for it.
                if (_fetchTask == null || _fetchTask.IsCompleted)
                {
                    _fetchTask = FetchFromBackendAsync();
                }
                task = _fetchTask;
            }
            return task;
        }

        private Task<List<MissionSlimEx>> FetchFromBackendAsync()
        {
            return ExecuteFunctionAsync(nameof(FetchFromBackendAsync), async () =>
            {
                SpecialTileInfos = await Cache.FetchSpecialTilesAsync(true) ?? new List<SpecialTileInfo>();

                List<MissionSlimEx> missions;
                long total;
                if (IsInTutorial(UserProtocol.CurrentUser))
                {
                    var result = await SDK.GetTutorialMissionsAsync();
                    if (result == null || !result.IsSuccessResult())
                    {
                        SetTotalMissionCount(GetMissionsCount());
                        return null;
                    }
                    missions = result.items?.Select(x => x.ToUIModel()).ToList() ?? new List<MissionSlimEx>();
                    total = result.paging?.total_items ?? missions.Count;
                }
                else
                {
                    var result = await SDK.GetMissionsAsync(null, null);
                    if (result == null || !result.IsSuccessResult())
                    {
                        SetTotalMissionCount(GetMissionsCount());
                        return null;
                    }
                    var available = result.item?.available;
                    missions = available?.items?.Select(x => x.ToUIModel()).ToList() ?? new List<MissionSlimEx>();
                    total = available?.paging?.total_items ?? missions.Count;
                }

                StoreMissions(missions);
                Database.SetAppStateMissionRetrievedDate(DateTimeOffset.UtcNow);
                SetTotalMissionCount(total);
                Messaging.Send<MessageData.MissionsRetrievedMessage>();
                return missions;
            });
        }

        /// <summary>
        /// Keeps the fetched missions: those the member already started stay in progress, the others are not started.
        /// </summary>
        private void StoreMissions(List<MissionSlimEx> missions)
        {
            var startedIDs = Database.GetMissionsInProgress().Select(x => x.mission_id).ToHashSet();
            var notStarted = new List<Data.Models.Database.Mission>();
            var started = new List<Data.Models.Database.Mission>();
            foreach (var mission in missions)
            {
                bool hasStarted = startedIDs.Contains(mission.mission_id.ToString());
                mission.has_started = hasStarted;
                (hasStarted ? started : notStarted).Add(_AppMapping.ToAppModel(mission, hasStarted));
            }
            Database.ReplaceMissions(notStarted, started);
        }

        private void SetTotalMissionCount(long total)
        {
            lock (_sync)
            {
                if (!_totalMissionCount.TrySetResult(total))
                {
                    var next = new TaskCompletionSource<long>(TaskCreationOptions.RunContinuationsAsynchronously);
                    next.SetResult(total);
                    _totalMissionCount = next;
                }
            }
        }

        public Task<MissionSlimEx> FetchMissionAsync(Guid brandID, Guid missionID)
        {
            return ExecuteFunctionAsync(nameof(FetchMissionAsync), async () =>
            {
                var result = await SDK.GetMissionAsync(brandID, missionID);
                var mission = result?.items?.FirstOrDefault();
                if (mission == null)
                {
                    return null;
                }

                var missionEx = mission.ToUIModel();
                missionEx.has_started = IsMissionStarted(missionID);
                Database.UpsertMission(_AppMapping.ToAppModel(missionEx, missionEx.has_started));
                return missionEx;
            });
        }

        public Task<long> GetAvailableApiMissionsCountAsync()
        {
            return ExecuteFunctionAsync(nameof(GetAvailableApiMissionsCountAsync), async () =>
            {
                if (!TotalMissionCountTaskCompletionSource.Task.IsCompleted)
                {
                    await RefreshMissionsAsync(true);
                }
                return await TotalMissionCountTaskCompletionSource.Task;
            });
        }

        public bool AreMissionsStale()
        {
            return ExecuteFunction(nameof(AreMissionsStale), () =>
            {
                var retrieved = Database.EnsureAppState()?.MissionsRetrievedUTC;
                return retrieved == null || DateTimeOffset.UtcNow - retrieved.Value > MISSIONS_STALE_AFTER;
            }, defaultReturn: true);
        }

        public void SetMissionAsStale()
        {
            ExecuteMethod(nameof(SetMissionAsStale), () => Database.SetAppStateMissionRetrievedDate(null));
        }

        #endregion

        #region Answering

        public Task<ItemResult<ActionSlim, UserSlim, ActionSubmitDetail>> SubmitActionResponseAsync(MissionSlimEx mission, ActionSlim action, ActionResponseInput input, Tile tile)
        {
            return ExecuteFunctionAsync(nameof(SubmitActionResponseAsync), async () =>
            {
                var before = UserProtocol.CurrentUser;
                var tutorial = IsInTutorial(before);
                var result = tutorial
                    ? await SDK.RespondToTutorialActionAsync(input)
                    : await SDK.RespondToActionAsync(mission.brand_id, mission.mission_id, input);

                if (result == null || !result.IsSuccessResult())
                {
                    return result;
                }

                if (result.meta != null)
                {
                    UserProtocol.ReplaceUser(result.meta);
                }

                if (result.item == null)
                {
                    // The last action was answered: the mission is done and its points are earned.
                    mission.mission_status = MissionStatus.Completed;
                    Database.DeleteMission(mission.mission_id.ToString());
                    SetPointsFromLastMission(PointsOf(result.meta) - PointsOf(before));
                    API.SegmentAnalytics.TrackMissionCompleted(mission, tile);
                    Messaging.Send(new MessageData.MissionCompletedMessage());
                }
                else
                {
                    // The next action is where the member resumes: the stored mission keeps it.
                    mission.first_action = result.item;
                    mission.has_started = true;
                    var stored = _AppMapping.ToAppModel(mission, true);
                    stored.in_use = Database.GetMissionById(stored.mission_id)?.in_use;
                    Database.DeleteMission(stored.mission_id);
                    Database.UpsertMission(stored);
                }

                API.SegmentAnalytics.TrackActionCompleted(mission, action, tile);
                return result;
            });
        }

        public Task<ActionResult> SkipMissionAsync(MissionSlimEx mission, ActionSlim action, Tile tile)
        {
            return ExecuteFunctionAsync(nameof(SkipMissionAsync), async () =>
            {
                var result = await SDK.SkipMissionAsync(new SkipAnswerInput { brand_id = mission.brand_id, mission_id = mission.mission_id });
                if (result != null && result.IsSuccessResult())
                {
                    // A skipped mission earns nothing.
                    SetPointsFromLastMission(0);
                    Database.DeleteMission(mission.mission_id.ToString());
                    API.SegmentAnalytics.TrackMissionSkipped(mission, tile);
                }
                return result;
            });
        }

        public Task<ItemResult<MissionSlim, string, InteractionResultDetail>> GetFirstActionForMissionAsync(MissionSlim mission)
        {
            return ExecuteFunctionAsync(nameof(GetFirstActionForMissionAsync), () => SDK.GetPendingFirstActionAsync(mission.brand_id, mission.mission_id));
        }

        public Task<ActionSlim> GetPendingFirstActionAsync(MissionSlim mission)
        {
            return ExecuteFunctionAsync(nameof(GetPendingFirstActionAsync), async () =>
            {
                if (IsInTutorial(UserProtocol.CurrentUser))
                {
                    // Tutorial missions are answered from the action they were fetched with.
                    return mission.first_action;
                }

                var result = await GetFirstActionForMissionAsync(mission);
                if (result == null || !result.IsSuccessResult() || result.item == null)
                {
                    return mission.first_action;
                }

                return result.item.pending_phases?
                           .SelectMany(phase => phase.pending_steps ?? new List<StepSlim>())
                           .SelectMany(step => step.pending_actions ?? new List<ActionSlim>())
                           .FirstOrDefault()
                       ?? result.item.first_action
                       ?? mission.first_action;
            });
        }

        public Task<VideoUploadResult> UploadVideoForActionAsync(MissionSlim mission, Guid actionID, string fileName)
        {
            return ExecuteFunctionAsync(nameof(UploadVideoForActionAsync), async () =>
            {
                var upload = new VideoUploadResult { ErrorCode = VideoUploadErrorCode.UploadFailed };
                var info = new FileInfo(fileName);
                upload.VideoSize = info.Exists ? info.Length : 0;

                var result = await SDK.GetUploadInfoForActionAsync(mission, actionID, info.Name, AssetType.video, AssetPurpose.UserUploadedContent);
                if (result == null || !result.IsSuccessResult() || result.item == null || !info.Exists)
                {
                    upload.ErrorMessage = result?.message ?? "No upload address";
                    return upload;
                }

                // A pre-signed upload: the form fields it came with, then the file.
                using var content = new MultipartFormDataContent();
                foreach (var field in result.item.fields ?? new Dictionary<string, string>())
                {
                    content.Add(new StringContent(field.Value), field.Key);
                }
                content.Add(new StreamContent(File.OpenRead(fileName)), "file", info.Name);

                using var client = new HttpClient();
                var response = await client.PostAsync(result.item.url, content);
                if (!response.IsSuccessStatusCode)
                {
                    upload.ErrorMessage = response.ReasonPhrase;
                    return upload;
                }

                upload.ErrorCode = VideoUploadErrorCode.None;
                upload.UploadFile = new UploadedFile { id = result.item.asset_id.ToString(), url = result.item.url };
                return upload;
            });
        }

        #endregion

        #region Points

        public void SetPointsFromLastMission(int? points)
        {
            ExecuteMethod(nameof(SetPointsFromLastMission), () => _pointsFromLastMission = points ?? 0);
        }

        public int PeekPointsDifferential() => _pointsFromLastMission;

        /// <summary>
        /// The member's points in both counts a mission adds to (the tutorial's end moves the tutorial's points to the total).
        /// </summary>
        private static int PointsOf(UserSlim user) => user == null ? 0 : user.total_points + user.tutorial_points;

        #endregion

        #region Stored missions

        public void MarkMissionInUse(Guid missionID, DateTimeOffset? dateTimeOpened = null)
        {
            ExecuteMethod(nameof(MarkMissionInUse), () => Database.MarkMissionInUse(missionID.ToString(), dateTimeOpened));
        }

        public void DeleteMission(Guid missionID)
        {
            ExecuteMethod(nameof(DeleteMission), () => Database.DeleteMission(missionID.ToString()));
        }

        public MissionSlimEx GetMissionByID(Guid missionID)
        {
            return ExecuteFunction(nameof(GetMissionByID), () => WithMonadic(Database.GetMissionById(missionID.ToString()).ToUIModel()));
        }

        public List<MissionSlimEx> GetUnstartedMissions()
        {
            return ExecuteFunction(nameof(GetUnstartedMissions), () => Database.GetUnstartedMissions().ToUIModels().Select(WithMonadic).ToList(), defaultReturn: new List<MissionSlimEx>());
        }

        public List<MissionSlimEx> GetMissionsInProgress()
        {
            return ExecuteFunction(nameof(GetMissionsInProgress), () => Database.GetMissionsInProgress().ToUIModels().Select(WithMonadic).ToList(), defaultReturn: new List<MissionSlimEx>());
        }

        public int GetMissionsCount()
        {
            return ExecuteFunction(nameof(GetMissionsCount), () => Database.GetMissionsCount());
        }

        public bool IsMissionStarted(Guid missionID)
        {
            return ExecuteFunction(nameof(IsMissionStarted), () => Database.GetMissionById(missionID.ToString())?.has_started == true);
        }

        public void ReplaceMonadicVariant(Guid missionID, Guid variantID)
        {
            ExecuteMethod(nameof(ReplaceMonadicVariant), () => Database.ReplaceMonadicVariant(missionID.ToString(), variantID.ToString()));
        }

        public Monadic GetMonadic(Guid missionID)
        {
            return ExecuteFunction(nameof(GetMonadic), () => Database.GetMonadic(missionID.ToString()).ToUIModel());
        }

        public int GetTotalWeightedTileMissions(List<Tile> tiles)
        {
            return ExecuteFunction(nameof(GetTotalWeightedTileMissions), () =>
                (tiles ?? new List<Tile>())
                    .Where(tile => tile.mission_id.HasValue)
                    .Select(tile => Database.GetMissionById(tile.mission_id.Value.ToString()))
                    .Where(mission => mission != null)
                    .Sum(mission => mission.weight));
        }

        public Task<SpecialTileInfo> GetSpecialTileAsync(Guid specialTileID)
        {
            return ExecuteFunctionAsync(nameof(GetSpecialTileAsync), async () =>
            {
                var id = specialTileID.ToString();
                var found = SpecialTileInfos?.FirstOrDefault(x => string.Equals(x.special_tile_id, id, StringComparison.OrdinalIgnoreCase));
                if (found == null)
                {
                    SpecialTileInfos = await Cache.FetchSpecialTilesAsync(false) ?? new List<SpecialTileInfo>();
                    found = SpecialTileInfos.FirstOrDefault(x => string.Equals(x.special_tile_id, id, StringComparison.OrdinalIgnoreCase));
                }
                return found;
            });
        }

        #endregion

        #region Helpers

        private static bool IsInTutorial(UserSlim user)
        {
            return user?.tutorial_status is TutorialStatus.eligible or TutorialStatus.Tutorial_Button_Clicked;
        }

        private MissionSlimEx WithMonadic(MissionSlimEx mission)
        {
            if (mission != null && Guid.TryParse(Database.GetMonadic(mission.mission_id.ToString())?.monadic_variant_id, out Guid variantID))
            {
                mission.monadic_variant_id = variantID;
            }
            return mission;
        }

        #endregion
    }
}
