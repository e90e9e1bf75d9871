/*
 * Builds one menu link control whose label, tap command and automation id are bound by property
 * name to a menu item model.
 */
using Obvetix.Native.Controls.Menu;
using Microsoft.Maui.Controls;
using MenuItemModel = Obvetix.Native.Data.Models.UI.MenuItem;

namespace Obvetix.Native.Pages.Fragments.Dashboard.Settings;

public partial class SettingsMenuFragment
{
    private static object LoadMenuLinkItemTemplate()
    {
        var item = new MenuLinkItem();
        // These bindings name only a path, so they resolve against whatever BindingContext the
        // control gets later, such as the item it displays.
        item.SetBinding(MenuLinkItem.LabelTextProperty, nameof(MenuItemModel.Title));
        item.SetBinding(MenuLinkItem.OnTappedCommandProperty, nameof(MenuItemModel.OnTappedCommand));
        item.SetBinding(Element.AutomationIdProperty, nameof(MenuItemModel.AutomationId));
        return item;
    }
}
