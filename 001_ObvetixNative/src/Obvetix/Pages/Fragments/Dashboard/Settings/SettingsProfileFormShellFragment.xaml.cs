/*
 * Builds the profile form shell as a settings dashboard fragment. The constructor loads the XAML
 * layout and then calls SetupMVVM and SetupView in that order, and the page always reports itself
 * as a child of stack navigation.
 */
using Android.App;
using Android.Content;
using Android.Runtime;
using Obvetix.Native.Data;
using Obvetix.Native.Data.Interfaces;
using Obvetix.Native.Data.Models;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Effects;
using Obvetix.Native.Pages.Profile.Fragments;
using Obvetix.Native.ViewModels.Interfaces;
using Obvetix.Native.ViewModels.Profile;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Color = Microsoft.Maui.Graphics.Color;


namespace Obvetix.Native.Pages.Fragments.Dashboard.Settings
{
    public partial class SettingsProfileFormShellFragment : SettingsDashboardFragment, IProfileFormShellVisual
    {
        public SettingsProfileFormShellFragment()
        {
            // Runs first, so the XAML-declared elements already exist when the two setup calls
            // run.
            this.InitializeComponent();
            SetupMVVM();
            SetupView();
        }

        /// <summary>
        /// Answers the IProfileFormShellVisual query with a constant true, whatever state the
        /// fragment is in.
        /// </summary>
        public bool IsChildOfStackNavigation() => true;

    }
}
