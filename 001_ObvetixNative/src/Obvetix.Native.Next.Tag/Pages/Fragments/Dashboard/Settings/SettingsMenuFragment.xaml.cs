using Microsoft.Maui.Controls;
using Obvetix.Native.Controls.Menu;
using Obvetix.Native.Logic.Assets;
using Obvetix.Native.Logic.Settings;
using Obvetix.Native.Data.Converters.UI;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Interfaces.Controllers;
using Obvetix.Native.Interfaces.Logic;
using Obvetix.Native.Interfaces.Logic.Analytics;
using MenuItem = Obvetix.Native.Data.Models.UI.MenuItem;

namespace Obvetix.Native.Pages.Fragments.Dashboard.Settings
{
    public partial class SettingsMenuFragment : SettingsDashboardFragment
    {
        DataTemplate LoadDataTemplate()
        {
            return new DataTemplate(() =>
            {
                var block = new MenuBlockDisplayItem();
                block.SetBinding(MenuBlockDisplayItem.LabelTextProperty, nameof(MenuItem.FormattedText));
                block.SetBinding(AutomationIdProperty, new Binding(nameof(MenuItem.AutomationId)));
                return block;
            });
        }
    }
}
