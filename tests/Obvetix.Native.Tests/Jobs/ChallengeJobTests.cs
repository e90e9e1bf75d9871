using Microsoft.Maui;
using Obvetix.Native.Core;
using Suzy.SDK.Backend;

namespace Obvetix.Native.Tests.Jobs;

// Jobs 40 and 41: the demo member starts the challenges the intro popup offers and follows their progress in the
// challenges pill's modal, computed from the missions completed.
public class ChallengeJobTests
{
    static Member Demo => SuzyBackend.For(AppAssumptions.API_URL).FindMember("demo@obvetix.example");

    [Fact]
    public void Continuing_past_the_intro_popup_starts_its_challenges_in_the_backend()
    {
        using var device = Host.LogInAsDemo();

        Assert.Equal(4, Demo.Challenges.Count);
        Assert.All(Demo.Challenges, c => Assert.Null(c.completed_utc));
        Assert.DoesNotContain("== ChallengesIntroPopup ==", device.Screen());
        Assert.Empty(device.Crashes);
    }

    [Fact]
    public void The_challenges_pill_shows_progress_from_the_completed_missions()
    {
        using var device = Host.LogInAsDemo();
        device.Wait(TimeSpan.FromSeconds(6)); // the app keeps the challenges it read for 5 seconds
        device.Tap("+5");
        device.Wait(TimeSpan.FromSeconds(3));
        device.Tap("Great");
        device.Tap("MultipleChoiceQuestionPage_SubmitButton");
        device.Wait(TimeSpan.FromSeconds(3));

        device.Tap("DashboardPage_ChallengesPill");
        var screen = device.Screen();
        Assert.Contains("1/5 #ChallengeView_PillModalProgressLabel", screen);
        Assert.Contains("0/2 #ChallengeView_PillModalProgressLabel", screen);
        Assert.Contains("1/3 #ChallengeView_PillModalProgressLabel", screen);
        Assert.Contains("[progress 33 %]", screen);
        Assert.Empty(device.Crashes);
    }
}
