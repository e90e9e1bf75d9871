/*
 * Builds the lists of mission and streak challenges that the UI shows as current cards, milestone
 * prompts, intro modals and infinite-streak milestone modals, and starts, completes and awards
 * challenges through the SDK. Most reads go through GetAvailableChallengesIfNecessaryAsync. That
 * method shares one in-flight request and reuses its response for a few seconds while the user's
 * point total is unchanged, so the parallel mission and streak lookups usually cost one network
 * call. Milestone methods compare server progress with per-challenge flags and percentages kept
 * through AppPreferencesUtility, and write them back so each prompt is returned once. Completions
 * replace or refresh the user through UserProtocol and broadcast a PointsChangedMessage.
 */
using Obvetix.Native.Core.AppPreferences;
using Obvetix.Native.Core.Interfaces;
using Obvetix.Native.Core.MessageData;
using Obvetix.Native.Data.Models;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Data.Models.UI.Interfaces;
using Obvetix.Native.Shared;
using Suzy.SDK;
using Suzy.SDK.Models;
using Suzy.SDK.Models.Responses;
using ChallengeType = Obvetix.Native.Data.Models.UI.ChallengeType;
using SDKChallengeType = Suzy.SDK.Models.ChallengeType;

namespace Obvetix.Native.Core.Protocols
{
    /// <summary>
    /// Holds the challenge cache as instance state, so the short-lived cache and the shared
    /// in-flight task belong to one instance and are not shared between instances.
    /// </summary>
    public class ChallengeProtocol : BaseProtocol, IChallengeProtocol
    {
        /// <summary>
        /// Maximum age, in seconds, of a cached challenges response. It only applies when the
        /// cached point total still matches the current user's total.
        /// </summary>
        const int SECONDS_FOR_CHALLENGES_CACHE = 5;

        /// <summary>
        /// Local time of the last SDK fetch. It stays null until the first fetch, so the first call
        /// always goes to the SDK.
        /// </summary>
        DateTime? _lastChallengesRetrieveDate = null;
        /// <summary>
        /// Last SDK challenges response, returned again while the cache checks in
        /// GetAvailableChallengesIfNecessaryImplAsync pass.
        /// </summary>
        ItemResult<AvailableChallengesResponse, UserSelf> _retrievedChallenges;
        /// <summary>
        /// Fetch shared by concurrent callers. It is replaced only after it has completed, so
        /// callers arriving mid-request await the same task.
        /// </summary>
        Task<ItemResult<AvailableChallengesResponse, UserSelf>> _getAvailableChallengesTask;

        public ChallengeProtocol() : base("ChallengeProtocol")
        {

        }

        #region IChallengeProtocol Implementation
        /// <summary>
        /// These flags are read from the feature flag service on every access rather than stored,
        /// so a flag change takes effect on the next call into this class.
        /// </summary>
        public bool IsMissionChallengesEnabled => API.AppFeatureFlagService.IsFeatureEnabled(AppFeature.ChallengeMissions, false);
        public bool IsStreakChallengesEnabled => API.AppFeatureFlagService.IsFeatureEnabled(AppFeature.StreakChallenges, false);
        public bool IsInstantRedemptionEnabled => API.AppFeatureFlagService.IsFeatureEnabled(AppFeature.InstantRedemptionChallenge, false);

        /// <summary>
        /// Mission and streak milestone checks run concurrently, and each returns null when its
        /// feature is off. The null checks below absorb that, so a disabled feature simply
        /// contributes nothing. Results are converted into UI challenge types and sorted by config
        /// priority.
        /// </summary>
        public Task<List<IChallenge>> GetChallengeMilestonesIfNecessaryAsync()
        {
            return ExecuteFunctionAsync(async () =>
            {
                var milestoneChallenges = new List<IChallenge>();

                List<UserTrackChallenge> missionChallenges = null;
                List<UserTrackChallenge> streakChallenges = null;
                // The continuations copy each result into a local, so WhenAll only has to wait and
                // both lists are set once it returns.
                var missionChallengesTask = GetMissionChallengesMilestoneIfNecessaryAsync().ContinueWith(task =>
                {
                    missionChallenges = task.Result;
                });
                var streakChallengesTask = GetStreakChallengesMilestoneIfNecessaryAsync().ContinueWith(task =>
                {
                    streakChallenges = task.Result;
                });
                // Both checks go through GetAvailableChallengesIfNecessaryAsync, so starting them
                // together lets them await one shared fetch instead of two.
                await Task.WhenAll(missionChallengesTask, streakChallengesTask);

                // Streak items are added before mission items. Because OrderBy is stable, this
                // insertion order only survives among challenges with equal priority.
                if (streakChallenges is not null &&
                    streakChallenges.Count > 0)
                {
                    foreach (var streakChallenge in streakChallenges)
                    {
                        var challenge = new StreakChallenge { Type = ChallengeType.Streak, UserTrackChallenge = streakChallenge };
                        milestoneChallenges.Add(challenge);
                    }
                }

                if (missionChallenges is not null &&
                    missionChallenges.Count > 0)
                {
                    foreach (var missionChallenge in missionChallenges)
                    {
                        // special_tile_challenge is tested before instant_redemption_challenge, so
                        // a mission with both flags set becomes a special tile card here.
                        if (missionChallenge.track_challenge.track_challenge_config.mission.special_tile_challenge)
                        {
                            var challenge = new Challenge { Type = ChallengeType.SpecialTile, UserTrackChallenge = missionChallenge };
                            milestoneChallenges.Add(challenge);
                        }
                        else if (missionChallenge.track_challenge.track_challenge_config.mission.instant_redemption_challenge)
                        {
                            // With the instant redemption feature off, these missions are dropped
                            // entirely rather than falling through to a survey card.
                            if (IsInstantRedemptionEnabled)
                            {
                                var challenge = new Challenge { Type = ChallengeType.InstantRedemption, UserTrackChallenge = missionChallenge };
                                milestoneChallenges.Add(challenge);
                            }
                        }
                        else
                        {
                            // Any mission that is neither special tile nor instant redemption is
                            // shown as a survey mission.
                            var challenge = new MissionChallenge { Type = ChallengeType.Survey, UserTrackChallenge = missionChallenge };
                            milestoneChallenges.Add(challenge);
                        }
                    }
                }

                // Sorts ascending by config priority. Each item must carry track_challenge and its
                // config, which the milestone sources supply.
                milestoneChallenges = milestoneChallenges.OrderBy(challenge => challenge.UserTrackChallenge.track_challenge.track_challenge_config.priority).ToList();

                return milestoneChallenges;
            });
        }

