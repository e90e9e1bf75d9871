using Microsoft.Maui;
using Obvetix.Native.Core;
using Suzy.SDK.Backend;
using Suzy.SDK.Models;

namespace Obvetix.Native.Tests.Jobs;

// Jobs 34-39: the demo member (2500 points) browses and searches the rewards, redeems one (and one it can not
// afford), sets, changes and removes the reward goal, follows its progress and sees the redemptions' statuses.
public class RewardJobTests
{
    static TextDevice OpenRewards()
    {
        var device = Host.LogInAsDemo();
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
        Assert.Equal(RewardStatus.PendingVerification, redemption.reward_status);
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
        ChooseGoal(device, "Amazon Gift Card", "$10");

        var amazon10 = SuzyBackend.For(AppAssumptions.API_URL).Seed.rewards.SelectMany(c => c.rewards).SelectMany(g => g.track_rewards)
            .Single(r => r.reward_name == "Amazon.com" && r.reward_value == 10);
        Assert.Equal(amazon10.track_reward_id, Demo.Goal.track_reward_id);
        Assert.Contains("2500/2000 points", device.Screen());
        device.Tap("SaveRewardGoalModal_SaveGoalButton");
        device.Wait(TimeSpan.FromSeconds(1));
        Assert.Contains("2500 / 2000", device.Screen());

        device.Tap("RedeemFragment_EditRewardGoalButton");
        device.Wait(TimeSpan.FromSeconds(2));
        ChooseGoal(device, "Red Cross", "$10");
        device.Tap("SaveRewardGoalModal_SaveGoalButton");
        device.Wait(TimeSpan.FromSeconds(1));

        Assert.Equal("American Red Cross", SuzyBackend.For(AppAssumptions.API_URL).Seed.rewards.SelectMany(c => c.rewards).SelectMany(g => g.track_rewards)
            .Single(r => r.track_reward_id == Demo.Goal.track_reward_id).reward_name);
        var screen = device.Screen();
        Assert.Contains("2500 / 1000", screen);
        Assert.DoesNotContain("== ChooseRewardGoalModal ==", screen);
        Assert.Empty(device.Crashes);
    }

    [Fact]
    public void The_reward_goal_is_removed()
    {
        using var device = OpenRewards();
        device.Tap("RedeemFragment_SetRewardGoalButton");
        device.Wait(TimeSpan.FromSeconds(2));
        ChooseGoal(device, "Amazon Gift Card", "$10");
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
}
