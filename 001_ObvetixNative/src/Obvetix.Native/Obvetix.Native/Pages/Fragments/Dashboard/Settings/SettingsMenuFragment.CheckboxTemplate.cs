/*
 * Builds the view for a checkbox settings row: a Grid holding one MenuDisplayItemCheckbox whose
 * properties are bound by name to members of the UI MenuItem model. No binding sets a Source, so
 * every value comes from the binding context the grid is given.
 */
using Obvetix.Native.Controls.Menu;
using Microsoft.Maui.Controls;
using UIMenuItem = Obvetix.Native.Data.Models.UI.MenuItem;

namespace Obvetix.Native.Pages.Fragments.Dashboard.Settings
{
    public partial class SettingsMenuFragment : SettingsDashboardFragment
    {
        /// <summary>
        /// Each call creates a new grid and checkbox, so rows never share controls.
        /// </summary>
        private static object LoadMenuDisplayItemCheckboxTemplate()
        {
            var grid = new Grid();
            var checkbox = new MenuDisplayItemCheckbox();
            // Paths use nameof, so renaming a model property keeps these bindings in step.
            checkbox.SetBinding(MenuDisplayItemCheckbox.LabelTextProperty, new Binding(nameof(UIMenuItem.Title)));
            checkbox.SetBinding(MenuDisplayItemCheckbox.InfoTextProperty, new Binding(nameof(UIMenuItem.Subtext)));
            checkbox.SetBinding(MenuDisplayItemCheckbox.CheckBoxStateProperty, new Binding(nameof(UIMenuItem.CheckBoxState)));
            checkbox.SetBinding(MenuDisplayItemCheckbox.OnTappedCommandProperty, new Binding(nameof(UIMenuItem.OnTappedCommand)));
            // Margin is bound one-way, so changes on the view never reach CustomMargin.
            checkbox.SetBinding(View.MarginProperty, new Binding(nameof(UIMenuItem.CustomMargin), BindingMode.OneWay));
            checkbox.SetBinding(MenuDisplayItemCheckbox.HasBottomDividerProperty, new Binding(nameof(UIMenuItem.HasBottomDivider)));
            checkbox.SetBinding(Element.AutomationIdProperty, new Binding(nameof(UIMenuItem.AutomationId)));
            grid.Children.Add(checkbox);
            return grid;
        }
    }
}
