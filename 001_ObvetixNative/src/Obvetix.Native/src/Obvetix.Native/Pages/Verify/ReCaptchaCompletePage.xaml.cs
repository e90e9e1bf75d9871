/*
 * Code-behind that hands its view model to the generic base page and loads the page's XAML layout.
 */
namespace Obvetix.Native.Pages.Verify;

using Obvetix.Native.ViewModels;
using Microsoft.Maui.Controls.Xaml;
using Core.Elements;

[XamlFilePath("Pages/Verify/ReCaptchaCompletePage.xaml")]
public partial class ReCaptchaCompletePage : BaseContentPage<ReCaptchaCompleteViewModel>
{
	public ReCaptchaCompletePage(ReCaptchaCompleteViewModel viewModel) : base(viewModel)
	{
		// Builds the controls declared in the XAML file named by the class attribute.
		InitializeComponent();
	}
}
