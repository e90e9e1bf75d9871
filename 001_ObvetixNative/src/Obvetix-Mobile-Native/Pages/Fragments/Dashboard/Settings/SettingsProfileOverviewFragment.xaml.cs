/*
 * Shows the profile overview inside the settings dashboard. It builds a ProfileOverviewViewModel
 * with its navigation and itself as the visual, binds to it, and passes appearing and disappearing
 * events on to it. When loading ends, it fades the loading layout out while fading the info layout
 * and lockable card in. The bonus points grid also fades in, but only when points are available
 * and the profile is not locked.
 */
using System;
using System.Threading.Tasks;
using Obvetix.Native.Core;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.ViewModels.Fragments;
using Obvetix.Native.ViewModels.Interfaces;
using Obvetix.Native.ViewModels.Profile;
using Microsoft.Maui.Controls.PlatformConfiguration.AndroidSpecific;
using Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;
using Microsoft.Maui.Controls.Xaml;

namespace Obvetix.Native.Pages.Fragments.Dashboard.Settings;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SettingsProfileOverviewFragment : SettingsDashboardFragment, IProfileOverviewVisual, ILoadingVisual
{

    public SettingsProfileOverviewFragment(SettingsDashboardViewModel settingsDashboardViewModel) : base(settingsDashboardViewModel, $"{nameof(SettingsProfileOverviewFragment)}")
    {
        InitializeComponent();
        // The fragment passes itself as the visual, which gives the view model this fragment's
        // IProfileOverviewVisual and ILoadingVisual members.
        ViewModel = new ProfileOverviewViewModel(Navigation, this, settingsDashboardViewModel: settingsDashboardViewModel);
        BindingContext = ViewModel;
    }

    public ProfileOverviewViewModel ViewModel { get; set; }

    public override async Task OnAppearingAsync()
    {
        await ExecuteMethodAsync(nameof(OnAppearingAsync), async () =>
        {
            // Base handling runs first, then the view model is notified.
            await base.OnAppearingAsync();
            ViewModel.OnAppearing();
        });
    }
    public override async Task OnDisappearingAsync()
    {
        await ExecuteMethodAsync(nameof(OnDisappearingAsync), async () =>
        {
            await base.OnDisappearingAsync();
            ViewModel.OnDisappearing();
        });
    }

    public Task AnimateLoadingCompleteAsync()
    {
        return ExecuteMethodOnMainThreadAsync(nameof(AnimateLoadingCompleteAsync), async () =>
        {
            // The layout becomes visible at zero opacity so the fade starts from transparent
            // instead of popping in.
            infoStackLayout.Opacity = 0;
            infoStackLayout.IsVisible = true;
            if (ViewModel.AreBonusPointsAvailable && ViewModel.ProfileLockStatus != ProfileLockStatus.locked)
            {
                profileBonusPointsGrid.Opacity = 0;
                profileBonusPointsGrid.IsVisible = true;
            }
            else
            {
                // A hidden grid gets opacity 1 back, leaving it fully opaque if shown later
                // without a fade.
                profileBonusPointsGrid.IsVisible = false;
                profileBonusPointsGrid.Opacity = 1;
            }
            Task loadingTask = loadingStackLayout.FadeTo(0, AppAssumptions.PAGE_LOADING_ANIMATION_FADE_DURATION_MILLISECONDS);
            Task infoLayoutTask = infoStackLayout.FadeTo(1, AppAssumptions.PAGE_LOADING_ANIMATION_FADE_DURATION_MILLISECONDS);
            // This task stays completed when the grid is not faded in, so WhenAll waits only on
            // the animations that actually started.
            Task animateProfileStatusTask = Task.CompletedTask;

            if (ViewModel.AreBonusPointsAvailable && ViewModel.ProfileLockStatus != ProfileLockStatus.locked)
            {
                animateProfileStatusTask = profileBonusPointsGrid.FadeTo(1, AppAssumptions.PAGE_LOADING_ANIMATION_FADE_DURATION_MILLISECONDS);
            }
            Task animateProfileTextsTask = lockableCard.AnimateLoadingCompleteAsync();
            await Task.WhenAll(loadingTask, infoLayoutTask, animateProfileTextsTask, animateProfileStatusTask);
            // The loading layout is hidden only after its fade ends, and its opacity is reset to 1
            // so it shows fully if made visible again.
            loadingStackLayout.IsVisible = false;
            loadingStackLayout.Opacity = 1;
        });
    }
}
