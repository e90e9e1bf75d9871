/*
 * Wraps the SDK's email and Apple sign-in calls so that endpoint failures come back as
 * unsuccessful results instead of exceptions. Each public method builds a delegate around one SDK
 * call and hands it to PostItemUnSafeAsync, which awaits it. On any exception,
 * ProcessExecuteException first logs it and checks whether the app is outdated. An
 * EndpointException found after unwrapping becomes a new result carrying its message and status
 * code, and any other exception propagates to the caller.
 */
#nullable enable

using Obvetix.Native.Core.Interfaces;
using Obvetix.Native.Core.Utilities;
using Suzy.SDK;
using Suzy.SDK.Exceptions;
using Suzy.SDK.Models;
using Suzy.SDK.Models.Requests;
using Suzy.SDK.Models.Responses;
using static Obvetix.Native.Core.AppAssumptions;

namespace Obvetix.Native.Core.Protocols
{
    public class AuthorizeProtocol : BaseProtocol, IAuthorizeProtocol
    {
        public AuthorizeProtocol() : base(nameof(AuthorizeProtocol))
        {
        }

        /// <summary>
        /// Proxies Login with Email and Password
        /// </summary>
        /// <param name="email"></param>
        /// <param name="password"></param>
        /// <param name="promotion"></param>
        /// <returns></returns>
        public Task<ItemResult<UserSlim, string, InteractionResultDetail>> LoginAsync(string email, string password, string promotion = "")
        {
            // The login input sends the app-wide recaptcha constant as the token and leaves brands
            // false; promotion is an empty string when callers omit it.
            return PostItemUnSafeAsync(async () =>
            {
                var info = new AuthLoginInput
                {
                    user = email,
                    password = password,
                    promotion = promotion,
                    brands = false,
                    recaptcha_token = AppAssumptions.GOOGLE_RECAPTCHA_KEY
                };

                return await SDK.LoginAsync(info);

            });
        }

        /// <summary>
        /// Proxies LoginAppleTokenExchangeAsync
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public Task<ItemResult<AppleAuthInfo>> LoginAppleExchangeAuthAsync(AppleAuthData data)
        {
            return PostItemUnSafeAsync(async () =>
            {
                return await SDK.LoginAppleExchangeAuthAsync(data);

            });
        }

        /// <summary>
        /// Proxies LoginAppleAsync
        /// </summary>
        /// <returns></returns>
        public Task<ItemResult<UserSlim, AppleAuthInfo, InteractionResultDetail>> LoginAppleAuthAsync(AppleAuthData data)
        {
            return PostItemUnSafeAsync(async () =>
            {
                return await SDK.LoginAppleAuthAsync(data);
            });
        }

        /// <summary>
        /// T must be an ActionResult with a parameterless constructor so a failure result can be
        /// built here without knowing the concrete result type.
        /// </summary>
        protected async Task<T> PostItemUnSafeAsync<T>(Func<Task<T>> postMethod) where T : ActionResult, new()
        {
            try
            {
                return await postMethod();
            }
            catch (Exception ex)
            {
                ProcessExecuteException(ex, nameof(PostItemUnSafeAsync));

                // The caught exception may wrap the endpoint error, so it is unwrapped before the
                // type test below.
                ex = ex.FirstNonAggregateOrInnerException();

                if (ex is EndpointException endException)
                {
                    var statusCode = API.Application.NetworkProtocol.GetExceptionStatusCode(ex);
                    var result = new T
                    {
                        success = false,
                        message = endException.Message,
                        error_code = statusCode
                    };

                    return result;
                }

                // A bare throw rethrows the exception originally caught, not the unwrapped one
                // assigned to ex above.
                throw;
            }
        }

        protected void ProcessExecuteException(Exception ex, string methodName)
        {
            LogError(ex, methodName);

            // This runs after logging, so every failure routed here is recorded even when it also
            // marks the app as outdated.
            var (isOutdated, minBuildNumber) = CoreUtility.IsOutdated(ex);
            if (isOutdated)
            {
                API.Application.Outdated(string.Empty);
            }
        }
    }
}
