using Obvetix.Native.Data.Models.UI;

namespace Obvetix.Native.Pages.Fragments.Dashboard;

/// <summary>
/// The dashboard's to-do tab.
/// </summary>
public class DashboardToDoView : ContentView
{
	public static readonly BindableProperty ToDoItemProperty = BindableProperty.Create(nameof(ToDoItem), typeof(DashboardItem), typeof(DashboardToDoView), null);

	public DashboardToDoView()
	{
		Content = new ToDoFragment();
	}

	public DashboardItem ToDoItem { get => (DashboardItem)GetValue(ToDoItemProperty); set => SetValue(ToDoItemProperty, value); }
}
