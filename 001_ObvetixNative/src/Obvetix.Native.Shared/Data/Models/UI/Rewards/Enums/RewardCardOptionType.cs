/*
 * Combines whether a reward card is selected with whether it is available, giving four states.
 * NotAvailable is the default 0 value.
 */
namespace Obvetix.Native.Data.Models.UI.Rewards;

public enum RewardCardOptionType
{
	NotAvailable,

	Available,

	Selected,

	SelectedNotAvailable,
}
