/*
 * Code-behind for a max-diff question page that acts as the view model's visual surface: the
 * constructor hands the page to the view model, which then calls back to scroll to an option or to
 * drive the submit button's animations. Layout handlers stack the question, instruction and answer
 * areas by copying heights into top margins, and the scroll handler slides the instruction area up
 * with the content until it is pinned. A pinch on an option image adds up zoom and opens the photo
 * viewer for that row, with a flag blocking further pinches while that navigation runs.
 */
using Obvetix.Native.Controls;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Pages.Actions.Visuals;
using Obvetix.Native.ViewModels.Actions;
using Obvetix.Native.ViewModels.Interfaces;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;

namespace Obvetix.Native.Pages.Actions;

public partial class ActionMaxDiffPage : BaseContentPage<ActionMaxDiffViewModel>, IMaxDiffVisual, IImageChoiceVisual
{
    /// <summary>
    /// Running pinch zoom, built by adding each Running update's change from 1; reaching 2 opens
    /// the photo viewer.
    /// </summary>
    private double _currentScale;
    /// <summary>
    /// Set while a pinch-triggered navigation is under way, so later pinch updates are ignored
    /// until it ends or the gesture finishes.
    /// </summary>
    private bool _navigating;

    public ActionMaxDiffPage(ActionMaxDiffViewModel viewModel) : base(viewModel)
    {
        InitializeComponent();

        // The view model reaches the page only through these two interfaces, so the callbacks
        // below work only after this assignment.
        viewModel.Visual = this;
        viewModel.ImageChoiceVisual = this;
    }

    protected override async void OnAppearing()
    {
        await ExecuteMethodAsync(
            nameof(OnAppearing),
            async () =>
            {
                base.OnAppearing();

                //Fade out "overlay"...
                await vwOverlay.FadeTo(0, 250, Easing.Linear);
                // Hiding the view after the fade takes the fully transparent overlay off the page.
                vwOverlay.IsVisible = false;
            });
    }

    public void ScrollToItem(int optionPosition)
    {
        ExecuteMethodOnMainThread(
            nameof(ScrollToItem),
            () =>
            {
                // Positions at or beyond the number of answer children are ignored; the scroll is
                // not animated and is not awaited.
                if (optionPosition < answerContainer.Children.Count
                    && answerContainer.Children[optionPosition] is Element element)
                {
                    scrollContainer.ScrollToAsync(element, ScrollToPosition.Start, false)
                        .SafeFireAndForget();
                }
            });
    }

    public void StartSubmitButtonAnimation()
    {
        ExecuteMethodOnMainThread(
            nameof(StartSubmitButtonAnimation),
            () =>
            {
                progressAnimation.IsVisible = false;
                // OnStartingAnimationFinished later swaps this intro animation for the looping
                // progress animation.
                startingAnimation.IsVisible = true;
            });
    }

    public void EndSubmitButtonAnimation()
    {
        ExecuteMethodOnMainThread(
            nameof(EndSubmitButtonAnimation),
            () =>
            {
                progressAnimation.IsVisible = false;
                startingAnimation.IsVisible = false;
            });
    }

    public void OnStartingAnimationFinished(object sender, EventArgs args)
    {
        ExecuteMethodOnMainThread(
            nameof(OnStartingAnimationFinished),
            () =>
            {
                startingAnimation.IsVisible = false;
                progressAnimation.IsVisible = true;
            });
    }

    private void OnQuestionContainerSizeChanged(object sender, EventArgs args)
    {
        ExecuteMethodOnMainThread(
            nameof(OnQuestionContainerSizeChanged),
            () => instructionContainer.Margin = new Thickness(0, questionContainer.Height, 0, 0));
    }

    private void OnScrollContainerScrolled(object sender, ScrolledEventArgs args)
    {
        ExecuteMethodOnMainThread(
            nameof(OnScrollContainerScrolled),
            () =>
            {
                // The instruction area follows the scroll until it has moved up a full question
                // height. With a height of 120, a scroll of 50 gives -50; at a scroll of 200 with
                // the area already at -120, both tests fail and the else branch pins it at -120.
                if (instructionContainer.TranslationY > -questionContainer.Height || args.ScrollY < questionContainer.Height)
                {
                    instructionContainer.TranslationY = -args.ScrollY;
                }
                else if (instructionContainer.TranslationY < questionContainer.Height)
                {
                    if (DeviceInfo.Platform == DevicePlatform.Android)
                    {
                        // Android pins one extra unit higher than other platforms.
                        instructionContainer.TranslationY = -questionContainer.Height - 1;
                    }
                    else
                    {
                        instructionContainer.TranslationY = -questionContainer.Height;
                    }
                }
            });
    }

    private void OnInstructionContainerSizeChanged(object sender, EventArgs e)
    {
        ExecuteMethodOnMainThread(
            nameof(OnInstructionContainerSizeChanged),
            () => answerContainer.Margin = new Thickness(0, instructionContainer.Height, 0, 0));
    }

    public async void OnPinchUpdated(object sender, PinchGestureUpdatedEventArgs args)
    {
        await ExecuteMethodOnMainThreadAsync(
            nameof(OnPinchUpdated),
            async () =>
            {
                if (!_navigating)
                {
                    switch (args.Status)
                    {
                        case GestureStatus.Started:
                            _currentScale = args.Scale;
                            break;

                        case GestureStatus.Running:

                            // determine if bigger or smaller...
                            if (args.Scale > 1)
                            {
                                // Each update adds its change from 1. Starting at 1, updates of
                                // 1.4, 1.3 and 1.5 give 1.4, 1.7 and 2.2, which triggers
                                // navigation.
                                _currentScale += args.Scale - 1;
                            }
                            else
                            {
                                _currentScale -= 1 - args.Scale;
                            }

                            // if bigger, we want to go to PhotoViewer, 
                            if (_currentScale >= 2)
                            {
                                _navigating = true;

                                if (sender is CachedImage image)
                                {
                                    // The bound row item tells the view model which option's photo
                                    // to show.
                                    var rowItem = (ActionMaxDiffRowItem)image.BindingContext;
                                    _currentScale = 1; // reset scale for next time...
                                    await ViewModel.NavigateToPhotoViewerAsync(rowItem);

                                    _navigating = false;
                                }
                                else
                                {
                                    _navigating = false;
                                }
                            }
                            break;
                    }
                }
                else if (args.Status is GestureStatus.Canceled or GestureStatus.Completed)
                {
                    // A gesture that ends mid-navigation clears the flag so the next pinch is
                    // handled.
                    _navigating = false;
                }
            });
    }

    protected override bool OnBackButtonPressed()
    {
        return ExecuteFunction(
            nameof(OnBackButtonPressed),
            () =>
            {
                // Cancel runs without being awaited; returning true marks the back press handled,
                // so the page is not popped by default.
                ViewModel.CancelAsync().SafeFireAndForget();
                return true;
            });
    }
}
