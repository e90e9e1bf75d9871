using Controls.UserDialogs.Maui;
using Microsoft.Extensions.DependencyInjection;
using Obvetix.Native.Core;
using Obvetix.Native.Core.AppPreferences;
using Obvetix.Native.Core.Interfaces;
using Obvetix.Native.Core.Mock;
using Obvetix.Native.Core.Protocols;
using Obvetix.Native.Data;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Data.Models.UI.Interfaces;
using Obvetix.Native.Platforms.Android.Core;
using Obvetix.Native.Shared;
using Obvetix.Native.UITests.Data.Services;
using Suzy.SDK.Backend;
using Suzy.SDK.Models;
using Suzy.SDK.Models.Requests;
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

    // After each mission the dashboard shows the milestone popup for what GetChallengeMilestonesIfNecessaryAsync returns:
    // a mission challenge once per percentage crossed (25, 50, 75), nothing while no new one is crossed; at its count
    // the app completes the challenge, which awards its points, once; a streak once on its third day.
    [Fact]
    public async Task A_challenge_milestone_shows_once_per_percentage_crossed_and_its_completion_once()
    {
        var user = await SignInWithChallengesAsync();
        var demo = SuzyBackend.For(AppAssumptions.API_URL).FindMember("demo@obvetix.example");
        async Task<UserTrackChallenge> Start(Func<TrackChallenge, bool> which)
        {
            var id = (await API.Application.Data.SDK.GetChallengesAsync()).item.available.Single(which).track_challenge_id;
            await API.Application.Data.SDK.StartChallengeAsync(id);
            return demo.Challenges.Single(c => c.track_challenge_id == id);
        }
        var five = await Start(c => c.track_challenge_config.mission?.required_mission_count == 5);
        // a new protocol each time: the app keeps the challenges it read for 5 seconds, its milestones in its preferences
        Task<List<IChallenge>> Milestones() => new ChallengeProtocol().GetChallengeMilestonesIfNecessaryAsync();
        async Task<int> MilestonesAfter(int missions)
        {
            five.progress.mission.mission_count = missions;
            return (await Milestones()).Count;
        }

        Assert.Equal(0, await MilestonesAfter(1));
        Assert.Equal(1, await MilestonesAfter(2));
        Assert.Equal(0, await MilestonesAfter(2));
        Assert.Equal(1, await MilestonesAfter(4));
        Assert.Equal(0, await MilestonesAfter(4));
        five.progress.mission.mission_count = 5;
        var completed = Assert.Single(await Milestones());
        Assert.True(completed.IsCompleted());
        Assert.Equal(2600, user.CurrentUser.total_points);
        Assert.Equal(0, await MilestonesAfter(5));
        Assert.Equal(2600, demo.User.total_points);

        var streak = await Start(c => c.challenge_type == Suzy.SDK.Models.ChallengeType.Streak);
        streak.updated_utc = DateTime.UtcNow;
        streak.streak_count = 2;
        Assert.Empty(await Milestones());
        streak.streak_count = 3;
        Assert.Equal(ChallengeType.Streak, Assert.Single(await Milestones()).Type);
        Assert.Empty(await Milestones());
    }

    // The services the protocols reach through API, with the demo member signed in and the challenges switched on.
    static async Task<IUserProtocol> SignInWithChallengesAsync()
    {
        SuzyBackend.Reset();
        AppPreferencesUtility.DeleteAppPreferences();
        var database = new ObvetixDatabase();
        database.CreateDatabaseIfNecessary(true).Dispose();
        var data = new ObvetixData(database, new ObvetixSDK(), new ObvetixCache());
        var user = new UserProtocol();
        var flags = new MockFeatureFlagService();
        flags.EnableFeature(AppFeature.ChallengeMissions);
        flags.EnableFeature(AppFeature.StreakChallenges);
        ServiceHelper.Current = new ServiceCollection()
            .AddSingleton<ILogger, Logger>()
            .AddSingleton<IObvetixLanguage, ObvetixLanguage>()
            .AddSingleton<IObvetixAPI, ObvetixAPI>()
            .AddSingleton<IObvetixSegmentAnalytics, MockSegmentAnalytics>()
            .AddSingleton<IViewPlatform, ViewPlatform>()
            .AddSingleton<IAppFeatureFlagService>(flags)
            .AddSingleton<IUserDialogs>(UserDialogs.Instance)
            .AddSingleton<IObvetixApplication>(new ObvetixApplication(user, new NetworkProtocol(), new MissionProtocol(), null, null, null, null, data, null))
            .BuildServiceProvider();

        var login = await data.SDK.LoginAsync(new AuthLoginInput { user = "demo@obvetix.example", password = "Demo1234!" });
        user.ReplaceUser(login.item, true);
        return user;
    }
}
