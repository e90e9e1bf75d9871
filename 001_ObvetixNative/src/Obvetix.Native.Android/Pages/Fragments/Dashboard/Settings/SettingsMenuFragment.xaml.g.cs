using Microsoft.Maui.Controls;
using Obvetix.Native.Controls.Menu;

namespace Obvetix.Native.Pages.Fragments.Dashboard.Settings {

    public partial class SettingsMenuFragment : SettingsDashboardFragment {

        private static object LoadMenuDisplayItemSwitchTemplate() {
            {
                var menuDisplayItemSwitch = new MenuDisplayItemSwitch();
                var componentUiResourcesGrid = new Grid();

                menuDisplayItemSwitch.SetBinding(MenuDisplayItemSwitch.LabelTextProperty, new Binding("Title"));
                menuDisplayItemSwitch.SetBinding(MenuDisplayItemSwitch.InfoTextProperty, new Binding("Subtext"));
                menuDisplayItemSwitch.SetBinding(MenuDisplayItemSwitch.IsToggledProperty, new Binding("IsToggled"));
                menuDisplayItemSwitch.SetBinding(MenuDisplayItemSwitch.OnTappedCommandProperty, new Binding("OnTappedCommand"));
                menuDisplayItemSwitch.SetBinding(View.MarginProperty, new Binding("CustomMargin", BindingMode.OneTime));
                menuDisplayItemSwitch.SetBinding(Element.AutomationIdProperty, new Binding("AutomationId"));

                componentUiResourcesGrid.Children.Add(menuDisplayItemSwitch);
                return componentUiResourcesGrid;
            }
        }
    }
}
