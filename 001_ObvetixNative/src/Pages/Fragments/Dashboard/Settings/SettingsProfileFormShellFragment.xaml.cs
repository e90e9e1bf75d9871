/*
 * Builds the employment section of a settings profile form as a view whose data follows the
 * surrounding binding context, offset 20 units from the content above.
 */
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Pages.Profile.Fragments;
using Obvetix.Native.ViewModels.Interfaces;
using Obvetix.Native.ViewModels.Profile;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Obvetix.Native.Pages.Fragments.Dashboard.Settings;

[XamlFilePath("Pages/Fragments/Dashboard/Settings/SettingsProfileFormShellFragment.xaml")]
public partial class SettingsProfileFormShellFragment : SettingsDashboardFragment, IProfileFormShellVisual
{
    private static object LoadEmploymentTemplate()
    {
        var employmentFragment = new EmploymentFragment();
        // The binding path is only the property's name, so the fragment gets the
        // EmploymentViewModel of whatever object becomes its inherited binding context.
        employmentFragment.SetBinding(BindableObject.BindingContextProperty, nameof(ProfileShellFragmentInfo.EmploymentViewModel));

        return new ContentView
        {
            Margin = new Thickness(0, 20, 0, 0),
            Content = employmentFragment
        };
    }
}
