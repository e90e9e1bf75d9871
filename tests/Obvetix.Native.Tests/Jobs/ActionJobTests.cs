using Microsoft.Maui;
using Obvetix.Native.Core;
using Suzy.SDK.Backend;
using Suzy.SDK.Models;

namespace Obvetix.Native.Tests.Jobs;

// The demo member opens a mission holding each kind of action from the dashboard, answers it by typing and
// tapping and submits; the backend keeps the answer and the points follow; invalid input shows the app's message and
// submits nothing.
public class ActionJobTests
{
    static Member Demo => SuzyBackend.For(AppAssumptions.API_URL).FindMember("demo@obvetix.example");

    static string[] Answered() => Demo.Answers.Select(a => a.Input.response_value ?? "").ToArray();

    // The "Snack habits survey" (+50): a single-choice question, then an open-ended text, then a numeric one.
    static TextDevice OpenSnackHabitsSurvey()
    {
        var device = Host.LogInAsDemo();
        device.Tap("+50");
        device.Wait(TimeSpan.FromSeconds(2));
        device.Tap("SurveyStartPage_StartButton");
        device.Wait(TimeSpan.FromSeconds(3));
        device.Tap("Every day");
        device.Tap("MultipleChoiceQuestionPage_SubmitButton");
        device.Wait(TimeSpan.FromSeconds(3));
        return device;
    }

    [Fact]
    public void An_open_ended_text_answer_is_stored_and_an_empty_one_is_refused()
    {
        using var device = OpenSnackHabitsSurvey();
        Assert.Contains("What makes a snack worth buying?", device.Screen());

        device.Tap("Submit");
        Assert.Contains("You must provide a response", device.Screen());
        Assert.Single(Demo.Answers);

        device.Type("OpenEndedFragment_Editor", "Tasty and cheap");
        device.Tap("Submit");
        device.Wait(TimeSpan.FromSeconds(3));

        Assert.Contains("Tasty and cheap", Answered());
        Assert.Contains("How much do you spend on snacks in a week?", device.Screen());
        Assert.Empty(device.Crashes);
    }

    [Fact]
    public void A_numeric_answer_out_of_range_is_refused_and_one_in_range_ends_the_survey_with_its_points()
    {
        using var device = OpenSnackHabitsSurvey();
        device.Type("OpenEndedFragment_Editor", "Tasty and cheap");
        device.Tap("Submit");
        device.Wait(TimeSpan.FromSeconds(3));
        Assert.Contains("Enter a whole number between 0 and 500\n", device.Screen());

        device.Type("0", "900");
        device.Tap("Submit");
        // the backend localizes the response-required text (seed); the range message is not that text
        Assert.Contains("Response must be between 0 and 500", device.Screen());
        Assert.DoesNotContain("900", Answered());

        device.Type("900", "12");
        device.Tap("Submit");
        device.Wait(TimeSpan.FromSeconds(3));

        Assert.Contains("12", Answered());
        Assert.Contains("You've earned 50 points.", device.Screen());
        Assert.Equal(2550, Demo.User.total_points);
        Assert.Empty(device.Crashes);
    }

    [Fact]
    public void A_date_is_stored_and_earns_the_points_and_an_invalid_one_shows_no_submit()
    {
        using var device = Host.LogInAsDemo();
        device.Tap("+10");
        device.Wait(TimeSpan.FromSeconds(3));
        Assert.Contains("When was your last trip to a grocery store?", device.Screen());

        device.Type("MM", "13");
        device.Type("DD", "12");
        device.Type("YYYY", "2025");
        var screen = device.Screen();
        Assert.Contains("Please enter a valid date", screen);
        Assert.DoesNotContain("MultipleChoiceQuestionPage_SubmitButton", screen);

        device.Type("13", "05");
        device.Tap("MultipleChoiceQuestionPage_SubmitButton");
        device.Wait(TimeSpan.FromSeconds(3));

        Assert.Contains(new DateTime(2025, 5, 12).ToString(), Answered());
        Assert.Equal(2510, Demo.User.total_points);
        Assert.Contains("2510", device.Screen());
        Assert.Empty(device.Crashes);
    }

    [Fact]
    public void A_state_chosen_from_the_dropdown_is_stored_and_earns_the_points()
    {
        using var device = Host.LogInAsDemo();
        device.Tap("+15");
        device.Wait(TimeSpan.FromSeconds(3));
        Assert.DoesNotContain("MultipleChoiceQuestionPage_SubmitButton", device.Screen());

        device.Type("DropDownQuestionPage_DropDown", "Alabama");
        device.Tap("MultipleChoiceQuestionPage_SubmitButton");
        device.Wait(TimeSpan.FromSeconds(3));

        var alabama = SuzyBackend.For(AppAssumptions.API_URL).Seed.states.First(x => x.state_long == "Alabama").state_id;
        Assert.Contains(alabama.ToString(), Answered());
        Assert.Equal(2515, Demo.User.total_points);
        Assert.Empty(device.Crashes);
    }

