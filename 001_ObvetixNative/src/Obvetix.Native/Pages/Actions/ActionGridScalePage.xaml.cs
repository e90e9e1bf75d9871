using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels.Actions;

namespace Obvetix.Native.Pages.Actions;

/// <summary>
/// Rating grid action page.
/// </summary>
public partial class ActionGridScalePage : BaseContentPage<ActionGridScaleViewModel>
{
    public ActionGridScalePage(ActionGridScaleViewModel viewModel) : base(viewModel)
    {
        InitializeComponent();
    }

    protected override bool OnBackButtonPressed()
    {
        return ExecuteFunction(nameof(OnBackButtonPressed), () =>
        {
            ViewModel.CancelAsync().SafeFireAndForget();
            return true;
        });
    }
}
