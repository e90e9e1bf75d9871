/*
 * Parameter object that carries a single UserStatus value to its receiver.
 */
using Suzy.SDK.Models;

namespace Obvetix.Native.Core.Parameters;

public class AccountSuspensionParameters
{
    public UserStatus UserStatus { get; set; }
}
