/*
 * Connects the multiple-choice page's option list to its item templates, lets the view model
 * scroll the list through the image-choice interface, and turns a pinch on an image option into an
 * enlarge call. Pinch scale builds up over each gesture, and once it reaches 2 the option's
 * enlarge callback runs while further updates are dropped.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.ViewModels.Actions;
using Obvetix.Native.ViewModels.Interfaces;

namespace Obvetix.Native.Pages.Actions;

public partial class ActionMultipleChoicePage : BaseContentPage<ActionMultipleChoiceViewModel>, IImageChoiceVisual
{
    private double _currentScale;
    private bool _navigating;

    public ActionMultipleChoicePage(ActionMultipleChoiceViewModel viewModel) : base(viewModel)
    {
        InitializeComponent();

        var optionTemplates = (MultipleChoiceOptionTemplateSelector)optionsList.ItemTemplate;
        // Standard and other options share one template instance, while image options get a
        // template built by the loader.
        optionTemplates.StandardTemplate = optionTemplates.OtherTemplate = CreateOptionItemTemplate();
        optionTemplates.ImageTemplate = new DataTemplate(LoadImageChoiceItemTemplate);

        // Registers the page so the view model can call ScrollToItem.
        viewModel.ImageChoiceVisual = this;
    }

    public void ScrollToItem(int optionPosition)
    {
        ExecuteMethodOnMainThread(nameof(ScrollToItem), () => optionsList.ScrollTo(optionPosition, position: ScrollToPosition.Start, animate: false));
    }

    // pinching an image answer open (as on the max diff page) enlarges it
    public async void OnPinchUpdated(object sender, PinchGestureUpdatedEventArgs args)
    {
        await ExecuteMethodOnMainThreadAsync(nameof(OnPinchUpdated), async () =>
        {
            // Updates are dropped while the enlarge call is pending, and if the gesture ends
            // during it the flag is cleared.
            if (_navigating)
            {
                if (args.Status is GestureStatus.Canceled or GestureStatus.Completed)
                {
                    _navigating = false;
                }
                return;
            }

            switch (args.Status)
            {
                case GestureStatus.Started:
                    _currentScale = args.Scale;
                    break;

                case GestureStatus.Running:
                    // Starting at 1, updates of 1.5 then 1.6 give 1.5 then 2.1, which triggers
                    // enlarge.
                    _currentScale += args.Scale - 1;

                    if (_currentScale >= 2 && sender is Image { BindingContext: ActionMultipleChoiceOptionItem option })
                    {
                        _navigating = true;
                        // The scale is reset so that continuing the same pinch must grow past 2
                        // again.
                        _currentScale = 1;
                        // With no callback the expression becomes a completed task, so nothing
                        // opens.
                        await (option.OnEnlargeImage?.Invoke(option) ?? Task.CompletedTask);
                        _navigating = false;
                    }
                    break;
            }
        });
    }
}
