/*
 * Dashboard fragment that loads its XAML view and stores any non-null binding context as its
 * dashboard item.
 */
using Obvetix.Native.Data.Models.UI;

namespace Obvetix.Native.Pages.Fragments.Dashboard;

public partial class ToDoFragment : DashboardFragment
{
	public ToDoFragment() : base(nameof(ToDoFragment))
	{
		InitializeComponent();
	}

	protected override void OnBindingContextChanged()
	{
		ExecuteMethod(nameof(OnBindingContextChanged), () =>
		{
			base.OnBindingContextChanged();

			// A null context keeps the previous item, while a context of another type sets the
			// item to null through the as cast.
			if (BindingContext != null)
			{
				DashboardItem = BindingContext as DashboardItem;
			}
		});
	}
}
