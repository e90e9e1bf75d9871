/*
 * Builds the settings menu page: a template selector renders the MenuItems list, and
 * MenuHead.IsTopLevelMenu shows either the profile header or the item header with its close
 * button.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Obvetix.Native.Controls.Menu;
using Obvetix.Native.ViewModels.Menu;

namespace Obvetix.Native.Pages.Fragments.Dashboard.Settings
{

	/// <summary>
	/// Class SettingsMenuFragment
	/// </summary>
	public partial class SettingsMenuFragment : SettingsDashboardFragment
	{
		private MenuHeader pageHeader;
		private MenuItemHeader menuItemHeader;

		/// <summary>
		/// Looks up NegateBoolConverter in the Application.Current resources, so the app must
		/// define that key before this runs.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
		[MemberNotNull("pageHeader")]
		[MemberNotNull("menuItemHeader")]
		private void InitializeComponent()
		{
			var grid = new Grid();
			var background = new BoxView();
			var closeButton = new HeaderCloseButton();
			var header = new MenuHeader();
			var itemHeader = new MenuItemHeader();
			var menuList = new CollectionView();

			INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
			NameScope.SetNameScope(this, nameScope);
			nameScope.RegisterName("pageHeader", header);
			if (header.StyleId == null)
				header.StyleId = "pageHeader";
			nameScope.RegisterName("menuItemHeader", itemHeader);
			if (itemHeader.StyleId == null)
				itemHeader.StyleId = "menuItemHeader";
			this.pageHeader = header;
			this.menuItemHeader = itemHeader;

			var resources = new ResourceDictionary();
			this.Resources = resources;

			var menuListLabelItemTemplate = new DataTemplate(LoadMenuListLabelItemTemplate);
			resources.Add("menuListLabelItemTemplate", menuListLabelItemTemplate);
			var menuListHeadTemplate = new DataTemplate(LoadMenuListHeadTemplate);
			resources.Add("menuListHeadTemplate", menuListHeadTemplate);
			var menuListItemTemplate = new DataTemplate(LoadMenuListItemTemplate);
			resources.Add("menuListItemTemplate", menuListItemTemplate);
			var menuListEntryTemplate = new DataTemplate(LoadMenuListEntryTemplate);
			resources.Add("menuListEntryTemplate", menuListEntryTemplate);
			var menuDividerTemplate = new DataTemplate(LoadMenuDividerTemplate);
			resources.Add("menuDividerTemplate", menuDividerTemplate);
			var menuDisplayItemTemplate = new DataTemplate(LoadMenuDisplayItemTemplate);
			resources.Add("menuDisplayItemTemplate", menuDisplayItemTemplate);
			var menuLinkItemTemplate = new DataTemplate(LoadMenuLinkItemTemplate);
			resources.Add("menuLinkItemTemplate", menuLinkItemTemplate);
			var menuBlockDisplayItemTemplate = new DataTemplate(LoadMenuBlockDisplayItemTemplate);
			resources.Add("menuBlockDisplayItemTemplate", menuBlockDisplayItemTemplate);
			var menuListHeaderDisplayItemTemplate = new DataTemplate(LoadMenuListHeaderDisplayItemTemplate);
			resources.Add("menuListHeaderDisplayItemTemplate", menuListHeaderDisplayItemTemplate);
			var menuDisplayItemSwitchTemplate = new DataTemplate(LoadMenuDisplayItemSwitchTemplate);
			resources.Add("menuDisplayItemSwitchTemplate", menuDisplayItemSwitchTemplate);
			var menuDisplayItemCheckboxTemplate = new DataTemplate(LoadMenuDisplayItemCheckboxTemplate);
			resources.Add("menuDisplayItemCheckboxTemplate", menuDisplayItemCheckboxTemplate);
			var menuButtonItemTemplate = new DataTemplate(LoadMenuButtonItemTemplate);
			resources.Add("menuButtonItemTemplate", menuButtonItemTemplate);

			var menuDataTemplateSelector = new MenuDataTemplateSelector
			{
				MenuListHeadItemTemplate = menuListHeadTemplate,
				MenuListItemTemplate = menuListItemTemplate,
				MenuListEntryItemTemplate = menuListEntryTemplate,
				MenuDividerItemTemplate = menuDividerTemplate,
				MenuDisplayItemTemplate = menuDisplayItemTemplate,
				MenuLinkItemTemplate = menuLinkItemTemplate,
				MenuBlockDisplayItemTemplate = menuBlockDisplayItemTemplate,
				MenuListHeaderDisplayItemTemplate = menuListHeaderDisplayItemTemplate,
				MenuDisplayItemSwitchTemplate = menuDisplayItemSwitchTemplate,
				MenuDisplayItemCheckboxTemplate = menuDisplayItemCheckboxTemplate,
				MenuButtonItemTemplate = menuButtonItemTemplate,
				MenuListLabelItemTemplate = menuListLabelItemTemplate
			};
			resources.Add("menuDataTemplateSelector", menuDataTemplateSelector);
			this.Resources = resources;

			var negateBoolConverter = (IValueConverter)Application.Current.Resources["NegateBoolConverter"];

			grid.RowSpacing = 0d;
			grid.ColumnSpacing = 0d;
			grid.SetDynamicResource(VisualElement.BackgroundColorProperty, "ThemePrimary");
			grid.RowDefinitions = new RowDefinitionCollection(
				new RowDefinition(GridLength.Auto),
				new RowDefinition(GridLength.Auto),
				new RowDefinition(GridLength.Star));
			grid.SetBinding(Element.AutomationIdProperty, new Binding("MenuHead.AutomationID"));

			Grid.SetRow(background, 0);
			Grid.SetRowSpan(background, 2);
			background.SetDynamicResource(VisualElement.BackgroundColorProperty, "ThemePrimary");
			grid.Children.Add(background);

			Grid.SetRow(closeButton, 0);
			closeButton.Margin = new Thickness(15d, 0d, 0d, 0d);
			closeButton.SetBinding(HeaderCloseButton.BackCommandProperty, new Binding("MenuHead.BackCommand"));
			closeButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("MenuHead.IsTopLevelMenu", converter: negateBoolConverter));
			closeButton.SetBinding(HeaderCloseButton.CloseIconProperty, new Binding("MenuHead.CloseIcon"));
			closeButton.SetBinding(HeaderCloseButton.CloseColorProperty, new Binding("MenuHead.CloseColor"));
			grid.Children.Add(closeButton);

			Grid.SetRow(header, 1);
			header.VerticalOptions = LayoutOptions.Fill;
			header.SetBinding(VisualElement.IsVisibleProperty, new Binding("MenuHead.IsTopLevelMenu"));
			header.SetBinding(MenuHeader.HeaderTextProperty, new Binding("MenuHead.PageTitle"));
			header.SetBinding(MenuHeader.SubheaderTextProperty, new Binding("MenuHead.PageSubtitle"));
			header.SetBinding(MenuHeader.HasProfilePictureProperty, new Binding("HasProfileImage"));
			header.SetBinding(MenuHeader.ProfileDefaultSourceProperty, new Binding("MenuHead.ProfileDefaultSource"));
			header.SetBinding(MenuHeader.ProfilePictureSourceProperty, new Binding("MenuHead.ProfilePictureSource"));
			header.AutomationId = global::Obvetix.Native.UITests.Data.Automation.SettingsFragment_MenuHeader;
			grid.Children.Add(header);

			Grid.SetRow(itemHeader, 1);
			itemHeader.VerticalOptions = LayoutOptions.Fill;
			itemHeader.SetBinding(VisualElement.IsVisibleProperty, new Binding("MenuHead.IsTopLevelMenu", converter: negateBoolConverter));
			itemHeader.SetBinding(MenuItemHeader.HeaderTextProperty, new Binding("MenuHead.PageTitle"));
			itemHeader.SetBinding(MenuItemHeader.SubheaderTextProperty, new Binding("MenuHead.PageSubtitle"));
			grid.Children.Add(itemHeader);

			Grid.SetRow(menuList, 2);
			menuList.HorizontalScrollBarVisibility = ScrollBarVisibility.Never;
			menuList.ItemTemplate = menuDataTemplateSelector;
			menuList.SetBinding(ItemsView.ItemsSourceProperty, new Binding("MenuItems"));
			menuList.ItemSizingStrategy = ItemSizingStrategy.MeasureAllItems;
			menuList.SelectionMode = SelectionMode.None;
			menuList.HorizontalOptions = LayoutOptions.CenterAndExpand;
			grid.Children.Add(menuList);

			this.Content = grid;
		}
	}
}
