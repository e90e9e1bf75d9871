/*
 * Declares challenge operations over the SDK models. Mission and streak challenges start from a
 * TrackChallenge and come back wrapped in ItemResult. Intro modals, milestones and current
 * challenges are fetched as lists of IChallenge. Completing a UserTrackChallenge yields the
 * challenge together with a UserSlim. Streak-infinite lookups, awards and modal lists sit
 * alongside one synchronous call that saves milestone prompt data.
 */
using System.Collections.Generic;
using Obvetix.Native.Data.Models.UI.Interfaces;
using Suzy.SDK;
using Suzy.SDK.Models;

namespace Obvetix.Native.Core.Interfaces;

public interface IChallengeProtocol
{
    Task<ItemResult<UserTrackChallenge>> StartMissionChallengeAsync(TrackChallenge trackChallenge);

    Task<ItemResult<UserTrackChallenge>> StartStreakChallengeAsync(TrackChallenge trackChallenge);

    Task<UserTrackChallenge> GetCurrentStreakInfiniteChallengeAsync();

    Task<List<IChallenge>> GetChallengesForIntroModalIfNecessaryAsync();

    Task<List<IChallenge>> GetChallengeMilestonesIfNecessaryAsync();

    Task<List<IChallenge>> GetCurrentChallengesAsync();

    Task<ItemResult<UserTrackChallenge, UserSlim>> CompleteChallengeAsync(UserTrackChallenge userTrackChallenge);

    Task<UserTrackChallenge> AwardStreakInfiniteChallengeIfNecessary();

    Task<List<IChallenge>> GetStreakInfiniteModalsIfNecessaryAsync(UserTrackChallenge userTrackChallenge, bool refreshPointsIfNecessary = false);

    void SaveMissionChallengeMilestoneCompletePromptData(UserTrackChallenge userTrackChallenge);
}
