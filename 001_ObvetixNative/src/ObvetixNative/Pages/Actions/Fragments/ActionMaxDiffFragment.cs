/*
 * Displays a max-diff action: each time a non-null binding context arrives, it builds two separate
 * instruction fragments from the view model and exposes them as the default and scrolled
 * instruction views.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels.Actions;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Obvetix.Native.Pages.Actions.Fragments;

[XamlFilePath("Pages/Actions/Fragments/ActionMaxDiffFragment.xaml")]
public partial class ActionMaxDiffFragment : BaseActionContentView
{
	/// <summary>
	/// Stays null until the first non-null binding context, so both instruction-view overrides
	/// return null before then.
	/// </summary>
	private ActionMaxDiffInstructionFragment _defaultInstructionsFragment;
	private ActionMaxDiffInstructionFragment _scrolledInstructionsFragment;


	public ActionMaxDiffFragment() : base("ActionMaxDiffFragment")
	{
		InitializeComponent();
	}

	public override View DefaultInstructionsView => _defaultInstructionsFragment;

	public override View ScrolledInstructionsView => _scrolledInstructionsFragment;

	protected override void OnBindingContextChanged()
	{
		this.ExecuteMethod(nameof(OnBindingContextChanged), () =>
		{
			base.OnBindingContextChanged();
			if (this.BindingContext != null)
			{
				SetInstructionViews();
			}
		});
	}

	private void SetInstructionViews()
	{
		this.ExecuteMethod(nameof(SetInstructionViews), () =>
		{
			// Each context change replaces both fragments with new instances; the cast passes null
			// if the view model is another type.
			_defaultInstructionsFragment = new ActionMaxDiffInstructionFragment(this.ViewModel as ActionMaxDiffViewModel);
			_scrolledInstructionsFragment = new ActionMaxDiffInstructionFragment(this.ViewModel as ActionMaxDiffViewModel);
		});
	}
}
