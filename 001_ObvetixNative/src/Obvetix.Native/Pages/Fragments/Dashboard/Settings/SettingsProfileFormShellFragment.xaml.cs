/*
 * Builds the education section of the settings profile form. A static factory creates an education
 * fragment, binds its context to an EducationViewModel property and wraps it in a content view
 * with a top margin.
 */
using CommunityToolkit.Maui.Behaviors;
using CommunityToolkit.Maui.Core.Extensions;
using Obvetix.Native.Pages.Profile.Fragments;
using Obvetix.Native.Resources;
using Obvetix.Native.ViewModels.Interfaces;
using Obvetix.Native.ViewModels.Profile;
using Obvetix.Native.Data.Models.UI;
using InAppReviews;
using Microsoft.Maui;
using Microsoft.Maui.Layouts;
using Microsoft.Maui.Controls.Internals;
using System.Runtime.CompilerServices;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Button = Microsoft.Maui.Controls.Button;
using ScrollView = Microsoft.Maui.Controls.ScrollView;
using CheckBox = Microsoft.Maui.Controls.CheckBox;

namespace Obvetix.Native.Pages.Fragments.Dashboard.Settings;

public partial class SettingsProfileFormShellFragment : SettingsDashboardFragment, IProfileFormShellVisual
{
    private static object LoadEducationTemplate()
    {
        var educationFragment = new EducationFragment();
        // The binding has a path but no source, so it resolves against the context the fragment
        // inherits through the ContentView. nameof only supplies the property name.
        educationFragment.SetBinding(BindableObject.BindingContextProperty, nameof(ProfileShellFragmentInfo.EducationViewModel));

        // The fragment is returned inside a container holding 20 units of top spacing.
        return new ContentView
        {
            Margin = new Thickness(0, 20, 0, 0),
            Content = educationFragment
        };
    }
}
