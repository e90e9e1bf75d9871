/*
 * Six menu kinds; Settings is zero and so the default value.
 */
namespace Obvetix.Native.Core.Enums;

public enum MenuViewModelKind
{
    Settings,
    About,
    Permissions,
    Notifications,
    AccountManagement,
    DeleteAccount,
}
