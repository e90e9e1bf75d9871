/*
 * Builds the first onboarding page view from XAML, passing its class name to the base.
 */
using Obvetix.Native.Core.Elements;

namespace Obvetix.Native.Pages.Fragments.Onboarding
{
    public partial class OnboardingPageOneFragment : BaseContentView
    {
        public OnboardingPageOneFragment() : base(nameof(OnboardingPageOneFragment))
        {
            // Loads the controls declared in the paired XAML markup.
            InitializeComponent();
        }
    }
}
