/*
 * Builds an instruction view from its XAML and binds it to the MaxDiff action view model passed
 * in.
 */
using Obvetix.Native.ViewModels.Actions;

namespace Obvetix.Native.Pages.Actions.Fragments;

public partial class ActionMaxDiffInstructionFragment : Core.Elements.BaseActionContentView
{
    public ActionMaxDiffInstructionFragment(ActionMaxDiffViewModel viewModel)
        : base(nameof(ActionMaxDiffInstructionFragment))
    {
        InitializeComponent();
        // Bindings declared in the XAML resolve against this view model.
        BindingContext = viewModel;
    }
}
