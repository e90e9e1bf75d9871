/*
 * A loading indicator view that shows at most one of four animation elements, plus up to two
 * feedback texts, driven by bindable properties. Setting AnimationState hides every animation and
 * then reveals the one matching the new state. When the starting animation finishes, its handler
 * replaces it with the spinning animation. Each feedback label is shown only while its text has
 * visible characters. Work runs inside ExecuteMethod or ExecuteMethodOnMainThread from the base
 * view, with the calling method's name passed in.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Core.Enums;

namespace Obvetix.Native.Controls;

public partial class LoadingAnimation : BaseContentView
{
    public LoadingAnimation() : base(nameof(LoadingAnimation))
    {
        InitializeComponent();
    }

    public static readonly BindableProperty FeedbackFirstLabelProperty =
        BindableProperty.Create(nameof(FeedbackFirstLabel), typeof(string), typeof(LoadingAnimation), null,
            BindingMode.OneWay);


    public string FeedbackFirstLabel
    {
        get { return (string)GetValue(FeedbackFirstLabelProperty); }
        set { SetValue(FeedbackFirstLabelProperty, value); }
    }

    public static readonly BindableProperty FeedbackSecondLabelProperty =
        BindableProperty.Create(nameof(FeedbackSecondLabel), typeof(string), typeof(LoadingAnimation), null,
            BindingMode.OneWay);


    public string FeedbackSecondLabel
    {
        get { return (string)GetValue(FeedbackSecondLabelProperty); }
        set { SetValue(FeedbackSecondLabelProperty, value); }
    }

    public static readonly BindableProperty AnimationStateProperty =
        BindableProperty.Create(nameof(AnimationState), typeof(LoadingAnimationState), typeof(LoadingAnimation), null,
            BindingMode.OneWay);


    public LoadingAnimationState AnimationState
    {
        get { return (LoadingAnimationState)GetValue(AnimationStateProperty); }
        set { SetValue(AnimationStateProperty, value); }
    }

    /// <summary>
    /// Runs on the main thread and only reveals the error animation, leaving the other animations
    /// as they are.
    /// </summary>
    protected void LoadingError()
    {
        ExecuteMethodOnMainThread(nameof(LoadingError), () =>
        {
            errorAna.IsVisible = true;
        });
    }
    protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string? propertyName = null)
    {
        // The base handler runs first inside the wrapper, so bindings see the change before the
        // visibility updates below.
        ExecuteMethod(nameof(OnPropertyChanged), () =>
        {
            base.OnPropertyChanged(propertyName);
            switch (propertyName)
            {
                case nameof(AnimationState):
                    // All four elements are cleared on every state change, so at most one stays
                    // visible and the spinner stops showing once another state arrives.
                    startingAna.IsVisible = false;
                    spinningAna.IsVisible = false;
                    successAna.IsVisible = false;
                    errorAna.IsVisible = false;
                    // Setting start shows only startingAna; the spinner appears later, when
                    // startingAna reports that it finished. The none and stop states leave
                    // everything hidden.
                    switch (AnimationState)
                    {
                        case LoadingAnimationState.none:
                            break;
                        case LoadingAnimationState.start:
                            startingAna.IsVisible = true;
                            break;
                        case LoadingAnimationState.stop:
                            break;
                        case LoadingAnimationState.error:
                            errorAna.IsVisible = true;
                            break;
                        case LoadingAnimationState.success:
                            successAna.IsVisible = true;
                            break;
                    }
                    break;
                case nameof(FeedbackFirstLabel):
                    // Text such as "   " counts as blank, so the label is hidden.
                    if (string.IsNullOrWhiteSpace(FeedbackFirstLabel))
                    {
                        feedbackFirstLabel.IsVisible = false;
                    }
                    else
                    {
                        feedbackFirstLabel.IsVisible = true;
                    }
                    break;
                case nameof(FeedbackSecondLabel):
                    if (string.IsNullOrWhiteSpace(FeedbackSecondLabel))
                    {
                        feedbackSecondLabel.IsVisible = false;
                    }
                    else
                    {
                        feedbackSecondLabel.IsVisible = true;
                    }
                    break;
            }

        });
    }
    protected void startingAna_OnFinishedAnimation(object sender, EventArgs e)
    {
        ExecuteMethod(nameof(startingAna_OnFinishedAnimation), () =>
        {
            startingAna.IsVisible = false;
            errorAna.IsVisible = false;
            successAna.IsVisible = false;
            // The repeat count is set before the spinner becomes visible, so it already applies
            // when the spinner first shows.
            spinningAna.RepeatCount = -1;
            spinningAna.IsVisible = true;
            startingAna.IsVisible = false;
        });
    }
}
