/*
 * Tracks an email address, its verification state and the last send time; a new status defaults to
 * Unverified.
 */
using System;

namespace Obvetix.Native.Shared
{
    public class EmailVerification
    {
        public string Email { get; set; }
        public EmailVerificationStatus VerificationStatus { get; set; }
        public DateTime LastSent { get; set; }
    }

    public enum EmailVerificationStatus
    {
        Unverified,
        Verified,
        Expired
    }
}
