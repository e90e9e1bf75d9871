/*
 * Displays the survey end screen by passing its MissionSurveyEndViewModel to the generic base page
 * and loading its XAML layout.
 */
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels.Actions;
using Microsoft.Maui.Controls.Shapes;

namespace Obvetix.Native.Pages.Survey;

public partial class SurveyEndPage : BaseContentPage<MissionSurveyEndViewModel>
{
    public SurveyEndPage(MissionSurveyEndViewModel viewModel)
        : base(viewModel)
	{
		// Runs after the base constructor has received the view model.
		InitializeComponent();
	}
}
