using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels.Actions;
using Obvetix.Native.ViewModels.Interfaces;

namespace Obvetix.Native.Pages.Actions;

public partial class ActionMultipleChoicePage : BaseContentPage<ActionMultipleChoiceViewModel>, IImageChoiceVisual
{
    public ActionMultipleChoicePage(ActionMultipleChoiceViewModel viewModel) : base(viewModel)
    {
        InitializeComponent();

        viewModel.ImageChoiceVisual = this;
    }

    public void ScrollToItem(int optionPosition)
    {
        ExecuteMethodOnMainThread(nameof(ScrollToItem), () => optionsList.ScrollTo(optionPosition, position: ScrollToPosition.Start, animate: false));
    }
}
