using Obvetix.Native.Core.Enums;

namespace Obvetix.Native.Data.Models
{
    /// <summary>
    /// An error as the analytics events report it.
    /// </summary>
    public class SegmentError
    {
        public ErrorSource ErrorSource { get; set; }
        public string ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
        public string UiErrorMessage { get; set; }
        public SMSVerificationError SMSVerificationError { get; set; }
    }
}
