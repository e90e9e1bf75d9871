namespace Obvetix.Native.Data.Models
{
    /// <summary>
    /// The member's Apple ID as Sign in with Apple returns it.
    /// </summary>
    public class AppleAccount
    {
        public string Token { get; set; }
        public string Email { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
    }
}
