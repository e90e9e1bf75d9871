/*
 * Defines redeem card categories and the kinds of reward list rows. unknown is 0 in both enums, so
 * a default value reads as unknown.
 */
namespace Obvetix.Native.Data.Models.UI
{
	public enum RedeemCardCategory
	{
		unknown,
		header,
		gift,
		subscription,
		charity
	}

	public enum RewardItemKind
	{
		unknown,
		learn,
		giftcard,
		subscription,
		charity,
		disclaimer,
		reward_status,
		overview,
		taps,
		gift_card_overview,
		refer_friend,
		achievements,
		rewards_overview_disclaimer,
		search_item,
		card_item,
		reward_goal,
		search_entry,
		reward_title
	}
}
