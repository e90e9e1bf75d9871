using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Obvetix.Native.Core;
using Obvetix.Native.Core.AppPreferences;
using Obvetix.Native.Tests.Jobs;
using Suzy.SDK.Backend;

namespace Obvetix.Native.Tests;

// Deep links and pushes rest on what DeeplinkProcessor reads from a link and on when DeepLinkManager
// lets a route run: a member is needed, an update is required, or the link lacks the route's data.
public class DeepLinkRulesTests
{
    [Fact]
    public void A_link_that_needs_a_member_waits_for_the_log_in()
    {
        using var device = Host.Start();
        device.Open("obvetix://rewards");
        Assert.Contains("== OnboardingPage ==", device.Screen());

        device.Tap("OnboardingPage_SkipButton");
        device.Tap("WelcomePage_LoginButton");
        device.Type("Email", "demo@obvetix.example");
        device.Type("LoginPage_PasswordEntryField", "Demo1234!");
        device.Tap("LoginPage_LoginButton");
        Host.CloseChallengesIntro(device, comesWithin: 30);

        Assert.Contains("Visa Gift Card", device.Screen());
        Assert.Null(AppPreferencesUtility.GetDeepLinkRouteData());
        Assert.Empty(device.Crashes);
    }

    [Fact]
    public void A_mission_link_asks_for_the_update_the_backend_requires_instead_of_opening_the_mission()
    {
        using var device = Host.LogInAsDemo();
        SuzyBackend.For(AppAssumptions.API_URL).Seed.minimum_version = "2.0";

        device.Open("https://links.rewards-app.example/fpii?deep_link_value=mission&mission_id=59fae142-52f5-582b-88b7-898144ac1ede&brand_id=336f27e0-c917-52de-926b-7f96447bd5a4");
        device.Wait(TimeSpan.FromSeconds(2));

        var screen = device.Screen();
        Assert.Contains("Update required", screen);
        Assert.DoesNotContain("Which of these do you drink most often?", screen);

        // the board's next refresh tries the deferred link again: it still waits for the update
        MainThread.InvokeOnMainThreadAsync(API.DeepLinkManager.ProcessDeferredDeeplinkResultIfNecessaryAsync).Wait();
        device.WaitIdle();
        Assert.NotNull(AppPreferencesUtility.GetDeepLinkRouteData());
        Assert.Empty(device.Crashes);
    }

    [Fact]
    public void Links_and_pushes_without_their_routes_data_or_with_an_unknown_route_leave_the_member_where_they_are()
    {
        using var device = Host.LogInAsDemo();
        var board = device.Screen();

        device.Open("https://links.rewards-app.example/fpii?deep_link_value=mission&mission_id=59fae142-52f5-582b-88b7-898144ac1ede");
        device.Push(null, new Dictionary<string, string> { ["uri"] = "obvetix://nowhere", ["nid"] = "3" });
        device.Open("obvetix://referral");
        device.Wait(TimeSpan.FromSeconds(1));

        Assert.Equal(board, device.Screen());
        Assert.Null(AppPreferencesUtility.GetDeepLinkMissionData());
        Assert.Empty(device.Crashes);
    }
}
