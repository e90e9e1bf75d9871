#nullable disable
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Pages.Profile.Fragments;
using Obvetix.Native.ViewModels.Interfaces;

namespace Obvetix.Native.Pages.Fragments.Dashboard.Settings
{
    public partial class SettingsProfileFormShellFragment : SettingsDashboardFragment, IProfileFormShellVisual
    {
        private object LoadEthnicityTemplate()
        {
            var view = new EthnicityFragment();
            view.SetBinding(BindableObject.BindingContextProperty, new Binding(nameof(ProfileShellFragmentInfo.EthnicityViewModel)));

            var rootView = new ContentView
            {
                Margin = new Thickness(0, 20, 0, 0),
                Content = view
            };
            return rootView;
        }
    }
}