        /// <summary>
        /// Unlike the milestone method, this awaits the mission list and then the streak list in
        /// sequence. The second call normally reuses the cached fetch when it follows within a few
        /// seconds and the points are unchanged.
        /// </summary>
        public Task<List<IChallenge>> GetCurrentChallengesAsync()
        {
            return ExecuteFunctionAsync(async () =>
            {
                var challenges = new List<IChallenge>();

                // Mission challenges here are those in progress plus those completed on today's
                // UTC date, as assembled by GetCurrentMissionChallengesAsync.
                if (IsMissionChallengesEnabled)
                {
                    // A failed fetch yields an empty list from this call rather than null, so in
                    // practice no mission cards are added.
                    var missionChallenges = await GetCurrentMissionChallengesAsync();
                    if (missionChallenges is not null)
                    {
                        foreach (var missionChallenge in missionChallenges)
                        {
                            if (missionChallenge.track_challenge.track_challenge_config.mission.special_tile_challenge)
                            {
                                var challenge = new Challenge { Type = ChallengeType.SpecialTile, UserTrackChallenge = missionChallenge };
                                challenges.Add(challenge);
                            }
                            else if (missionChallenge.track_challenge.track_challenge_config.mission.instant_redemption_challenge)
                            {
                                // Same rule as the milestone list: instant redemption missions
                                // vanish when that feature is off.
                                if (IsInstantRedemptionEnabled)
                                {
                                    var challenge = new Challenge { Type = ChallengeType.InstantRedemption, UserTrackChallenge = missionChallenge };
                                    challenges.Add(challenge);
                                }
                            }
                            else
                            {
                                var challenge = new MissionChallenge { Type = ChallengeType.Survey, UserTrackChallenge = missionChallenge };
                                challenges.Add(challenge);
                            }
                        }
                    }
                }

                // GetCurrentStreakChallengesAsync checks the same flag again and returns null when
                // it is off, so this outer check only avoids the call.
                if (IsStreakChallengesEnabled)
                {
                    // In-progress streaks are limited to those updated since midnight UTC
                    // yesterday. Completed streaks are limited to today's UTC date.
                    var streakChallenges = await GetCurrentStreakChallengesAsync();
                    if (streakChallenges is not null)
                    {
                        foreach (var streakChallenge in streakChallenges)
                        {
                            var challenge = new StreakChallenge { Type = ChallengeType.Streak, UserTrackChallenge = streakChallenge };
                            challenges.Add(challenge);
                        }
                    }
                }

                // The final order is by priority only. Ties keep mission-before-streak insertion
                // order, the reverse of the milestone list.
                challenges = challenges.OrderBy(t => t.UserTrackChallenge.track_challenge.track_challenge_config.priority).ToList();

                return challenges;
            });
        }

        /// <summary>
        /// Starts the challenge, then swaps the returned item for the full record from
        /// GetChallengeStatusAsync, because the start response lacks fields the UI needs. If that
        /// status lookup fails, item becomes null while the result still reports success.
        /// </summary>
        public Task<ItemResult<UserTrackChallenge>> StartMissionChallengeAsync(TrackChallenge trackChallenge)
        {
            return ExecuteFunctionAsync(async () =>
            {
                // The SDK start call takes the track challenge id, not a user track challenge id.
                var startChallengeResult = await SDK.StartChallengeAsync(trackChallenge.track_challenge_id);
                if (startChallengeResult.IsSuccessResult())
                {
                    var userTrackChallenge = await GetChallengeStatusAsync(startChallengeResult.item);
                    startChallengeResult.item = userTrackChallenge;
                }
                return startChallengeResult;
            });
        }

        /// <summary>
        /// Same steps as StartMissionChallengeAsync: both call the same SDK start method, and the
        /// two entry points differ only in name.
        /// </summary>
        public Task<ItemResult<UserTrackChallenge>> StartStreakChallengeAsync(TrackChallenge trackChallenge)
        {
            return ExecuteFunctionAsync(async () =>
            {
                var startChallengeResult = await SDK.StartChallengeAsync(trackChallenge.track_challenge_id);
                if (startChallengeResult.IsSuccessResult())
                {
                    var userTrackChallenge = await GetChallengeStatusAsync(startChallengeResult.item);
                    startChallengeResult.item = userTrackChallenge;
                }
                return startChallengeResult;
            });
        }

        /// <summary>
        /// Completes by user track challenge id. On success the item is replaced with the full
        /// status. The user is then replaced with the meta from the SDK response, not refetched,
        /// and the new point total is broadcast.
        /// </summary>
        public Task<ItemResult<UserTrackChallenge, UserSlim>> CompleteChallengeAsync(UserTrackChallenge userTrackChallenge)
        {
            return ExecuteFunctionAsync(async () =>
            {
                var completeChallengeResult = await SDK.CompleteChallengeAsync(userTrackChallenge.user_track_challenge_id);
                if (completeChallengeResult.IsSuccessResult())
                {
                    // The completion response lacks some challenge fields, so the status is
                    // re-read. A failed re-read leaves item null on a success result.
                    var updatedUserTrackChallenge = await GetChallengeStatusAsync(completeChallengeResult.item);
                    completeChallengeResult.item = updatedUserTrackChallenge;

                    //User Info
                    UserProtocol.ReplaceUser(completeChallengeResult.meta);
                    // The broadcast total comes from the same meta object just passed to
                    // ReplaceUser, so both carry the same value.
                    Messaging.Send(new PointsChangedMessage { Points = completeChallengeResult.meta.total_points });
                }
                return completeChallengeResult;
            });
        }

        /// <summary>
        /// Finds the first in-progress challenge of type InfiniteStreak in the cached fetch. It
        /// returns null when there is none or the fetch failed. A streak restarted on the same UTC
        /// day it was broken clears both stored infinite-streak milestone records, so their modals
        /// can be shown again.
        /// </summary>
        public Task<UserTrackChallenge> GetCurrentStreakInfiniteChallengeAsync()
        {
            return ExecuteFunctionAsync(async () =>
            {
                UserTrackChallenge challenge = null;

                var availableChallengesResult = await GetAvailableChallengesIfNecessaryAsync();
                if (availableChallengesResult.IsSuccessResult())
                {
                    // Only the first matching in-progress item is used. in_progress is expected to
                    // be non-null on a successful result.
                    challenge = availableChallengesResult.item.in_progress.FirstOrDefault((t) => t.track_challenge.challenge_type == SDKChallengeType.InfiniteStreak);
                    if (challenge is not null)
                    {
                        if (challenge.streak_broken_utc.HasValue)
                        {
                            // The comparison is on UTC calendar dates. A break at 23:00 UTC
                            // yesterday does not match today, so the stored milestone flags are
                            // kept.
                            if (challenge.streak_broken_utc.Value.Date == DateTime.UtcNow.Date)
                            {
                                //Reset InfiniteStreak milestone data if the user restarted the streak on the same day it was broken
                                AppPreferencesUtility.ResetStreakInfiniteHolidayMilestoneData();
                                // Both the holiday and the regular records are cleared, so
                                // GetStreakInfiniteHolidayModalsIfNecessary and
                                // GetStreakInfiniteModalsIfNecessary start from empty flags.
                                AppPreferencesUtility.ResetStreakInfiniteMilestoneData();
                            }
                        }
                    }
                }

                return challenge;
            });
        }

