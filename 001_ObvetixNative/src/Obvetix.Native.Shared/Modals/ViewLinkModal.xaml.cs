/*
 * Popup page that hands its view model to the base popup class, then builds its XAML layout.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels;

namespace Obvetix.Native.Modals;

public partial class ViewLinkModal : BasePopupPage<ViewLinkModalViewModel>
{
	public ViewLinkModal(ViewLinkModalViewModel viewModel) : base(viewModel)
	{
		InitializeComponent();
	}
}
