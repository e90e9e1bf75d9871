using Obvetix.Native.Controls;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Resources.Strings;
using Obvetix.Native.ViewModels;
using Obvetix.Native.ViewModels.Interfaces;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace Obvetix.Native.Pages.Fragments.Dashboard.Settings;

public partial class SettingsRewardRedemptionListFragment : SettingsDashboardFragment, IRewardRedemptionListPageVisual, ILoadingVisual
{
}
