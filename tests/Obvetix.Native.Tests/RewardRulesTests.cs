using Microsoft.Extensions.DependencyInjection;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Interfaces;
using Obvetix.Native.Data.Models.UI;
using Suzy.SDK.Models;
using ChallengeType = Obvetix.Native.Data.Models.UI.ChallengeType;

namespace Obvetix.Native.Tests;

// How a challenge counts the member's progress towards it (the pill, its modal and the milestone popups show these numbers):
// a mission challenge counts completed missions up to the required count, a streak counts days in a row.
public class RewardRulesTests
{
    public RewardRulesTests()
    {
        ServiceHelper.Current = new ServiceCollection().AddSingleton<ILogger, Logger>().BuildServiceProvider();
    }

    static UserTrackChallenge MissionChallenge(int required, int done, int? awardPoints) => new()
    {
        track_challenge = new TrackChallenge
        {
            award_points = awardPoints,
            track_challenge_config = new TrackChallengeConfig { mission = new MissionChallengeConfig { required_mission_count = required } }
        },
        progress = new UserTrackChallengeProgress { mission = new MissionChallengeProgress { mission_count = done } }
    };

    [Fact]
    public void A_mission_challenge_counts_missions_up_to_its_goal_and_awards_its_points()
    {
        var started = new Challenge { Type = ChallengeType.Survey, UserTrackChallenge = MissionChallenge(5, 3, 200) };
        Assert.Equal((3, 5, false, 200), (started.CurrentProgress, started.ChallengeTotal, started.HasCompletedChallenge, started.AwardPoints));

        var passed = new Challenge { Type = ChallengeType.SpecialTile, UserTrackChallenge = MissionChallenge(5, 8, null) };
        Assert.Equal((5, true, 0), (passed.CurrentProgress, passed.HasCompletedChallenge, passed.AwardPoints));

        var instant = new Challenge { Type = ChallengeType.InstantRedemption, UserTrackChallenge = MissionChallenge(2, 1, 500) };
        Assert.Equal(0, instant.AwardPoints);
        Assert.False(instant.IsCompleted());

        instant.UserTrackChallenge.completed_utc = DateTime.UtcNow;
        Assert.True(instant.IsCompleted());
        Assert.False(instant.IsAwarded());
    }

    [Fact]
    public void A_streak_counts_days_in_a_row_against_its_duration()
    {
        var streak = new StreakChallenge
        {
            Type = ChallengeType.Streak,
            UserTrackChallenge = new UserTrackChallenge { streak_count = 4, track_challenge = new TrackChallenge { challenge_duration = 7, award_points = 100 } }
        };
        Assert.Equal((4, 7, false, 100), (streak.CurrentProgress, streak.ChallengeTotal, streak.HasCompletedChallenge, streak.AwardPoints));

        streak.UserTrackChallenge.streak_count = 7;
        Assert.True(streak.HasCompletedChallenge);
    }
}
