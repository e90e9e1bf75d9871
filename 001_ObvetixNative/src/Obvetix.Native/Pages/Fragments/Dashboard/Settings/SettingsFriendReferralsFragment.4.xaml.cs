using Obvetix.Native.Data.Models.UI;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Layouts;
using SkiaSharp;
using SkiaSharp.Extended.UI.Controls;
using System.Timers;
using Obvetix.Native.Pages.Controls;

namespace Obvetix.Native.Pages.Fragments.Dashboard.Settings
{
	public partial class SettingsFriendReferralsFragment : SettingsDashboardFragment
	{
	}
}
