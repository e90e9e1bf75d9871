using Obvetix.Native.Data.Models.UI;

namespace Obvetix.Native.Pages.Fragments.Dashboard;

/// <summary>
/// The dashboard's gameboard tab.
/// </summary>
public class DashboardGameboardView : ContentView
{
	public static readonly BindableProperty GameboardItemProperty = BindableProperty.Create(nameof(GameboardItem), typeof(DashboardItem), typeof(DashboardGameboardView), null);

	public DashboardGameboardView()
	{
		Content = new GameboardFragment();
	}

	public DashboardItem GameboardItem { get => (DashboardItem)GetValue(GameboardItemProperty); set => SetValue(GameboardItemProperty, value); }
}
