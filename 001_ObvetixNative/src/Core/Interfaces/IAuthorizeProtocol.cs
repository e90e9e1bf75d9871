/*
 * Declares three async logins: email and password with an optional promotion string that defaults
 * to empty, and two calls taking AppleAuthData, one of which returns only AppleAuthInfo.
 */
using Suzy.SDK;
using Suzy.SDK.Models;
using Suzy.SDK.Models.Requests;
using Suzy.SDK.Models.Responses;

namespace Obvetix.Native.Core.Interfaces;

public interface IAuthorizeProtocol
{
    Task<ItemResult<UserSlim, string, InteractionResultDetail>> LoginAsync(string email, string password, string promotion = "");

    Task<ItemResult<AppleAuthInfo>> LoginAppleExchangeAuthAsync(AppleAuthData data);

    Task<ItemResult<UserSlim, AppleAuthInfo, InteractionResultDetail>> LoginAppleAuthAsync(AppleAuthData data);
}
