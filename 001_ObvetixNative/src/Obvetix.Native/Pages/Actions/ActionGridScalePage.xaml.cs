using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels.Actions;

namespace Obvetix.Native.Pages.Actions;

// Written for this project: the classic rating-grid page GameboardViewModel navigates to (GoToAsync<ActionGridScalePage, ...>);
// no file of the tree held it.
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
