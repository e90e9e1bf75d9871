/*
 * Code-behind for a settings dashboard fragment whose constructor only loads the layout declared
 * in XAML.
 */
using Obvetix.Native.Controls;
using Obvetix.Native.Controls.Fabs;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.ViewModels.Menu;
using Microsoft.Maui.Controls.Shapes;
using SkiaSharp.Extended.UI.Controls;

namespace Obvetix.Native.Pages.Fragments.Dashboard.Settings;

public partial class SettingsFriendReferralsFragment : SettingsDashboardFragment
{
    public SettingsFriendReferralsFragment()
    {
        // Builds the XAML-defined elements; any code touching named elements must run after this
        // call.
        InitializeComponent();
    }
}
