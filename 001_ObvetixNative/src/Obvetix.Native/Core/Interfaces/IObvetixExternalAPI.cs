/*
 * Requests account deletion and uploads a stream under a file name; asset type and purpose default
 * to Unknown.
 */
using System.Threading.Tasks;
using Suzy.SDK.Models;

namespace Obvetix.Native.Core.Interfaces;

public interface IObvetixExternalAPI
{
    Task<bool> RequestAccountDeletionAsync();

    Task<UploadedFile> UploadFileToAwsAsync(string fileName, Stream stream, AssetType assetType = AssetType.Unknown, AssetPurpose assetPurpose = AssetPurpose.Unknown);
}
