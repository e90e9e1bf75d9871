/*
 * Manages the app's user: it reads and stores the local user record and forwards verification,
 * legal opt-in, referral and reward calls to the SDK, each operation running inside a base-class
 * Execute wrapper under its own name. The current user is read from Database on every access.
 * Refresh, update and both email-verification calls store the returned user through ReplaceUser,
 * which announces tutorial-status changes; a refresh that changes the points total announces that
 * too. Refreshes are throttled by a stored last-refresh time and share one running task.
 */
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core.AppPreferences;
using Obvetix.Native.Core.Interfaces;
using Obvetix.Native.Core.MessageData;
using Obvetix.Native.Core.Parameters;
using Obvetix.Native.Data.Models.Database;
using Obvetix.Native.Shared;
using Suzy.SDK;
using Suzy.SDK.Models;
using Suzy.SDK.Models.Requests;
using Suzy.SDK.Models.Responses;

namespace Obvetix.Native.Core.Protocols
{
    public class UserProtocol : BaseProtocol, IUserProtocol
    {
        /// <summary>
        /// Points gained since the tracking window opened; set to 0 when the window opens or
        /// closes, and recomputed by IncrementPointsDifferential.
        /// </summary>
        int _pointsDifferential;
        /// <summary>
        /// Total points when tracking began; null means no window is open, and only while it is
        /// null can BeginTrackPointsDifferential open one.
        /// </summary>
        int? _startingPointsDifferential;
        /// <summary>
        /// The refresh that is running or last ran; RefreshUserIfRequiredAsync hands this same task
        /// to overlapping callers until it completes.
        /// </summary>
        Task _refreshUserTask;

        /// <summary>
        /// Cached SMS opt-in legal ID, looked up on first use by the opt-in and opt-out calls;
        /// while it is Guid.Empty the lookup is tried again on the next call.
        /// </summary>
        Guid _smsOptInLegalID = Guid.Empty;
        
        public UserProtocol() : base(nameof(UserProtocol))
        {
        }

        /// <summary>
        /// No in-memory copy is kept, so every read of this property goes back to Database,
        /// including the reads inside ReplaceUser and the points methods.
        /// </summary>
        public UserSlim CurrentUser => GetCurrentUser();
        
        UserSlim GetCurrentUser()
        {
            return base.ExecuteFunction<UserSlim>(nameof(GetCurrentUser), () =>
            {
                // The condition is checked after each read and allows another while curTries is at
                // most 3, so a missing user is read up to four times with no pause. The last
                // result, possibly null, is then mapped.
                var totalTries = 3;
                var curTries = 0;
                Data.Models.Database.User? user = null;

                do
                {
                    curTries += 1;
                    user = Database.GetUser();
                } while (user == null && curTries <= totalTries);
                
                return _SDKMapping.ToSDKModel(user);
            });
        }

        /// <summary>
        /// Asks for legal items under the sms-opt-in token and, on success, takes the ID of the
        /// first item whose token matches and whose enabled flag is true; an unsuccessful result
        /// gives Guid.Empty.
        /// </summary>
        Task<Guid> GetSMSOptInLegalIDAsync()
        {
            return base.ExecuteFunctionAsync<Guid>(nameof(GetSMSOptInLegalIDAsync), async () =>
            {
                var legalResult = await SDK.GetLegalForTokenAsync("sms-opt-in");
                if (legalResult.IsSuccessResult())
                {
                    return legalResult.items.Find(x => x.token == "sms-opt-in" && x.enabled == true).legal_id;
                }
                return Guid.Empty;
            });
        }

