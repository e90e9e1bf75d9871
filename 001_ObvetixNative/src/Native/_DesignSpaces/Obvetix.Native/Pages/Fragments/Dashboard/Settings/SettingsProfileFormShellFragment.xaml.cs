/*
 * Wires a profile form's back button, carousel, progress label and next button to view-model
 * members by binding path. Each carousel item is built by a static factory that wraps a basic
 * information fragment and binds it to that item's BasicInfoViewModel. The controls carry no logic
 * of their own: navigation, position and text all come from the bound data context.
 */
using Obvetix.Native.Controls;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Pages.Profile.Fragments;
using Obvetix.Native.ViewModels.Profile;
using CommunityToolkit.Mvvm.Input;
using System.Collections.Generic;
using Map = System.Collections.Generic.Dictionary<string, string>;
using ViewModelInterfaces = Obvetix.Native.ViewModels.Interfaces;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace Obvetix.Native.Pages.Fragments.Dashboard.Settings
{
    public partial class SettingsProfileFormShellFragment : SettingsDashboardFragment, ViewModelInterfaces.IProfileFormShellVisual
    {
        /// <summary>
        /// DataTemplate calls this factory for each item it realizes; the relative binding path
        /// then resolves against that item.
        /// </summary>
        static object LoadBasicInfoTemplate()
        {
            var basicInfoFragment = new BasicInformationFragment();
            basicInfoFragment.SetBinding(BindableObject.BindingContextProperty, nameof(ProfileShellFragmentInfo.BasicInfoViewModel));

            return new ContentView
            {
                Margin = new Thickness(0, 20, 0, 0),
                Content = basicInfoFragment
            };
        }

        void BindProfileFormShell(Button backButton, CarouselView profileCarousel, Label progressBarLabel, Button nextButton)
        {
            // nameof only checks that the member exists at compile time; every path resolves at
            // runtime against the control's BindingContext.
            backButton.SetBinding(Button.CommandProperty, nameof(ProfileFormShellViewModel.NavigateBackCommand));

            profileCarousel.SetBinding(CarouselView.PositionProperty, nameof(ProfileFormShellViewModel.CurrentPosition));
            profileCarousel.SetBinding(CarouselView.PositionChangedCommandProperty, nameof(ProfileFormShellViewModel.CarouselPositionChangedCommand));
            profileCarousel.SetBinding(CarouselView.IsScrollAnimatedProperty, nameof(ProfileFormShellViewModel.IsCarouselAnimationEnabled));
            profileCarousel.SetBinding(ItemsView.ItemsSourceProperty, nameof(ProfileFormShellViewModel.ProfileInfos));
            // Assigned directly rather than bound, so every carousel item uses the same factory.
            profileCarousel.ItemTemplate = new DataTemplate(LoadBasicInfoTemplate);

            progressBarLabel.SetBinding(Label.TextProperty, nameof(ProfileFormShellViewModel.ProgessBarText));

            nextButton.SetBinding(Button.TextProperty, nameof(ProfileFormShellViewModel.NextButtonText));
            nextButton.SetBinding(Button.CommandProperty, nameof(ProfileFormShellViewModel.NavigateNextCommand));
        }
    }
}
