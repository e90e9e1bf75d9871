using System.IO;
using System.Threading.Tasks;
using Obvetix.Native.Core.Interfaces;
using Suzy.SDK.Models;

namespace Obvetix.Native.Core.Mock
{
	public class MockExternalAPI : BaseClass, IObvetixExternalAPI
	{
		public Task<bool> RequestAccountDeletionAsync()
		{
			// Reports success without sending any request.
			return Task.FromResult(true);
		}

		public Task<UploadedFile> UploadFileToAwsAsync(string fileName, Stream stream, AssetType assetType = AssetType.image, AssetPurpose assetPurpose = AssetPurpose.UserUploadedContent)
		{
			// Completes with null, not an UploadedFile; callers must check for it.
			return Task.FromResult((UploadedFile)null);
		}
	}
}
