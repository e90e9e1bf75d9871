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
    public ProfileShellFragmentInfo FragmentData { get; set; }
    #endregion

    #region Templates
    private static readonly DataTemplate SaveFragmentTemplate = new DataTemplate(() =>
    {
        var saveFragment = new SaveFragment();
        saveFragment.SetBinding(BindableObject.BindingContextProperty, nameof(ProfileShellFragmentInfo.SaveViewModel));

        return new ContentView
        {
            Margin = new Thickness(0, 20, 0, 0),
            Content = saveFragment
        };
    });
    #endregion

    #region Constructors
    public SettingsProfileFormShellFragment()
    {
        InitializeComponent();
    }
    #endregion
}
