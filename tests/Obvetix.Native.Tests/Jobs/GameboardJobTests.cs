using Microsoft.Maui;
using Obvetix.Native.Core;
using Suzy.SDK.Backend;

namespace Obvetix.Native.Tests.Jobs;

// The demo member plays the gameboard: the points and a tile per mission; a tapped tile opens its mission;
// jamie's first board shows the tile tooltip of its special mission, which closes and does not come again.
// A single-choice question answered and submitted earns the mission's points.
public class GameboardJobTests
{
    [Fact]
    public void The_dashboard_shows_the_points_and_the_missions_tiles_and_a_tile_opens_its_mission()
    {
        using var device = Host.LogInAsDemo();
        var screen = device.Screen();
        Assert.Contains("2500", screen);
        Assert.Equal(9, screen.Split('\n').Count(l => l.EndsWith("#PointsOnTile_Label")));
        Assert.Contains("<https://media.example/seed/special-tile-test_specialtile_2.png> #SpecialTileImage", screen);

        device.Tap("+5");
        device.Wait(TimeSpan.FromSeconds(3));

        Assert.Contains("How are you feeling today?", device.Screen());
        Assert.DoesNotContain("[Skip]", device.Screen()); // the question may not be skipped
        Assert.Empty(device.Crashes);
    }

    [Fact]
    public void The_first_board_shows_the_tile_tooltip_which_closes_and_does_not_come_again()
    {
        using var device = Host.LogIn("jamie@obvetix.example", "Jamie1234!");
        var screen = device.Screen();
        Assert.Contains("Get started and earn 50 points", screen);
        Assert.Contains("Click a tile to start sharing your opinions with top brands.", screen);

        device.Tap("DashboardPage_TileTooltip_CloseButton");
        Assert.DoesNotContain("Get started and earn 50 points", device.Screen());
        using var again = Host.Restart(device);
        again.Wait(TimeSpan.FromSeconds(3));
        screen = again.Screen();
        Assert.Equal(9, screen.Split('\n').Count(l => l.EndsWith("#PointsOnTile_Label")));
        Assert.DoesNotContain("Get started and earn 50 points", screen);
        Assert.Empty(again.Crashes);
    }

    [Fact]
    public void A_single_choice_answer_is_stored_and_earns_the_missions_points()
    {
        using var device = Host.LogInAsDemo();
        Host.AnswerFeelingMission(device);
        Assert.Equal(2505, SuzyBackend.For(AppAssumptions.API_URL).FindMember("demo@obvetix.example").User.total_points);
        var screen = device.Screen();
        Assert.Contains("2505", screen);
        Assert.Equal(8, screen.Split('\n').Count(l => l.EndsWith("#PointsOnTile_Label")));
        Assert.Empty(device.Crashes);
    }
}

// A multi-question survey: started, left half-way, resumed at the question where it stopped, finished with its points.
// A question skipped in a started survey: the backend records the skip and the tile goes.
// The In Progress tab lists the survey left half-way; "Not now" keeps it there, "Resume" opens it where it stopped.
public class SurveyJobTests
{
    static readonly Guid BreakfastSurvey = Guid.Parse("605b7b26-1d2a-52da-9816-e44d6822eed1");

    // The seed keeps the mission below the first board's nine; the backend ranks it first here.
    internal static TextDevice LogInWithFirst(Guid mission) =>
        Host.LogInAsDemo(_ => SuzyBackend.For(AppAssumptions.API_URL).Seed.missions.Single(m => m.mission_id == mission).weight = 100);

    static TextDevice StartTheBreakfastSurvey()
    {
        var device = LogInWithFirst(BreakfastSurvey);
        device.Tap("+35");
        device.Tap("SurveyStartPage_StartButton");
        device.Wait(TimeSpan.FromSeconds(2));
        device.Tap("7 to 9");
        device.Tap("MultipleChoiceQuestionPage_SubmitButton");
        device.Wait(TimeSpan.FromSeconds(2));
        Assert.Contains("What do you eat most mornings?", device.Screen());
        return device;
    }

    static void LeaveAndOpenTheInProgressTab(TextDevice device)
    {
        device.Tap("Close");
        device.Tap("Okay");
        device.Wait(TimeSpan.FromSeconds(3));
        Assert.DoesNotContain("+35", device.Screen());
        device.Tap("In Progress");
        device.Wait(TimeSpan.FromSeconds(1));
    }

