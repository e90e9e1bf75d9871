using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Core.Extensions;
using Obvetix.Native.Core.Interfaces.Common;
using Obvetix.Native.Helpers;
using Obvetix.Native.Shared.Interfaces.Framework.Logging;
using Obvetix.Native.ViewModels.Actions;
using Microsoft.Maui.Controls.Shapes;

namespace Obvetix.Native.Pages.Survey;

public partial class SurveyEndPage : BaseContentPage<MissionSurveyEndViewModel>
{
    public SurveyEndPage(MissionSurveyEndViewModel viewModel)
        : base(viewModel)
	{
		InitializeComponent();
	}
}
