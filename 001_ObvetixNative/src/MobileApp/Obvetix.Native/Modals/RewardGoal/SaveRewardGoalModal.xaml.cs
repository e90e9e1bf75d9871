/*
 * Static helpers that read, write or wrap a RewardCardOption for the reward goal popup, where a
 * null card counts as no selection.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI.Rewards;
using Obvetix.Native.ViewModels;

namespace Obvetix.Native.Modals.RewardGoal;

public partial class SaveRewardGoalModal : BaseFullPopupPage<SaveRewardGoalViewModel>
{
    private sealed partial class RewardCardOptionAccessors
    {
        /// <summary>
        /// A null card gives the default tuple, with the default enum value and false; any other
        /// card gives its type and true.
        /// </summary>
        private static (RewardCardOptionType rewardCardOption, bool isCardSelected) GetRewardCardOption(RewardCardOption card) => card switch
        {
            null => default,
            _ => (card.CardOptionType, true)
        };

        private static void SetRewardCardOption(RewardCardOption card, RewardCardOptionType type)
        {
            switch (card)
            {
                // A null card is skipped, so nothing is assigned.
                case null:
                    break;
                default:
                    card.CardOptionType = type;
                    break;
            }
        }

        private static object GetRewardCardOptionObject(RewardCardOption card) => card switch
        {
            _ => card
        };

        /// <summary>
        /// Null is not special-cased here, so a null card still returns (null, true).
        /// </summary>
        private static (RewardCardOption card, bool isCardSelected) GetRewardCardOptionRecord(RewardCardOption card) => card switch
        {
            _ => (card, true)
        };
    }
}
