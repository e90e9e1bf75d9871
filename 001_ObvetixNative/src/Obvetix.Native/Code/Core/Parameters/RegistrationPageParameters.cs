/*
 * Carries registration input and whether the user's profile is still incomplete.
 */
using Suzy.SDK.Models.Requests;

namespace Obvetix.Native.Core.Parameters
{
    public class RegistrationPageParameters
    {
        public RegisterInput RegisterInput { get; set; }
        public bool HasIncompleteProfile { get; set; }
    }
}
