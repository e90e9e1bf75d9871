using System.Net.Http;
using Obvetix.Native.Core.Interfaces;
using Suzy.SDK.Models;

namespace Obvetix.Native.Core
{
    /// <summary>
    /// The calls outside the backend SDK: account deletion and file uploads.
    /// </summary>
    public class ObvetixExternalAPI : BaseClass, IObvetixExternalAPI
    {
        public ObvetixExternalAPI() : base(nameof(ObvetixExternalAPI))
        {
        }

        public Task<bool> RequestAccountDeletionAsync()
        {
            return ExecuteFunctionAsync(nameof(RequestAccountDeletionAsync), async () =>
            {
                var user = API.Application.UserProtocol.CurrentUser;
                if (user == null)
                    return false;

                var form = new FormUrlEncodedContent(new Dictionary<string, string>
                {
                    ["user_id"] = user.user_id.ToString(),
                    ["email"] = user.GetUserEmail() ?? string.Empty,
                    ["request"] = "delete_account"
                });

                using var client = new HttpClient();
                var response = await client.PostAsync(new Uri(new Uri(AppAssumptions.API_URL), "account/deletion-request"), form);
                return response.IsSuccessStatusCode;
            });
        }

        public Task<UploadedFile> UploadFileToAwsAsync(string fileName, Stream stream, AssetType assetType = AssetType.Unknown, AssetPurpose assetPurpose = AssetPurpose.Unknown)
        {
            return ExecuteFunctionAsync(nameof(UploadFileToAwsAsync), async () =>
            {
                var user = API.Application.UserProtocol.CurrentUser;
                var info = await API.Application.Data.SDK.GetAssetUploadInfoAsync(fileName, user?.user_id ?? Guid.Empty, assetType, assetPurpose);
                if (info == null || !info.IsSuccessResult() || info.item == null)
                    return null;

                // A pre-signed upload: the form fields it came with, then the file.
                using var content = new MultipartFormDataContent();
                foreach (var field in info.item.fields ?? new Dictionary<string, string>())
                    content.Add(new StringContent(field.Value), field.Key);
                content.Add(new StreamContent(stream), "file", Path.GetFileName(fileName));

                using var client = new HttpClient();
                var response = await client.PostAsync(info.item.url, content);
                if (!response.IsSuccessStatusCode)
                    return null;

                return new UploadedFile { id = info.item.asset_id.ToString(), url = info.item.url };
            });
        }
    }
}
