/*
 * Code-behind for an alert popup page that passes its GenericAlertViewModel to the base page.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels;

namespace Obvetix.Native.Modals;

public partial class GenericAlertPopup : BasePopupPage<GenericAlertViewModel>
{
	public GenericAlertPopup(GenericAlertViewModel viewModel) : base(viewModel)
	{
		// Runs after the base constructor has already received the view model.
		InitializeComponent();
	}
}
