/*
 * Animates the dashboard for its view model: the constructor sets the page as the view model's
 * Visual, and the IDashboardVisual methods run the launch sequence, tile open and close fades,
 * points updates and timed notification bars. The launch steps share _isFirstLaunch.
 * InitializePageForLoadingAnimation moves both bars off-screen,
 * StartBottomBarAndLogoAnimationIfNecessaryAsync slides the bottom bar in and lifts the logo, and
 * FinishInitialAnimationAsync fades the logo out, brings in the top bar and clears the flag so
 * none of this repeats. Tile animations can also adjust the gameboard fragment's spring theme
 * through a weak reference taken when the carousel adds that fragment.
 */
using Obvetix.Native.Controls;
using Obvetix.Native.Core;
using Obvetix.Native.Core.AppPreferences;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Pages.Fragments.Dashboard;
using Obvetix.Native.ViewModels;
using Obvetix.Native.ViewModels.Interfaces;
using Microsoft.Extensions.DependencyInjection;
using Suzy.Sdk.Dependency;

namespace Obvetix.Native.Pages;

public partial class DashboardPage : BaseContentPage<DashboardViewModel>, IDashboardVisual
{
    /// <summary>
    /// True from construction until FinishInitialAnimationAsync runs; while true, the logo can show
    /// and the launch animations run.
    /// </summary>
    bool _isFirstLaunch;

    Guid? _pendingCloseAnimation;

    /// <summary>
    /// Weak, so this page does not keep the fragment alive. Set only by CarouselView_OnChildAdded.
    /// </summary>
    WeakReference<GameboardFragment> _gameboardFragmentWeakReference;

    public DashboardPage(DashboardViewModel viewModel) : base(viewModel)
    {
        InitializeComponent();
        viewModel.Visual = this;
        viewModel.ChallengesPillModalVisual = challengesModal;

        // Starts true so the first call to each launch method does its work.
        _isFirstLaunch = true;
    }

    #region IDashboardVisual Members

    public Task StartBottomBarAndLogoAnimationIfNecessaryAsync() =>
        ExecuteMethodAsync(async () =>
        {
            if (_isFirstLaunch)
            {
                // Waits 760 ms before sliding the bottom bar and logo.
                await Task.Delay(760);
                await AnimateBottomNavigationBarAndLogoAsync();
            }
        });

    public Task AnimateDashboardPointsAsync(int pointsToAnimateTo) =>
        ExecuteMethodOnMainThreadAsync(async () =>
        {
            await pointsPillReskinBar.AnimateDashboardPointsAsync(pointsToAnimateTo);
        });

    public void EnsurePointsSet(int points) =>
        ExecuteMethodOnMainThread(() =>
        {
            pointsPillReskinBar.EnsurePointsSet(points);
        });

    public void AnimateOpenTile(uint durationMS) =>
        ExecuteMethod(() =>
        {
            // The fades are not awaited, so both bars fade together and the method returns at
            // once.
            topBarGrid.FadeTo(0, durationMS).SafeFireAndForget();
            bottomBarGrid.FadeTo(0, durationMS).SafeFireAndForget();

            // The spring theme is adjusted only if the user has cleared it and the fragment is
            // still alive and returns an animation.
            if (AppPreferencesUtility.GetHasUserClearedBoardSpringTheme() &&
                _gameboardFragmentWeakReference.TryGetTarget(out var gameboardFragment) &&
                gameboardFragment.GetSpringThemeOpacityAdjustmentAnimation(1) is Animation animation)
            {
                animation.Commit(this, "SpringThemeOpenTile", length: durationMS, easing: Easing.Linear);
            }
        });

    public void AnimateCloseTile(uint durationMS) =>
        ExecuteMethod(() =>
        {
            if (_pendingCloseAnimation is not null)
            {
                return;
            }

            _pendingCloseAnimation = null;

            // If the top bar is already about fully opaque, the bars are taken to be shown and
            // nothing is faded.
            if (ValidationUtility.IsSignificantlyEqualTo(topBarGrid.Opacity, 1))
            {
                return;
            }

            topBarGrid.FadeTo(1, durationMS).SafeFireAndForget();
            bottomBarGrid.FadeTo(1, durationMS).SafeFireAndForget();

            if (AppPreferencesUtility.GetHasUserClearedBoardSpringTheme() &&
                _gameboardFragmentWeakReference.TryGetTarget(out var gameboardFragment) &&
                gameboardFragment.GetSpringThemeOpacityAdjustmentAnimation(1) is Animation animation)
            {
                animation.Commit(this, "SpringThemeCloseTile", length: durationMS, easing: Easing.Linear);
            }
        });

    public Task AnimateTileCancelledNotificationAsync(Color cancelTileColor, string message) =>
        ExecuteMethodOnMainThreadAsync(async () =>
        {
            ViewModel.CancelledTileColor = cancelTileColor;
            ViewModel.NotificationMessage = message;

            // Opacity is reset before showing the bar so it fades in from zero. The whole notice
            // lasts 250 ms in, NOTIFY_BAR_DURATION held, and 250 ms out.
            notifyCancelledBar.Opacity = 0;
            notifyCancelledBar.IsVisible = true;

            await notifyCancelledBar.FadeTo(1, 250);

            await Task.Delay(AppAssumptions.NOTIFY_BAR_DURATION);
            await notifyCancelledBar.FadeTo(0, 250);

            // Hides the bar again and leaves opacity at zero, ready for the next notice.
            notifyCancelledBar.IsVisible = false;
            notifyCancelledBar.Opacity = 0;
        });

