using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.Interfaces;
using Obvetix.Native.Data.Models;

namespace Obvetix.Native.Core
{
    /// <summary>
    /// Sign in with Apple: an iOS service, so on Android it is not available and signs no one in.
    /// </summary>
    public class AppleSignInService : BaseClass, IAppleSignInService
    {
        public AppleSignInService() : base(nameof(AppleSignInService))
        {
        }

        public bool IsAvailable => false;

        public Task<AppleSignInCredentialState> GetCredentialStateAsync(string userId) => Task.FromResult(AppleSignInCredentialState.NotFound);

        public Task<AppleAccount> SignInAsync() => Task.FromResult<AppleAccount>(null);
    }
}