    [Fact]
    public void A_survey_left_half_way_resumes_where_it_stopped_and_its_end_shows_the_points_the_dashboard_adds()
    {
        using var device = StartTheBreakfastSurvey();
        LeaveAndOpenTheInProgressTab(device);
        device.Tap("Breakfast survey");
        device.Tap("Resume");
        device.Tap("SurveyStartPage_StartButton");
        device.Wait(TimeSpan.FromSeconds(2));

        Assert.Contains("What do you eat most mornings?", device.Screen());
        device.Tap("Eggs");
        device.Tap("MultipleChoiceQuestionPage_SubmitButton");
        device.Wait(TimeSpan.FromSeconds(2));
        device.Tap("At home");
        device.Tap("MultipleChoiceQuestionPage_SubmitButton");
        device.Wait(TimeSpan.FromSeconds(2));

        Assert.Contains("You've earned 35 points.", device.Screen());
        Assert.Equal(2535, SuzyBackend.For(AppAssumptions.API_URL).FindMember("demo@obvetix.example").User.total_points);
        device.Tap("SurveyEndPage_EndButton");
        device.Wait(TimeSpan.FromSeconds(2));
        Assert.Contains("2535", device.Screen());
        Assert.Empty(device.Crashes);
    }

    [Fact]
    public void A_question_skipped_in_a_survey_skips_the_mission_at_the_backend_and_its_tile_goes()
    {
        using var device = StartTheBreakfastSurvey();
        device.Tap("Skip");
        device.Tap("Okay");
        device.Wait(TimeSpan.FromSeconds(3));

        Assert.Contains(BreakfastSurvey, SuzyBackend.For(AppAssumptions.API_URL).FindMember("demo@obvetix.example").SkippedMissions);
        var screen = device.Screen();
        Assert.DoesNotContain("+35", screen);
        Assert.Equal(8, screen.Split('\n').Count(l => l.EndsWith("#PointsOnTile_Label")));
        device.Tap("In Progress");
        Assert.Contains("You're all set!", device.Screen());
        Assert.Empty(device.Crashes);
    }

    [Fact]
    public void The_in_progress_tab_lists_the_survey_left_half_way_and_resumes_it_at_its_next_question()
    {
        using var device = StartTheBreakfastSurvey();
        LeaveAndOpenTheInProgressTab(device);
        Assert.Contains("Three quick questions about your breakfast.", device.Screen());

        device.Tap("Breakfast survey");
        device.Tap("Not now");
        Assert.Contains("Breakfast survey", device.Screen());
        device.Tap("Breakfast survey");
        device.Tap("Resume");
        Assert.Contains("Start survey", device.Screen());
        device.Tap("SurveyStartPage_StartButton");
        device.Wait(TimeSpan.FromSeconds(2));
        Assert.Contains("What do you eat most mornings?", device.Screen());
        Assert.Empty(device.Crashes);
    }
}

// The board's last mission done, the cleared board (summer theme) shows the points it earned (a skipped mission adds
// none); "Keep going" fetches the new missions.
public class BoardClearedJobTests
{
    static readonly Guid QuickCheckIn = Guid.Parse("ad1127b0-da32-5d3a-b360-455c0139fa6a");

    static readonly Guid WhereDoYouShop = Guid.Parse("c313c83a-45d3-51b8-9441-10e4dd9317ea");

    [Fact]
    public void The_last_tile_done_shows_the_cleared_board_and_keep_going_brings_the_new_missions()
    {
        using var device = Host.LogInAsDemo(member =>
        {
            foreach (var mission in SuzyBackend.For(AppAssumptions.API_URL).Seed.missions.Where(m => m.mission_id != QuickCheckIn && m.mission_id != WhereDoYouShop))
                member.SkippedMissions.Add(mission.mission_id);
        });
        Assert.Equal(2, device.Screen().Split('\n').Count(l => l.EndsWith("#PointsOnTile_Label")));

        Host.AnswerFeelingMission(device);
        Host.CloseChallengesMilestone(device);
        device.Tap("+15");
        device.Wait(TimeSpan.FromSeconds(2));
        device.Tap("Skip");
        device.Tap("Okay");
        device.Wait(TimeSpan.FromSeconds(3));
        var screen = device.Screen();
        Assert.Contains("Hello Summer!", screen);
        Assert.Contains("+5", screen);
        Assert.Contains("Points earned this board: 5", screen);

        // new missions reach the backend
        var member = SuzyBackend.For(AppAssumptions.API_URL).FindMember("demo@obvetix.example");
        member.SkippedMissions.RemoveWhere(id => SuzyBackend.For(AppAssumptions.API_URL).Seed.missions.Any(m => m.mission_id == id && m.points == 10));
        device.Tap("Keep going");
        device.Wait(TimeSpan.FromSeconds(3));

        screen = device.Screen();
        Assert.DoesNotContain("Hello Summer!", screen);
        // five tiles: three show their mission's points; the two that held the answered and the skipped mission show none
        // (they open unclaimed ones)
        Assert.Equal(3, screen.Split('\n').Count(l => l.EndsWith("#PointsOnTile_Label")));
        Assert.Contains("+20 #PointsOnTile_Label", screen);
        Assert.Empty(device.Crashes);
    }
}

