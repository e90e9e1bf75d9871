/*
 * Shows the survey resume page and sends the back button to the view model's resume cancellation.
 */
using Obvetix.Native.Core;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels.Actions;

namespace Obvetix.Native.Pages.Survey;

public partial class SurveyResumePage : BaseContentPage<MissionSurveyResumeViewModel>
{
    public SurveyResumePage(MissionSurveyResumeViewModel viewModel)
        : base(viewModel)
    {
        InitializeComponent();
    }

    protected override bool OnBackButtonPressed()
        => ExecuteFunction(nameof(OnBackButtonPressed),
                           () =>
                           {
                               // Not awaited, because the override must return its bool at once.
                               ViewModel.CancelResumeAsync().SafeFireAndForget();
                               // True marks the back press as handled, so the page isn't popped by
                               // default.
                               return true;
                           }, null, false);
}
