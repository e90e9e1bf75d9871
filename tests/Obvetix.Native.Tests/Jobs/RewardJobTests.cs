using Microsoft.Maui;
using Obvetix.Native.Core;
using Suzy.SDK.Backend;
using Suzy.SDK.Models;

namespace Obvetix.Native.Tests.Jobs;

// The demo member (2500 points) browses and searches the rewards, redeems one (and one it can not
// afford), sets, changes and removes the reward goal, follows its progress and sees the redemptions' statuses.
public class RewardJobTests
{
    static TextDevice OpenRewards(Action<Member>? before = null)
    {
        var device = Host.LogInAsDemo(before);
        device.Tap("Rewards");
        device.Wait(TimeSpan.FromSeconds(2));
        return device;
    }

    static Member Demo => SuzyBackend.For(AppAssumptions.API_URL).FindMember("demo@obvetix.example");

    [Fact]
    public void The_rewards_tab_shows_the_groups_and_rewards_a_search_narrows_them_and_see_all_lists_a_group()
    {
        using var device = OpenRewards();
        var screen = device.Screen();
        Assert.Contains("Gift Cards", screen);
        Assert.Contains("Feeding America", screen);
        Assert.Contains("Music Streaming", screen);

        device.Type("RedeemFragment_SearchEntry", "Star");
        device.Wait(TimeSpan.FromSeconds(2));
        screen = device.Screen();
        Assert.Contains("1 results for \"Star\"", screen);
        Assert.Contains("Starbucks Gift Card", screen);
        Assert.DoesNotContain("Feeding America", screen);

        device.Type("RedeemFragment_SearchEntry", "");
        device.Wait(TimeSpan.FromSeconds(1));
        device.Tap("VIEW ALL (11)");
        device.Wait(TimeSpan.FromSeconds(2));
        screen = device.Screen();
        Assert.Contains("== RedeemSeeAllPage ==", screen);
        Assert.Contains("Walmart Gift Card", screen);
        Assert.Empty(device.Crashes);
    }

    [Fact]
    public void A_redeemed_reward_spends_its_points_and_exists_with_its_status()
    {
        using var device = OpenRewards();
        device.Tap("Paypal Gift Card");
        device.Wait(TimeSpan.FromSeconds(1));
        Assert.Contains("This reward costs 1000 points", device.Screen());

        device.Tap("RedeemDetailModal_RedeemButton");
        device.Wait(TimeSpan.FromSeconds(2));

        Assert.Equal(1500, Demo.User.total_points);
        var redemption = Assert.Single(Demo.Redemptions);
        Assert.Equal("Paypal", redemption.reward_name);
        Assert.Equal(RewardStatus.Pending, redemption.reward_status);
        var screen = device.Screen();
        Assert.Contains("Reward requested!", screen);
        Assert.Contains("1500", screen);
        Assert.Empty(device.Crashes);
    }

    [Fact]
    public void A_reward_the_member_can_not_afford_shows_the_error_popup_and_spends_nothing()
    {
        using var device = OpenRewards();
        device.Tap("Visa Gift Card");
        device.Wait(TimeSpan.FromSeconds(1));
        device.Tap("$25");
        Assert.Contains("You need more points for this reward", device.Screen());

        device.Tap("RedeemDetailModal_RedeemButton");
        device.Wait(TimeSpan.FromSeconds(2));

        Assert.Contains("== RedemptionErrorPopup ==", device.Screen());
        Assert.Equal(2500, Demo.User.total_points);
        Assert.Empty(Demo.Redemptions);
        Assert.Empty(device.Crashes);
    }

    static void ChooseGoal(TextDevice device, string reward, string amount)
    {
        device.Tap(reward);
        device.Tap("Next");
        device.Wait(TimeSpan.FromSeconds(1));
        device.Tap(amount);
        device.Tap("SaveRewardGoalModal_SaveGoalButton");
        device.Wait(TimeSpan.FromSeconds(1));
    }

