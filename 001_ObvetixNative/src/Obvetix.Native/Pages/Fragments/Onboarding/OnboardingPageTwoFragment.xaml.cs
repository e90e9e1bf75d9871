/*
 * Content view whose layout is built from its XAML, passing its own class name to the base view.
 */
namespace Obvetix.Native.Pages.Fragments.Onboarding;

using Obvetix.Native.Core.Elements;

public partial class OnboardingPageTwoFragment : BaseContentView{
	public OnboardingPageTwoFragment() : base("OnboardingPageTwoFragment") {
		InitializeComponent();
	}
}
