/*
 * Shows one of three animation views (starting, error, success) according to a bindable animation
 * state, alongside a bindable loading text. Appearing sets the state to start, and disappearing
 * sets it to stop. Each change to the state property is handled on the main thread, where every
 * view is hidden and the one matching the new state is shown. Callers await fixed delays so the
 * success or error animation can play before they continue.
 */
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.Elements;
using System.Runtime.CompilerServices;
using Obvetix.Native.Controls.Animations;
using Obvetix.Native.UITests.Data;

namespace Obvetix.Native.Modals;

public partial class LoadingPopup : BasePopupPage
{
    public static readonly BindableProperty AnimationStateProperty = BindableProperty.Create(nameof(AnimationState), typeof(LoadingAnimationState), typeof(LoadingPopup));
    public static readonly BindableProperty LoadingTextProperty = BindableProperty.Create(nameof(LoadingText), typeof(string), typeof(LoadingPopup));

    /// <summary>
    /// Both durations are in seconds and only feed the Task.Delay waits below, so the wait is a
    /// fixed timer that is not tied to when the animation actually ends.
    /// </summary>
    public const int _errorAnimationDurationInSeconds = 4;
    public const int _successAnimationDurationInSeconds = 4;

    /// <summary>
    /// With the default argument the popup starts with an empty loading text.
    /// </summary>
    public LoadingPopup(string loadingText = "")
    {
        InitializeComponent();
        LoadingText = loadingText;
    }

    public LoadingAnimationState AnimationState { get => (LoadingAnimationState)GetValue(AnimationStateProperty); set => SetValue(AnimationStateProperty, value); }
    public string LoadingText { get => (string)GetValue(LoadingTextProperty); set => SetValue(LoadingTextProperty, value); }

    public Task WaitForSuccessAnimationCompletionAsync() =>
        ExecuteMethodAsync(nameof(WaitForSuccessAnimationCompletionAsync), async () =>
        {
            // Waits four seconds, since the constant 4 goes through TimeSpan.FromSeconds.
            await Task.Delay(TimeSpan.FromSeconds(_successAnimationDurationInSeconds));
        });

    public Task WaitForErrorAnimationCompletionAsync() =>
       ExecuteMethodAsync(nameof(WaitForErrorAnimationCompletionAsync), async () =>
       {
           await Task.Delay(TimeSpan.FromSeconds(_errorAnimationDurationInSeconds));
       });

    protected override void OnAppearing()
    {
        ExecuteMethod(nameof(OnAppearing), () =>
        {
            base.OnAppearing();
            AnimationState = LoadingAnimationState.start;
        });
    }

    protected override void OnDisappearing()
    {
        ExecuteMethod(nameof(OnDisappearing), () =>
        {
            base.OnDisappearing();

            // Stop shows no view, so after disappearing all three animation views are hidden.
            if (AnimationState != LoadingAnimationState.stop)
            {
                AnimationState = LoadingAnimationState.stop;
            }
        });
    }

    protected override void OnPropertyChanged([CallerMemberName] string? propertyName = null)
    {
        ExecuteMethodOnMainThread(nameof(OnPropertyChanged), () =>
        {
            base.OnPropertyChanged(propertyName);
            // Changes to any other property, including LoadingText, only reach the base handler.
            if (propertyName == AnimationStateProperty.PropertyName)
            {
                // Hiding all three first keeps at most one visible, and none and stop return with
                // every view hidden.
                startingAna.IsVisible = false;
                successAna.IsVisible = false;
                errorAna.IsVisible = false;
                switch (AnimationState)
                {
                    case LoadingAnimationState.none:
                    case LoadingAnimationState.stop:
                        return;
                    case LoadingAnimationState.start:
                        startingAna.IsVisible = true;
                        return;
                    case LoadingAnimationState.error:
                        errorAna.IsVisible = true;
                        return;
                    case LoadingAnimationState.success:
                        successAna.IsVisible = true;
                        return;
                }
            }
        });
    }
}