        /// <summary>
        /// Builds intro modal items from track challenges the user has not started. Each is wrapped
        /// in a new UserTrackChallenge whose only set member is track_challenge, so these items
        /// carry no progress, ids or dates. Results are sorted by config priority.
        /// </summary>
        public Task<List<IChallenge>> GetChallengesForIntroModalIfNecessaryAsync()
        {
            return ExecuteFunctionAsync(async () =>
            {
                var introModalChallenges = new List<IChallenge>();

                List<TrackChallenge> missionChallenges = null;
                List<TrackChallenge> streakChallenges = null;
                // As in the milestone method, both lookups run concurrently and share one fetch.
                // Each yields null when its feature is off.
                var missionChallengesTask = GetIntroModalMissionChallengesIfNecessaryAsync().ContinueWith(task =>
                {
                    missionChallenges = task.Result;
                });
                var streakChallengesTask = GetIntroModalStreakChallengeIfNecessaryAsync().ContinueWith(task =>
                {
                    streakChallenges = task.Result;
                });
                await Task.WhenAll(missionChallengesTask, streakChallengesTask);

                if (missionChallenges is not null)
                {
                    foreach (var missionChallenge in missionChallenges)
                    {
                        // Here instant redemption is tested before special tile, the reverse of
                        // the other two builders. A mission flagged as both is therefore shown as
                        // instant redemption, or dropped when that feature is off.
                        if (missionChallenge.track_challenge_config.mission.instant_redemption_challenge)
                        {
                            if (IsInstantRedemptionEnabled)
                            {
                                // The wrapper only sets track_challenge, which is all the priority
                                // sort below reads.
                                introModalChallenges.Add(new Challenge
                                {
                                    Type = ChallengeType.InstantRedemption,
                                    UserTrackChallenge = new UserTrackChallenge
                                    {
                                        track_challenge = missionChallenge
                                    }
                                });
                            }
                        }
                        else if (missionChallenge.track_challenge_config.mission.special_tile_challenge)
                        {
                            // Special tile intro items use the plain Challenge type, like the
                            // instant redemption items.
                            introModalChallenges.Add(new Challenge
                            {
                                Type = ChallengeType.SpecialTile,
                                UserTrackChallenge = new UserTrackChallenge
                                {
                                    track_challenge = missionChallenge
                                }
                            });
                        }
                        else
                        {
                            // Missions with neither flag become survey intro items.
                            introModalChallenges.Add(new MissionChallenge
                            {
                                Type = ChallengeType.Survey,
                                UserTrackChallenge = new UserTrackChallenge
                                {
                                    track_challenge = missionChallenge
                                }
                            });
                        }
                    }
                }

                if (streakChallenges is not null)
                {
                    foreach (var streakChallenge in streakChallenges)
                    {
                        // Every available streak challenge returned by the streak intro lookup
                        // becomes one streak intro item.
                        introModalChallenges.Add(new StreakChallenge
                        {
                            Type = ChallengeType.Streak,
                            UserTrackChallenge = new UserTrackChallenge
                            {
                                track_challenge = streakChallenge
                            }
                        });
                    }
                }

                // The sort key reads track_challenge.track_challenge_config directly from each
                // wrapped track challenge.
                introModalChallenges = introModalChallenges.OrderBy(challenge => challenge.UserTrackChallenge.track_challenge.track_challenge_config.priority).ToList();

                return introModalChallenges;
            });
        }

        /// <summary>
        /// Remembers the mission challenge whose completion prompt was shown, so the next milestone check records it as shown.
        /// </summary>
        public void SaveMissionChallengeMilestoneCompletePromptData(UserTrackChallenge userTrackChallenge)
        {
            // Only the pending id is overwritten. The stored dictionary of already prompted
            // challenges is kept, so two calls before the next milestone check leave only the
            // second id pending.
            ExecuteMethod(() =>
            {
                // Preferences may hold no record yet, in which case a fresh one is created and
                // saved.
                var milestoneCompletePromptData = AppPreferencesUtility.GetChallengeMilestoneCompletePromptData() ?? new ChallengeMilestoneCompletePromptData();
                milestoneCompletePromptData.UserTrackChallengeID = userTrackChallenge.user_track_challenge_id;
                AppPreferencesUtility.SetChallengeMilestoneCompletePromptData(milestoneCompletePromptData);
            });
        }

        /// <summary>
        /// Asks the SDK to award the infinite streak only when the local database reports zero
        /// missions. Otherwise it returns null without making a request.
        /// </summary>
        public Task<UserTrackChallenge> AwardStreakInfiniteChallengeIfNecessary()
        {
            return ExecuteFunctionAsync(async () =>
            {
                UserTrackChallenge result = null;

                if (API.Application.Data.Database.GetMissionsCount() == 0)
                {
                    var awardInfiniteStreakResult = await API.Application.Data.SDK.AwardInfiniteStreakAsync();
                    if (awardInfiniteStreakResult.IsSuccessResult())
                    {
                        // On success, the first in-progress InfiniteStreak challenge from the
                        // response is returned. The result is null if in_progress is null or holds
                        // none.
                        result = awardInfiniteStreakResult.item.in_progress?.FirstOrDefault((t) => t.track_challenge.challenge_type == SDKChallengeType.InfiniteStreak);
                    }
                }

                return result;
            });
        }

