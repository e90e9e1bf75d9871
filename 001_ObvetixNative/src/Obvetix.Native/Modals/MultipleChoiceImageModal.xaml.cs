using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels;

namespace Obvetix.Native.Modals;

// Written for this project: the modal that ActionMultipleChoiceViewModel and ActionMaxDiffViewModel show
// (ShowModalAsync<MultipleChoiceImageModal, MultipleChoiceImageModalParameters>); the tree held only its view model.
public partial class MultipleChoiceImageModal : BasePopupPage<MultipleChoiceImageModalViewModel>
{
    public MultipleChoiceImageModal(MultipleChoiceImageModalViewModel viewModel) : base(viewModel)
    {
        InitializeComponent();
    }

    protected override bool OnBackButtonPressed()
    {
        return base.ExecuteFunction<bool>(nameof(OnBackButtonPressed), () =>
        {
            ViewModel.CloseAsync().SafeFireAndForget();
            return true;
        }, null, false);
    }
}
