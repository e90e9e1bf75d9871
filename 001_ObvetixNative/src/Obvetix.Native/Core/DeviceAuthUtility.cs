using Newtonsoft.Json;
using Obvetix.Native.Data;

namespace Obvetix.Native.Core
{
    /// <summary>
    /// The accounts the app keeps in the device's secure storage, per service name.
    /// </summary>
    public static class DeviceAuthUtility
    {
        public static async Task<List<Account>> FindAccountsForServiceAsync(string serviceName)
        {
            string json = await SecureStorage.Default.GetAsync(serviceName);
            return string.IsNullOrEmpty(json) ? new List<Account>() : JsonConvert.DeserializeObject<List<Account>>(json);
        }

        public static async Task SaveAsync(Account account, string serviceName)
        {
            List<Account> accounts = await FindAccountsForServiceAsync(serviceName);
            accounts.RemoveAll(x => x.user_name == account.user_name);
            accounts.Add(account);
            await SecureStorage.Default.SetAsync(serviceName, JsonConvert.SerializeObject(accounts));
        }
    }
}
