/*
 * Builds a settings menu screen. The constructor picks its view model and tracking prefix from a
 * MenuViewModelKind, then makes that view model the binding context. The appearing and
 * disappearing overrides run the base handler first and then notify the view model, each wrapped
 * in ExecuteMethodAsync under its own method name. Static factories build the views for label,
 * divider, button and header menu entries, each bound by property name to its item.
 */
using Obvetix.Native.Controls.Menu;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.ViewModels;
using Obvetix.Native.ViewModels.Fragments;
using Obvetix.Native.ViewModels.Menu;

namespace Obvetix.Native.Pages.Fragments.Dashboard.Settings;

public partial class SettingsMenuFragment : SettingsDashboardFragment
{
	public MenuViewModel ViewModel { get; set; }

	public SettingsMenuFragment(MenuViewModelKind viewModelKind, SettingsDashboardViewModel settingsDashboardViewModel) : base(settingsDashboardViewModel, "SettingsMenuFragment")
	{
		InitializeComponent();

		// Any kind without its own case, including values outside the enum, falls back to the
		// general settings view model and the "SettingsMenuPage" prefix.
		switch (viewModelKind)
		{
			case MenuViewModelKind.About:
				ViewModel = new AboutViewModel(Navigation, settingsDashboardViewModel);
				TrackPrefix = "AboutMenuPage";
				break;
			case MenuViewModelKind.Permissions:
				ViewModel = new PermissionsViewModel(Navigation, settingsDashboardViewModel);
				TrackPrefix = "PermissionsMenuPage";
				break;
			case MenuViewModelKind.Notifications:
				ViewModel = new NotificationsViewModel(Navigation, settingsDashboardViewModel);
				TrackPrefix = "NotificationsMenuPage";
				break;
			case MenuViewModelKind.AccountManagement:
				ViewModel = new AccountManagementViewModel(Navigation, settingsDashboardViewModel);
				TrackPrefix = "AccountManagementPage";
				break;
			case MenuViewModelKind.DeleteAccount:
				ViewModel = new DeleteAccountViewModel(Navigation, settingsDashboardViewModel);
				TrackPrefix = "DeleteAccountPage";
				break;
			default:
				ViewModel = new SettingsViewModel(Navigation, settingsDashboardViewModel);
				TrackPrefix = "SettingsMenuPage";
				break;
		}

		// Set after the switch so the binding context is the view model chosen above.
		BindingContext = ViewModel;
	}

	public override Task OnAppearingAsync() => ExecuteMethodAsync(nameof(OnAppearingAsync), async () =>
	{
		await base.OnAppearingAsync();
		// Runs only after the base appearing logic has completed.
		ViewModel.OnAppearing();
	});

	public override Task OnDisappearingAsync() => ExecuteMethodAsync(nameof(OnDisappearingAsync), async () =>
	{
		await base.OnDisappearingAsync();
		ViewModel.OnDisappearing();
	});

	/// <summary>
	/// Creates the template that shows a single menu label item.
	/// </summary>
	private static object LoadMenuListLabelItemTemplate()
	{
		var grid = new Grid();

		var labelItem = new MenuListLabelItem();
		labelItem.SetBinding(MenuListLabelItem.LabelTextProperty, new Binding("Title"));
		// OneTime reads CustomMargin once when the item binds, so later changes to it do not move
		// the label.
		labelItem.SetBinding(View.MarginProperty, new Binding("CustomMargin", BindingMode.OneTime));
		labelItem.SetBinding(Element.AutomationIdProperty, new Binding("AutomationId"));

		grid.Children.Add(labelItem);

		return grid;
	}

	private static object LoadMenuDividerTemplate()
	{
		// A one-unit tall line whose color follows the "ThemeDivider" dynamic resource, so it
		// updates if that resource changes.
		var divider = new BoxView { HeightRequest = 1 };
		divider.SetDynamicResource(BoxView.ColorProperty, "ThemeDivider");
		divider.SetBinding(View.MarginProperty, new Binding(nameof(Data.Models.UI.MenuItem.CustomMargin), BindingMode.OneTime));
		return divider;
	}

	private static object LoadMenuButtonItemTemplate()
	{
		// The 16-unit horizontal margin is fixed here, unlike the bound margins of the label and
		// divider templates.
		var button = new Button { Margin = new Thickness(16, 0) };
		button.SetBinding(Button.TextProperty, nameof(Data.Models.UI.MenuItem.Title));
		// Tapping the button runs the bound item's OnTappedCommand.
		button.SetBinding(Button.CommandProperty, nameof(Data.Models.UI.MenuItem.OnTappedCommand));
		button.SetBinding(Element.AutomationIdProperty, nameof(Data.Models.UI.MenuItem.AutomationId));
		return button;
	}

	private static object LoadMenuListHeaderDisplayItemTemplate() => LoadMenuListHeadTemplate();
}
