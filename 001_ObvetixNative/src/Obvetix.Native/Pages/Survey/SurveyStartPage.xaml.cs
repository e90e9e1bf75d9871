/*
 * Shows the survey start screen and routes the hardware back button to the view model's cancel,
 * not to default navigation.
 */
using Obvetix.Native.Core;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels.Actions;

namespace Obvetix.Native.Pages.Survey;

public partial class SurveyStartPage : BaseContentPage<MissionSurveyStartViewModel>
{
    public SurveyStartPage(MissionSurveyStartViewModel viewModel)
        : base(viewModel)
    {
        this.InitializeComponent();
    }
    
    protected override bool OnBackButtonPressed()
    {
        return this.ExecuteFunction(nameof(OnBackButtonPressed), () =>
        {
            // Started without awaiting, because the back-button override must return
            // synchronously.
            ViewModel.CancelAsync().SafeFireAndForget();

            // True marks the press handled, which suppresses default back navigation.
            return true;
        });
    }
}
