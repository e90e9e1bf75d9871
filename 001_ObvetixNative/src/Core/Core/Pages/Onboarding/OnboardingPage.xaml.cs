using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels;

namespace Obvetix.Native.Pages.Onboarding;

/// <summary>
/// Represents the onboarding page in the application.
/// </summary>
public partial class OnboardingPage : BaseContentPage<OnboardingViewModel>
{
	/// <summary>
	/// Initializes a new instance of the <see cref="OnboardingPage"/> class.
	/// </summary>
	/// <param name="viewModel">The view model associated with the page.</param>
	public OnboardingPage(OnboardingViewModel viewModel) : base(viewModel)
	{
		// Builds the controls declared in this page's XAML; code touching named elements must
		// follow this call.
		InitializeComponent();
	}
}
