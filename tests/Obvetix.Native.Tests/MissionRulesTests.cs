using Controls.UserDialogs.Maui;
using Microsoft.Extensions.DependencyInjection;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Interfaces;
using Obvetix.Native.Core.Mock;
using Obvetix.Native.Core.Protocols;
using Obvetix.Native.Data;
using Obvetix.Native.Platforms.Android.Core;
using Obvetix.Native.Shared;
using Obvetix.Native.UITests.Data.Services;
using Suzy.SDK.Models;
using Suzy.SDK.Models.Requests;

namespace Obvetix.Native.Tests;

// The dashboard's "in progress" list, the survey resume and the survey end's "you earned N points" rest on
// which stored missions count as in progress and on what answering a mission's actions does; a skipped tile on the skip.
public class MissionRulesTests
{
    [Fact]
    public void Only_started_missions_of_the_kinds_answered_over_several_sittings_are_in_progress()
    {
        var database = new ObvetixDatabase();
        database.CreateDatabaseIfNecessary(true).Dispose();
        string Store(MissionKind kind, bool started)
        {
            var mission = new MissionSlim { mission_id = Guid.NewGuid(), mission_kind = kind, stamp_utc = DateTime.UtcNow };
            database.UpsertMission(_AppMapping.ToAppModel(mission, started));
            return mission.mission_id.ToString();
        }

        var survey = Store(MissionKind.Multiple, true);
        var video = Store(MissionKind.Video, true);
        var notStarted = Store(MissionKind.Multiple, false);
        var singleAction = Store(MissionKind.FoundationalSingleAction, true);

        Assert.Equal(new[] { survey, video }.Order(), database.GetMissionsInProgress().Select(x => x.mission_id).Order());
        Assert.Contains(notStarted, database.GetUnstartedMissions().Select(x => x.mission_id));

        database.MarkMissionHasStarted(notStarted, true);
        database.DeleteMission(survey);
        Assert.Equal(new[] { video, notStarted }.Order(), database.GetMissionsInProgress().Select(x => x.mission_id).Order());
        Assert.DoesNotContain(singleAction, database.GetUnstartedMissions().Select(x => x.mission_id));
    }

    [Fact]
    public async Task A_survey_stays_in_progress_until_its_last_answer_which_earns_its_points()
    {
        var (user, missions) = await SignInAsync();
        await missions.FetchAllMissionsAsync(true, forceRefresh: true);
        var survey = missions.GetUnstartedMissions().First(x => x.mission_kind == MissionKind.Multiple && x.first_action.action_kind == ActionKind.Double_Handled_Image_Poll_Type);
        survey.first_action = await missions.GetPendingFirstActionAsync(survey);
        int pointsBefore = user.CurrentUser.total_points;

        var first = await missions.SubmitActionResponseAsync(survey, survey.first_action, MostAndLeast(survey.first_action), null);
        Assert.True(first.IsSuccessResult());
        Assert.Equal(first.item.action_id, survey.first_action.action_id);
        Assert.Contains(survey.mission_id, missions.GetMissionsInProgress().Select(x => x.mission_id));
        // a survey left here resumes at the next action: the stored mission keeps it
        Assert.Equal(first.item.action_id, missions.GetMissionByID(survey.mission_id).first_action.action_id);
        Assert.Equal(pointsBefore, user.CurrentUser.total_points);

        var last = await missions.SubmitActionResponseAsync(survey, survey.first_action, MostAndLeast(survey.first_action), null);
        Assert.Null(last.item);
        Assert.Equal(MissionStatus.Completed, survey.mission_status);
        Assert.Null(missions.GetMissionByID(survey.mission_id));
        Assert.Equal(survey.TotalPoints, missions.PeekPointsDifferential());
        Assert.Equal(pointsBefore + survey.TotalPoints, user.CurrentUser.total_points);
    }

    [Fact]
    public async Task A_skipped_mission_leaves_the_stored_missions_unless_the_backend_refuses_the_skip()
    {
        var (_, missions) = await SignInAsync();
        await missions.FetchAllMissionsAsync(true, forceRefresh: true);
        var skippable = missions.GetUnstartedMissions().First(x => x.mission_caption == "Breakfast survey");
        var preventsSkip = missions.GetUnstartedMissions().First(x => x.mission_caption == "Quick check-in");

        Assert.True((await missions.SkipMissionAsync(skippable, skippable.first_action, null)).IsSuccessResult());
        Assert.Null(missions.GetMissionByID(skippable.mission_id));

        var refused = await missions.SkipMissionAsync(preventsSkip, preventsSkip.first_action, null);
        Assert.False(refused.IsSuccessResult());
        Assert.Equal("This mission cannot be skipped.", refused.message);
        Assert.NotNull(missions.GetMissionByID(preventsSkip.mission_id));
    }

    static ActionResponseInput MostAndLeast(ActionSlim action) => new()
    {
        action_id = action.action_id,
        correlation_data = action.correlation_data,
        answer_pairs = new[]
        {
            new ActionResponseAnswerPair { answer_id_row = action.maxdiff.attributes[0].answer_id, answer_id_column = action.maxdiff.high_value_answer_id },
            new ActionResponseAnswerPair { answer_id_row = action.maxdiff.attributes[1].answer_id, answer_id_column = action.maxdiff.low_value_answer_id }
        }
    };

    // The services the protocols reach through API, with the demo member signed in.
    static async Task<(IUserProtocol, IMissionProtocol)> SignInAsync()
    {
        Suzy.SDK.Backend.SuzyBackend.Reset();
        var database = new ObvetixDatabase();
        database.CreateDatabaseIfNecessary(true).Dispose();
        var data = new ObvetixData(database, new ObvetixSDK(), new ObvetixCache());
        var user = new UserProtocol();
        var missions = new MissionProtocol();
        var services = new ServiceCollection()
            .AddSingleton<ILogger, Logger>()
            .AddSingleton<IObvetixLanguage, ObvetixLanguage>()
            .AddSingleton<IObvetixAPI, ObvetixAPI>()
            .AddSingleton<IObvetixSegmentAnalytics, MockSegmentAnalytics>()
            .AddSingleton<IViewPlatform, ViewPlatform>()
            .AddSingleton<IAppFeatureFlagService, MockFeatureFlagService>()
            .AddSingleton<IUserDialogs>(UserDialogs.Instance)
            .AddSingleton<IObvetixApplication>(new ObvetixApplication(user, new NetworkProtocol(), missions, null, null, null, null, data, null));
        ServiceHelper.Current = services.BuildServiceProvider();

        var login = await data.SDK.LoginAsync(new AuthLoginInput { user = "demo@obvetix.example", password = "Demo1234!" });
        user.ReplaceUser(login.item, true);
        return (user, missions);
    }
}
