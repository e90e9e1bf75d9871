/*
 * Shows the reward redemption list in the settings dashboard, creating its own view model and
 * passing itself in as the visual that view model drives. On appearing and disappearing it runs
 * the base handler first and then notifies the view model, and AnimateLoadingCompleteAsync
 * cross-fades from the loading placeholders to the list.
 */
using Obvetix.Native.Core;
using Obvetix.Native.Pages.Fragments.Redeem;
using Obvetix.Native.ViewModels.Fragments;
using Obvetix.Native.ViewModels.Interfaces;
using Obvetix.Native.ViewModels.Menu;
using System;
using System.Threading.Tasks;

namespace Obvetix.Native.Pages.Fragments.Dashboard.Settings
{
    public partial class SettingsRewardRedemptionListFragment : SettingsDashboardFragment, IRewardRedemptionListPageVisual, ILoadingVisual
    {
        public SettingsRewardRedemptionListFragment(SettingsDashboardViewModel settingsDashboardViewModel) : base(settingsDashboardViewModel, nameof(SettingsRewardRedemptionListFragment))
        {
            InitializeComponent();
            ((RewardHistoryListTemplateSelector)Resources["templateSelector"]).NonCompleteTemplate = CreateRedeemStatusItemTemplate();

            // Bind View-ViewModel
            ViewModel = new RewardRedemptionListViewModel(Navigation, settingsDashboardViewModel, this);
            BindingContext = ViewModel;
        }

        public RewardRedemptionListViewModel ViewModel { get; }

        public override Task OnAppearingAsync()
        {
            return ExecuteMethodAsync(nameof(OnAppearingAsync), async () =>
            {
                await base.OnAppearingAsync();
                ViewModel.OnAppearing();
            });
        }

        public override Task OnDisappearingAsync()
        {
            return ExecuteMethodAsync(nameof(OnDisappearingAsync), async () =>
            {
                await base.OnDisappearingAsync();
                ViewModel.OnDisappearing();
            });
        }

        public Task AnimateLoadingCompleteAsync()
        {
            return ExecuteMethodOnMainThreadAsync(nameof(AnimateLoadingCompleteAsync), async () =>
            {
                // Prepare for animations
                collectionView.Opacity = 0;
                collectionView.IsVisible = true;

                // Gather fade tasks
                Task loadingViewsFadeTask = loadingViews.FadeTo(0, AppAssumptions.PAGE_LOADING_ANIMATION_FADE_DURATION_MILLISECONDS);
                Task actualViewsFadeTask = collectionView.FadeTo(1, AppAssumptions.PAGE_LOADING_ANIMATION_FADE_DURATION_MILLISECONDS);

                // Begin fade
                await Task.WhenAll(loadingViewsFadeTask, actualViewsFadeTask);

                // Complete fade out
                loadingViews.IsVisible = false;
                // Opacity goes back to 1 after hiding, so the loading views show fully if made
                // visible again.
                loadingViews.Opacity = 1;
            });
        }
    }
}