// A question's image pre-roll is looked at before the question, then the member continues to the question.
// The photo or the link attached to a question opens from the question and closes back to it.
// A question is flagged with a reason: the feedback is taken and the mission skipped at the backend (the first question).
public class QuestionMediaAndFlagJobTests
{
    static readonly Guid BreakfastSurvey = Guid.Parse("605b7b26-1d2a-52da-9816-e44d6822eed1");

    static readonly Guid TheCerealShelf = Guid.Parse("c654d8d3-2fdd-5129-badc-2d1b410d36cc");

    static readonly Guid TheSnackPage = Guid.Parse("1e1b27ed-0b50-5abb-af05-5528ddfbbd89");

    static TextDevice OpenTheShelfQuestion()
    {
        var device = SurveyJobTests.LogInWithFirst(TheCerealShelf);
        device.Tap("+25");
        device.Wait(TimeSpan.FromSeconds(2));
        Assert.Contains("== PrerollPage ==", device.Screen());
        device.Tap("TAP TO VIEW");
        device.Wait(TimeSpan.FromSeconds(1));
        Assert.Contains("cereal-shelf.png", device.Screen());
        device.Tap("Continue");
        device.Wait(TimeSpan.FromSeconds(2));
        return device;
    }

    [Fact]
    public void The_pre_roll_image_is_seen_first_then_continue_opens_the_question()
    {
        using var device = OpenTheShelfQuestion();

        var screen = device.Screen();
        Assert.StartsWith("== ActionMultipleChoicePage ==", screen);
        Assert.Contains("Which box caught your eye first?", screen);
        device.Tap("The red box");
        device.Tap("MultipleChoiceQuestionPage_SubmitButton");
        device.Wait(TimeSpan.FromSeconds(3));
        Assert.Equal(2525, SuzyBackend.For(AppAssumptions.API_URL).FindMember("demo@obvetix.example").User.total_points);
        Assert.Empty(device.Crashes);
    }

    [Fact]
    public void The_photo_attached_to_a_question_opens_from_it_and_closes_back_to_it()
    {
        using var device = OpenTheShelfQuestion();
        device.Tap("View Photo");
        device.Wait(TimeSpan.FromSeconds(1));

        var screen = device.Screen();
        Assert.StartsWith("== ViewPhotoModal ==", screen);
        Assert.Contains("https://media.example/seed/cereal-shelf.png", screen);
        device.Back();
        Assert.StartsWith("== ActionMultipleChoicePage ==", device.Screen());
        Assert.Empty(device.Crashes);
    }

    [Fact]
    public void The_link_attached_to_a_question_opens_in_the_web_view_from_it_and_closes_back_to_it()
    {
        using var device = SurveyJobTests.LogInWithFirst(TheSnackPage);
        device.Tap("+55");
        device.Wait(TimeSpan.FromSeconds(2));
        device.Tap("TAP TO VIEW");
        device.Wait(TimeSpan.FromSeconds(1));
        device.Tap("Continue");
        device.Wait(TimeSpan.FromSeconds(2));
        device.Tap("View Link");
        device.Wait(TimeSpan.FromSeconds(1));

        var screen = device.Screen();
        Assert.StartsWith("== ViewLinkModal ==", screen);
        Assert.Contains("<web https://media.example/seed/snack-page.html>", screen);
        device.Back();
        Assert.StartsWith("== ActionMultipleChoicePage ==", device.Screen());
        Assert.Contains("Would you buy the snack on that page?", device.Screen());
        Assert.Empty(device.Crashes);
    }

    [Fact]
    public void A_question_flagged_with_a_reason_is_taken_as_feedback_and_skips_the_mission()
    {
        using var device = SurveyJobTests.LogInWithFirst(BreakfastSurvey);
        device.Tap("+35");
        device.Tap("SurveyStartPage_StartButton");
        device.Wait(TimeSpan.FromSeconds(2));
        device.Tap("FlagMissionIcon");
        device.Tap("Survey is too long");
        device.Tap("FlagMissionPopup_SubmitButton");
        device.Wait(TimeSpan.FromSeconds(1));

        var screen = device.Screen();
        Assert.Contains("Feedback submitted.", screen);
        Assert.DoesNotContain("+35", screen);
        Assert.Contains(BreakfastSurvey, SuzyBackend.For(AppAssumptions.API_URL).FindMember("demo@obvetix.example").SkippedMissions);
        Assert.Empty(device.Crashes);
    }
}
