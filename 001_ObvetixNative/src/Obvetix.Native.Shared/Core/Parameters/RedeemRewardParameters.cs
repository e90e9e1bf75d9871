/*
 * Parameters for redeeming a reward card: the card, the verification and dashboard view models,
 * and flags for arriving from the see-all list or while claiming a reward goal.
 */
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.ViewModels;
using Obvetix.Native.ViewModels.Interfaces;

namespace Obvetix.Native.Core.Parameters
{
    public class RedeemRewardParameters
    {
        public RedeemCardItem CardItem { get; set; }
        public IVerifyViewModel VerifyViewModel { get; set; }
        public DashboardViewModel DashboardViewModel { get; set; }
        public bool IsFromSeeAllRewards { get; set; }
        public bool IsClaimingRewardGoal { get; set; }
    }
}
