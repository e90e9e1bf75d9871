/*
 * Builds a menu block view whose label text and automation id follow the bound MenuItem's
 * FormattedText and AutomationId.
 */
using Microsoft.Maui.Controls;
using Obvetix.Native.Controls.Menu;
using Obvetix.Native.Data.Models.UI;
using MenuItem = Obvetix.Native.Data.Models.UI.MenuItem;

namespace Obvetix.Native.Pages.Fragments.Dashboard.Settings
{
    public partial class SettingsMenuFragment : SettingsDashboardFragment
    {
        /// <summary>
        /// Each call returns a new block; the bindings name only paths, so they resolve against
        /// whatever BindingContext the block later receives.
        /// </summary>
        object LoadMenuBlockDisplayItemTemplate()
        {
            var block = new MenuBlockDisplayItem();
            block.SetBinding(MenuBlockDisplayItem.LabelTextProperty, nameof(MenuItem.FormattedText));
            block.SetBinding(AutomationIdProperty, new Binding(nameof(MenuItem.AutomationId)));
            return block;
        }
    }
}
