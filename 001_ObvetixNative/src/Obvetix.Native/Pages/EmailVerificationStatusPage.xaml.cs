/*
 * Page for email verification status: it passes its view model to the base page, then builds its
 * markup-defined interface.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.UITests.Data;
using Obvetix.Native.ViewModels;

namespace Obvetix.Native.Pages;

public partial class EmailVerificationStatusPage : BaseContentPage<EmailVerificationStatusViewModel>
{
	public EmailVerificationStatusPage(EmailVerificationStatusViewModel viewModel) : base(viewModel)
	{
		// Creates the elements declared in this page's XAML markup after the base constructor has
		// received the view model.
		InitializeComponent();
    }
}
