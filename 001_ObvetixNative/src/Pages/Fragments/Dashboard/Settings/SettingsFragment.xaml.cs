/*
 * Settings page that takes its DashboardItem from the binding context.
 */
using Obvetix.Native.Data.Models.UI;

namespace Obvetix.Native.Pages.Fragments.Dashboard.Settings;

public partial class SettingsFragment : DashboardFragment
{
	public SettingsFragment() : base(nameof(SettingsFragment))
	{
		InitializeComponent();
	}

    protected override void OnBindingContextChanged()
    {
        ExecuteMethod(() =>
        {
            base.OnBindingContextChanged();

            if (BindingContext != null)
            {
                // A null context keeps the previous item, while a context of another type sets it
                // to null through the as cast.
                DashboardItem = BindingContext as DashboardItem;
            }
        });
    }
}
