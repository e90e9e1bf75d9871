using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Pages.Fragments.Dashboard.Settings;

namespace Obvetix.Native.Pages.Fragments.Dashboard;

/// <summary>
/// The dashboard's settings tab.
/// </summary>
public class DashboardSettingsView : ContentView
{
	public static readonly BindableProperty SettingsItemProperty = BindableProperty.Create(nameof(SettingsItem), typeof(DashboardItem), typeof(DashboardSettingsView), null);

	public DashboardSettingsView()
	{
		Content = new SettingsFragment();
	}

	public DashboardItem SettingsItem { get => (DashboardItem)GetValue(SettingsItemProperty); set => SetValue(SettingsItemProperty, value); }
}
