/*
 * Adapts the numeric open-ended action page to its content and its submit state. A width change on
 * the leading or trailing label compares the label's unconstrained text width with the width it
 * was given, and switches the view model to a vertical numeric layout when the text does not fit.
 * The view model subscription and the entry's decimal-digits behavior are added on appearing and
 * removed on disappearing, so repeated showings do not stack them. The view model's IsSubmitting
 * flag drives the start and progress animations, and hardware back is routed to the view model's
 * cancel.
 */
using System.CodeDom.Compiler;
using Obvetix.Native.Behaviors;
using Microsoft.Maui.Controls;
using Obvetix.Native.Controls.Animations;
using Obvetix.Native.Controls.Fabs;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels.Actions;

namespace Obvetix.Native.Pages.Actions;

public partial class ActionNumericOpenEndedPage : BaseContentPage<ActionOpenEndedViewModel>
{
    public ActionNumericOpenEndedPage(ActionOpenEndedViewModel viewModel) : base(viewModel)
    {
        this.InitializeComponent();

        // Each width handler removes itself on the first Width change, so the layout decision is
        // made once per page instance.
        this.trailingLabel.PropertyChanged += this.TrailingLabelOnPropertyChanged;
        this.leadingLabel.PropertyChanged += this.LeadingLabelOnPropertyChanged;
    }

    private void LeadingLabelOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        this.ExecuteMethod(nameof(this.LeadingLabelOnPropertyChanged), () =>
        {
            if (e.PropertyName == VisualElement.WidthProperty.PropertyName)
            {
                // The handler is detached before the empty-text return, so a blank label also ends
                // the check.
                this.leadingLabel.PropertyChanged -= this.LeadingLabelOnPropertyChanged;

                if (string.IsNullOrWhiteSpace(this.leadingLabel?.Text))
                {
                    return;
                }

                // Infinite constraints give the text's natural width. For example, text needing
                // 120 in an allocated 80 sets the vertical layout. This code only ever sets the
                // flag to true.
                var desiredWidth = this.leadingLabel.Measure(double.PositiveInfinity, double.PositiveInfinity).Request.Width;
                var allocatedWidth = this.leadingLabel.Width;

                if (desiredWidth > allocatedWidth && !this.ViewModel.IsVerticalNumericLayout)
                {
                    this.ViewModel.IsVerticalNumericLayout = true;
                }
            }
        });
    }

    private void TrailingLabelOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        this.ExecuteMethod(nameof(this.TrailingLabelOnPropertyChanged), () =>
        {
            if (e.PropertyName == VisualElement.WidthProperty.PropertyName)
            {
                this.trailingLabel.PropertyChanged -= this.TrailingLabelOnPropertyChanged;

                if (string.IsNullOrWhiteSpace(this.trailingLabel?.Text))
                {
                    return;
                }

                var desiredWidth = this.trailingLabel.Measure(double.PositiveInfinity, double.PositiveInfinity).Request.Width;
                var allocatedWidth = this.trailingLabel.Width;

                if (desiredWidth > allocatedWidth && !this.ViewModel.IsVerticalNumericLayout)
                {
                    this.ViewModel.IsVerticalNumericLayout = true;
                }
            }
        });
    }

    protected override void OnAppearing()
    {
        this.ExecuteMethodAsync(nameof(this.OnAppearing), async () =>
        {
            base.OnAppearing();
            
            // Removing before adding leaves exactly one subscription if OnAppearing runs twice
            // without OnDisappearing.
            this.ViewModel.PropertyChanged -= this.ViewModel_PropertyChanged;
            this.ViewModel.PropertyChanged += this.ViewModel_PropertyChanged;

            // After the 250 ms fade the overlay is hidden, so a fully transparent view is not left
            // visible on the page.
            await this.vwOverlay.FadeTo(0, 250, Easing.Linear);

            this.vwOverlay.IsVisible = false;

            // The behavior takes its limit from the action's open-ended decimal_places_max, and
            // Behaviors.Clear in OnDisappearing removes it.
            this.numberEntry.Behaviors.Add(new DecimalDigitsBehavior(this.ViewModel.Action.open_ended.decimal_places_max));
        });
    }

    protected override void OnDisappearing()
    {
        this.ExecuteMethod(nameof(this.OnDisappearing), () =>
        {
            base.OnDisappearing();

            this.ViewModel.PropertyChanged -= this.ViewModel_PropertyChanged;

            this.numberEntry.Behaviors.Clear();
        });
    }

    protected override bool OnBackButtonPressed()
    {
        return this.ExecuteFunction<bool>(nameof(this.OnBackButtonPressed), () =>
        {
            // Cancel runs without being awaited, and returning true suppresses the default back
            // navigation.
            this.ViewModel.CancelAsync().SafeFireAndForget();
            
            return true;
        });
    }

    private void animStart_OnFinish(object sender, System.EventArgs e)
    {
        this.ExecuteMethod(nameof(this.animStart_OnFinish), () =>
        {
            // The start animation hands over to the progress animation only if submission is still
            // running when it completes. The handler then detaches, so later completions do
            // nothing.
            if (this.ViewModel.IsSubmitting)
            {
                this.animStart.AnimationCompleted -= this.animStart_OnFinish;

                this.animStart.IsVisible = false;
                this.animProgress.IsVisible = true;
            }
        });
    }

    private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
    {
        this.ExecuteMethod(nameof(this.ViewModel_PropertyChanged), () =>
        {
            if (args.PropertyName == nameof(this.ViewModel.IsSubmitting))
            {
                // Submitting shows the start animation first, and its completion swaps in the
                // progress animation. When submission ends, both animations are hidden.
                if (this.ViewModel.IsSubmitting)
                {
                    this.animProgress.IsVisible = false;
                    this.animStart.IsVisible = true;
                }
                else
                {
                    this.animProgress.IsVisible = false;
                    this.animStart.IsVisible = false;
                }
            }
        });
    }
}
