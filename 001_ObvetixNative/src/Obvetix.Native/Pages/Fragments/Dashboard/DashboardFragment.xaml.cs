/*
 * Abstract base for dashboard fragment views: it passes subclasses' tracking prefix to the base
 * view and holds a settable DashboardItem.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.ViewModels.Fragments;

using Microsoft.Maui.Controls.Xaml;

namespace Obvetix.Native.Pages.Fragments.Dashboard;

public abstract class DashboardFragment : BaseContentView
{
	public DashboardItem DashboardItem { get; set; }
	protected DashboardFragment(string trackPrefix) : base(trackPrefix)
    {
	}
}
