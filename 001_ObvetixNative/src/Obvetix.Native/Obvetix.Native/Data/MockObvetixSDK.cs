/*
 * Stands in for the remote SDK behind IObvetixSDK by answering each call with canned JSON from the
 * Mock*Data classes, deserialized with Newtonsoft.Json, often after a Task.Delay that imitates
 * network time. Test setup chooses a scenario through the public Set* methods, which only write
 * private fields; the SDK methods read those fields when they are called. Some calls also move the
 * scenario forward: answering a survey action switches the mission type, starting or completing a
 * challenge switches the challenge type, and reward and goal calls change the goal state. Several
 * methods read or replace the locally stored user through API.Application, so a stored user must
 * exist for those paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Data.Interfaces;
using Obvetix.Native.Shared;
using RewardGroupInfo = Obvetix.Native.Data.Models.UI.Rewards.RewardGroupInfo;
using Obvetix.Native.UITests.Data.Data;
using Suzy.SDK;
using Suzy.SDK.Models;
using Suzy.SDK.Models.Requests;
using Suzy.SDK.Models.Responses;

namespace Obvetix.Native.Data
{
    /// <summary>
    /// All scenario state lives in instance fields, so it carries over from one call to the next
    /// until a setter or a scenario-advancing call changes it.
    /// </summary>
    public class MockObvetixSDK : BaseClass, IObvetixSDK
    {
        /// <summary>
        /// Point total that RefreshUserAsync reports. Zero means nothing has been captured yet, so
        /// the next refresh copies the stored user's total into it.
        /// </summary>
        int _currentUserPoints = 0;
        /// <summary>
        /// Point override applied by LoginAsync. Zero means no override, so it cannot force a login
        /// total of zero. RequestRewardAsync also writes it after a gift card claim.
        /// </summary>
        int _userPointsForTesting = 0;
        /// <summary>
        /// Phone number copied onto the logged-in user when it is not null or empty.
        /// </summary>
        string _mobilePhone;
        bool _isUserLockedOut;
        /// <summary>
        /// Used by RefreshUserAsync only when SetProfileEditDate found no stored profile to write
        /// the date into.
        /// </summary>
        DateTime? _profileEditDate;
        /// <summary>
        /// Positional counts: entry i becomes the mission_count of the i-th in-progress mission
        /// challenge. IncreaseInProgressChallengeMissionCount adds one to every entry after each
        /// answered action.
        /// </summary>
        List<int> _inProgressChallengeMissionCount = new List<int>();
        /// <summary>
        /// Meta returned by the last CreateRewardGoalAsync. GetRewardGoalAsync puts it into the
        /// SetAndNotMet response, so the goal shown matches the goal that was created.
        /// </summary>
        TrackReward _createdTrackReward;
        /// <summary>
        /// Chooses which challenge JSON GetChallengesAsync and GetChallengeStatusAsync return.
        /// StartChallengeAsync and CompleteChallengeAsync overwrite it.
        /// </summary>
        MockChallengeDataType _challengeDataType;
        /// <summary>
        /// Written over paging.total_items in every GetMissionsAsync result. It starts at 0 unless
        /// a test sets it.
        /// </summary>
        int _totalAvailableMissionCount;
        int _streaksCount = 0;
        /// <summary>
        /// Positional streak counts, used the same way as the mission counts but for in-progress
        /// streak challenges.
        /// </summary>
        List<int> _inProgressChallengeStreakCount = new List<int>();
        /// <summary>
        /// Award points written into the first infinite-streak milestone. It defaults to 50 until
        /// SetStreakInfiniteMilestoneAwardPoints changes it.
        /// </summary>
        int _awardPoints = 50;
        RespondProtocolErrorCodes? _errorCode;
        /// <summary>
        /// Once true, the default branch of RespondToActionAsync reports success = false.
        /// </summary>
        bool _forceGenericFailure;
        /// <summary>
        /// Drives GetRewardGoalAsync. CreateRewardGoalAsync, DeleteRewardGoalAsync and gift card
        /// claims change it.
        /// </summary>
        MockRewardGoalState _rewardGoalState;
        bool _isEditingRewardGoal;
        MockRewardType _rewardType;
        bool _shouldReturnAsBannedUser;
        bool _shouldReturnAsUnauthorizedUser;
        /// <summary>
        /// Decides whether a claimed gift card starts as PendingVerification or as Pending. A
        /// completed VerifyRedeemCompleteAsync sets it back to false.
        /// </summary>
        bool _redeemVerificationRequired;
        /// <summary>
        /// Chooses the special tile JSON. DoublePointsByMissionType also adds a points multiplier
        /// of 2 to the first mission in GetMissionsAsync.
        /// </summary>
        MockSpecialTileDataType _specialTileDataType;
        DateTime? _emailConfirmDate;
        DateTime? _emailVerifiedDate = null;
        bool _isDoublePointsSpecialTile = false;
        /// <summary>
        /// Upper limit on the missions GetMissionsAsync returns. Zero or a negative value means no
        /// trimming.
        /// </summary>
        int _missionCount = 0;
        bool _isSMSOptedIn = false;

        /// <summary>
        /// Selects the mission JSON returned by GetMissionsAsync and GetTutorialMissionsAsync.
        /// Writes go through SetProperty, and RespondToActionAsync sets it again after a survey
        /// answer.
        /// </summary>
        public MockMissionDataType MissionDataType
        {
            get => _missionDataType;
            set => SetProperty(ref _missionDataType, value);
        }

        /// <summary>
        /// The English sentence is the fallback passed to Localize in case the token has no
        /// translation.
        /// </summary>
        public string Text_Session_Expired_Body => API.Language.Localize(I18NTokenSection.general, I18NToken.App_SessionExpired_Body, "Your security session is no longer valid. You have been logged out and must re-authenticate to continue.");

        /// <summary>
        /// Same lookup as the body text, with its own token and English fallback title.
        /// </summary>
        public string Text_Session_Expired_Title => API.Language.Localize(I18NTokenSection.general, I18NToken.App_SessionExpired_Title, "Session Expired");
        MockMissionDataType _missionDataType;

        /// <summary>
        /// Picks a canned login by testing input.user for substrings in a fixed order, then applies
        /// the login overrides that tests have set. input.user must not be null, because Contains
        /// is called on it directly.
        /// </summary>
        public Task<ItemResult<UserSlim, string, InteractionResultDetail>> LoginAsync(AuthLoginInput input)
        {
            ItemResult<UserSlim, string, InteractionResultDetail> resultItem = null;

            // The first match wins. For example, "quarantine-success" contains "success", which is
            // tested first, so it returns the successful login and never reaches the quarantine
            // branch.
            if (input.user.Contains("success"))
            {
                resultItem = Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<UserSlim, string, InteractionResultDetail>>(MockLoginData.SUCCESS_USER_LOGIN_JSON);
            }
            else if (input.user.Contains("fail"))
            {
                resultItem = Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<UserSlim, string, InteractionResultDetail>>(MockLoginData.FAIL_USER_LOGIN_JSON);
            }
            else if (input.user.Contains("unverified-with-phone"))
            {
                resultItem = Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<UserSlim, string, InteractionResultDetail>>(MockLoginData.UNVERIFIED_USER_WITH_PHONE_LOGIN_JSON);
            }
            else if (input.user.Contains("unverified-no-phone"))
            {
                resultItem = Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<UserSlim, string, InteractionResultDetail>>(MockLoginData.UNVERIFIED_USER_NO_PHONE_LOGIN_JSON);
            }
            else if (input.user.Contains("incompleteprofile"))
            {
                resultItem = Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<UserSlim, string, InteractionResultDetail>>(MockLoginData.INCOMPLETE_PROFILE_USER_LOGIN_JSON);
            }
            else if (input.user.Contains("missingbirthday"))
            {
                resultItem = Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<UserSlim, string, InteractionResultDetail>>(MockLoginData.MISSING_BIRTHDAY_PROFILE_USER_LOGIN_JSON);
            }
            else if (input.user.Contains("tutorial"))
            {
                resultItem = Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<UserSlim, string, InteractionResultDetail>>(MockLoginData.TUTORIAL_USER_LOGIN_JSON);
            }
            else if (input.user.Contains("unverified-email"))
            {
                resultItem = Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<UserSlim, string, InteractionResultDetail>>(MockLoginData.TUTORIAL_USER_LOGIN_JSON);
            }
            else if (input.user.Contains("quarantine"))
            {
                resultItem = Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<UserSlim, string, InteractionResultDetail>>(MockLoginData.QUARANTINE_USER_LOGIN_JSON);
            }
            else if (input.user.Contains("onboarding"))
            {
                resultItem = Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<UserSlim, string, InteractionResultDetail>>(MockLoginData.ONBOARDING_USER_LOGIN_JSON);
            }
            // The overrides below apply only when some branch matched. A user string that matches
            // no branch skips them all.
            if (resultItem != null)
            {
                //used for testing
                if (_userPointsForTesting != 0)
                {
                    // The deserialized item is changed in place, so the caller receives these
                    // values and not the ones in the JSON.
                    resultItem.item.total_points = _userPointsForTesting;   
                }
                if (!string.IsNullOrEmpty(_mobilePhone))
                {
                    resultItem.item.mobile_phone = _mobilePhone;
                }
            }

            if (!string.IsNullOrEmpty(_mobilePhone))
            {
                if (resultItem != null)
                {
                    //used for testing
                    resultItem.item.mobile_phone = _mobilePhone;
                }
            }

            if (!string.IsNullOrEmpty(_mobilePhone))
            {
                if (resultItem != null)
                {
                    //used for testing
                    resultItem.item.mobile_phone = _mobilePhone;
                }
            }

            // The lockout expires ten seconds after the call, so a locked-out screen can be seen
            // clearing within a short test.
            if (_isUserLockedOut)
            {
                if(resultItem != null)
                {
                    resultItem.item.is_locked_out = _isUserLockedOut;
                    resultItem.item.locked_out_expire_utc = DateTime.UtcNow.AddSeconds(10);
                }
            }

            // Each email date is copied onto the user only after its setter has given it a value.
            // Both fields start empty.
            if (_emailConfirmDate.HasValue)
            {
                if (resultItem != null)
                {
                    resultItem.item.email_confirm_utc = _emailConfirmDate.Value;
                }
            }

            if (_emailVerifiedDate.HasValue)
            {
                if (resultItem != null)
                {
                    resultItem.item.email_verified_utc = _emailVerifiedDate.Value;
                }
            }

            // When no substring matched, the returned task holds null rather than a failed result.
            return Task.FromResult(resultItem);
        }

		/// <summary>
		/// Always an empty list. The take argument is not used.
		/// </summary>
		public Task<ListResult<UserTrackRewardSlim>> GetUserRewardsAsync(int take = 1)
		{
			return Task.FromResult(new ListResult<UserTrackRewardSlim>()
			{
				items = new List<UserTrackRewardSlim>()
			});
		}

		public Task<ListResult<IncentiveProgramSlim>> GetIncentiveProgramsAsync()
		{
			return Task.FromResult(new ListResult<IncentiveProgramSlim>()
			{
				items = new List<IncentiveProgramSlim>()
			});
		}

		/// <summary>
		/// Converts the SDK country list from canned JSON into database models with ToAppModels and
		/// keeps the JSON order.
		/// </summary>
		public Task<List<Models.Database.Country>> GetCountriesAsync()
		{
			var countries = Newtonsoft.Json.JsonConvert.DeserializeObject<ListResult<Country>>(MockProfileData.COUNTRY_DATA);
			return Task.FromResult(countries.items.ToAppModels());
		}

		public Task<List<Models.Database.StateProvience>> GetStatesAsync()
		{
			var states = Newtonsoft.Json.JsonConvert.DeserializeObject<ListResult<State>>(MockProfileData.STATES_DATA);
			// States are sorted by state_long after conversion, so the JSON order has no effect on
			// what callers see.
			return Task.FromResult(states.items.ToAppModels().OrderBy(st => st.state_long).ToList());
		}

		public Task<List<Models.Database.Parenting>> GetParentingsAsync()
		{
			var parentings = Newtonsoft.Json.JsonConvert.DeserializeObject<ListResult<Parenting>>(MockProfileData.PARENTING_DATA);
			return Task.FromResult(parentings.items.ToAppModels());
		}

		public Task<List<Models.Database.Ethnicity>> GetEthnicitiesAsync()
		{
			var ethnicities = Newtonsoft.Json.JsonConvert.DeserializeObject<ListResult<Ethnicity>>(MockProfileData.ETHNICITIES_DATA);
			// Ethnicities are ordered by their priority field rather than by name.
			return Task.FromResult(ethnicities.items.ToAppModels().OrderBy(eth => eth.priority).ToList());
		}

		public Task<List<Models.Database.Relationship>> GetRelationshipsAsync()
		{
			var relationships = Newtonsoft.Json.JsonConvert.DeserializeObject<ListResult<Relationship>>(MockProfileData.RELATIONSHIP_DATA);
			return Task.FromResult(relationships.items.ToAppModels());
		}

		public Task<List<Models.Database.Education>> GetEducationLevelsAsync()
		{
			var educationLevels = Newtonsoft.Json.JsonConvert.DeserializeObject<ListResult<Education>>(MockProfileData.EDUCATION_DATA);
			return Task.FromResult(educationLevels.items.ToAppModels());
		}

		public Task<List<Models.Database.Household>> GetHouseholdsAsync()
		{
			var households = Newtonsoft.Json.JsonConvert.DeserializeObject<ListResult<Household>>(MockProfileData.HOUSEHOLD_DATA);
			return Task.FromResult(households.items.ToAppModels());
		}

		public Task<List<Models.Database.IncomeLevel>> GetIncomeLevelsAsync()
		{
			var incomeLevels = Newtonsoft.Json.JsonConvert.DeserializeObject<ListResult<IncomeLevel>>(MockProfileData.INCOME_LEVEL_DATA);
			return Task.FromResult(incomeLevels.items.ToAppModels());
		}

		public Task<List<Models.Database.Employment>> GetEmploymentAsync()
		{
			var employments = Newtonsoft.Json.JsonConvert.DeserializeObject<ListResult<Employment>>(MockProfileData.EMPLOYMENT_DATA);
			return Task.FromResult(employments.items.ToAppModels());
		}

		/// <summary>
		/// Builds codes from the AppAssumptions table rather than from JSON: country comes from
		/// each key and code from each value.
		/// </summary>
		public Task<List<Models.Database.CountryCode>> GetCountryCodesAsync()
		{
			var countryCodes = new List<Models.Database.CountryCode>();
			foreach (var countryCode in AppAssumptions.PHONE_NUMBER_COUNTRY_CODE)
			{
				countryCodes.Add(new Models.Database.CountryCode()
				{
					id = Guid.NewGuid().ToString(),
					code = countryCode.Value,
					country = countryCode.Key
				});
			}

			return Task.FromResult(countryCodes);
		}

		/// <summary>
		/// Never reports a recommended or required update, so tests are not stopped by an update
		/// prompt.
		/// </summary>
		public Task<ItemResult<UpdateRequiredInfo>> GetIsAppUpdateRequiredAsync()
		{
			return Task.FromResult(new ItemResult<UpdateRequiredInfo>()
			{
				item = new UpdateRequiredInfo()
				{
					recommended = false,
					@required = false
				}
			});
		}

		/// <summary>
		/// Reports failure with no config item, so callers run down their no-config path.
		/// </summary>
		public Task<ItemResult<AppConfig>> GetAppConfigAsync()
		{
			return Task.FromResult(new ItemResult<AppConfig>()
			{
				success = false
			});
		}

		/// <summary>
		/// Ignores the registration input. After one second it always returns a user whose
		/// onboarding is not completed.
		/// </summary>
		public async Task<ItemResult<UserSlim, UINotificationMessage, InteractionResultDetail>> RegisterAsync(RegisterInput registerInput)
		{
			await Task.Delay(1000);
			return Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<UserSlim, UINotificationMessage, InteractionResultDetail>>(MockRegistrationData.REGISTRATION_ONBOARDING_NOT_COMPLETED);
		}

		/// <summary>
		/// Rebuilds the user from the local database instead of a server. The unauthorized scenario
		/// signs the user out first.
		/// </summary>
		public Task<ItemResult<UserSlim>> RefreshUserAsync()
		{
			if (_shouldReturnAsUnauthorizedUser)
			{
				// Sign-out, the banned-user handling and the automatic-logout flag run before
				// returning, so the app reacts as if the server had refused the session.
				API.Application.SignOut();
				// The banned-or-disabled handling is started without being awaited, so this method
				// returns before that handling finishes.
				API.Application.ProcessUserBannedOrDisabledAsync("", UserStatus.Banned).SafeFireAndForget();
				API.Application.WasLoggedOutAutomatically = true;
				
				// The task holds null, not a result with success = false, so callers must check
				// for null.
				return Task.FromResult<ItemResult<UserSlim>>(null);
			}

			UserSlim refreshedUser = API.Application.Data.Database.GetUser().ToSDKModel();
			if (refreshedUser != null)
			{
				// The stored total is captured only on the first refresh. Example: the first
				// refresh sees 120 and caches it, and later refreshes keep reporting 120 even if
				// the database total changes. If the stored total is 0, it is read again next
				// time.
				if (_currentUserPoints == 0)
				{
					_currentUserPoints = refreshedUser.total_points;
				}
				refreshedUser.total_points = _currentUserPoints;

				// A remembered profile edit date replaces the profile's lock time. This date is
				// only remembered when no profile existed at the time it was set.
				if (_profileEditDate.HasValue)
				{
					refreshedUser.profile.locked_until_utc = _profileEditDate.Value;
				}
			}

			return Task.FromResult(new ItemResult<UserSlim>()
			{
				item = refreshedUser,
				success = true
			});
		}

        /// <summary>
        /// An empty dictionary, so no localization tokens are replaced.
        /// </summary>
        public Task<Dictionary<string, string>> GetLocalizationTokensIfNecessaryAsync()
        {
            return Task.FromResult(new Dictionary<string, string>());
        }

		public Task<ListResult<MemberReferralInfo>> GetMemberReferralsAsync(int take = 1)
		{
			return Task.FromResult(new ListResult<MemberReferralInfo>()
			{
				items = new List<MemberReferralInfo>()
			});
		}

		public Task<ListResult<MemberReferralPointInfo>> GetMemberReferralDetailsAsync(Guid memberReferralID)
		{
			return Task.FromResult(new ListResult<MemberReferralPointInfo>()
			{
				items = new List<MemberReferralPointInfo>()
			});
		}

		/// <summary>
		/// Zero referral points with no message.
		/// </summary>
		public Task<ItemResult<int>> GetMemberReferralPointsAsync()
		{
			return Task.FromResult(new ItemResult<int>(0, null));
		}

		public async Task<ItemResult<UserSlim, string, InteractionResultDetail>> RequestVerificationCaptchaAsync(VerificationInput verificationInput)
		{
			//math capture not needed
			var user = API.Application.Data.Database.GetUser().ToSDKModel();
			await Task.Delay(1000);
			// The user read from the database is returned as the item, so a stored user must
			// exist. Otherwise setting verification_status below fails on null.
			var result = new ItemResult<UserSlim, string, InteractionResultDetail>();

			result.item = user;
			result.success = true;
			// The status always becomes NotVerified_Banking, whatever the input holds.
			result.item.verification_status = VerificationStatus.NotVerified_Banking;
			return result;
		}

		/// <summary>
		/// Checks only the length: exactly 13 characters gets the start response, and any other
		/// length, such as 12, gets the phone-number error JSON. mobile_phone must not be null.
		/// </summary>
		public Task<ItemResult<string, UserSlim, InteractionResultDetail>> VerifyPhoneStartAsync(PhoneInput input)
		{
			//validate phone number
			var jsonResult = input.mobile_phone.Length == 13 ? MockSMSVerificationData.SMS_VERIFICATION_START_DATA : MockSMSVerificationData.SMS_VERIFICATION_PHONE_NUMBER_ERROR;
			return Task.FromResult(Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<string, UserSlim, InteractionResultDetail>>(jsonResult));
		}

		/// <summary>
		/// A token that is null, empty, or not exactly six characters gets the code-error JSON. Any
		/// six-character token passes, for example "123456".
		/// </summary>
		public Task<ItemResult<bool, UserSlim, InteractionResultDetail>> VerifyPhoneCompleteAsync(VerifyPhoneInput verifyInput)
		{
			//check code
			var jsonResult = string.IsNullOrEmpty(verifyInput.token) || verifyInput.token.Length != 6 ? MockSMSVerificationData.SMS_VERIFICATION_CODE_ERROR : MockSMSVerificationData.SMS_VERIFICATION_COMPLETE_DATA;
			return Task.FromResult(Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<bool, UserSlim, InteractionResultDetail>>(jsonResult));
		}

		/// <summary>
		/// Saves the given profile onto the stored user through ReplaceUser and returns it as the
		/// item. The returned offer list stays unset.
		/// </summary>
		public async Task<ItemResult<UserProfileInfo, List<UserOperationOfferSlim>>> UploadUserProfileAsync(UserProfile userProfile)
		{
			await Task.Delay(1000);
			//save user profile to database
			var user = API.Application.Data.Database.GetUser().ToSDKModel();
			// The new profile replaces the whole profile object, not just the fields that changed.
			user.profile = userProfile;
			// Locks further profile edits for one day. The time uses DateTime.Now (local time)
			// even though the field name ends in utc.
			user.profile.locked_until_utc = DateTime.Now.AddDays(1);
			
			// Entering an employment id moves the profile state to EmploymentStatusEntered.
			// Otherwise the state from the input is kept.
			if (userProfile.employment_id != null)
			{
				user.profile.profile_state = ProfileState.EmploymentStatusEntered;
			}

			API.Application.UserProtocol.ReplaceUser(user);

			return new ItemResult<UserProfileInfo, List<UserOperationOfferSlim>>()
			{
				item = userProfile,
				success = true
			};
		}

		/// <summary>
		/// The outcome depends on the reward type set by SetRewardType. The rewardID argument is
		/// not used.
		/// </summary>
		public async Task<ItemResult<UserSlim, string, InteractionResultDetail>> RequestRewardAsync(Guid rewardID)
		{
			await Task.Delay(1000);
			if (_rewardType == MockRewardType.Subscription)
			{
				return Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<UserSlim, string, InteractionResultDetail>>(MockRewardData.CLAIMED_SUBSCRIPTION_REWARD_RESPONSE_DATA);
			}
			else if(_rewardType == MockRewardType.GiftCard)
			{
				//since we are re-using the same reward goal we dont want it to still show when we claim another reward
				SetRewardGoalState(MockRewardGoalState.NotSet);
				var response = Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<UserSlim, string, InteractionResultDetail>>(MockRewardData.CLAIMED_GIFT_CARD_REWARD_RESPONSE_DATA);
				// The new total is the stored user's points minus the points this reward
				// requested. Example: 500 stored and 200 requested gives 300.
				var newPointTotal = API.Application.Data.Database.GetUser().ToSDKModel().total_points - response.detail.user_track_reward.points_requested;
				response.item.total_points = newPointTotal;
				// The new total also becomes the login override, so a later LoginAsync reports 300
				// in that example.
				SetUserPoints(newPointTotal);
				// Verification decides the starting status. VerifyRedeemCompleteAsync moves a
				// reward from PendingVerification to Pending.
				if (_redeemVerificationRequired)
				{
					response.detail.user_track_reward.reward_status = RewardStatus.PendingVerification;
				}
				else
				{
					response.detail.user_track_reward.reward_status = RewardStatus.Pending;
				}
				return response;
			}
			// Any other reward type gives null once awaited, not a failed result.
			return null;
		}

		/// <summary>
		/// Ignores the keyword and category and returns the same canned reward list on every call.
		/// </summary>
		public Task<ListResult<CompositeTrackReward>> SearchRewardsAsync(string keyword, RewardCategory? rewardCategory = null)
		{
			return Task.FromResult(Newtonsoft.Json.JsonConvert.DeserializeObject<ListResult<CompositeTrackReward>>(MockRewardData.REWARD_DATA));
		}

		public Task<ListResult<TrackReward>> GetRewardsByCategoryAsync(int number_of_rewards_needed, RewardCategory reward_category)
		{
			// The task holds a null list, so the by-category path gets no rewards at all.
			return Task.FromResult<ListResult<TrackReward>>(null);
		}

		/// <summary>
		/// The skip count is not used; the result depends only on the stored profile state.
		/// </summary>
		public Task<ListResult<UserTrackRewardSlim>> GetRedeemCardStatusesAsync(int skipCount = 0)
		{
			// A user with an empty profile sees no redeemed cards. Any other profile state gets
			// the canned list.
			if (API.Application.Data.Database.GetUser().ToSDKModel().profile.profile_state == ProfileState.EmptyProfile)
			{
				return Task.FromResult(new ListResult<UserTrackRewardSlim>()
				{
					success = true,
					items = new List<UserTrackRewardSlim>()
				});
			}
			else
			{
				return Task.FromResult(Newtonsoft.Json.JsonConvert.DeserializeObject<ListResult<UserTrackRewardSlim>>(MockRedeemCardStatusData.REDEEM_CARD_STATUS_ITEMS));
			}
		}

		public async Task<ItemResult<UserTrackRewardSlim>> GetRedeemCardDetailStatusAsync(Guid id)
		{
			await Task.Delay(1000);
			// The id is not used; the same canned card status comes back each time.
			return Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<UserTrackRewardSlim>>(MockRedeemCardStatusData.REDEEM_CARD_STATUS);
		}

		public Task<ItemResult<RewardGroupInfo>> GetRewardGroupAsync(Guid rewardGroupId)
		{
			// An empty result: no item and success left at its default.
			return Task.FromResult(new ItemResult<RewardGroupInfo>());
		}

		/// <summary>
		/// Both branches set the goal state to SetAndNotMet. They differ only in which JSON they
		/// return, the edit response or the set response.
		/// </summary>
		public async Task<ItemResult<UserTrackRewardGoal, TrackReward>> CreateRewardGoalAsync(RewardGoalInput input)
		{
			await Task.Delay(200);
			if(_isEditingRewardGoal)
			{
				SetRewardGoalState(MockRewardGoalState.SetAndNotMet);
				var result = Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<UserTrackRewardGoal, TrackReward>>(MockRewardGoalData.REWARD_GOAL_EDIT_RESPONSE);
				// The created meta is kept so that GetRewardGoalAsync can return it in place of
				// the canned meta.
				_createdTrackReward = result.meta;
				return result;
			}
			else
			{
				SetRewardGoalState(MockRewardGoalState.SetAndNotMet);
				var result = Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<UserTrackRewardGoal, TrackReward>>(MockRewardGoalData.REWARD_GOAL_SET_RESPONSE);
				_createdTrackReward = result.meta;
				return result;
			}
		}

		/// <summary>
		/// Answers from the current goal state. Example: after CreateRewardGoalAsync the state is
		/// SetAndNotMet, so this returns the not-met JSON with the created reward's meta.
		/// </summary>
		public Task<ItemResult<UserTrackRewardGoal, TrackReward>> GetRewardGoalAsync()
		{
			switch (_rewardGoalState)
			{
				case MockRewardGoalState.GoalMet:
					{
						var result = Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<UserTrackRewardGoal, TrackReward>>(MockRewardGoalData.REWARD_GOAL_MET);
						return Task.FromResult(result);
					}
				case MockRewardGoalState.SetAndNotMet:
					{
						var result = Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<UserTrackRewardGoal, TrackReward>>(MockRewardGoalData.REWARD_GOAL_SET_NOT_MET);
						// The canned meta is replaced only when a goal was created at some point.
						// _createdTrackReward is never cleared, so an older goal's meta can show
						// up again after a reset.
						if(_createdTrackReward != null)
						{
							result.meta = _createdTrackReward;
						}
						return Task.FromResult(result);
					}
				case MockRewardGoalState.NotSet:
				// NotSet and any other value return an empty result with no item, which callers
				// treat as having no goal.
				default:
					{
						var result = new ItemResult<UserTrackRewardGoal, TrackReward>();
						return Task.FromResult(result);
					}
			}
		}

		/// <summary>
		/// The keyword, points and operator are ignored; the same reward list comes back after 200
		/// ms.
		/// </summary>
		public async Task<ListResult<CompositeTrackReward>> GetAvailableRewardsForRewardGoalAsync(string keyword, int points, LimitationOperator limitationOperator)
		{
			await Task.Delay(200);
			return Newtonsoft.Json.JsonConvert.DeserializeObject<ListResult<CompositeTrackReward>>(MockRewardData.REWARD_GOAL_REWARD_DATA);
		}

		public async Task<ActionResult> DeleteRewardGoalAsync(Guid userTrackRewardGoalID)
		{
			//resets reward goal data
			SetRewardGoalState(MockRewardGoalState.NotSet);
			await Task.Delay(1000);
			return new ActionResult()
			{
				success = true
			};
		}

		/// <summary>
		/// Always returns the canned success response, whatever address the input holds.
		/// </summary>
		public async Task<ItemResult<string, UserSlim, InteractionResultDetail>> VerifyEmailStartAsync(EmailInput input)
		{
			await Task.Delay(200);
			var jsonResult = MockEmailVerifyData.EMAIL_VERIFY_START_SUCCESS_JSON;
			var result = Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<string, UserSlim, InteractionResultDetail>>(jsonResult);
			return result;
		}

		/// <summary>
		/// Always completes successfully. The verification input is not checked.
		/// </summary>
		public async Task<ItemResult<bool, UserSlim, InteractionResultDetail>> VerifyEmailCompleteAsync(VerifyCompleteInput verifyInput)
		{
			await Task.Delay(1000);
			var jsonResult = MockEmailVerifyData.EMAIL_VERIFY_COMPLETE_SUCCESS_JSON;
			var result = Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<bool, UserSlim, InteractionResultDetail>>(jsonResult);
			return result;
		}

		/// <summary>
		/// Maps the current mission data type to a mission JSON string. Types with no case here get
		/// the open-ended mission.
		/// </summary>
		string GetMissionDataForMockMissionType()
		{
			var missionData = string.Empty;
			switch (_missionDataType)
			{
				case MockMissionDataType.OpenEndedMission:
				// Default shares the open-ended branch, so a newly added enum value gets
				// open-ended data until it has its own case.
				default:
					missionData = MockMissionData.OPEN_ENDED_MISSION_DATA;
					break;
				case MockMissionDataType.MapTurf:
					missionData = MockMissionData.TURF_MISSION_DATA;
					break;
				case MockMissionDataType.SingleChoiceMission:
					missionData = MockMissionData.SINGLE_CHOICE_MISSION_DATA;
					break;
				case MockMissionDataType.SingleChoiceImagePreroll:
					missionData = MockMissionData.SINGLE_CHOICE_IMAGE_PREROLL_MISSION_DATA;
					break;
				case MockMissionDataType.SingleChoiceWebPreroll:
					missionData = MockMissionData.SINGLE_CHOICE_WEB_PREROLL_MISSION_DATA;
					break;
				case MockMissionDataType.SingleChoiceIAAC:
					missionData = MockMissionData.SINGLE_CHOICE_IAAC_MISSION_DATA;
					break;
				case MockMissionDataType.SingleChoiceIAACImagePreroll:
					missionData = MockMissionData.SINGLE_CHOICE_IAAC_IMAGE_PREROLL_MISSION_DATA;
					break;
				case MockMissionDataType.SingleChoiceIAACWebPreroll:
					missionData = MockMissionData.SINGLE_CHOICE_IAAC_WEB_PREROLL_MISSION_DATA;
					break;
				case MockMissionDataType.MultipleChoiceMission:
					missionData = MockMissionData.MULTIPLE_CHOICE_DATA;
					break;
				case MockMissionDataType.MultipleChoiceIAAC:
					missionData = MockMissionData.MULTIPLE_CHOICE_IAAC_DATA;
					break;
				case MockMissionDataType.MultipleChoiceWebPreroll:
					missionData = MockMissionData.MULTIPLE_CHOICE_WEB_PREROLL_DATA;
					break;
				case MockMissionDataType.MultipleChoiceImagePreroll:
					missionData = MockMissionData.MULTIPLE_CHOICE_IMAGE_PREROLL_DATA;
					break;
				case MockMissionDataType.MultipleChoiceIAACImagePreroll:
					missionData = MockMissionData.MULTIPLE_CHOICE_IAAC_IMAGE_PREROLL;
					break;
				case MockMissionDataType.MultipleChoiceIAACWebPreroll:
					missionData = MockMissionData.MULTIPLE_CHOICE_IAAC_WEB_PREROLL;
					break;
				case MockMissionDataType.CustomGridMission:
					missionData = MockMissionData.CUSTOM_GRID_MISSION_DATA;
					break;
				case MockMissionDataType.GridRank:
					missionData = MockMissionData.GRID_RANK_MISSION_DATA;
					break;
				case MockMissionDataType.GridScale:
					missionData = MockMissionData.GRID_SCALE_MISSION_DATA;
					break;
				case MockMissionDataType.MaxDiffMission:
					missionData = MockMissionData.MAX_DIFF_MISSION_DATA;
					break;
				case MockMissionDataType.MaxDiffImages:
					missionData = MockMissionData.MAX_DIFF_MISSION_IMAGES_DATA;
					break;
				case MockMissionDataType.MaxDiffImagePreroll:
					missionData = MockMissionData.MAX_DIFF_IMAGE_PREROLL;
					break;
				case MockMissionDataType.MaxDiffWebPreroll:
					missionData = MockMissionData.MAX_DIFF_WEB_PREROLL;
					break;
				case MockMissionDataType.SurveyMultipleChoiceStarted:
					missionData = MockMissionData.SURVEY_MULTIPLE_CHOICE_STARTED_MISSION_DATA;
					break;
				// Both single-choice survey variants load the same JSON. They differ only in what
				// RespondToActionAsync sets afterwards.
				case MockMissionDataType.SurveySingleChoice : case MockMissionDataType.SurveySingleChoiceMultipleQuestions:
					missionData = MockMissionData.SURVEY_SINGLE_CHOICE_MISSION_DATA;
					break;
				case MockMissionDataType.SurveySingleChoiceInProgress:
					missionData = MockMissionData.SURVEY_SINGLE_CHOICE_IN_PROGRESS_MISSION_DATA;
					break;
				case MockMissionDataType.SurveySingleChoicePreroll:
					missionData = MockMissionData.SURVEY_SINGLE_CHOICE_PREROLL_MISSION_DATA;
					break;
				case MockMissionDataType.SurveyMultipleChoice:
					missionData = MockMissionData.SURVEY_MULTIPLE_CHOICE_MISSION_DATA;
					break;
				case MockMissionDataType.SurveyMultipleChoicePreroll:
					missionData = MockMissionData.SURVEY_MULTIPLE_CHOICE_PREROLL_MISSION_DATA;
					break;
				case MockMissionDataType.SurveyTurf:
					missionData = MockMissionData.SURVEY_TURF_MISSION_DATA;
					break;
				case MockMissionDataType.SurveyTurfPreroll:
					missionData = MockMissionData.SURVEY_TURF_PREROLL_MISSION_DATA;
					break;
				case MockMissionDataType.SurveyOpenEnded:
					missionData = MockMissionData.SURVEY_OPEN_ENDED_MISSION_DATA;
					break;
				case MockMissionDataType.SurveyOpenEndedPreroll:
					missionData = MockMissionData.SURVEY_OPEN_ENDED_PREROLL_MISSION_DATA;
					break;
				case MockMissionDataType.SurveyMaxDiff:
					missionData = MockMissionData.SURVEY_MAX_DIFF_MISSION_DATA;
					break;
				case MockMissionDataType.SurveyMaxDiffPreroll:
					missionData = MockMissionData.SURVEY_MAX_DIFF_PREROLL_MISSION_DATA;
					break;
				case MockMissionDataType.SurveyMaxDiffPassivePreroll:
					missionData = MockMissionData.SURVEY_MAX_DIFF_PASSIVE_PREROLL_MISSION_DATA;
					break;
				case MockMissionDataType.SurveyCustomGrid:
					missionData = MockMissionData.SURVEY_CUSTOM_GRID_MISSION_DATA;
					break;
				case MockMissionDataType.SurveyCustomGridPreroll:
					missionData = MockMissionData.SURVEY_CUSTOM_GRID_PREROLL_MISSION_DATA;
					break;
				case MockMissionDataType.SurveyCustomGridPassivePreroll:
					missionData = MockMissionData.SURVEY_CUSTOM_GRID_PASSIVE_PREROLL_MISSION_DATA;
					break;
				case MockMissionDataType.OpenEndedImagePreroll:
					missionData = MockMissionData.OPEN_ENDED_IMAGE_PREROLL_MISSION_DATA;
					break;
				case MockMissionDataType.OpenEndedWebPreroll:
					missionData = MockMissionData.OPEN_ENDED_WEB_PREROLL_MISSION_DATA;
					break;
				case MockMissionDataType.VideoOpenEnded:
					missionData = MockMissionData.VIDEO_OPEN_ENDED_MISSION_DATA;
					break;
				case MockMissionDataType.Tutorial_Gender:
					missionData = MockMissionData.TUTORIAL_GENDER_MISSION_DATA;
					break;
				case MockMissionDataType.Tutorial_Birthday:
					missionData = MockMissionData.TUTORIAL_BIRTHDAY_MISSION_DATA;
					break;
				case MockMissionDataType.Tutorial_ZipCode:
					missionData = MockMissionData.TUTORIAL_ZIPCODE_MISSION_DATA;
					break;
				case MockMissionDataType.Tutorial_State:
					missionData = MockMissionData.TUTORIAL_STATE_MISSION_DATA;
					break;
				case MockMissionDataType.Tutorial_City:
					missionData = MockMissionData.TUTORIAL_CITY_MISSION_DATA;
					break;
				case MockMissionDataType.Tutorial_Ethnicity:
					missionData = MockMissionData.TUTORIAL_ETHNICITY_MISSION_DATA;
					break;
				case MockMissionDataType.Tutorial_Education:
					missionData = MockMissionData.TUTORIAL_EDUCATION_MISSION_DATA;
					break;
				case MockMissionDataType.Tutorial_Income:
					missionData = MockMissionData.TUTORIAL_INCOME_MISSION_DATA;
					break;
				case MockMissionDataType.Tutorial_Employment:
					missionData = MockMissionData.TUTORIAL_EMPLOYMENT_MISSION_DATA;
					break;
				case MockMissionDataType.Tutorial_Relationship:
					missionData = MockMissionData.TUTORIAL_RELATIONSHIP_MISSION_DATA;
					break;
				case MockMissionDataType.Tutorial_Parenting:
					missionData = MockMissionData.TUTORIAL_PARENTING_MISSION_DATA;
					break;
				case MockMissionDataType.Tutorial_Household:
					missionData = MockMissionData.TUTORIAL_HOUSEHOLD_MISSION_DATA;
					break;
				case MockMissionDataType.MultipleSurveys:
					missionData = MockMissionData.MULTIPLE_SURVEYS_MISSION_DATA;
					break;
				case MockMissionDataType.NumericOpenEnded:
					missionData = MockMissionData.NUMERIC_OPEN_ENDED_MISSION_DATA;
					break;
				case MockMissionDataType.SurveySingleChoicePassivePreroll:
				case MockMissionDataType.SurveyMultipleChoicePassivePreroll:
				case MockMissionDataType.SurveyTurfPassivePreroll:
				// These four passive preroll types leave the string empty. The callers then have
				// no JSON to work with, and GetMissionsAsync returns null at its null check.
				case MockMissionDataType.SurveyOpenEndedPassivePreroll:
					break;
			}

			return missionData;
		}

		/// <summary>
		/// Returns the canned missions for the current type, adjusted by the count, special-tile
		/// and banned settings. The filter arguments are not used.
		/// </summary>
		public async Task<ItemResult<MissionAvailableResponse, string, InteractionResultDetail>> GetMissionsAsync(string missionKinds, string actionKindVariants)
		{
			// The data is picked before the delay, so a type change made during the wait does not
			// affect this call.
			var missionData = GetMissionDataForMockMissionType();
			await Task.Delay(1000);

			// The banned check comes after the delay, so a banned answer takes as long as a normal
			// one. It carries only the UserIsBlocked error code.
			if (_shouldReturnAsBannedUser)
			{
				return new ItemResult<MissionAvailableResponse, string, InteractionResultDetail>()
				{
					success = false,
					error_code = (int)RespondProtocolErrorCodes.UserIsBlocked
				};
			}

			var missionResult = Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<MissionAvailableResponse, string, InteractionResultDetail>>(missionData);
			// No deserialized result means there is nothing to adjust, so null is returned instead
			// of a failure.
			if (missionResult == null)
			{
				return null;
			}

			// The paging total comes from the test setting, not from the number of items. With no
			// setting it is 0.
			missionResult.item.available.paging.total_items = _totalAvailableMissionCount;

			//Assuming after checking for null possibility that the returned missions data will always have at least a single mission.
			var mission = missionResult.item.available.items.FirstOrDefault();

			if (mission != null)
			{
				// The multiplier stays null, meaning it is left out of the JSON meaning, except in
				// the DoublePointsByMissionType scenario, where it is 2.
				int? pointsMultiplier = null;
				if (_specialTileDataType == MockSpecialTileDataType.DoublePointsByMissionType)
				{
					pointsMultiplier = 2;
				}
				var extJson = new Models.UI.ExternalJson {AdjustedPoints = null, SpecialTileID = "22daa065-75c4-4fbb-8a73-5d5a307b332b", PointsMultiplier = pointsMultiplier };
				// Only the first mission gets this external JSON. It carries a fixed special tile
				// id, so special tile lookups can match it.
				mission.external_json = Newtonsoft.Json.JsonConvert.SerializeObject(extJson);
			}

			if(_missionCount > 0)
			{
				// Take keeps the first _missionCount items in order. Example: five missions with a
				// count of 2 leaves the first two, including the one just tagged.
				missionResult.item.available.items = missionResult.item.available.items.Take(_missionCount).ToList();
			}
			return missionResult;
		}

		/// <summary>
		/// Reads the JSON chosen by the current mission type into the tutorial list shape. The
		/// Tutorial_* types select the tutorial JSON strings.
		/// </summary>
		public async Task<ListResult<TutorialMissionSlim, UserSelf>> GetTutorialMissionsAsync()
		{
			var missionData = GetMissionDataForMockMissionType();
			await Task.Delay(1000);
			var missionResult = Newtonsoft.Json.JsonConvert.DeserializeObject<ListResult<TutorialMissionSlim, UserSelf>>(missionData);
			return missionResult;
		}

		/// <summary>
		/// Always reports failure with no items, whichever brand and mission ids are asked for.
		/// </summary>
		public Task<ListResult<MissionSlim, UserSelf, InteractionResultDetail>> GetMissionAsync(Guid brandID, Guid missionID)
		{
			return Task.FromResult(new ListResult<MissionSlim, UserSelf, InteractionResultDetail>
			{
				success = false
			});
		}

		/// <summary>
		/// Builds a single pending action from the first mission returned by GetMissionsAsync. It
		/// therefore shares that call's delay, banned check and trimming, and ignores both ids.
		/// </summary>
		public async Task<ItemResult<MissionSlim, string, InteractionResultDetail>> GetPendingFirstActionAsync(Guid brandID, Guid missionID)
		{
			var result = await GetMissionsAsync("", "");
			var mission = result.item.available.items.FirstOrDefault();

			// The mission's first_action becomes the only pending action.
			var action = mission.first_action;

			// Wraps that action in one phase holding one step, which is the shape callers walk
			// through to find the next pending action.
			mission.pending_phases = new List<PhaseSlim>
				{
					new PhaseSlim
					{
						pending_steps = new List<StepSlim>
						{
							new StepSlim
							{
								pending_actions = new List<ActionSlim>
								{
									action
								}
							}
						}
					}
				};

			return new ItemResult<MissionSlim, string, InteractionResultDetail>()
			{
				success = true,
				detail = new InteractionResultDetail(),
				item = mission
			};
		}

		/// <summary>
		/// Records an answer: it adds the mission's points to the current user, advances the
		/// in-progress challenge counts, then returns a response chosen by the mission type.
		/// </summary>
		public async Task<ItemResult<ActionSlim, UserSlim, ActionSubmitDetail>> RespondToActionAsync(Guid brandID, Guid missionID, ActionResponseInput input)
		{
			await Task.Delay(1000);

			// The banned check runs before the unauthorized check, so when both are set the caller
			// sees the blocked error code.
			if (_shouldReturnAsBannedUser)
			{
				return new ItemResult<ActionSlim, UserSlim, ActionSubmitDetail>()
				{
					success = false,
					message = "Your account has been suspended. Please contact support.",
					error_code = (int)RespondProtocolErrorCodes.UserIsBlocked
				};
			}

			// Unauthorized returns only a message, with no error code.
			if (_shouldReturnAsUnauthorizedUser)
			{
				return new ItemResult<ActionSlim, UserSlim, ActionSubmitDetail>()
				{
					success = false,
					message = "Unauthorized"
				};
			}

			//get missionData
			var missionData = API.Application.Data.Database.GetMissionById(missionID.ToString());
			// The mission must already be in the local database under missionID. The points added
			// below come from that stored copy.
			var mockmission = missionData.ToUIModel();
			
			//update user points for reward goal
			var user = API.Application.UserProtocol.CurrentUser;
			// Points are added before the response is chosen, so every answer that gets past the
			// banned and unauthorized checks changes the user's total, whatever the mission type.
			user.total_points += mockmission.points;
			API.Application.UserProtocol.ReplaceUser(user);

			// Each answered action adds one to every in-progress challenge count. Example: [0, 2]
			// becomes [1, 2 + 1 = 3].
			IncreaseInProgressChallengeMissionCount();

			// For survey types, the next mission is set to the matching standalone type. The
			// following GetMissionsAsync therefore serves the mission that comes after the survey.
			switch (MissionDataType)
			{
				case MockMissionDataType.SurveySingleChoice : case MockMissionDataType.SurveySingleChoicePreroll : case MockMissionDataType.SurveySingleChoicePassivePreroll:
					var singleChoiceResult = Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<ActionSlim, UserSlim, ActionSubmitDetail>>(MockMissionData.SURVEY_SINGLE_CHOICE_RESPONSE_DATA);
					SetMockMissionDataType(MockMissionDataType.SingleChoiceMission);
					return singleChoiceResult;
				// A survey with several questions moves to its in-progress state instead of
				// finishing.
				case MockMissionDataType.SurveySingleChoiceMultipleQuestions:
					var singleChoiceInprogressResult = Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<ActionSlim, UserSlim, ActionSubmitDetail>>(MockMissionData.SURVEY_SINGLE_CHOICE_RESPONSE_DATA);
					SetMockMissionDataType(MockMissionDataType.SurveySingleChoiceInProgress);
					return singleChoiceInprogressResult;
				case MockMissionDataType.SurveyMultipleChoice: case MockMissionDataType.SurveyMultipleChoicePreroll : case MockMissionDataType.SurveyMultipleChoicePassivePreroll:
					var multipleChoiceResponse = Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<ActionSlim, UserSlim, ActionSubmitDetail>>(MockMissionData.SURVEY_MULTIPLE_CHOICE_RESPONSE_DATA);
					SetMockMissionDataType(MockMissionDataType.MultipleChoiceMission);
					return multipleChoiceResponse;
				case MockMissionDataType.SurveyTurf: case MockMissionDataType.SurveyTurfPreroll: case MockMissionDataType.SurveyTurfPassivePreroll:
					var turfResponse = Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<ActionSlim, UserSlim, ActionSubmitDetail>>(MockMissionData.SURVEY_TURF_RESPONSE_DATA);
					SetMockMissionDataType(MockMissionDataType.MapTurf);
					return turfResponse;
				case MockMissionDataType.SurveyOpenEnded : case MockMissionDataType.SurveyOpenEndedPreroll : case MockMissionDataType.SurveyOpenEndedPassivePreroll:
					var openEndedResponse = Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<ActionSlim, UserSlim, ActionSubmitDetail>>(MockMissionData.SURVEY_OPEN_ENDED_RESPONSE_DATA);
					SetMockMissionDataType(MockMissionDataType.OpenEndedMission);
					return openEndedResponse;
				case MockMissionDataType.SurveyMaxDiff : case MockMissionDataType.SurveyMaxDiffPreroll : case MockMissionDataType.SurveyMaxDiffPassivePreroll:
					var maxDiffResponse = Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<ActionSlim, UserSlim, ActionSubmitDetail>>(MockMissionData.SURVEY_MAX_DIFF_RESPONSE_DATA);
					SetMockMissionDataType(MockMissionDataType.MaxDiffMission);
					return maxDiffResponse;
				case MockMissionDataType.SurveyCustomGrid : case MockMissionDataType.SurveyCustomGridPreroll : case MockMissionDataType.SurveyCustomGridPassivePreroll:
					var customGridResponse = Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<ActionSlim, UserSlim, ActionSubmitDetail>>(MockMissionData.SURVEY_CUSTOM_GRID_RESPONSE_DATA);
					SetMockMissionDataType(MockMissionDataType.CustomGridMission);
					return customGridResponse;
				default:
					// The user is read back from the database for meta, after the points were
					// added above.
					var user2 = API.Application.Data.Database.GetUser().ToSDKModel();

					var item = new ItemResult<ActionSlim, UserSlim, ActionSubmitDetail>()
					{
						detail = new ActionSubmitDetail(),
						meta = user2,
						success = !_forceGenericFailure,
					};

					var chained = mockmission.first_action.maxdiff;
					// A mission counts as finished when it has one action, or when the chained
					// maxdiff index has reached the chain length. Example: count 3 and index 3
					// qualifies; index 2 does not. The status is set only on mockmission, which is
					// not part of the returned item.
					if (mockmission.action_count == 1 || (chained != null && chained.chained_action_count == chained.chained_action_index))
					{
						mockmission.mission_status = MissionStatus.Awarded;
					}

					return item;
			}
        }

        /// <summary>
        /// Skipping always succeeds and changes no state.
        /// </summary>
        public Task<ActionResult> SkipMissionAsync(SkipAnswerInput skipInput)
        {
            return Task.FromResult(new ActionResult()
            {
                success = true,
            });
        }

		public Task SendPushNotificationTokenAsync(PushTokenInput input)
		{
			return Task.CompletedTask;
		}

		/// <summary>
		/// Writes the new first and last name onto the stored user after a one-second delay.
		/// </summary>
		public async Task<ItemResult<UserSlim>> UpdateUserAsync(UserUpdateInput userInput)
		{
			await Task.Delay(1000);
			var user = API.Application.Data.Database.GetUser().ToSDKModel();
			user.first_name = userInput.first_name;
			user.last_name = userInput.last_name;
			API.Application.UserProtocol.ReplaceUser(user);
			
			// The returned user has only the two names set. Other fields, such as points, are left
			// at their defaults.
			var newResult = new ItemResult<UserSlim>()
			{
				item = new UserSlim()
				{
					first_name = userInput.first_name,
					last_name = userInput.last_name,
				},
				success = true,
			};

			return newResult;
		}

		/// <summary>
		/// Builds the challenge list from the current challenge type. Many cases rewrite timestamps
		/// relative to now, so time-based labels are the same on every run.
		/// </summary>
		public Task<ItemResult<AvailableChallengesResponse, UserSelf>> GetChallengesAsync()
		{
			ItemResult<AvailableChallengesResponse, UserSelf> data;
			switch (_challengeDataType)
			{
				case MockChallengeDataType.Mission_Awarded:
					data =  Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<AvailableChallengesResponse, UserSelf>>(MockChallengeData.AWARDED_MISSION_CHALLENGE_JSON);
					// Completion and award two days ago, so the award shows as past rather than
					// today.
					data.item.completed.First().completed_utc = DateTime.UtcNow.AddDays(-2);
					data.item.completed.First().awarded_utc = DateTime.UtcNow.AddDays(-2);
					return Task.FromResult(data);
				case MockChallengeDataType.AwardedMissionChallengeDataToday:
					data =  Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<AvailableChallengesResponse, UserSelf>>(MockChallengeData.AWARDED_MISSION_CHALLENGE_JSON);
					// Completed 15 minutes ago and awarded 5 minutes ago, so both fall on the
					// current day.
					data.item.completed.First().completed_utc = DateTime.UtcNow.AddMinutes(-15);
					data.item.completed.First().awarded_utc = DateTime.UtcNow.AddMinutes(-5);
					// Uses only the first count entry. An empty list gives 0.
					if(_inProgressChallengeMissionCount.Count > 0)
					{
						data.item.completed.First().progress.mission.mission_count = _inProgressChallengeMissionCount.First();						
					}
					else
					{
						data.item.completed.First().progress.mission.mission_count = 0;
					}
					return Task.FromResult(data);
				case MockChallengeDataType.Mission_Completed:
					data =  Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<AvailableChallengesResponse, UserSelf>>(MockChallengeData.COMPLETED_NOT_AWARDED_MISSION_CHALLENGE_JSON);
					data.item.completed.First().completed_utc = DateTime.UtcNow.AddMinutes(-15);
					return Task.FromResult(data);
				case MockChallengeDataType.InProgressMissionChallengeDataSingle:
					// Only this case catches failures. A JSON that does not fit becomes success =
					// false, and the exception is written to the console.
					try
					{
						data =  Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<AvailableChallengesResponse, UserSelf>>(MockChallengeData.MISSION_CHALLENGE_IN_PROGRESS_SINGLE_JSON);
						if (_inProgressChallengeMissionCount.Count > 0)
						{
							data.item.in_progress.First().progress.mission.mission_count = _inProgressChallengeMissionCount.First();
						}
						else
						{
							data.item.in_progress.First().progress.mission.mission_count = 0;
						}
						return Task.FromResult(data);						
					}
					catch (Exception e)
					{
						data =  new ItemResult<AvailableChallengesResponse, UserSelf>()
						{
							success = false
						};
						Console.WriteLine(e);
						return Task.FromResult(data);
					}
					
				case MockChallengeDataType.InProgressStreakChallengeDataSingle:
					// updated_utc is set to now, so the streak reads as current. The count is
					// replaced only when a count list has been set.
					data =  Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<AvailableChallengesResponse, UserSelf>>(MockChallengeData.STREAK_CHALLENGE_IN_PROGRESS_SINGLE_JSON);
					data.item.in_progress.First().updated_utc = DateTime.UtcNow;
					if (_inProgressChallengeStreakCount.Count > 0)
					{
						data.item.in_progress.First().streak_count = _inProgressChallengeStreakCount.First();
					}
					
					return Task.FromResult(data);
				case MockChallengeDataType.Mission_Multiple_InProgress:
					data =  Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<AvailableChallengesResponse, UserSelf>>(MockChallengeData.MISSION_CHALLENGE_IN_PROGRESS_MULTIPLE_JSON);
					var missionCounter = 0;
					// One entry per in-progress challenge, matched by position. The count list
					// must have at least as many entries as the JSON has challenges, or the List
					// indexer throws.
					foreach (var userTrackChallenge in data.item.in_progress)
					{
						userTrackChallenge.progress.mission.mission_count = _inProgressChallengeMissionCount[missionCounter];
						missionCounter += 1;
					}
					return Task.FromResult(data);
				case MockChallengeDataType.Streak_Multiple_InProgress:
					data =  Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<AvailableChallengesResponse, UserSelf>>(MockChallengeData.STREAK_CHALLENGE_IN_PROGRESS_MULTIPLE_JSON);
					var streakCounter = 0;
					foreach (var userTrackChallenge in data.item.in_progress)
					{
						userTrackChallenge.updated_utc = DateTime.UtcNow;
						// An empty list leaves the JSON counts as they are. A list that is shorter
						// than the challenge list still throws on indexing.
						if (_inProgressChallengeStreakCount.Count > 0)
						{
							userTrackChallenge.streak_count = _inProgressChallengeStreakCount[streakCounter];
							streakCounter += 1;						
						}
					}
					return Task.FromResult(data);
				case MockChallengeDataType.StreakInfinite_Not_Available:
					data =  Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<AvailableChallengesResponse, UserSelf>>(MockStreaksData.STREAKS_NOT_AVAILABLE);
					return Task.FromResult(data);
				case MockChallengeDataType.StreakInfinite_Available_No_Streak:
					data =  Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<AvailableChallengesResponse, UserSelf>>(MockStreaksData.STREAKS_AVAILABLE_NO_STREAK);
					return Task.FromResult(data);
				case MockChallengeDataType.StreakInfinite_Available_With_Streak:
					data = Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<AvailableChallengesResponse, UserSelf>>(MockStreaksData.STREAKS_AVAILABLE_WITH_STREAK);
					// Both the streak count and the first milestone's award points come from the
					// test setters. The award points default to 50.
					data.item.in_progress.First().streak_count = _streaksCount;
					data.item.in_progress.First().track_challenge.track_challenge_config.streak_infinite_milestones.First().award_points = _awardPoints;
					return Task.FromResult(data);
				case MockChallengeDataType.Mission_Available:
					data =  Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<AvailableChallengesResponse, UserSelf>>(MockChallengeData.AVAILABLE_MISSION_CHALLENGE_SINGLE_JSON);
					return Task.FromResult(data);
				case MockChallengeDataType.AwardedAndAvailableStreakChallenge:
					data =  Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<AvailableChallengesResponse, UserSelf>>(MockChallengeData.AWARDED_AND_AVAILABLE_STREAK_CHALLENGE_JSON);
					// Awarded now, so the award counts as today's.
					data.item.completed.First().completed_utc = DateTime.UtcNow;
					data.item.completed.First().awarded_utc = DateTime.UtcNow;
					return Task.FromResult(data);
				case MockChallengeDataType.AwardedStreakChallenge:
					// Uses the same JSON as the awarded-and-available case, moved one day back, so
					// the award is no longer today's.
					data =  Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<AvailableChallengesResponse, UserSelf>>(MockChallengeData.AWARDED_AND_AVAILABLE_STREAK_CHALLENGE_JSON);
					data.item.completed.First().completed_utc = DateTime.UtcNow.AddDays(-1);
					data.item.completed.First().awarded_utc = DateTime.UtcNow.AddDays(-1);
					return Task.FromResult(data);
				case MockChallengeDataType.BrokenAndAvailableStreakChallenge:
					data =  Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<AvailableChallengesResponse, UserSelf>>(MockChallengeData.BROKEN_AND_AVAILABLE_STREAK_CHALLENGE_JSON);
					data.item.completed.First().completed_utc = DateTime.UtcNow;
					return Task.FromResult(data);
				case MockChallengeDataType.BrokenStreakChallenge:
					// Uses the same JSON as the broken-and-available case, with completion moved
					// one day back.
					data =  Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<AvailableChallengesResponse, UserSelf>>(MockChallengeData.BROKEN_AND_AVAILABLE_STREAK_CHALLENGE_JSON);
					data.item.completed.First().completed_utc = DateTime.UtcNow.AddDays(-1);
					return Task.FromResult(data);
				case MockChallengeDataType.AvailableStreakChallengeDataSingle:
					data =  Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<AvailableChallengesResponse, UserSelf>>(MockChallengeData.AVAILABLE_STREAK_CHALLENGE_SINGLE_JSON);
					return Task.FromResult(data);
				case MockChallengeDataType.Mission_Multiple_Available:
					data =  Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<AvailableChallengesResponse, UserSelf>>(MockChallengeData.AVAILABLE_MISSION_CHALLENGE_MULTIPLE_JSON);
					return Task.FromResult(data);
				case MockChallengeDataType.Streak_Multiple_Available:
					data =  Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<AvailableChallengesResponse, UserSelf>>(MockChallengeData.AVAILABLE_STREAK_CHALLENGE_MULTIPLE_JSON);
					return Task.FromResult(data);
				case MockChallengeDataType.Mission_SpecialTile_Available:
					data =  Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<AvailableChallengesResponse, UserSelf>>(MockChallengeData.AVAILABLE_SPECIAL_TILE_MISSION_CHALLENGE_SINGLE_JSON);
					return Task.FromResult(data);
				case MockChallengeDataType.Mission_SpecialTile_Multiple_Available:
					data =  Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<AvailableChallengesResponse, UserSelf>>(MockChallengeData.AVAILABLE_SPECIAL_TILE_MISSION_CHALLENGE_MULTIPLE_JSON);
					return Task.FromResult(data);
				case MockChallengeDataType.Mission_SpecialTile_InProgress:
					data =  Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<AvailableChallengesResponse, UserSelf>>(MockChallengeData.MISSION_SPECIAL_TILE_CHALLENGE_IN_PROGRESS_SINGLE_JSON);
					var special_tile_counter = 0;
					// Special tile challenge counts follow the same positional rule and need one
					// count entry per challenge.
					foreach (var userTrackChallenge in data.item.in_progress)
					{
						userTrackChallenge.progress.mission.mission_count = _inProgressChallengeMissionCount[special_tile_counter];
						special_tile_counter += 1;
					}
					return Task.FromResult(data);
				case MockChallengeDataType.Mission_SpecialTile_Multiple_InProgress:
					data = Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<AvailableChallengesResponse, UserSelf>>(MockChallengeData.MISSION_SPECIAL_TILE_CHALLENGE_IN_PROGRESS_MULTIPLE_JSON);
					var special_tile_multiple_counter = 0;
					foreach (var userTrackChallenge in data.item.in_progress)
					{
						userTrackChallenge.progress.mission.mission_count = _inProgressChallengeMissionCount[special_tile_multiple_counter];
						special_tile_multiple_counter += 1;
					}
					return Task.FromResult(data);
				default:
					// Any unhandled type, including the default enum value, gets one available
					// mission challenge.
					data =  Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<AvailableChallengesResponse, UserSelf>>(MockChallengeData.AVAILABLE_MISSION_CHALLENGE_SINGLE_JSON);
					return Task.FromResult(data);
			}
		}

		/// <summary>
		/// Starting a challenge moves the scenario to its in-progress form, so the next
		/// GetChallengesAsync shows the challenge as started.
		/// </summary>
		public async Task<ItemResult<UserTrackChallenge>> StartChallengeAsync(Guid trackChallengeID)
		{
			await Task.Delay(1000);
			ItemResult<UserTrackChallenge> data;
			switch (_challengeDataType)
			{
				case MockChallengeDataType.BrokenStreakChallenge:
				case MockChallengeDataType.BrokenAndAvailableStreakChallenge:
				case MockChallengeDataType.AwardedStreakChallenge:
				case MockChallengeDataType.AwardedAndAvailableStreakChallenge:
				// Streak-style types start a streak. Every other type starts a mission challenge.
				case MockChallengeDataType.AvailableStreakChallengeDataSingle:
					data = Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<UserTrackChallenge>>(MockChallengeData.START_STREAK_CHALLENGE_DATA);
					SetMockChallengeDataType(MockChallengeDataType.InProgressStreakChallengeDataSingle);
					break;
				default:
					data = Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<UserTrackChallenge>>(MockChallengeData.START_MISSION_CHALLENGE_DATA);
					SetMockChallengeDataType(MockChallengeDataType.InProgressMissionChallengeDataSingle);
					break;
			}
			return data;
		}

		/// <summary>
		/// Only the two broken-streak types get the streak status. The id is not used.
		/// </summary>
		public Task<ItemResult<UserTrackChallenge, UserSelf>> GetChallengeStatusAsync(Guid userTrackChallengeID)
		{
			ItemResult<UserTrackChallenge, UserSelf> data;
			switch (_challengeDataType)
			{
				case MockChallengeDataType.BrokenStreakChallenge:
				case MockChallengeDataType.BrokenAndAvailableStreakChallenge:
					data = Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<UserTrackChallenge, UserSelf>>(MockChallengeData.START_STREAK_STATUS_RESPONSE_CHALLENGE_DATA);
					break;
				default:
					data = Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<UserTrackChallenge, UserSelf>>(MockChallengeData.START_MISSION_STATUS_RESPONSE_CHALLENGE_DATA);
					break;
			}
			return Task.FromResult(data);
		}

		/// <summary>
		/// Moves the scenario to a mission challenge awarded today, then takes the item from
		/// GetChallengeStatusAsync. The meta comes from the completion JSON.
		/// </summary>
		public async Task<ItemResult<UserTrackChallenge, UserSlim>> CompleteChallengeAsync(Guid userTrackChallengeID)
		{
			await Task.Delay(200);
			var data = Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<UserTrackChallenge, UserSlim>>(MockChallengeData.COMPLETE_MISSION_CHALLENGE_DATA);
			// The type has to change before the status call, because the status call reads it.
			// AwardedMissionChallengeDataToday falls into its default mission branch.
			SetMockChallengeDataType(MockChallengeDataType.AwardedMissionChallengeDataToday);
			var result = await GetChallengeStatusAsync(data.item.user_track_challenge_id);
			data = new ItemResult<UserTrackChallenge, UserSlim>()
			{
				meta = data.meta,
				item = result.item
			};
			return data;
		}

		/// <summary>
		/// Returns success with no item, so there is no challenge data to refresh.
		/// </summary>
		public Task<ItemResult<AvailableChallengesResponse, UserSelf>> AwardInfiniteStreakAsync()
		{
			var data =  new ItemResult<AvailableChallengesResponse, UserSelf>();
			data.success = true;
			return Task.FromResult(data);
		}

		public Task<List<Models.Database.SpecialTileInfo>> GetSpecialTilesAsync()
		{
			ListResult<SpecialTileInfo> data = null;

			switch (_specialTileDataType)
			{
				// The double-points scenario uses the default tile JSON. Its only difference is
				// the multiplier added in GetMissionsAsync.
				case MockSpecialTileDataType.Default:
				case MockSpecialTileDataType.DoublePointsByMissionType:
					data = Newtonsoft.Json.JsonConvert.DeserializeObject<ListResult<SpecialTileInfo>>(MockSpecialTileData.SPECIAL_TILE_DEFAULT);
					break;
				case MockSpecialTileDataType.Tooltip:
					data = Newtonsoft.Json.JsonConvert.DeserializeObject<ListResult<SpecialTileInfo>>(MockSpecialTileData.SPECIAL_TILE_TOOLTIP);
					break;
				case MockSpecialTileDataType.AutoLaunch:
					data = Newtonsoft.Json.JsonConvert.DeserializeObject<ListResult<SpecialTileInfo>>(MockSpecialTileData.SPECIAL_TILE_AUTO_LAUNCH);
					break;
				// Any other type gets the no-tiles JSON.
				default:
					data = Newtonsoft.Json.JsonConvert.DeserializeObject<ListResult<SpecialTileInfo>>(MockSpecialTileData.SPECIAL_TILE_NONE);
					break;
			}

			// When deserialization yields nothing, the method returns null itself instead of a
			// completed task, so callers must check before awaiting.
			if (data == null)
			{
				return null;
			}
			
			return Task.FromResult(data.items.ToAppModels());
		}

		/// <summary>
		/// Like RespondToActionAsync, but without the banned, unauthorized or mission-type
		/// handling. It always reports success.
		/// </summary>
		public async Task<ItemResult<ActionSlim, UserSlim, ActionSubmitDetail>> RespondToTutorialActionAsync(ActionResponseInput input)
		{
			await Task.Delay(1000);

			//get missionData
			var missionData = API.Application.Data.Database.GetMissionById(input.action_id.ToString());
			// Looks up the stored mission by the action id, not by a mission id. The stored entry
			// must use that id.
			var mockmission = missionData.ToUIModel();
			
			//update user points for reward goal
			var user = API.Application.UserProtocol.CurrentUser;
			user.total_points += mockmission.points;
			API.Application.UserProtocol.ReplaceUser(user);
			
			// The user is read back from the database so that meta reflects the replaced user.
			user = API.Application.Data.Database.GetUser().ToSDKModel();

			var item = new ItemResult<ActionSlim, UserSlim, ActionSubmitDetail>()
			{
				detail = new ActionSubmitDetail(),
				meta = user,
				success = true
			};

			return item;
		}

		/// <summary>
		/// The token is not used. The SMS opt-in flag alone decides which legal JSON is returned.
		/// </summary>
		public async Task<ListResult<Legal, UserSlim, InteractionResultDetail>> IsUserOptedIntoLegalAsync(string token)
		{
			await Task.Delay(100);

			var json = MockLegalData.SMS_NOT_OPTED_IN_LEGAL_AVAILABLE;

			if(_isSMSOptedIn)
			{
				json = MockLegalData.SMS_OPTED_IN_LEGAL_AVAILABLE;
			}


			return Newtonsoft.Json.JsonConvert.DeserializeObject<ListResult<Legal, UserSlim, InteractionResultDetail>>(json);
		}

		/// <summary>
		/// Returns the canned opt-out response but does not clear the opt-in flag, so later checks
		/// still read the flag as set.
		/// </summary>
		public async Task<ItemResult<bool, UserSlim, InteractionResultDetail>> LegalOptOutAsync(Guid legalID)
		{
			await Task.Delay(1000);
			return Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<bool, UserSlim, InteractionResultDetail>>(MockLegalData.SMS_OPT_OUT_RESPONSE);
		}

		/// <summary>
		/// The keyword is not used; the same legal lookup response comes back every time.
		/// </summary>
		public async Task<ListResult<LegalInfo>> GetLegalForTokenAsync(string keyword)
		{
			await Task.Delay(100);
			return Newtonsoft.Json.JsonConvert.DeserializeObject<ListResult<LegalInfo>>(MockLegalData.SMS_LEGAL_FIND_RESPONSE);
		}

		/// <summary>
		/// The canned opt-in response does not set the opt-in flag. Tests use SetUserAsSMSOptedIn
		/// for that.
		/// </summary>
		public async Task<ItemResult<bool, UserSlim, InteractionResultDetail>> LegalOptInAsync(Guid legalID)
		{
			await Task.Delay(1000);
			return Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<bool, UserSlim, InteractionResultDetail>>(MockLegalData.SMS_OPT_IN_RESPONSE);
		}

		/// <summary>
		/// Setting 0 turns the mission trimming in GetMissionsAsync back off.
		/// </summary>
		public void SetMissionCount(int missionCount)
		{
			_missionCount = missionCount;
		}

		public void SetUserAsSMSOptedIn(bool value)
		{
			_isSMSOptedIn = value;
		}

		/// <summary>
		/// Setting a date here takes effect at the next LoginAsync; the stored user is not touched.
		/// </summary>
		public void SetUserEmailConfirmDate(DateTime confirmDate)
		{
			_emailConfirmDate = confirmDate;
		}

		public void SetUserEmailVerifiedDate(DateTime verifiedDate)
		{
			_emailVerifiedDate = verifiedDate;
		}
		
		public void SetRedeemVerificationRequired(bool redeemVerificationRequired)
		{
			_redeemVerificationRequired = redeemVerificationRequired;
		}

		public void SetShouldReturnAsBannedUser(bool shouldReturnAsBannedUser)
		{
			_shouldReturnAsBannedUser = shouldReturnAsBannedUser;
		}

		public void SetShouldReturnAsUnauthorisedUser(bool shouldReturnAsUnauthorisedUser)
		{
			_shouldReturnAsUnauthorizedUser = shouldReturnAsUnauthorisedUser;
		}

		/// <summary>
		/// Sets the login override. It does not change the stored user or the total cached by
		/// RefreshUserAsync.
		/// </summary>
		public void SetUserPoints(int points)
		{
			_userPointsForTesting = points;
		}

		public void SetMobilePhone(string phone)
		{
			_mobilePhone = phone;
		}

		public void SetIsUserLockedOut(bool isLockedOut)
		{
			_isUserLockedOut = isLockedOut;
		}
		/// <summary>
		/// Goes through the MissionDataType property, so its SetProperty path runs, as it does for
		/// survey transitions.
		/// </summary>
		public void SetMockMissionDataType(MockMissionDataType missionDataType)
		{
			MissionDataType = missionDataType;
		}

		public void SetMockChallengeDataType(MockChallengeDataType challengeDataType)
		{
			_challengeDataType = challengeDataType;
		}

		/// <summary>
		/// The list is kept by reference until the first increase, which replaces it with a new
		/// list.
		/// </summary>
		public void SetInProgressChallengeMissionCount(List<int> missionCounts)
		{
			_inProgressChallengeMissionCount = missionCounts;
		}

		public void SetInProgressChallengeStreakCount(List<int> streakCounts)
		{
			_inProgressChallengeStreakCount = streakCounts;
		}

		public void SetTotalAvailableMissionCount(int missionCount)
		{
			_totalAvailableMissionCount = missionCount;
		}

		public void SetStreaksCount(int steaksCount)
		{
			_streaksCount = steaksCount;
		}

		public void SetStreakInfiniteMilestoneAwardPoints(int points)
		{
			_awardPoints = points;
		}

		/// <summary>
		/// Builds a new list instead of changing entries in place, so a list a test passed in keeps
		/// its values. Example: [0, 2] turns into a new list [1, 3].
		/// </summary>
		public void IncreaseInProgressChallengeMissionCount()
		{
			var newMissionCounts = new List<int>();
			foreach (var missionCount in _inProgressChallengeMissionCount)
			{
				var newCount = missionCount +1;
				newMissionCounts.Add(newCount);
			}

			_inProgressChallengeMissionCount = newMissionCounts;
		}

		/// <summary>
		/// When a profile exists, the lock date is written straight into the stored user. Otherwise
		/// it is kept for RefreshUserAsync to apply.
		/// </summary>
		public void SetProfileEditDate(DateTime date)
		{
			var localUser = API.Application.Data.Database.GetUser().ToSDKModel();
			if (localUser?.profile != null)
			{
				localUser.profile.locked_until_utc = date;
				API.Application.UserProtocol.ReplaceUser(localUser);
			}
			else
			{
				_profileEditDate = date;
			}
		}

		/// <summary>
		/// Only stores the code; no method shown here reads it.
		/// </summary>
		public void SetMissionErrorCode(RespondProtocolErrorCodes errorCode)
		{
			_errorCode = errorCode;
		}

		/// <summary>
		/// There is no matching reset here, so the failure stays on for the life of this instance.
		/// </summary>
		public void ForceGenericFailure()
		{
			_forceGenericFailure = true;
		}
		
		public void SetIsEditingRewardGoal(bool isEditingRewardGoal)
		{
			_isEditingRewardGoal = isEditingRewardGoal;
		}

		public void SetRewardGoalState(MockRewardGoalState rewardGoalState)
		{
			_rewardGoalState = rewardGoalState;
		}

		public void SetRewardType(MockRewardType rewardType)
		{
			_rewardType = rewardType;
		}

		public void SetSpecialTileDataType(MockSpecialTileDataType specialTileDataType)
		{
			this._specialTileDataType = specialTileDataType;
		}

		public Task<ItemResult<AppleAuthInfo>> LoginAppleExchangeAuthAsync(AppleAuthData data)
		{
			//the mock's apple account is the member of the successful login
			var user = Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<UserSlim, string, InteractionResultDetail>>(MockLoginData.SUCCESS_USER_LOGIN_JSON).item;
			return Task.FromResult(new ItemResult<AppleAuthInfo>()
			{
				item = new AppleAuthInfo() { apple_id = data?.user, email = user.email, first_name = user.first_name, last_name = user.last_name },
				success = !string.IsNullOrEmpty(data?.id_token)
			});
		}

		/// <summary>
		/// Combines the exchange with the canned successful login. The user is returned only when
		/// the exchange succeeded, while meta and detail are always filled.
		/// </summary>
		public async Task<ItemResult<UserSlim, AppleAuthInfo, InteractionResultDetail>> LoginAppleAuthAsync(AppleAuthData data)
		{
			var login = Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<UserSlim, string, InteractionResultDetail>>(MockLoginData.SUCCESS_USER_LOGIN_JSON);
			var appleInfo = await LoginAppleExchangeAuthAsync(data);
			return new ItemResult<UserSlim, AppleAuthInfo, InteractionResultDetail>()
			{
				item = appleInfo.success ? login.item : null,
				meta = appleInfo.item,
				detail = login.detail,
				success = appleInfo.success
			};
		}

		/// <summary>
		/// With a stored user, the token is a new GUID in "N" format, which is 32 hex digits with
		/// no hyphens. Without a stored user, it returns an empty result.
		/// </summary>
		public Task<ItemResult<string>> GetLoginTokenAsync()
		{
			var user = API.Application.Data.Database.GetUser()?.ToSDKModel();
			return Task.FromResult(user == null ? new ItemResult<string>() : new ItemResult<string>(Guid.NewGuid().ToString("N"), null));
		}

		public Task<ItemResult<VisionInputResponse, UserSlim, InteractionResultDetail>> VerifyFaceAsync(VisionVerificationKind faceKind, byte[] imageBytes)
		{
			// Success and the new verification id depend only on whether any image bytes were
			// passed. null and an empty array both fail.
			var hasImage = imageBytes != null && imageBytes.Length > 0;
			return Task.FromResult(new ItemResult<VisionInputResponse, UserSlim, InteractionResultDetail>()
			{
				item = hasImage ? new VisionInputResponse() { vision_verification_id = Guid.NewGuid() } : null,
				meta = API.Application.Data.Database.GetUser()?.ToSDKModel(),
				success = hasImage
			});
		}

		public Task<ActionResult> VerifyFaceCompleteAsync(VisionVerificationCompleteInput input)
		{
			// At least one verification id means success. A null input or a null array makes the
			// lifted comparison false.
			return Task.FromResult(new ActionResult(input?.vision_verification_ids?.Length > 0));
		}

		/// <summary>
		/// Marks the canned card as PendingVerification under the given id, with the time the
		/// verification was sent set to now.
		/// </summary>
		public async Task<ItemResult<UserTrackRewardSlim>> VerifyRedeemStartAsync(Guid userTrackRewardID)
		{
			await Task.Delay(200);
			var result = Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<UserTrackRewardSlim>>(MockRedeemCardStatusData.REDEEM_CARD_STATUS);
			result.item.user_track_reward_id = userTrackRewardID;
			result.item.reward_status = RewardStatus.PendingVerification;
			result.item.verification_sent_utc = DateTime.UtcNow;
			return result;
		}

		public async Task<ItemResult<UserSlim, string, InteractionResultDetail>> VerifyRedeemCompleteAsync(Guid userTrackRewardID, string verificationCode)
		{
			await Task.Delay(200);
			//same rule as the sms code: six characters
			if (string.IsNullOrEmpty(verificationCode) || verificationCode.Length != 6)
			{
				// A code of the wrong length gets the SMS code error JSON, read into this method's
				// result shape.
				return Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<UserSlim, string, InteractionResultDetail>>(MockSMSVerificationData.SMS_VERIFICATION_CODE_ERROR);
			}

			var reward = Newtonsoft.Json.JsonConvert.DeserializeObject<ItemResult<UserTrackRewardSlim>>(MockRedeemCardStatusData.REDEEM_CARD_STATUS).item;
			reward.user_track_reward_id = userTrackRewardID;
			// A valid code moves the reward to Pending and stamps the time verification completed.
			reward.reward_status = RewardStatus.Pending;
			reward.verification_completed_utc = DateTime.UtcNow;
			// Clears the flag, so later gift card claims start as Pending without needing
			// verification again.
			_redeemVerificationRequired = false;

			return new ItemResult<UserSlim, string, InteractionResultDetail>()
			{
				item = API.Application.Data.Database.GetUser().ToSDKModel(),
				detail = new InteractionResultDetail() { user_track_reward = reward },
				success = true
			};
		}

		/// <summary>
		/// Forwards to GetAssetUploadInfoAsync with the action id as the entity id. The mission is
		/// not used, and the purpose is passed through unchanged.
		/// </summary>
		public Task<ItemResult<PreSignedUrl>> GetUploadInfoForActionAsync(MissionSlim mission, Guid actionID, string fileName, AssetType assetType, AssetPurpose purpose)
		{
			return GetAssetUploadInfoAsync(fileName, actionID, assetType, purpose);
		}

		/// <summary>
		/// Every argument is ignored; the result is the same failure for any file, entity, type or
		/// purpose.
		/// </summary>
		public Task<ItemResult<PreSignedUrl>> GetAssetUploadInfoAsync(string fileName, Guid entityId, AssetType assetType, AssetPurpose purpose = default)
		{
			//the mock data holds no upload address, so uploads answer as the backend does when it refuses one
			return Task.FromResult(new ItemResult<PreSignedUrl>() { success = false, message = "Uploads are not available with mock data" });
		}
	}
}