        /// <summary>
        /// Returns null, not an empty list, when the config has no milestone list or no milestone
        /// awards points. Otherwise it returns a list that may be empty, with holiday modals first
        /// and then regular completion modals. Both helpers persist their shown flags as they go,
        /// so each modal is returned once.
        /// </summary>
        public Task<List<IChallenge>> GetStreakInfiniteModalsIfNecessaryAsync(UserTrackChallenge userTrackChallenge, bool refreshPointsIfNecessary = false)
        {
            return ExecuteFunctionAsync(async () =>
            {
                // The null-conditional chain covers a missing track_challenge or config.
                // userTrackChallenge itself must be non-null.
                if (userTrackChallenge.track_challenge?.track_challenge_config?.streak_infinite_milestones is null)
                {
                    return null;
                }

                // Milestones whose award_points is zero or less count as disabled and are passed
                // to neither helper.
                var enabledMilestones = userTrackChallenge.track_challenge.track_challenge_config.streak_infinite_milestones
                    .Where((t) => t.award_points > 0).ToList();
                if (enabledMilestones.Count == 0)
                {
                    return null;
                }

                var challenges = new List<IChallenge>();

                // Null means no enabled holiday milestones are configured, which the check below
                // treats the same as an empty list.
                var holidayMilestoneChallenges = GetStreakInfiniteHolidayModalsIfNecessary(userTrackChallenge, enabledMilestones);
                if (holidayMilestoneChallenges is not null &&
                    holidayMilestoneChallenges.Count > 0)
                {
                    challenges.AddRange(holidayMilestoneChallenges);
                }

                // Runs after the holiday pass. Both passes may set challenge_duration on the same
                // userTrackChallenge object, and the last match wins.
                var milestoneChallenges = GetStreakInfiniteModalsIfNecessary(userTrackChallenge, enabledMilestones);
                if ( milestoneChallenges is not null &&
                     milestoneChallenges.Count > 0 )
                {
                    challenges.AddRange(milestoneChallenges);
                }

                // The refresh only happens when at least one modal is returned and the caller
                // asked for it, which avoids a forced user fetch on ordinary calls.
                if (challenges.Count > 0 &&
                    refreshPointsIfNecessary)
                {
                    // Totals before and after a forced refresh are compared, so a message goes out
                    // only when the balance changed. For example, 1200 before and 1450 after sends
                    // 1450.
                    var oldUser = UserProtocol.CurrentUser;
                    await UserProtocol.RefreshUserIfRequiredAsync(forceRefresh: true);
                    var newUser = UserProtocol.CurrentUser;
                    if (oldUser.total_points != newUser.total_points)
                    {
                        Messaging.Send(new PointsChangedMessage { Points = newUser.total_points });
                    }
                }

                return challenges;
            });
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Retrieves the in progress and complete mission challenges.
        /// </summary>
        private Task<List<UserTrackChallenge>> GetCurrentMissionChallengesAsync()
        {
            // Awaits the in-progress list and then the completed list; both read the shared cached
            // fetch. A failed fetch makes both null, and they become empty lists, so the result is
            // an empty list rather than null.
            return ExecuteFunctionAsync(async () =>
            {
                var inProgressChallenges = await GetInProgressMissionChallengesAsync();
                var completedChallenges = await GetCompletedMissionChallengesAsync();

                if (inProgressChallenges is null)
                {
                    inProgressChallenges = new List<UserTrackChallenge>();
                }
                if (completedChallenges is null)
                {
                    completedChallenges = new List<UserTrackChallenge>();
                }
                // The filter reads completed_utc.Value, so every completed mission item is
                // expected to carry a completion time.
                if (completedChallenges.Count > 0)
                {
                    //Return completed challenges completed today only
                    completedChallenges = completedChallenges.Where(t => t.completed_utc.Value.Date == DateTime.UtcNow.Date).ToList();
                }

                // Union drops duplicates as judged by the type's equality. In-progress items come
                // first.
                return inProgressChallenges.Union(completedChallenges).ToList();
            });
        }

        /// <summary>
        /// Retrieves the in progress and complete streak challenges.
        /// </summary>
        private Task<List<UserTrackChallenge>> GetCurrentStreakChallengesAsync()
        {
            // Same shape as the mission version, but it returns null when streak challenges are
            // off. In-progress streaks must have been updated since midnight UTC yesterday.
            return ExecuteFunctionAsync(async () =>
            {
                if (IsStreakChallengesEnabled is false)
                {
                    return null;
                }

                var inProgressChallenges = await GetInProgressStreakChallengesAsync();
                var completedChallenges = await GetCompletedStreakChallengesAsync();

                if (inProgressChallenges is null)
                {
                    inProgressChallenges = new List<UserTrackChallenge>();
                }
                if (completedChallenges is null)
                {
                    completedChallenges = new List<UserTrackChallenge>();
                }
                // Completed streaks are already limited to awarded ones, and this keeps only those
                // completed on today's UTC date.
                if (completedChallenges.Count > 0)
                {
                    //Return completed challenges completed today only
                    completedChallenges = completedChallenges.Where(t => t.completed_utc.Value.Date == DateTime.UtcNow.Date).ToList();
                }

                return inProgressChallenges.Union(completedChallenges).ToList();
            });
        }

        /// <summary>
        /// Returns a list of new mission challenges.
        /// 1. New Completed challenges will be returned, if there are any. For new completed challenges we'll check if we already showed a milestone bar to user for that challenge or not.
        /// </summary>
        private Task<List<UserTrackChallenge>> GetMissionChallengesMilestoneIfNecessaryAsync()
        {
            // Decides which mission challenges get a milestone prompt. Completed missions from
            // today that were never prompted come first. Each in-progress mission's progress is
            // then bucketed against MISSION_CHALLENGES_MILESTONE_PERCENTS_TO_CROSS and compared
            // with the bucket stored for it. Bookkeeping is saved before returning. If a mission
            // was completed here, the user is refreshed and points are broadcast.
            return ExecuteFunctionAsync(async () =>
            {
                if (IsMissionChallengesEnabled is false)
                {
                    return null;
                }

                // This flag is set when any in-progress mission is completed in this pass and is
                // not reset per mission. From then on, later in-progress missions in the same pass
                // are not added as progress prompts.
                var didCompleteChallenge = false;
                var milestoneChallenges = new List<UserTrackChallenge>();

                // Loaded once, updated in memory in the in-progress loop, and written back after
                // both loops.
                var missionMilestoneDatas = AppPreferencesUtility.GetMissionChallengesMilestoneData();
                var milestoneCompletePromptData = AppPreferencesUtility.GetChallengeMilestoneCompletePromptData();
                // No stored record means no mission has been prompted yet, so an empty record is
                // used and later saved if it gains entries.
                if (milestoneCompletePromptData is null)
                {
                    milestoneCompletePromptData = new ChallengeMilestoneCompletePromptData();
                }

                //Get the completed mission challenge first so the mission progress would show 100%
                var completedMissionChallenges = await GetCompletedMissionChallengesAsync();
                if (completedMissionChallenges is not null &&
                    completedMissionChallenges.Count > 0)
                {
                    // A pending id left by SaveMissionChallengeMilestoneCompletePromptData is
                    // moved into the dictionary with the current local time and then cleared. That
                    // mission therefore counts as already prompted in the loop below.
                    if (milestoneCompletePromptData.UserTrackChallengeID != Guid.Empty)
                    {
                        //The app may have called the api to complete the challenge but responded with an error but the challenge was completed on the backend so get when we prompted the user in normal progression
                        milestoneCompletePromptData.UserTrackChallengeDates.TryAdd(milestoneCompletePromptData.UserTrackChallengeID, DateTime.Now);
                        milestoneCompletePromptData.UserTrackChallengeID = Guid.Empty;
                    }

                    foreach (var completedMissionChallenge in completedMissionChallenges)
                    {
                        // Completed missions dated other than today (UTC) are skipped. A
                        // completion with no date still passes through.
                        if (completedMissionChallenge.completed_utc.HasValue &&
                            completedMissionChallenge.completed_utc.Value.Date != DateTime.UtcNow.Date)
                        {
                            continue;
                        }

                        // A lookup miss leaves date at default(DateTime), which equals
                        // DateTime.MinValue and marks the mission as never prompted. It is then
                        // recorded with the local time, so it is added once.
                        milestoneCompletePromptData.UserTrackChallengeDates.TryGetValue(completedMissionChallenge.user_track_challenge_id, out DateTime date);
                        if (date == DateTime.MinValue)
                        {
                            milestoneCompletePromptData.UserTrackChallengeDates.TryAdd(completedMissionChallenge.user_track_challenge_id, DateTime.Now);
                            milestoneChallenges.Add(completedMissionChallenge);
                        }
                    }
                }

                // Read after the completed list; both come from the same cached fetch.
                var inProgressChallenges = await GetInProgressMissionChallengesAsync();
                if (inProgressChallenges is not null &&
                    inProgressChallenges.Count > 0)
                {
                    // A stored last-percent-crossed value greater than 0 is written straight to
                    // preferences under the first in-progress mission's id, replacing that
                    // mission's entry.
                    var lastPercentCrossed = AppPreferencesUtility.GetMissionChallengeMilestoneLastPercentCrossed();
                    if (lastPercentCrossed > 0)
                    {
                        var holdingMilestoneUserTrackChallenge = inProgressChallenges.FirstOrDefault();
                        var currentMilestone = new MissionChallengeMilestoneData
                        {
                            LastPercentCrossed = lastPercentCrossed,
                            UserTrackChallengeID = holdingMilestoneUserTrackChallenge.user_track_challenge_id
                        };
                        var currentMilestones = AppPreferencesUtility.GetMissionChallengesMilestoneData();
                        // List.Remove returns false when given null, so this is harmless when no
                        // entry matches.
                        currentMilestones.Remove(currentMilestones.FirstOrDefault(t => t.UserTrackChallengeID == holdingMilestoneUserTrackChallenge.user_track_challenge_id));
                        currentMilestones.Add(currentMilestone);
                        AppPreferencesUtility.SetMissionChallengesMilestoneData(currentMilestones);
                    }

                    foreach (var userTrackChallenge in inProgressChallenges)
                    {
                        // Reuses the stored bucket for this mission, or starts a new one at 0 for
                        // a mission seen for the first time.
                        var missionMilestoneData = missionMilestoneDatas.FirstOrDefault(t => t.UserTrackChallengeID == userTrackChallenge.user_track_challenge_id);
                        if (missionMilestoneData is null)
                        {
                            missionMilestoneData = new MissionChallengeMilestoneData
                            {
                                UserTrackChallengeID = userTrackChallenge.user_track_challenge_id,
                                LastPercentCrossed = 0
                            };
                        }
                        // Remove-then-add keeps a single entry per user track challenge id in the
                        // list saved at the end.
                        missionMilestoneDatas.Remove(missionMilestoneDatas.FirstOrDefault(t => t.UserTrackChallengeID == userTrackChallenge.user_track_challenge_id));
                        missionMilestoneDatas.Add(missionMilestoneData);

                        //Mission Challenge Progress
                        var progress = (double)userTrackChallenge.progress.mission.mission_count / userTrackChallenge.track_challenge.track_challenge_config.mission.required_mission_count * 100;
                        // Progress is mission_count over required_mission_count as a percent; for
                        // example, 3 of 4 missions gives 75. The loop picks the first threshold
                        // strictly above that progress. If progress meets or passes every
                        // threshold, the value stays 0.
                        int thresholdAcheivedPercent = 0;
                        foreach (int thresholdPercent in AppAssumptions.MISSION_CHALLENGES_MILESTONE_PERCENTS_TO_CROSS)
                        {
                            //Get the first index where user's progress is less than in percentage list
                            if (progress < thresholdPercent)
                            {
                                thresholdAcheivedPercent = thresholdPercent;
                                break;
                            }
                        }

                        // IndexOf returns -1 for any value absent from the list, including 0 when
                        // 0 is not one of the thresholds.
                        var lastPercentIndex = AppAssumptions.MISSION_CHALLENGES_MILESTONE_PERCENTS_TO_CROSS.IndexOf(missionMilestoneData.LastPercentCrossed);
                        var currentProgressIndex = AppAssumptions.MISSION_CHALLENGES_MILESTONE_PERCENTS_TO_CROSS.IndexOf(thresholdAcheivedPercent);

                        // Example with thresholds 50 and 100: progress 60 picks 100, which is
                        // index 1. A stored 50, at index 0, means this step was already prompted,
                        // so the mission is skipped. A stored 0 gives index -1, so the final
                        // branch stores 50 and prompts. Progress of 100 or more picks nothing,
                        // giving index -1, and takes the next branch.
                        if (lastPercentIndex == (currentProgressIndex - 1))
                        {
                            //Ignoring If user is progressing progressively from last state to next state (to avoid showing modals multiple times for the same threshold)
                            continue;
                        }
                        else if (currentProgressIndex == -1)
                        {
                            //If user progressed too much such that we missed showing some progress states - update user progress state silently (dont show any modal)
                            missionMilestoneData.LastPercentCrossed = AppAssumptions.MISSION_CHALLENGES_MILESTONE_PERCENTS_TO_CROSS.Last();

                            //Check if we marked the mission complete successfully if not, do that
                            if (userTrackChallenge.awarded_utc.HasValue &&
                                userTrackChallenge.awarded_utc.Value != DateTime.UnixEpoch)
                            {
                                //Mission is already awarded
                            }
                            else
                            {
                                // The mission has reached every threshold. Unless awarded_utc
                                // holds a real time (not null and not the Unix epoch), the mission
                                // is completed now through CompleteChallengeAsync, which also
                                // replaces the user and broadcasts points.
                                var completeResult = await CompleteChallengeAsync(userTrackChallenge);
                                if (completeResult.IsSuccessResult())
                                {
                                    // A successful completion is recorded as prompted, so the
                                    // completed-mission pass of a later call will not prompt it
                                    // again. Its refreshed item replaces the in-progress one in
                                    // the result.
                                    milestoneCompletePromptData.UserTrackChallengeDates.TryAdd(userTrackChallenge.user_track_challenge_id, DateTime.Now);
                                    didCompleteChallenge = true;
                                    milestoneChallenges.Add(completeResult.item);
                                }
                            }
                        }
                        else if (currentProgressIndex == 0)
                        {
                            //If user is still below the first threshold then mark it and move on
                            missionMilestoneData.LastPercentCrossed = 0;
                            // This branch is only reached when the stored value has a list index.
                            // A stored value absent from the list already matched -1 == 0 - 1
                            // above and was skipped. Below the first threshold nothing is
                            // prompted.
                            continue;
                        }
                        else
                        {
                            // Progress moved more than one bucket forward or back, so the bucket
                            // just below the current one is stored and the mission is prompted.
                            // For example, thresholds 25, 50, 75 and 100 with a stored 50 and
                            // progress 90 pick 100 (index 3) and store 75.
                            var progressIndex = currentProgressIndex - 1;
                            missionMilestoneData.LastPercentCrossed = AppAssumptions.MISSION_CHALLENGES_MILESTONE_PERCENTS_TO_CROSS[progressIndex];
                        }

                        // Adds the mission for its new bucket. This is also reached from the
                        // all-thresholds branch when completion was skipped because the mission
                        // was already awarded, or when completion failed.
                        if (!didCompleteChallenge)
                        {
                            milestoneChallenges.Add(userTrackChallenge);
                        }
                    }
                }

                // Prompt bookkeeping is written only when it holds entries, while the per-mission
                // buckets are always written.
                if (milestoneCompletePromptData.UserTrackChallengeDates.Count > 0)
                {
                    AppPreferencesUtility.SetChallengeMilestoneCompletePromptData(milestoneCompletePromptData);
                }
                AppPreferencesUtility.SetMissionChallengesMilestoneData(missionMilestoneDatas);

                if (didCompleteChallenge)
                {
                    // Waits half a second, then forces a user refresh so the broadcast total
                    // reflects the completion made above.
                    await Task.Delay(500);
                    await UserProtocol.RefreshUserIfRequiredAsync(forceRefresh: true);
                    
                    //Refresh the points bar and other in app UI elements
                    Messaging.Send(new PointsChangedMessage { Points = UserProtocol.CurrentUser.total_points });
                }

                return milestoneChallenges;
            });
        }

        /// <summary>
        /// Returns a list of holiday streak challenges.
        /// 1. New Completed challenges will be returned, if there are any.
        /// </summary>
        private List<IChallenge> GetStreakInfiniteHolidayModalsIfNecessary(UserTrackChallenge userTrackChallenge,
                                                                           List<StreakInfiniteMileStone> enabledMilestones)
        {
            // Reads holiday milestones from a JSON feature flag, keeps the enabled ones, and
            // returns null when there are none. Each of the two handled holiday types is matched
            // to an enabled streak milestone with the same required count. While the streak has
            // not passed that count, the method can yield one intro modal and one completion modal
            // per stored record. Other holiday types are ignored.
            return ExecuteFunction(() =>
            {
                var introModalChallenges = new List<IChallenge>();

                // A missing or unparsable flag value ends up as null here and returns null below,
                // as an empty list would.
                var holidayMilestones = API.AppFeatureFlagService.GetJsonVariation<List<HolidayStreakMilestone>>(AppFeature.HolidayStreakMilestones)?.Where((t) => t.Enabled).ToList();
                if (holidayMilestones is null || holidayMilestones.Count == 0)
                {
                    return null;
                }
                var holidayMilestoneDatas = AppPreferencesUtility.GetStreakInfiniteHolidayMilestoneData();

                foreach (var holidayMilestone in holidayMilestones)
                {
                    // Only the two listed holiday types produce modals. Any other type falls out
                    // of the switch with no effect.
                    switch (holidayMilestone.HolidayType)
                    {
                        case HolidayType.NewYears2025:
                        case HolidayType.ValentinesDay2025:
                            {
                                // Example with a holiday needing 7: a streak of 5 shows the intro
                                // once, a streak of 7 shows the completion once, and a streak of 8
                                // shows neither and creates no record.
                                var streakInfiniteMilestone = enabledMilestones.FirstOrDefault((t) => t.required_streak_count == holidayMilestone.RequiredStreakCount);
                                if (streakInfiniteMilestone != null &&
                                    userTrackChallenge.streak_count <= streakInfiniteMilestone.required_streak_count)
                                {
                                    // Records are keyed by streak count, not by holiday, so two
                                    // holidays with the same required count share one record.
                                    var holidayMilestoneData = holidayMilestoneDatas.FirstOrDefault((t) => t.StreakCount == streakInfiniteMilestone.required_streak_count);
                                    var needsToBeAdded = false;
                                    if (holidayMilestoneData is null)
                                    {
                                        needsToBeAdded = true;
                                        holidayMilestoneData = new StreakInfiniteHolidayMilestoneData
                                        {
                                            StreakCount = streakInfiniteMilestone.required_streak_count,
                                        };
                                    }
                                    // Strictly below the count gives the intro. Equal gives the
                                    // completion, so one call never yields both for the same
                                    // holiday.
                                    if (!holidayMilestoneData.HasShownIntroMilestone &&
                                        userTrackChallenge.streak_count < streakInfiniteMilestone.required_streak_count)
                                    {
                                        // Overwrites challenge_duration on the caller's object, so
                                        // the modal carries the milestone count as its duration.
                                        userTrackChallenge.track_challenge.challenge_duration = streakInfiniteMilestone.required_streak_count;
                                        introModalChallenges.Add(new StreakInfiniteChallenge
                                        {
                                            Type = ChallengeType.StreakInfinite,
                                            UserTrackChallenge = userTrackChallenge,
                                            StreakInfiniteMilestone = streakInfiniteMilestone,
                                            HolidayStreakMilestone = holidayMilestone
                                        });
                                        // The flag is set in memory and persisted by the save
                                        // after the loop.
                                        holidayMilestoneData.HasShownIntroMilestone = true;
                                    }
                                    if (!holidayMilestoneData.HasShownCompletionMilestone &&
                                        userTrackChallenge.streak_count == streakInfiniteMilestone.required_streak_count)
                                    {
                                        userTrackChallenge.track_challenge.challenge_duration = streakInfiniteMilestone.required_streak_count;
                                        introModalChallenges.Add(new StreakInfiniteChallenge
                                        {
                                            Type = ChallengeType.StreakInfinite,
                                            UserTrackChallenge = userTrackChallenge,
                                            StreakInfiniteMilestone = streakInfiniteMilestone,
                                            HolidayStreakMilestone = holidayMilestone
                                        });
                                        holidayMilestoneData.HasShownCompletionMilestone = true;
                                    }
                                    if (needsToBeAdded)
                                    {
                                        // A new record is appended only once, after both checks
                                        // have updated its flags.
                                        holidayMilestoneDatas.Add(holidayMilestoneData);
                                    }
                                }
                                break;
                            }
                    }

                }

                // Saved whenever any enabled holiday milestone exists, even if no modal was
                // produced.
                AppPreferencesUtility.SetStreakInfiniteHolidayMilestoneData(holidayMilestoneDatas);

                return introModalChallenges;
            }, currentPlacement: null, measure: false);
        }

        /// <summary>
        /// Returns a list of new streak infinite challenges.
        /// 1. New Completed streak challenges will be returned, if there are any.
        /// </summary>
        private List<IChallenge> GetStreakInfiniteModalsIfNecessary(UserTrackChallenge userTrackChallenge,
                                                                    List<StreakInfiniteMileStone> enabledMilestones)
        {
            // For each enabled milestone whose required count equals the current streak and has
            // not been shown, returns one completion modal and sets a shown flag keyed by streak
            // count. Only equality matches, so a streak count that matches no milestone yields
            // nothing. The flags are cleared by ResetStreakInfiniteMilestoneData, which
            // GetCurrentStreakInfiniteChallengeAsync calls when a streak is restarted on the day
            // it broke.
            return ExecuteFunction(() =>
            {
                var streakInfiniteChallenges = new List<IChallenge>();

                var milestoneDatas = AppPreferencesUtility.GetStreakInfiniteMilestoneData();

                foreach (var streakInfiniteMilestone in enabledMilestones)
                {
                    // A new record is only added to the list if its milestone fires. Removing a
                    // new record that is not in the list does nothing.
                    var currentMilestone = milestoneDatas.FirstOrDefault((t) => t.StreakCount == streakInfiniteMilestone.required_streak_count);
                    if (currentMilestone is null)
                    {
                        currentMilestone = new StreakInfiniteMilestoneData();
                    }
                    // Example: milestones at 7 and 30 with a streak of 7 yield the 7 modal once.
                    // At 8 nothing matches, and at 30 the 30 modal fires.
                    if (!currentMilestone.HasShownCompletionMilestone &&
                        userTrackChallenge.streak_count == streakInfiniteMilestone.required_streak_count)
                    {
                        //Remove previously saved values and re-add, there could be cases where the challenge was completed but the API was called twice, to avoid showing two modals, just delete the previously saved values as well
                        milestoneDatas.Remove(currentMilestone);

                        // Sets challenge_duration on the shared object to the milestone count, as
                        // the holiday pass does.
                        userTrackChallenge.track_challenge.challenge_duration = streakInfiniteMilestone.required_streak_count;
                        var challenge = new StreakInfiniteChallenge
                        {
                            Type = ChallengeType.StreakInfinite,
                            UserTrackChallenge = userTrackChallenge,
                            StreakInfiniteMilestone = streakInfiniteMilestone
                        };
                        streakInfiniteChallenges.Add(challenge);

                        // StreakCount is assigned here because a newly created record starts
                        // without it.
                        currentMilestone.StreakCount = streakInfiniteMilestone.required_streak_count;
                        currentMilestone.HasShownCompletionMilestone = true;
                        milestoneDatas.Add(currentMilestone);
                    }
                }

                // Written on every call, even when nothing fired.
                AppPreferencesUtility.SetStreakInfiniteMilestoneData(milestoneDatas);

                return streakInfiniteChallenges;
            }, currentPlacement: null, measure: false);
        }

        /// <summary>
        /// Returns a list of new streak challenges.
        /// 1. New Completed challenges will be returned, if there are any.
        /// </summary>
        private Task<List<UserTrackChallenge>> GetStreakChallengesMilestoneIfNecessaryAsync()
        {
            // Prompts each in-progress streak once, when its count equals
            // STREAK_MILESTONE_MODAL_THRESHOLD_COUNT, and each awarded streak completion once
            // regardless of date. Flags keyed by user track challenge id make these one-time
            // prompts. A streak prompted while in progress is not prompted again on completion,
            // because the same record is found.
            return ExecuteFunctionAsync(async () =>
            {
                if (IsStreakChallengesEnabled is false)
                {
                    return null;
                }

                var milestoneChallenges = new List<UserTrackChallenge>();

                // Loaded once; both loops update it in memory, and it is saved at the end.
                var milestoneData = AppPreferencesUtility.GetStreakChallengesMilestoneData();

                var inProgressChallenges = await GetInProgressStreakChallengesAsync();
                if (inProgressChallenges is not null &&
                    inProgressChallenges.Count > 0)
                {
                    foreach (var streakChallenge in inProgressChallenges)
                    {
                        // Reuses the stored flag for this challenge, or starts one as not shown.
                        var currentMilestone = milestoneData.FirstOrDefault((t) => t.UserTrackChallengeID == streakChallenge.user_track_challenge_id);
                        if (currentMilestone is null)
                        {
                            currentMilestone = new StreakChallengeMilestoneData
                            {
                                HasShownMilestone = false,
                                UserTrackChallengeID = streakChallenge.user_track_challenge_id
                            };
                        }

                        //Remove previously saved values and re-add, there could be cases where the challenge was completed but the API was called twice, to avoid showing two modals, just delete the previously saved values as well
                        milestoneData.Remove(milestoneData.FirstOrDefault((t) => t.UserTrackChallengeID == streakChallenge.user_track_challenge_id));
                        // Remove-then-add keeps one record per id.
                        milestoneData.Add(currentMilestone);

                        //Streak Challenge Milestone
                        if (currentMilestone.HasShownMilestone is false &&
                            streakChallenge.streak_count == AppAssumptions.STREAK_MILESTONE_MODAL_THRESHOLD_COUNT)
                        {
                            // Set before the save at the end, so the prompt is recorded even if
                            // the UI never shows it.
                            currentMilestone.HasShownMilestone = true;
                            milestoneChallenges.Add(streakChallenge);
                        }
                    }
                }

                // Besides listing completions, this call may overwrite the stored user's point
                // total and broadcast it when a streak was awarded today.
                var completedChallenges = await GetCompletedStreakChallengesAsync();
                if (completedChallenges is not null &&
                    completedChallenges.Count > 0)
                {
                    foreach (var completedChallenge in completedChallenges)
                    {
                        var currentMilestone = milestoneData.FirstOrDefault((t) => t.UserTrackChallengeID == completedChallenge.user_track_challenge_id);
                        if (currentMilestone is null)
                        {
                            currentMilestone = new StreakChallengeMilestoneData
                            {
                                HasShownMilestone = false,
                                UserTrackChallengeID = completedChallenge.user_track_challenge_id
                            };
                        }

                        //Remove previously saved values and re-add, there could be cases where the challenge was completed but the API was called twice, to avoid showing two modals, just delete the previously saved values as well
                        milestoneData.Remove(milestoneData.FirstOrDefault((t) => t.UserTrackChallengeID == completedChallenge.user_track_challenge_id));
                        milestoneData.Add(currentMilestone);

                        // A completion is prompted only if no earlier prompt was recorded for that
                        // id, whether that prompt came from the threshold or from an earlier
                        // completion.
                        if (currentMilestone.HasShownMilestone is false)
                        {
                            currentMilestone.HasShownMilestone = true;
                            milestoneChallenges.Add(completedChallenge);
                        }
                    }
                }

                // Saved on every call, including when neither list had items.
                AppPreferencesUtility.SetStreakChallengesMilestoneData(milestoneData);

                return milestoneChallenges;
            });
        }

        /// <summary>
        /// Retrieves the available mission challenges.
        /// The UI will be presenting intro modal for these specific challenges.
        /// </summary>
        private Task<List<TrackChallenge>> GetIntroModalMissionChallengesIfNecessaryAsync()
        {
            // Returns available missions not yet completed whose eligibility threshold is at or
            // below the total awaited from TotalMissionCountTaskCompletionSource. Returns null
            // when the feature is off or nothing is available, and an empty list when nothing
            // qualifies.
            return ExecuteFunctionAsync(async () =>
            {
                if (IsMissionChallengesEnabled is false)
                {
                    return null;
                }

                var availableChallenges = await GetAvailableMissionChallengesAsync();
                if (availableChallenges is null ||
                    availableChallenges.Count == 0)
                {
                    return null;
                }

                var challenges = new List<TrackChallenge>();
                // Waits until the mission protocol completes this source. For example, a total of
                // 12 admits missions with thresholds up to 12.
                var user = await API.Application.MissionProtocol.TotalMissionCountTaskCompletionSource.Task;

                foreach (var availableChallenge in availableChallenges)
                {
                    var threshold = availableChallenge.track_challenge_config.mission.mission_eligibility_threshold;
                    if (user >= threshold)
                    {
                        challenges.Add(availableChallenge);
                    }
                }
                return challenges;
            });
        }

        /// <summary>
        /// Retrieves the available streak challenges.
        /// The UI will be presenting intro modal for these specific challenges.
        /// </summary>
        private Task<List<TrackChallenge>> GetIntroModalStreakChallengeIfNecessaryAsync()
        {
            return ExecuteFunctionAsync(async () =>
            {
                if (IsStreakChallengesEnabled is false)
                {
                    return null;
                }

                // An empty list is turned into null, matching the disabled case.
                var availableChallenges = await GetAvailableStreakChallengesAsync();
                if (availableChallenges is not null &&
                    availableChallenges.Count > 0)
                {
                    return availableChallenges;
                }
                return null;
            });
        }

        /// <summary>
        /// Retrieves the stats of a challenge. The SDK doesn't return a lot of the information you get when you start a challenge in the /challenges endpoint so if you need that data it needs to be retrieved from this method.
        /// </summary>
        private Task<UserTrackChallenge> GetChallengeStatusAsync(UserTrackChallenge userTrackChallenge)
        {
            // Returns the status item on success and null otherwise, so callers get no error
            // detail from the SDK.
            return ExecuteFunctionAsync(async () =>
            {
                var getChallengeStatusResult = await SDK.GetChallengeStatusAsync(userTrackChallenge.user_track_challenge_id);
                if (getChallengeStatusResult.IsSuccessResult())
                {
                    return getChallengeStatusResult.item;
                }

                return null;
            });
        }

        /// <summary>
        /// Retrieves the available mission challenges.
        /// We want the available challenges that have not been notified to the user so they can be presented as intro challenges.
        /// </summary>
        private Task<List<TrackChallenge>> GetAvailableMissionChallengesAsync()
        {
            // Excludes every available mission whose track id appears among completed missions of
            // any date, then orders newest start_utc first. Returns null when the fetch failed.
            return ExecuteFunctionAsync(async () =>
            {
                var availableChallengesResult = await GetAvailableChallengesIfNecessaryAsync();
                if (availableChallengesResult.IsSuccessResult())
                {
                    var completedChallenges = availableChallengesResult.item.completed.Where(t => t.track_challenge?.challenge_type == SDKChallengeType.Mission).ToList();
                    var challengeGuids = completedChallenges.Select(t => t.track_challenge_id).ToList();
                    var availableChallenges = availableChallengesResult.item.available
                        .Where((t) => challengeGuids.Contains(t.track_challenge_id) is false && t.challenge_type == SDKChallengeType.Mission)
                        .OrderByDescending(available => available.start_utc).ToList();
                    return availableChallenges;
                }

                return null;
            });
        }

        /// <summary>
        /// Retrieves the available streak challenges.
        /// We want the available challenges that have not been notified to the user so they can be presented as intro challenges.
        /// </summary>
        private Task<List<TrackChallenge>> GetAvailableStreakChallengesAsync()
        {
            return ExecuteFunctionAsync(async () =>
            {
                var availableChallengesResult = await GetAvailableChallengesIfNecessaryAsync();
                if (availableChallengesResult.IsSuccessResult())
                {
                    // Only awarded streak completions are considered here, and the next line
                    // excludes only those awarded today (UTC).
                    var completedChallenges = availableChallengesResult.item.completed.Where(t => t.track_challenge?.challenge_type.GetValueOrDefault() == SDKChallengeType.Streak && t.awarded_utc.HasValue).ToList();
                    // Unlike missions, a streak awarded on an earlier UTC day is not excluded, so
                    // it can be offered again.
                    var challengeGuids = completedChallenges.Where(t => t.awarded_utc.Value.Date == DateTime.UtcNow.Date).Select(t => t.track_challenge_id).ToList();
                    var availableChallenges = availableChallengesResult.item.available
                        .Where((t) => challengeGuids.Contains(t.track_challenge_id) is false && t.challenge_type.GetValueOrDefault() == SDKChallengeType.Streak)
                        .OrderByDescending(available => available.start_utc).ToList();
                    return availableChallenges;
                }

                return null;
            });
        }

        /// <summary>
        /// Retrieves the in progress mission challenges.
        /// </summary>
        private Task<List<UserTrackChallenge>> GetInProgressMissionChallengesAsync()
        {
            return ExecuteFunctionAsync(async () =>
            {
                var availableChallengesResult = await GetAvailableChallengesIfNecessaryAsync();
                if (availableChallengesResult.IsSuccessResult())
                {
                    // A null track_challenge gives null, which is not Mission, so such items are
                    // dropped.
                    var inProgressChallenges = availableChallengesResult.item.in_progress.Where((t) => t.track_challenge?.challenge_type == SDKChallengeType.Mission).ToList();
                    return inProgressChallenges;
                }
                return null;
            });
        }

        /// <summary>
        /// Retrieves the in progress streak challenges.
        /// </summary>
        private Task<List<UserTrackChallenge>> GetInProgressStreakChallengesAsync()
        {
            return ExecuteFunctionAsync(async () =>
            {
                var availableChallengesResult = await GetAvailableChallengesIfNecessaryAsync();
                if (availableChallengesResult.IsSuccessResult())
                {
                    var inProgressChallenges = availableChallengesResult.item.in_progress.Where((t) =>
                    {
                        // A null track_challenge gives null, which is not Streak, so such items
                        // are dropped.
                        if (t.track_challenge?.challenge_type.GetValueOrDefault() != SDKChallengeType.Streak)
                        {
                            return false;
                        }

                        // The cutoff is midnight UTC yesterday. At 10:00 UTC, anything updated
                        // from 00:00 UTC on the previous day still counts.
                        return t.updated_utc >= DateTime.UtcNow.Date.AddDays(-1);
                    }).ToList();
                    return inProgressChallenges;
                }
                return null;
            });
        }

        /// <summary>
        /// Retrieves the completed mission challenges.
        /// </summary>
        private Task<List<UserTrackChallenge>> GetCompletedMissionChallengesAsync()
        {
            return ExecuteFunctionAsync(async () =>
            {
                var availableChallengesResult = await GetAvailableChallengesIfNecessaryAsync();
                if (availableChallengesResult.IsSuccessResult())
                {
                    // Completed missions are ordered latest completion first. Items without
                    // track_challenge are kept by Where only if their type matches, which a null
                    // track_challenge never does.
                    var completedChallenges = availableChallengesResult.item.completed.Where(t => t.track_challenge?.challenge_type == SDKChallengeType.Mission).OrderByDescending(challenge => challenge.completed_utc).ToList();

                    var updatedChallenges = new List<UserTrackChallenge>();
                    foreach (var challenge in completedChallenges)
                    {
                        // A null entry is passed through as is. Entries lacking track_challenge or
                        // progress are re-read one at a time and dropped if the lookup fails.
                        if (challenge is null || (challenge.track_challenge is not null && challenge.progress is not null))
                        {
                            //The challenge has the required props
                            updatedChallenges.Add(challenge);
                        }
                        else
                        {
                            //The challenge was missing the required props so get the challenge info again.
                            var updatedChallenge = await GetChallengeStatusAsync(challenge);
                            if (updatedChallenge is not null)
                            {
                                updatedChallenges.Add(updatedChallenge);
                            }
                        }
                    }

                    return updatedChallenges;
                }

                return null;
            });
        }

        /// <summary>
        /// Retrieves the completed streak challenges.
        /// </summary>
        private Task<List<UserTrackChallenge>> GetCompletedStreakChallengesAsync()
        {
            return ExecuteFunctionAsync(async () =>
            {
                var availableChallengesResult = await GetAvailableChallengesIfNecessaryAsync();
                if (availableChallengesResult.IsSuccessResult())
                {
                    var completedChallenges = availableChallengesResult.item.completed.Where(t => t.track_challenge?.challenge_type.GetValueOrDefault() == SDKChallengeType.Streak && t.awarded_utc.HasValue).OrderByDescending(challenge => challenge.completed_utc).ToList();
                    if (completedChallenges.Count > 0)
                    {
                        // Any streak awarded today (UTC) triggers the point update on every call
                        // while that holds, so repeated calls broadcast again.
                        if (completedChallenges.Any((t) => t.awarded_utc.Value.Date == DateTime.UtcNow.Date))
                        {
                            //Update the user total count for Streak challenge if it was completed today
                            var oldUser = UserProtocol.CurrentUser;
                            // The total comes from the meta of the same cached response, not from
                            // a user fetch.
                            oldUser.total_points = availableChallengesResult.meta.total_points;

                            UserProtocol.ReplaceUser(oldUser);
                            Messaging.Send(new PointsChangedMessage { Points = oldUser.total_points });
                        }
                    }

                    var updatedChallenges = new List<UserTrackChallenge>();
                    foreach (var completedChallenge in completedChallenges)
                    {
                        // Entries without track_challenge are re-read through
                        // GetChallengeStatusAsync, one request each.
                        if (completedChallenge.track_challenge is null)
                        {
                            var updatedChallenge = await GetChallengeStatusAsync(completedChallenge);
                            updatedChallenges.Add(updatedChallenge);
                        }
                        else
                        {
                            updatedChallenges.Add(completedChallenge);
                        }
                    }
                    return updatedChallenges;
                }

                return null;
            });
        }

        /// <summary>
        /// Retrieves the available challenges if the cache has expired or if we don't have the challenges.
        /// There are a lot of challenge methods that call this method. I didn't want to cache this method's result forever because we'd need to call this whenever the app goes back to the view hierarchy screen and we may miss points from completing surveys, etc. so we only cache it for a little bit during the loading of the view hierarchy screen.
        /// </summary>
        private Task<ItemResult<AvailableChallengesResponse, UserSelf>> GetAvailableChallengesIfNecessaryAsync()
        {
            return ExecuteFunctionAsync(() =>
            {
                // A new fetch starts only when none exists or the last one has finished.
                // Concurrent callers, such as the parallel mission and streak checks, therefore
                // await the same request. Freshness after completion is decided by the Impl
                // method's cache.
                if (_getAvailableChallengesTask?.IsCompleted ?? true)
                {
                    _getAvailableChallengesTask = GetAvailableChallengesIfNecessaryImplAsync();
                }
                return _getAvailableChallengesTask;
            });
        }

        /// <summary>
        /// Impl
        /// </summary>
        private Task<ItemResult<AvailableChallengesResponse, UserSelf>> GetAvailableChallengesIfNecessaryImplAsync()
        {
            // Reuses the stored response when it is less than SECONDS_FOR_CHALLENGES_CACHE old and
            // its meta total equals the current user's total. For example, fetched at 12:00:00
            // with 500 points: a call at 12:00:03 with 500 reuses it, while a call at 12:00:06, or
            // at 12:00:03 with 550, refetches.
            return ExecuteFunctionAsync(async () =>
            {
                //Cache Invalidation (points earned since the read make it stale)
                if (_lastChallengesRetrieveDate.HasValue &&
                    (DateTime.Now - _lastChallengesRetrieveDate.Value).TotalSeconds < SECONDS_FOR_CHALLENGES_CACHE &&
                    _retrievedChallenges?.meta?.total_points == UserProtocol.CurrentUser?.total_points)
                {
                    return _retrievedChallenges;
                }

                // Reached on the first call, after the time window passes, or when the point
                // totals differ.
                var getChallengesResult = await SDK.GetChallengesAsync();

                // Timestamp and response are stored together, whatever the result status.
                _lastChallengesRetrieveDate = DateTime.Now;
                _retrievedChallenges = getChallengesResult;

                return _retrievedChallenges;
            });
        }
        #endregion
    }
}
