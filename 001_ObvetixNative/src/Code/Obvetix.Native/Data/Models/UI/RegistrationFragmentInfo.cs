/*
 * Pairs a registration fragment kind with its view model, typed as BaseViewModel.
 */
using Obvetix.Native.ViewModels;

namespace Obvetix.Native.Data.Models.UI
{
    public class RegistrationFragmentInfo
    {
        public RegistrationFragmentKind FragmentKind { get; set; }

        public BaseViewModel ViewModel { get; set; }
    }
}
