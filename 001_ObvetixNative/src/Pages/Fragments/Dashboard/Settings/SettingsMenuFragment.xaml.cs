/*
 * Builds, in code, the visual for one settings menu entry, with each of its properties bound to a
 * field of the menu item model.
 */
using Obvetix.Native.Controls.Menu;
using Microsoft.Maui.Controls;
using MenuItemModel = Obvetix.Native.Data.Models.UI.MenuItem;

namespace Obvetix.Native.Pages.Fragments.Dashboard.Settings;

public partial class SettingsMenuFragment : SettingsDashboardFragment
{
    /// <summary>
    /// Returns a new Grid on each call, so every row gets its own control. The MenuDisplayItem
    /// inside inherits the Grid's binding context, and its bindings resolve against that model by
    /// member name.
    /// </summary>
    private static object LoadMenuDisplayItemTemplate()
    {
        MenuDisplayItem menuDisplayItem = new MenuDisplayItem();
        menuDisplayItem.SetBinding(MenuDisplayItem.LabelTextProperty, nameof(MenuItemModel.Title));
        menuDisplayItem.SetBinding(MenuDisplayItem.InfoTextProperty, nameof(MenuItemModel.Subtext));
        menuDisplayItem.SetBinding(MenuDisplayItem.HasCaretProperty, nameof(MenuItemModel.HasCaret));
        menuDisplayItem.SetBinding(MenuDisplayItem.OnTappedCommandProperty, nameof(MenuItemModel.OnTappedCommand));
        menuDisplayItem.SetBinding(MenuDisplayItem.LabelBadgeTypeProperty, nameof(MenuItemModel.BadgeType));
        // OneTime sets the margin when the binding context arrives and ignores later changes to
        // CustomMargin.
        menuDisplayItem.SetBinding(View.MarginProperty, new Binding(nameof(MenuItemModel.CustomMargin), BindingMode.OneTime));
        menuDisplayItem.SetBinding(Element.AutomationIdProperty, nameof(MenuItemModel.AutomationId));

        Grid grid = new Grid();
        grid.Children.Add(menuDisplayItem);
        return grid;
    }
}
