/*
 * Pairs an SMS verification fragment kind with the SMS verification view model.
 */
using Obvetix.Native.ViewModels;

namespace Obvetix.Native.Data.Models.UI
{
    public class SMSVerificationFragmentInfo
    {
        public SMSVerificationFragmentKind FragmentKind { get; set; }

        public SMSVerificationViewModel ViewModel { get; set; }
    }
}
