/*
 * Three lowercase members; expired_code is zero and so the default.
 */
namespace Obvetix.Native.Core.Enums;

public enum SMSVerificationError
{
    expired_code,
    invalid_code,
    no_code_provided
}
