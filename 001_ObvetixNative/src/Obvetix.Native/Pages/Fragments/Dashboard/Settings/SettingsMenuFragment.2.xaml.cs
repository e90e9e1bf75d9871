using Newtonsoft.Json;
using Obvetix.Native.Data.Models.UI;
using ApplicationKeys = Obvetix.Native.Data.Models.Account.ApplicationKeys;
using Application = Microsoft.Maui.Controls.Application;
using Color = Microsoft.Maui.Graphics.Color;

namespace Obvetix.Native.Pages.Fragments.Dashboard.Settings;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SettingsMenuFragment : SettingsDashboardFragment
{
}