    // The "Snack favorites survey" (+40): a rating grid, then ranking, then a multiple selection (up to 3).
    internal static TextDevice OpenSnackFavoritesSurvey()
    {
        var device = Host.LogInAsDemo();
        device.Tap("+40");
        device.Wait(TimeSpan.FromSeconds(2));
        device.Tap("SurveyStartPage_StartButton");
        device.Wait(TimeSpan.FromSeconds(3));
        return device;
    }

    internal static void RateTheFlavors(TextDevice device)
    {
        device.Tap("4");
        device.Tap("3 @2");
        device.Tap("2 @3");
        device.Tap("Submit");
        device.Wait(TimeSpan.FromSeconds(3));
    }

    internal static void RankTheFlavors(TextDevice device, params string[] flavors)
    {
        for (int i = 0; i < flavors.Length; i++)
        {
            device.Tap(flavors[i]);
            device.Tap((i + 1).ToString());
        }
    }

    [Fact]
    public void A_rating_grid_needs_every_row_and_its_answer_is_stored()
    {
        using var device = OpenSnackFavoritesSurvey();
        device.Tap("Submit");
        Assert.Contains("[alert] You must provide an answer for all items.", device.Screen());
        device.Tap("Ok");
        Assert.Empty(Demo.Answers);

        RateTheFlavors(device);

        Assert.Equal(3, Assert.Single(Demo.Answers).Input.answer_pairs.Length);
        Assert.Contains("Rank these flavors from favorite to least favorite.", device.Screen());
        Assert.Empty(device.Crashes);
    }

    [Fact]
    public void Ranking_needs_every_item_and_the_ranks_are_stored()
    {
        using var device = OpenSnackFavoritesSurvey();
        RateTheFlavors(device);

        RankTheFlavors(device, "Salted", "Barbecue", "Sour cream");
        device.Tap("Submit");
        Assert.Contains("[alert] You must provide an answer for all items.", device.Screen());
        device.Tap("Ok");
        device.Tap("Cheddar");
        device.Tap("4");
        device.Tap("Submit");
        device.Wait(TimeSpan.FromSeconds(3));

        Assert.Equal(2, Demo.Answers.Count);
        Assert.Equal(4, Demo.Answers[1].Input.answer_pairs.Select(p => p.answer_id_column).Distinct().Count());
        Assert.Contains("Which streaming services do you use? Choose up to 3.", device.Screen());
        Assert.Empty(device.Crashes);
    }

    [Fact]
    public void A_multiple_selection_keeps_to_its_limit_and_ends_the_survey_with_its_points()
    {
        using var device = OpenSnackFavoritesSurvey();
        RateTheFlavors(device);
        RankTheFlavors(device, "Salted", "Barbecue", "Sour cream", "Cheddar");
        device.Tap("Submit");
        device.Wait(TimeSpan.FromSeconds(3));

        device.Tap("MultipleChoiceQuestionPage_SubmitButton");
        Assert.Contains("You must provide at least one answer.", device.Screen());
        Assert.Equal(2, Demo.Answers.Count);

        foreach (var service in new[] { "VideoFlix", "StreamPlus", "TubeMax", "ShowBox" })
            device.Tap(service);
        device.Tap("MultipleChoiceQuestionPage_SubmitButton");
        device.Wait(TimeSpan.FromSeconds(3));

        Assert.Equal(3, Demo.Answers[2].Input.answer_ids.Length);
        Assert.Contains("You've earned 40 points.", device.Screen());
        Assert.Equal(2540, Demo.User.total_points);
        Assert.Empty(device.Crashes);
    }

    // "Pick a package" (+20, below the first board; the rating grid on it earns 20 too, the first tile is the mission ranked first).
    [Fact]
    public void An_image_option_enlarges_to_its_photo_and_the_chosen_image_is_stored()
    {
        var package = Guid.Parse("92db1218-f801-5cd1-9036-c63b15d0f06c");
        using var device = SurveyJobTests.LogInWithFirst(package);
        device.Tap("+20");
        device.Wait(TimeSpan.FromSeconds(2));
        device.Tap("TAP TO VIEW");
        device.Wait(TimeSpan.FromSeconds(1));
        device.Tap("Continue");
        device.Wait(TimeSpan.FromSeconds(2));

        device.Tap("EnlargeImageOption_Button @2");
        device.Wait(TimeSpan.FromSeconds(1));
        var screen = device.Screen();
        Assert.StartsWith("== MultipleChoiceImageModal ==", screen);
        Assert.Contains("<https://media.example/seed/blue-bag.png>", screen);
        device.Back();
        device.Tap("Blue bag");
        device.Tap("MultipleChoiceQuestionPage_SubmitButton");
        device.Wait(TimeSpan.FromSeconds(3));

        var blueBag = SuzyBackend.For(AppAssumptions.API_URL).Seed.missions.Single(m => m.mission_id == package)
            .actions[0].multiple_choice.options.Single(o => o.answer_text == "Blue bag").answer_id;
        Assert.Equal(new[] { blueBag }, Assert.Single(Demo.Answers).Input.answer_ids);
        Assert.Equal(2520, Demo.User.total_points);
        Assert.Empty(device.Crashes);
    }

