/*
 * Builds the header row for the settings menu list: a MenuHeadDisplayItem whose label, info text,
 * caret flag, tap command and automation id are bound by property name to whatever object becomes
 * its binding context.
 */
using Microsoft.Maui.Controls;
using Obvetix.Native.Controls.Menu;

namespace Obvetix.Native.Pages.Fragments.Dashboard.Settings;

public partial class SettingsMenuFragment : SettingsDashboardFragment
{
	private static object LoadMenuListHeadTemplate()
	{
		MenuHeadDisplayItem menuHeadDisplayItem = new MenuHeadDisplayItem();
		// Each Binding gives only a path, so values come from the item's BindingContext.
		menuHeadDisplayItem.SetBinding(MenuHeadDisplayItem.LabelTextProperty, new Binding("Title"));
		menuHeadDisplayItem.SetBinding(MenuHeadDisplayItem.InfoTextProperty, new Binding("Subtext"));
		menuHeadDisplayItem.SetBinding(MenuHeadDisplayItem.HasCaretProperty, new Binding("HasCaret"));
		menuHeadDisplayItem.SetBinding(MenuHeadDisplayItem.OnTappedCommandProperty, new Binding("OnTappedCommand"));
		menuHeadDisplayItem.SetBinding(Element.AutomationIdProperty, new Binding("AutomationId"));
		return menuHeadDisplayItem;
	}
}
