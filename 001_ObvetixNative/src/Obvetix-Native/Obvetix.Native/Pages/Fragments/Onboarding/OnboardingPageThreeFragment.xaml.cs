/*
 * Code-behind for the third onboarding fragment, a content view whose layout comes from its paired
 * XAML.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels;

namespace Obvetix.Native.Pages.Fragments.Onboarding;

public partial class OnboardingPageThreeFragment: BaseContentView
{
	/// <summary>
	/// nameof hands the base constructor the class name, so renaming the class changes that string.
	/// </summary>
	public OnboardingPageThreeFragment(): base(nameof(OnboardingPageThreeFragment))
	{
        InitializeComponent();
    }
}
