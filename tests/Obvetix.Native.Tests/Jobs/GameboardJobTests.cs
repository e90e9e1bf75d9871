using Microsoft.Maui;
using Obvetix.Native.Core;
using Suzy.SDK.Backend;

namespace Obvetix.Native.Tests.Jobs;

// Job 15: the demo member plays the gameboard: the points and a tile per mission; a tapped tile opens its mission.
// Job 20: a single-choice question answered and submitted earns the mission's points.
public class GameboardJobTests
{
    [Fact]
    public void The_dashboard_shows_the_points_and_the_missions_tiles_and_a_tile_opens_its_mission()
    {
        using var device = Host.LogInAsDemo();
        var screen = device.Screen();
        Assert.Contains("2500", screen);
        Assert.Equal(9, screen.Split('\n').Count(l => l.EndsWith("#PointsOnTile_Label")));

        device.Tap("+5");
        device.Wait(TimeSpan.FromSeconds(3));

        Assert.Contains("How are you feeling today?", device.Screen());
        Assert.Empty(device.Crashes);
    }

    [Fact]
    public void A_single_choice_answer_is_stored_and_earns_the_missions_points()
    {
        using var device = Host.LogInAsDemo();
        device.Tap("+5");
        device.Wait(TimeSpan.FromSeconds(3));

        device.Tap("Great");
        device.Tap("MultipleChoiceQuestionPage_SubmitButton");
        device.Wait(TimeSpan.FromSeconds(3));
        Assert.Equal(2505, SuzyBackend.For(AppAssumptions.API_URL).FindMember("demo@obvetix.example").User.total_points);
        var screen = device.Screen();
        Assert.Contains("2505", screen);
        Assert.Equal(8, screen.Split('\n').Count(l => l.EndsWith("#PointsOnTile_Label")));
        Assert.Empty(device.Crashes);
    }
}