    public Task AnimateNotifyMessageAsync(string message, MessageViewIconKind iconKind) =>
        ExecuteMethodOnMainThreadAsync(async () =>
        {
            ViewModel.NotificationMessage = message;
            ViewModel.NotificationIcon = iconKind;

            notifyActionCompletedBar.Opacity = 0;
            notifyActionCompletedBar.IsVisible = true;

            await notifyActionCompletedBar.FadeTo(1, 250);

            await Task.Delay(AppAssumptions.NOTIFY_BAR_DURATION);
            await notifyActionCompletedBar.FadeTo(0, 250);

            notifyActionCompletedBar.IsVisible = false;
            notifyActionCompletedBar.Opacity = 0;
        });

    public void UpdateMainLogoVisibility() =>
        ExecuteMethodOnMainThread(() =>
        {
            // The logo shows only on first launch, for a user already logged in, on carousel page
            // 0, with no connection error. Once _isFirstLaunch is cleared, this always hides it.
            mainLogo.IsVisible = _isFirstLaunch && ViewModel.Parameter.IsAlreadyLoggedIn && ViewModel.CurrentPagePosition == 0 && !ViewModel.HasConnectionError;
        });

    public Task FinishInitialAnimationAsync() =>
        ExecuteMethodOnMainThreadAsync(async () =>
        {
            if (_isFirstLaunch)
            {
                // Cleared first, so later calls to this method and to
                // StartBottomBarAndLogoAnimationIfNecessaryAsync do nothing.
                _isFirstLaunch = false;

                await mainLogo.FadeTo(0, 250);
                mainLogo.IsVisible = false;

                await AnimateTopNavigationBarAsync();
            }
        });

    public Task AnimateTopNavigationBarAsync() =>
        ExecuteMethodOnMainThreadAsync(() =>
        {
            // Runs only when the top bar is both not fully opaque and not at rest. Otherwise it
            // returns a completed task.
            if (topBarGrid.Opacity != 1 &&
                topBarGrid.TranslationY != 0)
            {
                var completionSource = new TaskCompletionSource<bool>();

                var animation = new Animation();
                // Over 250 ms, the bar slides from one height above its place down to 0. Opacity
                // runs only from 0.5 to 1, so it fades in during the last 125 ms.
                animation.Add(0, 1, new Animation(x => topBarGrid.TranslationY = x, -topBarGrid.Height, 0));
                animation.Add(0.5, 1, new Animation(x => topBarGrid.Opacity = x, 0, 1));

                animation.Commit(
                    this,
                    $"{nameof(DashboardPage)}.{nameof(AnimateTopNavigationBarAsync)}",
                    16,
                    250,
                    finished: (_, cancelled) => completionSource.SetResult(cancelled));

                return completionSource.Task;
            }

            return Task.CompletedTask;
        });

    public Task AnimateBottomNavigationBarAndLogoAsync() =>
        ExecuteMethodOnMainThreadAsync(() =>
        {
            var completionSource = new TaskCompletionSource<bool>();

            var animation = new Animation();
            // Over 750 ms, the logo rises to -105 during the first 600 ms (0 to 0.8). The bottom
            // bar moves from wherever it is to 0 between 225 ms and 750 ms (0.3 to 1).
            animation.Add(0, 0.8, new Animation(x => mainLogo.TranslationY = x, 0, -105, Easing.SpringOut));
            animation.Add(0.3, 1, new Animation(x => bottomBarGrid.TranslationY = x, bottomBarGrid.TranslationY, 0, Easing.SpringOut));

            animation.Commit(
                this,
                $"{nameof(DashboardPage)}.{nameof(AnimateBottomNavigationBarAndLogoAsync)}",
                16,
                750,
                finished: (_, cancelled) => completionSource.SetResult(cancelled));

            return completionSource.Task;
        });

    public void InitializePageForLoadingAnimation() =>
        ExecuteMethodOnMainThread(() =>
        {
            UpdateMainLogoVisibility();

            // Adds a 20-unit top margin to the logo on Android major version 12 or above.
            if (DeviceInfo.Platform == DevicePlatform.Android &&
                DeviceInfo.Version.Major >= 12)
            {
                mainLogo.Margin = new Thickness(0, 20, 0, 0);
            }

            // Places both bars at the start values the slide-in animations expect: the bottom bar
            // below by its requested height, and the top bar above by its height and invisible.
            bottomBarGrid.TranslationY = bottomBarGrid.HeightRequest;
            topBarGrid.TranslationY = -topBarGrid.Height;
            topBarGrid.Opacity = 0;
        });

    void CarouselView_OnChildAdded(object sender, ElementEventArgs e)
    {
        // Matches only a ContentView whose Content is a GameboardFragment. Each match replaces the
        // stored reference with the newest fragment.
        if (e.Element is ContentView { Content: GameboardFragment gameboardFragment })
        {
            _gameboardFragmentWeakReference = new(gameboardFragment);
        }
    }

    #endregion
}
