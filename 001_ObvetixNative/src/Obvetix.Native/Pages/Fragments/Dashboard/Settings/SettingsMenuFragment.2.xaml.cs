using Newtonsoft.Json;
using Obvetix.Native.Data.Developer;
using Obvetix.Native.Data.Helpers;
using Obvetix.Native.Data.Models.Account;
using Obvetix.Native.Data.Models.EventMeta;
using Obvetix.Native.Data.Models.EventMeta.Input;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Pages.Fragments.Dashboard.Dialogs;
using Obvetix.Native.Popups.UI;
using Obvetix.Native.Popups.UI.Routing;
using Obvetix.Native.Shared.Data.Enums;
using Obvetix.Native.Shared.Utils;
using ApplicationKeys = Obvetix.Native.Data.Models.Account.ApplicationKeys;
using Application = Microsoft.Maui.Controls.Application;
using Color = Microsoft.Maui.Graphics.Color;
using Obvetix.Native.Services.Shared.App;

namespace Obvetix.Native.Pages.Fragments.Dashboard.Settings;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SettingsMenuFragment : SettingsDashboardFragment
{
}
