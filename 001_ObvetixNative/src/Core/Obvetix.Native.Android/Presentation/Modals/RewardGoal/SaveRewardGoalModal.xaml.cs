using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Data.Models.UI.Rewards;
using Obvetix.Native.ViewModels;


namespace Obvetix.Native.Modals.RewardGoal;

public partial class SaveRewardGoalModal : BaseFullPopupPage<SaveRewardGoalViewModel>
{
}
