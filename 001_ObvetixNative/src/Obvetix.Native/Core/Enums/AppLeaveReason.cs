/*
 * Reasons the app was left; None, which is zero, is the default value.
 */
namespace Obvetix.Native.Core.Enums
{
    public enum AppLeaveReason
    {
        None = 0,
        NotificationSettings = 1,
    }
}
