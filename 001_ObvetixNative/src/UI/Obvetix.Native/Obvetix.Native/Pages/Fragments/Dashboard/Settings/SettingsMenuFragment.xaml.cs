/*
 * Builds the view for one settings menu entry: a Grid wrapping a MenuListItem whose label,
 * subtext, caret, tap command, margin and automation id are bound by path to the matching MenuItem
 * properties.
 */
using Obvetix.Native.Controls.Menu;
using Obvetix.Native.Shared;
using Mopups.Services;

namespace Obvetix.Native.Pages.Fragments.Dashboard.Settings
{
    #region Settings Menu Fragment

    public partial class SettingsMenuFragment : SettingsDashboardFragment
    {
        #region Data Template Loader

        /// <summary>
        /// Each call creates a new Grid and MenuListItem, so no two list items share a control.
        /// </summary>
        private object LoadMenuListItemTemplate()
        {
            // Create a grid to hold the menu list item and give it the corresponding data bindings
            var grid = new Grid();
            var menuListItem = new MenuListItem();

            // These bindings name no source, so they resolve against whatever MenuItem the Grid
            // inherits as its BindingContext.
            menuListItem.SetBinding(MenuListItem.LabelTextProperty, new Binding(nameof(Data.Models.UI.MenuItem.Title)));
            menuListItem.SetBinding(MenuListItem.SubtextProperty, new Binding(nameof(Data.Models.UI.MenuItem.Subtext)));
            menuListItem.SetBinding(MenuListItem.HasCaretProperty, new Binding(nameof(Data.Models.UI.MenuItem.HasCaret)));
            menuListItem.SetBinding(MenuListItem.OnTappedCommandProperty, new Binding(nameof(Data.Models.UI.MenuItem.OnTappedCommand)));
            // OneTime reads CustomMargin once when the context is set; later changes to it are not
            // applied to the control.
            menuListItem.SetBinding(Controls.Menu.MenuListItem.MarginProperty, new Binding(nameof(Data.Models.UI.MenuItem.CustomMargin), BindingMode.OneTime));
            menuListItem.SetBinding(Controls.Menu.MenuListItem.AutomationIdProperty, new Binding(nameof(Data.Models.UI.MenuItem.AutomationId)));

            grid.Add(menuListItem);

            return grid;
        }

        #endregion
    }

    #endregion
}
