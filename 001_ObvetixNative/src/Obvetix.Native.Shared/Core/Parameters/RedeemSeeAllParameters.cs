/*
 * Carries a reward category and the dashboard view model to a see-all list.
 */
using Obvetix.Native.ViewModels;
using Suzy.SDK.Models;

namespace Obvetix.Native.Core.Parameters;

public class RedeemSeeAllParameters
{
    public RewardCategory RewardCategory { get; set; }
    public DashboardViewModel DashboardViewModel { get; set; }
}
