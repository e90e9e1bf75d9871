using Obvetix.Native.Data.Models.UI;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Layouts;
using SkiaSharp;
using SkiaSharp.Extended.UI.Controls;
using System.Timers;

namespace Obvetix.Native.Pages.Fragments.Dashboard.Settings
{
	public partial class SettingsFriendReferralsFragment : SettingsDashboardFragment
	{
	}
}
