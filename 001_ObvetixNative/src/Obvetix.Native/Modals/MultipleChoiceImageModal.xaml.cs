using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels;

namespace Obvetix.Native.Modals;

/// <summary>
/// Shows the enlarged images of a multiple choice or max diff question.
/// </summary>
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