    [Fact]
    public void A_reward_goal_is_chosen_saved_and_changed()
    {
        using var device = OpenRewards();
        device.Tap("RedeemFragment_SetRewardGoalButton");
        device.Wait(TimeSpan.FromSeconds(2));
        // the goals offered are the rewards the member's 2500 points have not reached yet
        var offered = device.Screen().Split("== DashboardPage ==")[0];
        Assert.Contains("Target Gift Card", offered);
        Assert.DoesNotContain("Paypal Gift Card", offered);
        ChooseGoal(device, "Amazon Gift Card", "$15");

        var amazon15 = SuzyBackend.For(AppAssumptions.API_URL).Seed.rewards.SelectMany(c => c.rewards).SelectMany(g => g.track_rewards)
            .Single(r => r.reward_name == "Amazon.com" && r.reward_value == 15);
        Assert.Equal(amazon15.track_reward_id, Demo.Goal.track_reward_id);
        Assert.Contains("2500/3000 points", device.Screen());
        device.Tap("SaveRewardGoalModal_SaveGoalButton");
        device.Wait(TimeSpan.FromSeconds(1));
        Assert.Contains("2500 / 3000", device.Screen());

        device.Tap("RedeemFragment_EditRewardGoalButton");
        device.Wait(TimeSpan.FromSeconds(2));
        ChooseGoal(device, "Target Gift Card", "$20");
        device.Tap("SaveRewardGoalModal_SaveGoalButton");
        device.Wait(TimeSpan.FromSeconds(1));

        var target = SuzyBackend.For(AppAssumptions.API_URL).Seed.rewards.SelectMany(c => c.rewards).SelectMany(g => g.track_rewards)
            .Single(r => r.track_reward_id == Demo.Goal.track_reward_id);
        Assert.Equal(("Target", 20.0), (target.reward_name, target.reward_value));
        var screen = device.Screen();
        Assert.Contains("2500 / 4000", screen);
        Assert.DoesNotContain("== ChooseRewardGoalModal ==", screen);
        Assert.Empty(device.Crashes);
    }

    [Fact]
    public void The_reward_goal_is_removed()
    {
        using var device = OpenRewards();
        device.Tap("RedeemFragment_SetRewardGoalButton");
        device.Wait(TimeSpan.FromSeconds(2));
        ChooseGoal(device, "Amazon Gift Card", "$15");
        device.Tap("SaveRewardGoalModal_SaveGoalButton");
        device.Wait(TimeSpan.FromSeconds(1));

        device.Tap("RedeemFragment_RemoveRewardGoalButton");
        device.Wait(TimeSpan.FromSeconds(1));
        device.Tap("DeleteRewardGoalModal_RemoveButton");
        device.Wait(TimeSpan.FromSeconds(2));

        Assert.Null(Demo.Goal);
        Assert.Contains("RedeemFragment_SetRewardGoalButton", device.Screen());
        Assert.Empty(device.Crashes);
    }

    internal static void Redeem(TextDevice device, string reward)
    {
        device.Tap("Rewards");
        device.Tap(reward);
        device.Wait(TimeSpan.FromSeconds(1));
        device.Tap("RedeemDetailModal_RedeemButton");
        device.Wait(TimeSpan.FromSeconds(2));
    }

    static void AnswerFeelingMission(TextDevice device)
    {
        device.Tap("Actions");
        Host.AnswerFeelingMission(device);
        Host.CloseChallengesMilestone(device); // the instant redemption challenge's first milestone (1/3)
    }

    static TextDevice WithAmazonGoal(string amount, Action<Member>? before = null)
    {
        var device = OpenRewards(before);
        device.Tap("RedeemFragment_SetRewardGoalButton");
        device.Wait(TimeSpan.FromSeconds(2));
        ChooseGoal(device, "Amazon Gift Card", amount);
        device.Tap("SaveRewardGoalModal_SaveGoalButton");
        device.Wait(TimeSpan.FromSeconds(1));
        return device;
    }

