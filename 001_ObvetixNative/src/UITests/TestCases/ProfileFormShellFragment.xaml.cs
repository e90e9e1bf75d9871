/*
 * A settings dashboard fragment that fills the profile form shell role, holding fragment info that
 * callers assign and building its XAML layout when constructed.
 */
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Pages.Profile.Fragments;
using Obvetix.Native.ViewModels.Interfaces;
using Obvetix.Native.ViewModels.Profile;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace Obvetix.Native.Pages.Fragments.Dashboard.Settings;

public partial class SettingsProfileFormShellFragment: SettingsDashboardFragment, IProfileFormShellVisual
{
    #region Properties
    /// <summary>
    /// Has no default here and is never set in this class, so callers must assign it.
    /// </summary>
    public ProfileShellFragmentInfo FragmentData { get; set; }
    #endregion

    #region Templates
    #endregion

    #region Constructors
    public SettingsProfileFormShellFragment()
    {
        // Named controls declared in the paired XAML are only usable after this call.
        InitializeComponent();
    }
    #endregion
}
