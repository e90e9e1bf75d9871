/*
 * Holds one flag telling the login page whether the user is new.
 */
namespace Obvetix.Native.Core.Parameters;

public class LoginPageParameters
{
    public bool IsNewUser { get; set; }
}
