/*
 * Displays the settings menu as a list of centered medium buttons, one per menu item, each bound
 * to that item's Title and OnTappedCommand. Each appearance rebuilds the items through the view
 * model before handing them to the list.
 */
using Microsoft.Extensions.DependencyInjection;
using Obvetix.Native.Controls.Buttons;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Shared;
using Mopups.Pages;
using Mopups.Services;
using MenuItem = Obvetix.Native.Data.Models.UI.MenuItem;

namespace Obvetix.Native.Pages.Fragments.Dashboard.Settings;

public partial class SettingsMenuFragment : SettingsDashboardFragment
{
	public SettingsMenuFragment_ViewModel VM { get; set; }

	#region Constructor

	public SettingsMenuFragment()
	{
		InitializeComponent();
		BindingContext = VM = new SettingsMenuFragment_ViewModel();
	}

	#endregion

	#region Setup

	protected override void OnAppearing()
	{
		// Rebuilt before ItemsSource is assigned, so the list reflects the current items.
		VM.SetupMenuItems();
		CollectionView.ItemsSource = VM.Menu;
		CollectionView.ItemTemplate = new DataTemplate(() =>
		{
			var button = new PrimaryButton_V1 { HorizontalOptions = LayoutOptions.Center, ButtonSize = ButtonSize.Medium };
			button.SetBinding(PrimaryButton_V1.ButtonTextProperty, nameof(MenuItem.Title));
			button.SetBinding(PrimaryButton_V1.ButtonCommandProperty, nameof(MenuItem.OnTappedCommand));

			var template = new Grid
			{
				Children =
				{
					button,
				}
			};
			return template;
		});
		
		base.OnAppearing();
	}

	#endregion

	#region Actions

    public void SettingsMenuItemRow_OnClick(MenuItem obj)
    {
	    // Clicks are ignored while the fragment is hidden.
	    if (this.IsVisible == true)
	    {
		    VM.OnMenuItemClick(obj);
	    }
    }

    #endregion
}
