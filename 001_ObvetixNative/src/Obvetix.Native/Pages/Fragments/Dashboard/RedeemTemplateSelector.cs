/*
 * Picks the MAUI DataTemplate for each rewards or redeem item in a list. OnSelectTemplate first
 * reduces the bound item to a RewardItemKind by testing its runtime type and, for some types,
 * reading its Kind. It then maps that kind to one of the template properties. Those properties
 * have public setters and must be assigned from outside. The whole selection runs inside
 * CoreUtility.ExecuteFunction, under a label built from the class and method names.
 */
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Data.Models.UI.Rewards;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Obvetix.Native.Pages.Fragments.Dashboard;

public class RedeemTemplateSelector : DataTemplateSelector
{
    /// <summary>
    /// Each template property stays null until it is assigned, so a kind whose template was never
    /// set makes the selector return null.
    /// </summary>
    public DataTemplate LearnCardItemTemplate { set; get; }
    public DataTemplate GiftCardItemTemplate { set; get; }
    public DataTemplate SubscriptionItemTemplate { set; get; }
    public DataTemplate CharityItemTemplate { set; get; }
    public DataTemplate DisclaimerItemTemplate { set; get; }
    public DataTemplate RewardStatusItemTemplate { set; get; }
    public DataTemplate RewardOverviewItemTemplate { set; get; }
    public DataTemplate RewardReferFriendItemTemplate { set; get; }
    public DataTemplate RewardTapDataItemTemplate { set; get; }
    public DataTemplate RewardAchievementsTemplate { set; get; }
    public DataTemplate RewardGiftCardItemTemplate { set; get; }
    public DataTemplate RewardDisclaimerItemTemplate { set; get; }
    public DataTemplate SearchItemTemplate { get; set; }
    public DataTemplate CardItemTemplate { get; set; }
    public DataTemplate RewardGoalTemplate { get; set; }
    public DataTemplate SearchEntryTemplate { get; set; }
    public DataTemplate TitleTemplate { get; set; }

    protected override DataTemplate? OnSelectTemplate(object item, BindableObject container)
    {
        return CoreUtility.ExecuteFunction(nameof(RedeemTemplateSelector) + "." + nameof(OnSelectTemplate), () =>
        {
            // Starting at unknown means an item that matches none of the type tests below ends at
            // the default branch and gets CardItemTemplate.
            var rewardItemKind = RewardItemKind.unknown;
            // The type tests run in this order and the first match wins, so an object matching
            // several of these types takes the earliest branch.
            if (item is RewardGoalFragmentItem)
            {
                rewardItemKind = RewardItemKind.reward_goal;
            }
            else if (item is RedeemFragmentItem redeemCardItem)
            {
                // A RedeemFragmentItem becomes card_item unless its Kind is disclaimer or
                // reward_goal. For example, Kind giftcard still yields CardItemTemplate, not
                // GiftCardItemTemplate.
                rewardItemKind = RewardItemKind.card_item;
                if (redeemCardItem.Kind == RewardItemKind.disclaimer)
                {
                    rewardItemKind = RewardItemKind.disclaimer;
                }
                else if (redeemCardItem.Kind == RewardItemKind.reward_goal)
                {
                    rewardItemKind = RewardItemKind.reward_goal;
                }
            }
            else switch (item)
            {
                // The group object itself, as opposed to its entries, is rendered with the search
                // item template.
                case RedeemCardItemGroup:
                    rewardItemKind = RewardItemKind.search_item;
                    break;
                // RedeemCardItem and RewardItem pass their own Kind through unchanged, so any kind
                // listed in the switch below can be reached through them.
                case RedeemCardItem redeemCardItem1:
                    rewardItemKind = redeemCardItem1.Kind;
                    break;
                case RewardItem rewardItem:
                    rewardItemKind = rewardItem.Kind;
                    break;
            }

            switch (rewardItemKind)
            {
                case RewardItemKind.learn:
                    return LearnCardItemTemplate;
                case RewardItemKind.giftcard:
                    return GiftCardItemTemplate;
                case RewardItemKind.subscription:
                    return SubscriptionItemTemplate;
                case RewardItemKind.charity:
                    return CharityItemTemplate;
                case RewardItemKind.disclaimer:
                    return DisclaimerItemTemplate;
                case RewardItemKind.reward_status:
                    return RewardStatusItemTemplate;
                case RewardItemKind.overview:
                    return RewardOverviewItemTemplate;
                case RewardItemKind.taps:
                    return RewardTapDataItemTemplate;
                case RewardItemKind.gift_card_overview:
                    return RewardGiftCardItemTemplate;
                case RewardItemKind.refer_friend:
                    return RewardReferFriendItemTemplate;
                case RewardItemKind.achievements:
                    return RewardAchievementsTemplate;
                case RewardItemKind.rewards_overview_disclaimer:
                    return RewardDisclaimerItemTemplate;
                case RewardItemKind.card_item:
                    return CardItemTemplate;
                case RewardItemKind.search_item:
                    return SearchItemTemplate;
                case RewardItemKind.reward_goal:
                    return RewardGoalTemplate;
                case RewardItemKind.search_entry:
                    return SearchEntryTemplate;
                case RewardItemKind.reward_title:
                    return TitleTemplate;
                // unknown and every kind without its own case share the card template, so a new
                // RewardItemKind added without a case here renders as a card.
                case RewardItemKind.unknown:
                default:
                    return CardItemTemplate;
            }
        });
    }
}
