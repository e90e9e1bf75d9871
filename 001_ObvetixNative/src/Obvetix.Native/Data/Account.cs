namespace Obvetix.Native.Data
{
    /// <summary>
    /// What the app keeps in the device's secure storage under a service name: the database key and the device token.
    /// </summary>
    public class Account
    {
        public string user_name { get; set; }
        public string realm_key { get; set; }
        public string device_token { get; set; }
    }
}
