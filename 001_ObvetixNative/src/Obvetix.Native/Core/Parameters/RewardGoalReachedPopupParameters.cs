/*
 * Popup parameters pairing the reached reward goal with the user's current points.
 */
using Obvetix.Native.Data.Models.UI.Rewards;

namespace Obvetix.Native.Core.Parameters
{
	public class RewardGoalReachedPopupParameters
	{
		public UserTrackRewardGoalEx RewardGoalData { get; set; }
		public int CurrentPoints { get; set; }
	}
}
