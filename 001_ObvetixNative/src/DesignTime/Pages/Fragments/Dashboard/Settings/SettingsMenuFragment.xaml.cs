/*
 * Builds the view for one settings menu row, binding each display property and the tap command of
 * a menu entry control to properties of whatever object becomes its BindingContext.
 */
#nullable disable
namespace Obvetix.Native.Pages.Fragments.Dashboard.Settings
{
    using Microsoft.Maui.Controls;
    using Obvetix.Native.Controls.Menu;

    public partial class SettingsMenuFragment : SettingsDashboardFragment
    {
        /// <summary>
        /// Returns a new entry on each call; its bindings have no source until a BindingContext is
        /// assigned.
        /// </summary>
        private object LoadMenuListEntryTemplate()
        {
            var entry = new MenuListEntryItem();
            entry.SetBinding(MenuListEntryItem.LabelTextProperty, new Binding("Title"));
            entry.SetBinding(MenuListEntryItem.EntryTextProperty, new Binding("Subtext"));
            entry.SetBinding(MenuListEntryItem.IsItemVerifiedProperty, new Binding("IsItemVerified"));
            entry.SetBinding(MenuListEntryItem.IsVerifiableProperty, new Binding("IsVerifiable"));
            entry.SetBinding(MenuListEntryItem.HasCaretProperty, new Binding("HasCaret"));
            entry.SetBinding(MenuListEntryItem.OnTappedCommandProperty, new Binding("OnTappedCommand"));
            // Binding AutomationId lets each row carry its own item-supplied id.
            entry.SetBinding(Element.AutomationIdProperty, new Binding("AutomationId"));
            return entry;
        }
    }
}