    [Fact]
    public void The_points_pill_shows_the_goals_progress_and_the_reached_goal_shows_its_popup_once_and_is_claimed()
    {
        // 5 points short of the $10 goal
        using var device = WithAmazonGoal("$10", m => m.User.total_points = 1995);
        device.Tap("DashboardPage_PointsPill");
        Assert.Contains("1995/2000 points", device.Screen());
        device.Tap("RewardGoalPillModal_CloseButton");

        AnswerFeelingMission(device);
        Assert.Contains("== RewardGoalReachedPopup ==", device.Screen());
        device.Tap("RewardGoalReachedPopup_CloseButton");
        device.Wait(TimeSpan.FromSeconds(1));
        Host.CloseChallengesMilestone(device);
        device.Tap("DashboardPage_PointsPill");
        var screen = device.Screen();
        Assert.Contains("[progress 100 %]", screen);
        Assert.Contains("Ready to redeem your reward! #ProgressComponent_GoalReachedLabel", screen);
        Assert.Contains("[Claim $10] #RewardGoalPillModal_ClaimButton", screen);
        device.Tap("RewardGoalPillModal_CloseButton");

        device.Tap("Rewards");
        device.Tap("RedeemFragment_ClaimRewardGoalButton");
        device.Wait(TimeSpan.FromSeconds(1));
        device.Tap("RedeemDetailModal_RedeemButton");
        device.Wait(TimeSpan.FromSeconds(2));
        device.Tap("RedeemDetailModal_RedeemButton");
        device.Wait(TimeSpan.FromSeconds(1));
        Assert.Equal(0, Demo.User.total_points);
        Assert.Equal(UserRewardGoalStatus.FulfilledAndVerified, Demo.Goal.user_reward_goal_status);
        Assert.DoesNotContain("Popup ==", device.Screen());
        Assert.Empty(device.Crashes);
        // the claimed goal is done: the next start offers to set a new one
        using var restarted = Host.Restart(device);
        restarted.Tap("Rewards");
        restarted.Wait(TimeSpan.FromSeconds(2));
        Assert.DoesNotContain("RedeemFragment_ClaimRewardGoalButton", restarted.Screen());
        Assert.Contains("RedeemFragment_SetRewardGoalButton", restarted.Screen());
    }

    [Fact]
    public void Points_falling_below_the_goal_show_the_milestone_popup_once()
    {
        using var device = WithAmazonGoal("$15");
        Redeem(device, "Paypal Gift Card");
        var screen = device.Screen();
        Assert.Contains("== RewardGoalMilestonePopup ==", screen);
        Assert.Contains("1500 / 3000", screen);
        device.Tap("RewardGoalMilestonePopup_ContinueButton");
        device.Wait(TimeSpan.FromSeconds(1));

        AnswerFeelingMission(device);
        Assert.Equal(1505, Demo.User.total_points);
        Assert.DoesNotContain("Popup ==", device.Screen());
        Assert.Empty(device.Crashes);
    }

    [Fact]
    public void The_redemption_history_in_settings_shows_the_redemption_and_its_status()
    {
        using var device = OpenRewards();
        Redeem(device, "Paypal Gift Card");
        device.Tap("RedeemDetailModal_RedeemButton");
        device.Tap("Profile");
        device.Wait(TimeSpan.FromSeconds(1));
        device.Tap("SettingsFragment_RewardStatusMenu");
        device.Wait(TimeSpan.FromSeconds(2));
        Assert.Contains($"Paypal\n{Assert.Single(Demo.Redemptions).stamp_utc:MMM d}", device.Screen());

        device.Tap("Paypal");
        device.Wait(TimeSpan.FromSeconds(1));

        var screen = device.Screen();
        Assert.Contains("Paypal #RewardRedeemStatusPage_RewardTitleLabel", screen);
        Assert.Contains("We have received your request and are reviewing it.", screen);
        Assert.Empty(device.Crashes);
    }

    // The history's card shows what became of each redemption: a sent card or a donation its value, returned points their count.
    [Fact]
    public void Each_redemption_status_shows_its_own_text_in_the_history()
    {
        using var device = OpenRewards();
        Redeem(device, "Paypal Gift Card");
        device.Tap("RedeemDetailModal_RedeemButton");
        Redeem(device, "Venmo Gift Card");
        device.Tap("RedeemDetailModal_RedeemButton");
        Redeem(device, "Feeding America");
        device.Tap("RedeemDetailModal_RedeemButton");
        Demo.Redemptions.Single(r => r.reward_name == "Paypal").reward_status = RewardStatus.CardSent;
        Demo.Redemptions.Single(r => r.reward_name == "Venmo").reward_status = RewardStatus.Returned;

        device.Tap("Profile");
        device.Wait(TimeSpan.FromSeconds(1));
        device.Tap("SettingsFragment_RewardStatusMenu");
        device.Wait(TimeSpan.FromSeconds(2));

        var screen = device.Screen();
        Assert.Contains("$5 • Card Sent", screen);
        Assert.Contains("1000pts Returned", screen);
        Assert.Contains("$5 • Donated", screen);
        Assert.Empty(device.Crashes);
    }
}
