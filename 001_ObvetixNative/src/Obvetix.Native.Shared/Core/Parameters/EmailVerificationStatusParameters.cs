/*
 * Carries one EmailVerification value to the receiving screen.
 */
using Obvetix.Native.Shared;

namespace Obvetix.Native.Core.Parameters
{
    public class EmailVerificationStatusParameters
    {
        public EmailVerification EmailVerification { get; set; }
    }
}
