/*
 * Provides the summer-themed "board cleared" visual for a dashboard gameboard. When its
 * DashboardItem bindable property is set and the dashboard's summer theme is on, it registers
 * itself as the gameboard view model's state visual. The gameboard can then call
 * AnimateStateEnterAsync to play a staged reveal and AnimateStateExit to hide everything. Exit
 * resets the opacities to 0, so the next enter fades in from invisible again.
 */
using Obvetix.Native.Core;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.ViewModels.Interfaces;

namespace Obvetix.Native.Pages.Fragments.Dashboard.BoardCleared;

public partial class SummerThemeBoardClearedFragment : BaseContentView, IGameboardStateVisual
{
    public DashboardItem DashboardItem
    {
        get => (DashboardItem)GetValue(DashboardItemProperty);
        set => SetValue(DashboardItemProperty, value);
    }

    public SummerThemeBoardClearedFragment()
        : base(nameof(SummerThemeBoardClearedFragment))
    {
        InitializeComponent();
    }

    /// <summary>
    /// Timeline: scene at 0 ms, moon at 500 ms, stars fade in at 1200 ms, then text and points fade
    /// from 2000 ms. The fades are not awaited, so the task completes before they finish.
    /// </summary>
    public async Task AnimateStateEnterAsync()
    {
        await base.ExecuteMethodOnMainThreadAsync(nameof(AnimateStateEnterAsync), async () =>
        {
            // Show summer scene
            summerAnimation.IsVisible = true;
            await Task.Delay(500);

            // Show moon
            moonAnimation.IsVisible = true;
            await Task.Delay(700);

            // Fade in stars
            starsAnimation.IsVisible = true;
            starsAnimation.FadeTo(1, 250).SafeFireAndForget();

            await Task.Delay(800);

            // Show text and button
            clearBoardContainer.FadeTo(1, 250).SafeFireAndForget();

            // Fade points earned
            pointsEarnedLabel.FadeTo(1, 250).SafeFireAndForget();
        });
    }

    public void AnimateStateExit()
    {
        base.ExecuteMethodOnMainThread(nameof(AnimateStateExit), () =>
        {
            moonAnimation.IsVisible = false;
            summerAnimation.IsVisible = false;
            starsAnimation.IsVisible = false;


            // Without these resets, the FadeTo(1) calls in the enter sequence would have nothing
            // to animate on replay.
            starsAnimation.Opacity = 0;
            clearBoardContainer.Opacity = 0;
            pointsEarnedLabel.Opacity = 0;
        });
    }

    protected override void OnPropertyChanged(string propertyName = null)
    {
        base.ExecuteMethod(nameof(OnPropertyChanged), () =>
        {
            base.OnPropertyChanged(propertyName);

            // Only DashboardItem changes matter here. With the summer theme off, this view never
            // assigns itself as the state visual.
            if (propertyName == DashboardItemProperty.PropertyName)
            {
                if (DashboardItem is not null
                    && DashboardItem.DashboardViewModel.IsSummerThemeEnabled)
                {
                    DashboardItem.GameboardViewModel.StateVisual = this;
                }
            }
        });
    }

    public static readonly BindableProperty DashboardItemProperty = BindableProperty.Create(nameof(DashboardItem), typeof(DashboardItem), typeof(SummerThemeBoardClearedFragment), null, BindingMode.OneWay);
}
