using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels;
using Obvetix.Native.ViewModels.Interfaces;

namespace Obvetix.Native.Pages.Actions;

/// <summary>
/// Hosts the fragment of an action with its header and submit button.
/// </summary>
public partial class ParentActionPage : BaseContentPage<ParentActionViewModel>, IParentActionVisual
{
    public ParentActionPage(ParentActionViewModel viewModel) : base(viewModel)
    {
        InitializeComponent();

        viewModel.ParentActionVisual = this;
    }

    public void Initialize()
    {
        ExecuteMethodOnMainThread(nameof(Initialize), () =>
        {
            instructionsHost.Content = ViewModel.ActionContentFragment?.DefaultInstructionsView;
            fragmentHost.Content = ViewModel.ActionContentFragment;
        });
    }

    protected override void OnAppearing()
    {
        ExecuteMethod(nameof(OnAppearing), () =>
        {
            base.OnAppearing();

            ViewModel.ActionViewModel?.OnAppearing();
            ViewModel.ActionContentFragment?.OnAppearing();
        });
    }

    protected override void OnDisappearing()
    {
        ExecuteMethod(nameof(OnDisappearing), () =>
        {
            base.OnDisappearing();

            ViewModel.ActionContentFragment?.OnDisappearing();
        });
    }

    protected override bool OnBackButtonPressed()
    {
        return ExecuteFunction(nameof(OnBackButtonPressed), () =>
        {
            ViewModel.ActionViewModel?.CancelAsync().SafeFireAndForget();
            return true;
        });
    }
}
