/*
 * Holds two async callbacks, one run on confirm and one on deny.
 */
namespace Obvetix.Native.Core.Parameters
{
    public class DeepLinkLeavePopupParameters
    {
        public Func<Task> ConfirmFunc { get; set; }
        public Func<Task> DenyFunc { get; set; }
    }
}
