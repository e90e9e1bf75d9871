/*
 * Apple sign-in contract: an availability flag, a credential-state lookup by user ID string, and
 * an async sign-in returning an AppleAccount.
 */
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Data.Models;

namespace Obvetix.Native.Core.Interfaces;

public interface IAppleSignInService
{
    bool IsAvailable { get; }

    Task<AppleSignInCredentialState> GetCredentialStateAsync(string userId);

    Task<AppleAccount> SignInAsync();
}
