/*
 * Passes the constructor's view model to the base page, then builds the XAML-declared UI.
 */
namespace Obvetix.Native.Pages;

public partial class SMSVerificationPage : Core.Elements.BaseContentPage<ViewModels.SMSVerificationViewModel>
{
	public SMSVerificationPage(ViewModels.SMSVerificationViewModel viewModel)
		: base(viewModel)
	{
		InitializeComponent();
	}
}
