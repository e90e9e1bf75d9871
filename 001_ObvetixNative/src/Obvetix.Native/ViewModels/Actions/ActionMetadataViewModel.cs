namespace Obvetix.Native.ViewModels.Actions;

// The view model ActionNumericOpenEndedPage(model, viewModel) hands to its base page: an open ended action's.
public class ActionMetadataViewModel : ActionOpenEndedViewModel
{
}
