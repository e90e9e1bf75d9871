using Microsoft.Maui;
using Obvetix.Native.Core;
using Suzy.SDK.Backend;
using Suzy.SDK.Models;

namespace Obvetix.Native.Tests.Jobs;

// The demo member starts the challenges the intro popup offers and follows their progress in the
// challenges pill's modal, computed from the missions completed; invites friends and sees the referrals they made
// (a friend signs up from the invite link).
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
        Host.AnswerFeelingMission(device);

        device.Tap("DashboardPage_ChallengesPill");
        var screen = device.Screen();
        Assert.Contains("1/5 #ChallengeView_PillModalProgressLabel", screen);
        Assert.Contains("0/2 #ChallengeView_PillModalProgressLabel", screen);
        Assert.Contains("1/3 #ChallengeView_PillModalProgressLabel", screen);
        Assert.Contains("[progress 33 %]", screen);
        Assert.Empty(device.Crashes);
    }

    [Fact]
    public void The_mission_that_reaches_a_challenge_count_completes_it_awards_its_points_and_shows_its_milestone_popup()
    {
        using var device = Host.LogInAsDemo();
        var five = Demo.Challenges.Single(c => c.track_challenge.track_challenge_config.mission?.required_mission_count == 5);
        five.progress.mission.mission_count = 4;
        device.Wait(TimeSpan.FromSeconds(6)); // the app keeps the challenges it read for 5 seconds
        Host.AnswerFeelingMission(device);
        // the instant redemption challenge's first milestone (1/3) is queued with it
        Host.CloseChallengesMilestone(device, until: "5/5 #ChallengesMilestonePopup_ProgressLabel");

        var screen = device.Screen();
        Assert.Contains("== ChallengesMilestonePopup ==", screen);
        Assert.Contains("5/5 #ChallengesMilestonePopup_ProgressLabel", screen);
        Assert.Contains("you just earned 100 bonus points!", screen);
        Assert.NotNull(five.awarded_utc);
        Assert.Equal(2500 + 5 + 100, Demo.User.total_points);
        device.Tap("ChallengesMilestonePopup_ContinueButton");
        Assert.DoesNotContain("ChallengesMilestonePopup", device.Screen());
        Assert.Contains("2605", device.Screen());
        Assert.Empty(device.Crashes);
    }

    // The instant redemption challenge has no bonus points: its completion unlocks instant redemptions.
    [Fact]
    public void The_mission_that_completes_the_instant_redemption_challenge_shows_its_own_milestone_popup()
    {
        using var device = Host.LogInAsDemo();
        var instant = Demo.Challenges.Single(c => c.track_challenge.track_challenge_config.mission?.instant_redemption_challenge == true);
        instant.progress.mission.mission_count = 2;
        device.Wait(TimeSpan.FromSeconds(6)); // the app keeps the challenges it read for 5 seconds
        Host.AnswerFeelingMission(device);
        Host.CloseChallengesMilestone(device, until: "Challenge Complete!");

        var screen = device.Screen();
        Assert.Contains("Challenge Complete!", screen);
        Assert.Contains("Unlock Instant Redemptions", screen);
        Assert.DoesNotContain("bonus points", screen);
        Assert.Empty(device.Crashes);
    }

    [Fact]
    public void Refer_a_friend_shares_the_referral_link()
    {
        using var device = Host.LogInAsDemo();
        device.Tap("DashboardPage_SettingsTab");
        device.Tap("Refer a friend");
        device.Wait(TimeSpan.FromSeconds(1));

        TextDevice.TakePrinted();
        device.Tap("Invite friends");
        Assert.Contains(TextDevice.TakePrinted(), line => line.StartsWith("[share] ") && line.EndsWith($"?pid=af_app_invites&deep_link_value=referral&deep_link_sub1={Demo.ReferralCode}"));
        Assert.Empty(device.Crashes);
    }

    [Fact]
    public void A_friend_who_signs_up_from_the_invite_link_gets_its_points_and_its_first_reward_pays_the_referrer()
    {
        var device = Host.Start();
        device.Open($"https://obvetix.onelink.example/invite?pid=af_app_invites&deep_link_value=referral&deep_link_sub1={Demo.ReferralCode}");
        AccountJobTests.SignUp(device, "ana@obvetix.example");
        var ana = SuzyBackend.For(AppAssumptions.API_URL).FindMember("ana@obvetix.example").User;
        Assert.Equal(100, ana.total_points);
        // the friend's e-mail, phone and profile are done in the backend; the friend clears the tutorial
        ana.email_verified_utc = ana.phone_verified_utc = DateTime.UtcNow;
        (ana.verification_status, ana.onboarding_status) = (VerificationStatus.verified, OnboardingStatus.complete);
        ana.profile.profile_state = ProfileState.Complete;
        device = Host.Restart(device);
        device.Wait(TimeSpan.FromSeconds(3)); // the tutorial board comes once the member is read
        AccountJobTests.AnswerTutorialMissions(device);
        Assert.Contains("Points earned this board: 10", device.Screen());
        Host.CloseChallengesIntro(device, comesWithin: 30);
        device.Tap("Keep going");
        device.Wait(TimeSpan.FromSeconds(6)); // the app keeps the challenges it read for 5 seconds
        Host.AnswerFeelingMission(device);
        Host.CloseChallengesMilestone(device);
        Assert.Equal(115, ana.total_points);
        var referral = Assert.Single(Demo.ReferralPoints);
        Assert.Equal((ReferralApprovalStatus.Joined, 0, 2500), (referral.referral_approval_status, referral.points, Demo.User.total_points));

        RewardJobTests.Redeem(device, "Visa Gift Card"); // its $5, for 100 points
        device.Tap("RedeemDetailModal_RedeemButton"); // Okay
        device.Tap("DashboardPage_SettingsTab");
        device.Tap("SettingsFragment_SignoutMenu");
        device.Wait(TimeSpan.FromSeconds(2));

        Host.LogIn(device, "demo@obvetix.example", "Demo1234!");
        device.Tap("DashboardPage_SettingsTab");
        device.Tap("Refer a friend");
        device.Wait(TimeSpan.FromSeconds(1));
        var screen = device.Screen();
        Assert.Contains("ana@obvetix.example", screen);
        Assert.Contains("Approved\n100\n", screen);
        Assert.Contains("100\nTotal points gained from your referrals", screen);
        Assert.Equal(2500 + 100, Demo.User.total_points);
        Assert.Empty(device.Crashes);
        device.Dispose();
    }
}