        /// <summary>
        /// Does the actual refresh for RefreshUserIfRequiredAsync. Nothing happens when no user is
        /// stored or it has no user_id. Otherwise the server is asked when the refresh is forced,
        /// when the user is in onboarding or tutorial, or when the data is at least
        /// USER_DATA_CACHE_SECONDS old. Being offline stops even a forced refresh.
        /// </summary>
        Task RefreshUserIfRequiredAsyncImpl(bool forceRefresh = false)
        {
            return base.ExecuteMethodAsync(nameof(RefreshUserIfRequiredAsyncImpl), async () =>
            {
                var currentUser = CurrentUser;
                if (currentUser?.user_id != null)
                {
                    var lastRefreshDate = AppPreferencesUtility.GetLastUserRefreshDate();
                    // With no recorded refresh time the age stays int.MaxValue, which is never
                    // below the limit, so a user who was never refreshed counts as stale.
                    var cacheTime = int.MaxValue;
                    if (lastRefreshDate != null)
                    {
                        // Age in whole seconds, truncated by the cast: with a limit of 300, a
                        // refresh 299.9 seconds ago gives 299 and is still fresh. A stored time
                        // later than now gives a negative age, which also counts as fresh.
                        cacheTime = (int)(DateTime.UtcNow - lastRefreshDate.Value).TotalSeconds;
                    }

                    if (!forceRefresh && !currentUser.IsUserOnboardingOrTutorial() && cacheTime < AppAssumptions.USER_DATA_CACHE_SECONDS)
                    {
                        return;
                    }
                    else if (!NetworkProtocol.IsConnectedToInternet())
                    {
                        return;
                    }

                    Logger.LogDebug("refreshing user", nameof(RefreshUserIfRequiredAsyncImpl));

                    // On an unsuccessful result nothing is stored and the refresh time is not
                    // updated, so the next call asks the server again.
                    var userResult = await SDK.RefreshUserAsync();
                    if (userResult.IsSuccessResult())
                    {
                        ReplaceUser(userResult.item);
                        AppPreferencesUtility.SetLastUserRefreshDate(DateTime.UtcNow);

                        // currentUser was read before the refresh, so PointsChangedMessage is sent
                        // only when the old and new totals differ.
                        if (currentUser.total_points != userResult.item.total_points)
                        {
                            //Update all pointsViews
                            Messaging.Send(new PointsChangedMessage() { Points = userResult.item.total_points });
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Opens a tracking window by remembering the current total. A second call while a window
        /// is open keeps the original start, and with no stored user nothing opens.
        /// </summary>
        public void BeginTrackPointsDifferential()
        {
            base.ExecuteMethod(nameof(BeginTrackPointsDifferential), () =>
            {
                if (_startingPointsDifferential == null)
                {
                    var currentUser = CurrentUser;

                    if (currentUser == null)
                        return;

                    _pointsDifferential = 0;
                    _startingPointsDifferential = currentUser.total_points;
                }
            });
        }

        public void IncrementPointsDifferential()
        {
            base.ExecuteMethod(nameof(IncrementPointsDifferential), () =>
            {
                // Gain from the remembered start: a start of 120 and a current total of 150 give
                // 30, and a drop gives a negative value. Outside a window the value is left alone.
                if (_startingPointsDifferential != null)
                    _pointsDifferential = CurrentUser.total_points - _startingPointsDifferential.GetValueOrDefault();
            });
        }

        /// <summary>
        /// Closes the window unconditionally, so the next BeginTrackPointsDifferential call
        /// captures a fresh starting total.
        /// </summary>
        public void EndTrackPointsDifferential()
        {
            base.ExecuteMethod(nameof(EndTrackPointsDifferential), () =>
            {
                _pointsDifferential = 0;
                _startingPointsDifferential = null;
            });
        }

        /// <summary>
        /// Returns the SDK registration result as is; unlike UpdateUserAsync, the returned user is
        /// not stored here.
        /// </summary>
        public Task<ItemResult<UserSlim, UINotificationMessage, InteractionResultDetail>> RegisterAsync(RegisterInput registerInput)
        {
            return base.ExecuteFunctionAsync(nameof(RegisterAsync), async () =>
            {
                return await SDK.RegisterAsync(registerInput);
            });
        }

        /// <summary>
        /// The previous user is read before the write so tutorial_status can be compared. A change
        /// sends UserTutorialStatusUpdatedMessage, and a first store with no previous user sends
        /// nothing; with no user stored, that read takes up to four database reads.
        /// shouldReplaceApiKeyAndSecret is passed on to Database, and in this class only the
        /// email-verification calls set it to true.
        /// </summary>
        public Data.Models.Database.User ReplaceUser(UserSlim user, bool shouldReplaceApiKeyAndSecret = false)
        {
            return base.ExecuteFunction<Data.Models.Database.User>(nameof(ReplaceUser), () =>
            {
                var previousUser = CurrentUser;

                var newUser = Database.ReplaceUser(user, shouldReplaceApiKeyAndSecret);

                if (previousUser != null)
                {
                    if (previousUser.tutorial_status != user.tutorial_status)
                    {
                        Messaging.Send<UserTutorialStatusUpdatedMessage>();
                    }
                }

                return newUser;
            });
        }
        
        /// <summary>
        /// Returns a completed task at once when offline; otherwise it starts the refresh or joins
        /// the one already running.
        /// </summary>
        public Task RefreshUserIfRequiredAsync(bool forceRefresh = false)
        {
            return base.ExecuteMethodAsync(nameof(RefreshUserIfRequiredAsync), () =>
            {
                Logger.LogDebug("updating user if necessary", nameof(RefreshUserIfRequiredAsync));

                if (!NetworkProtocol.IsConnectedToInternet())
                {
                    return Task.CompletedTask;
                }
                
                // A missing or completed task is replaced by a new run. A running one is returned
                // as is, so a later call's forceRefresh has no effect until that run finishes.
                if (_refreshUserTask == null || _refreshUserTask.IsCompleted)
                {
                    _refreshUserTask = RefreshUserIfRequiredAsyncImpl(forceRefresh);
                }
                
                return _refreshUserTask;
            });
        }

        /// <summary>
        /// A null result, or one with any items, gives false. Otherwise the success flag is
        /// returned, so true needs a successful call whose items are null or empty.
        /// </summary>
        public Task<bool> IsUserOptedInSMSAsync()
        {
            return base.ExecuteFunctionAsync<bool>(nameof(IsUserOptedInSMSAsync), async () =>
            {
                var result = await SDK.IsUserOptedIntoLegalAsync("sms-opt-in");
                if (result == null || result.items?.Count > 0)
                {
                    return false;
                }
                return result.success;
            });
        }

        public Task<bool> SMSOptInAsync()
        {
            return base.ExecuteFunctionAsync<bool>(nameof(SMSOptInAsync), async () =>
            {
                // The ID is looked up only while the cache is empty. If the lookup also comes back
                // empty, false is returned without an opt-in call, and the next call looks it up
                // again.
                if (_smsOptInLegalID == Guid.Empty)
                {
                    _smsOptInLegalID = await GetSMSOptInLegalIDAsync();
                    if (_smsOptInLegalID == Guid.Empty)
                    {
                        return false;
                    }
                }
                return (await SDK.LegalOptInAsync(_smsOptInLegalID)).IsSuccessResult();
            });
        }
        
        /// <summary>
        /// Mirrors SMSOptInAsync with the same cached ID and lookup rule, but calls the opt-out
        /// endpoint.
        /// </summary>
        public Task<bool> SMSOptOutAsync()
        {
            return base.ExecuteFunctionAsync<bool>(nameof(SMSOptOutAsync), async () =>
            {
                if (_smsOptInLegalID == Guid.Empty)
                {
                    _smsOptInLegalID = await GetSMSOptInLegalIDAsync();
                    if (_smsOptInLegalID == Guid.Empty)
                    {
                        return false;
                    }
                }
                return (await SDK.LegalOptOutAsync(_smsOptInLegalID)).IsSuccessResult();
            });
        }
        
        /// <summary>
        /// The SDK result is discarded, so the caller cannot see whether the opt-in failed.
        /// </summary>
        public Task MarkAnnouncementOptInCompleteAsync(Suzy.SDK.Models.Legal legal)
        {
            return base.ExecuteMethodAsync(nameof(MarkAnnouncementOptInCompleteAsync), async () =>
            {
                await SDK.LegalOptInAsync(legal.legal_id);
            });
        }
        
        public Task<ItemResult<UserSlim, string, InteractionResultDetail>> RequestVerificationCaptchaAsync(string token)
        {
            return base.ExecuteFunctionAsync<ItemResult<UserSlim, string, InteractionResultDetail>>(nameof(RequestVerificationCaptchaAsync), async () =>
            {
                var verificationInput = new VerificationInput() { token = token };
                return await SDK.RequestVerificationCaptchaAsync(verificationInput);
            });
        }

        public Task<ItemResult<string, UserSlim, InteractionResultDetail>> VerifyPhoneStartAsync(string phoneNumber)
        {
            return base.ExecuteFunctionAsync<ItemResult<string, UserSlim, InteractionResultDetail>>(nameof(VerifyPhoneStartAsync), async () =>
            {
                var phoneInput = new PhoneInput() { mobile_phone = phoneNumber };
                
                return await SDK.VerifyPhoneStartAsync(phoneInput);
            });
        }

        /// <summary>
        /// Sends the code as the token; the result is returned unchanged, and the stored user is
        /// not updated here.
        /// </summary>
        public Task<ItemResult<bool, UserSlim, InteractionResultDetail>> VerifyPhoneCompleteAsync(string verificationCode)
        {
            return base.ExecuteFunctionAsync<ItemResult<bool, UserSlim, InteractionResultDetail>>(nameof(VerifyPhoneCompleteAsync), async () =>
            {
                var verifyPhoneInput = new VerifyPhoneInput() { token = verificationCode };
                return await SDK.VerifyPhoneCompleteAsync(verifyPhoneInput);
            });
        }

        /// <summary>
        /// On success returns the new verification's ID and otherwise Guid.Empty, so callers can
        /// tell failure from the ID alone.
        /// </summary>
        public Task<Guid> VerifyFaceAsync(VisionVerificationKind faceKind, byte[] imageBytes)
        {
            return base.ExecuteFunctionAsync<Guid>(nameof(VerifyFaceAsync), async () =>
            {
                var response = await SDK.VerifyFaceAsync(faceKind, imageBytes);
                if (response.IsSuccessResult())
                {
                    return response.item.vision_verification_id;
                }
                return Guid.Empty;
            });
        }

        public Task<Suzy.SDK.ActionResult> VerifyFaceCompleteAsync(List<Guid> verificationTokenIDs)
        {
            return base.ExecuteFunctionAsync(nameof(VerifyFaceCompleteAsync), async () =>
            {
                // A null list throws before any SDK call is made.
                var input = new VisionVerificationCompleteInput() { vision_verification_ids = verificationTokenIDs.ToArray() };
                var response = await SDK.VerifyFaceCompleteAsync(input);

                // The refresh is awaited before returning. It does nothing when offline, and if
                // another refresh is already running, that task is awaited instead.
                if (response.IsSuccessResult())
                {
                    //This is done to force refresh anytime a user completes face verification.
                    await RefreshUserIfRequiredAsync(true);
                }
                
                return response;
            });
        }

        /// <summary>
        /// Any unsuccessful result becomes null, so callers get no failure details.
        /// </summary>
        public Task<ListResult<IncentiveProgramSlim>> GetIncentiveProgramsAsync()
        {
            return base.ExecuteFunctionAsync(nameof(GetIncentiveProgramsAsync), async () =>
            {
                var incentiveProgramResult = await SDK.GetIncentiveProgramsAsync();
                if (incentiveProgramResult.IsSuccessResult())
                {
                    return incentiveProgramResult;
                }
                return null;
            });
        }

        public Task SendPushNotificationTokenAsync(string token)
        {
            return base.ExecuteMethodAsync(nameof(SendPushNotificationTokenAsync), async () =>
            {
                var pushTokenInput = new PushTokenInput() 
                {
                    token = token,
                    platform = API.ViewPlatform.ShortName
                };

                await SDK.SendPushNotificationTokenAsync(pushTokenInput);
            });
        }

        public Task<string> GetLoginTokenAsync()
        {
            return base.ExecuteFunctionAsync(nameof(GetLoginTokenAsync), async () =>
            {
                var result = await SDK.GetLoginTokenAsync();
                if (result.IsSuccessResult())
                {
                    return result.item;
                }
                return null;
            });
        }

        /// <summary>
        /// On success the returned item is stored through ReplaceUser with the key and secret flag
        /// left false; the full result is returned either way.
        /// </summary>
        public Task<ItemResult<UserSlim>> UpdateUserAsync(UserUpdateInput userInput)
        {
            return base.ExecuteFunctionAsync(nameof(UpdateUserAsync), async () =>
            {
                var userResult = await SDK.UpdateUserAsync(userInput);
                
                if (userResult.IsSuccessResult())
                {
                    ReplaceUser(userResult.item);
                }
                return userResult;
            });
        }
        
        public Task<ItemResult<int>> GetMemberReferralPointsAsync()
        {
            return base.ExecuteFunctionAsync(nameof(GetMemberReferralPointsAsync), async () =>
            {
                return await SDK.GetMemberReferralPointsAsync();
            });
        }

        public Task<ListResult<MemberReferralPointInfo>> GetMemberReferralDetailsAsync(Guid memberReferralID)
        {
            return base.ExecuteFunctionAsync(nameof(GetMemberReferralDetailsAsync), async () =>
            {
                return await SDK.GetMemberReferralDetailsAsync(memberReferralID);
            });
        }

        /// <summary>
        /// take defaults to 1, so a call with no argument asks for a single referral.
        /// </summary>
        public Task<ListResult<MemberReferralInfo>> GetMemberReferralsAsync(int take = 1)
        {
            return base.ExecuteFunctionAsync(nameof(GetMemberReferralsAsync), async () =>
            {
                return await SDK.GetMemberReferralsAsync(take);
            });
        }
        
        public Task<ListResult<UserTrackRewardSlim>> GetUserRewardsAsync(int take = 1)
        {
            return base.ExecuteFunctionAsync(nameof(GetUserRewardsAsync), async () =>
            {
                return await SDK.GetUserRewardsAsync(take);
            });
        }
        
        /// <summary>
        /// On success the user is stored from the result's meta, not an item, with
        /// shouldReplaceApiKeyAndSecret set to true.
        /// </summary>
        public Task<Suzy.SDK.ActionResult> VerifyEmailStartAsync(string email)
        {
            return base.ExecuteFunctionAsync<Suzy.SDK.ActionResult>(nameof(VerifyEmailStartAsync), async () =>
            {
                var emailInput = new EmailInput() { email = email };
                var result = await SDK.VerifyEmailStartAsync(emailInput);

                if (result.IsSuccessResult())
                {
                    ReplaceUser(result.meta, true);
                }

                return result;
            });
        }

        /// <summary>
        /// Uses the same storage rule as VerifyEmailStartAsync once the confirm token is accepted.
        /// </summary>
        public Task<ItemResult<bool, UserSlim, InteractionResultDetail>> VerifyEmailCompleteAsync(string confirmToken)
        {
            return base.ExecuteFunctionAsync(nameof(VerifyEmailCompleteAsync), async () =>
            {
                var input = new VerifyCompleteInput() { verification_confirm_token = confirmToken };
                var result = await SDK.VerifyEmailCompleteAsync(input);

                if (result.IsSuccessResult())
                {
                    ReplaceUser(result.meta, true);
                }

                return result;
            });
        }
    }
}