    // "A new package design" (+60, monadic): the app picks one of the mission's variants and shows its media before the
    // question, a monadic question whose options make one scale.
    [Fact]
    public void A_monadic_mission_shows_one_variants_media_and_a_scale_whose_answer_carries_that_variant()
    {
        var design = SuzyBackend.For(AppAssumptions.API_URL).Seed.missions.Single(m => m.mission_caption == "A new package design");
        using var device = SurveyJobTests.LogInWithFirst(design.mission_id);
        device.Tap("+60");
        device.Wait(TimeSpan.FromSeconds(2));
        device.Tap("SurveyStartPage_StartButton");
        device.Wait(TimeSpan.FromSeconds(2));
        device.Tap("TAP TO VIEW");
        device.Wait(TimeSpan.FromSeconds(1));

        var screen = device.Screen();
        var shown = Assert.Single(design.monadic_variants, v => screen.Contains(v.preroll.GetThumbData().url));
        device.Tap("Continue");
        device.Wait(TimeSpan.FromSeconds(2));
        device.Tap("MultipleChoiceQuestionPage_SubmitButton");
        Assert.Contains("You must provide an answer for all items.", device.Screen());
        Assert.Empty(Demo.Answers);
        device.Tap("3");
        device.Tap("MultipleChoiceQuestionPage_SubmitButton");
        device.Wait(TimeSpan.FromSeconds(3));

        var answer = Assert.Single(Demo.Answers).Input;
        Assert.Equal(shown.monadic_variant_id, answer.monadic_variant_id);
        Assert.Equal("Very likely", design.actions[0].multiple_choice.options.Single(o => o.answer_id == answer.answer_ids.Single()).answer_text);
        Assert.Contains("You've earned 60 points.", device.Screen());
        Assert.Equal(2560, Demo.User.total_points);
        Assert.Empty(device.Crashes);
    }

    [Fact]
    public void A_custom_grid_shows_its_submit_once_every_row_has_an_answer_which_is_stored()
    {
        using var device = Host.LogInAsDemo();
        device.Tap("+25");
        device.Wait(TimeSpan.FromSeconds(3));

        // each answer opens the next row after a moment
        device.Tap("Morning");
        device.Wait(TimeSpan.FromSeconds(1));
        device.Tap("Evening");
        device.Wait(TimeSpan.FromSeconds(1));
        Assert.DoesNotContain("CustomGridQuestionPage_SubmitButton", device.Screen());
        device.Tap("Never");
        device.Wait(TimeSpan.FromSeconds(1));
        device.Tap("CustomGridQuestionPage_SubmitButton");
        device.Wait(TimeSpan.FromSeconds(3));

        Assert.Equal(3, Assert.Single(Demo.Answers).Input.answer_pairs.Length);
        Assert.Equal(2525, Demo.User.total_points);
        Assert.Empty(device.Crashes);
    }

    [Fact]
    public void Max_diff_needs_a_most_and_a_least_in_each_set_and_ends_with_the_surveys_points()
    {
        using var device = Host.LogInAsDemo();
        device.Tap("+30");
        device.Wait(TimeSpan.FromSeconds(2));
        device.Tap("SurveyStartPage_StartButton");
        device.Wait(TimeSpan.FromSeconds(3));

        device.Tap("Submit");
        Assert.Contains("Please select ONE Least appealing and ONE Most appealing option", device.Screen());
        Assert.Empty(Demo.Answers);

        for (int set = 1; set <= 2; set++)
        {
            device.Tap("[ ] @1");   // the first item is the least appealing
            device.Tap("[ ] @3");   // the second the most
            device.Tap("Submit");
            device.Wait(TimeSpan.FromSeconds(3));
        }

        Assert.Equal(2, Demo.Answers.Count);
        Assert.Contains("You've earned 30 points.", device.Screen());
        Assert.Equal(2530, Demo.User.total_points);
        Assert.Empty(device.Crashes);
    }

    [Fact]
    public void A_recorded_video_is_uploaded_and_submitted_once_its_terms_are_accepted()
    {
        using var device = Host.LogInAsDemo();
        device.Tap("+45");
        device.Wait(TimeSpan.FromSeconds(3));

        device.Tap("Let's get started");
        Assert.Contains("Please make a selection to continue", device.Screen());

        device.Tap("I agree");
        device.Tap("Let's get started");
        device.Wait(TimeSpan.FromSeconds(2));
        device.Tap("VideoRecordButton");
        device.Wait(TimeSpan.FromSeconds(7));
        device.Tap("VideoRecordButton");
        device.Wait(TimeSpan.FromSeconds(3));
        device.Tap("Submit");
        device.Wait(TimeSpan.FromSeconds(3));

        var video = Assert.Single(Assert.Single(Demo.Answers).Input.videos);
        Assert.True(UploadReceiver.Received.ContainsKey(video.url));
        Assert.Equal(2545, Demo.User.total_points);
        Assert.Contains("2545", device.Screen());
        Assert.Empty(device.Crashes);
    }
}
