/*
 * Three origins; Dashboard is zero and so the default value.
 */
namespace Obvetix.Native.Core.Enums;

public enum VerificationOrigination
{
    Dashboard,
    ToDo,
    Redeem,
}
