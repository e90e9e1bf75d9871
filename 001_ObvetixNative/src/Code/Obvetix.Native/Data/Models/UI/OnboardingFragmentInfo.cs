/*
 * Pairs an onboarding fragment kind with the onboarding view model it uses.
 */
using Obvetix.Native.ViewModels;

namespace Obvetix.Native.Data.Models.UI
{
    public class OnboardingFragmentInfo
    {
        public OnboardingFragmentKind FragmentKind { get; set; }

        public OnboardingViewModel ViewModel { get; set; }
    }
}
