// Stands in for the maker's backend that Suzy.SDK talks to: one in-process backend per API URL, seeded from
// seed.json, doing each call's operation on its own state (members, answers, points, challenges, rewards,
// referrals, verification). Codes and links it "sends" are delivered as "[sms] ..." / "[email] ..." lines.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Suzy.SDK.Models;
using Suzy.SDK.Models.Requests;
using Suzy.SDK.Models.Responses;

namespace Suzy.SDK.Backend
{
    // Who makes a call: the client's key/secret pair and headers.
    public class Caller
    {
        public Caller(string key, string secret, HeaderCollection headers)
        {
            Key = key; Secret = secret; Version = headers.LastOrDefault(x => x.Key == "x-device-version").Value;
            SessionId = headers.LastOrDefault(x => x.Key == "x-device-session-id").Value;
        }
        public string Key { get; }
        public string Secret { get; }
        public string Version { get; }
        public string SessionId { get; }
    }

    // A refusal with an HTTP status (and, where the app reads one, an error code) instead of a 2xx body.
    public class BackendException : Exception
    {
        public BackendException(HttpStatusCode status, string message, int? errorCode = null, string token = null) : base(message)
        { Status = status; ErrorCode = errorCode; Token = token; }
        public HttpStatusCode Status { get; }
        public int? ErrorCode { get; }
        public string Token { get; }
    }

    // One member and everything the backend keeps about them.
    public class Member
    {
        public UserSlim User { get; set; }
        public string Password { get; set; }
        public int FailedLogins { get; set; }
        public List<Answer> Answers { get; } = new List<Answer>();
        public HashSet<Guid> CompletedMissions { get; } = new HashSet<Guid>();
        public HashSet<Guid> SkippedMissions { get; } = new HashSet<Guid>();
        public List<UserTrackRewardSlim> Redemptions { get; } = new List<UserTrackRewardSlim>();
        public Dictionary<Guid, string> RedemptionCodes { get; } = new Dictionary<Guid, string>();
        public UserTrackRewardGoal Goal { get; set; }
        public List<UserTrackChallenge> Challenges { get; } = new List<UserTrackChallenge>();
        public HashSet<Guid> OptedInLegal { get; } = new HashSet<Guid>();
        public List<PushTokenInput> PushTokens { get; } = new List<PushTokenInput>();
        public string ReferralCode { get; set; }
        public Guid ProgramUserId { get; set; }
        public List<MemberReferralInfo> Referrals { get; } = new List<MemberReferralInfo>();
        public List<MemberReferralPointInfo> ReferralPoints { get; } = new List<MemberReferralPointInfo>();
        public string PendingPhone { get; set; }
        public string PhoneCode { get; set; }
        public string EmailToken { get; set; }
        public List<Guid> VisionVerifications { get; } = new List<Guid>();
        public List<string> LoginTokens { get; } = new List<string>();
    }

    public class Answer
    {
        public Guid MissionId { get; set; }
        public ActionResponseInput Input { get; set; }
        public DateTime AnsweredUtc { get; set; }
    }

    // A mission as seeded: the wire MissionSlim plus all its actions in order.
    public class SeedMission : MissionSlim
    {
        public List<ActionSlim> actions { get; set; }
        // The e-mails of the members the mission is offered to (every member when absent).
        public List<string> offered_to { get; set; }
    }

    public class SeedMember
    {
        public string email { get; set; }
        public string password { get; set; }
        public string first_name { get; set; }
        public string last_name { get; set; }
        public string mobile_phone { get; set; }
        public int total_points { get; set; }
        public UserProfile profile { get; set; }
        // The backend's verdict on the member (verified unless the seed says otherwise, e.g. pending: asked to get verified).
        public VerificationStatus? verification_status { get; set; }
        // Where the member stands in the profile's intro (complete unless the seed says otherwise).
        public TutorialStatus? tutorial_status { get; set; }
        // The member's standing (active unless the seed says otherwise, e.g. Suspended_TOS: log-in refused with 7002).
        public UserStatus status { get; set; }
    }

    public class SeedData
    {
        public List<Country> countries { get; set; }
        public List<State> states { get; set; }
        public List<Ethnicity> ethnicities { get; set; }
        public List<Education> education { get; set; }
        public List<Employment> employment { get; set; }
        public List<Household> households { get; set; }
        public List<IncomeLevel> income_levels { get; set; }
        public List<Parenting> parenting { get; set; }
        public List<Relationship> relationships { get; set; }
        public List<LegalInfo> legal { get; set; }
        public Dictionary<string, string> localization { get; set; }
        public AppConfig app_config { get; set; }
        public string minimum_version { get; set; }
        public string recommended_version { get; set; }
        public List<JObject> brands { get; set; }
        public List<SeedMission> missions { get; set; }
        public List<SeedMission> tutorial_missions { get; set; }
        public List<SpecialTileInfo> special_tiles { get; set; }
        public List<TrackChallenge> challenges { get; set; }
        public List<CompositeTrackReward> rewards { get; set; }
        public bool redemption_verification_required { get; set; }
        public Guid incentive_program_id { get; set; }
        public int referral_points { get; set; }
        public SeedMember member { get; set; }
        public List<SeedMember> members { get; set; }
    }

    public class SuzyBackend
    {
        static readonly ConcurrentDictionary<string, SuzyBackend> Backends = new ConcurrentDictionary<string, SuzyBackend>();
        readonly object _sync = new object();

        // The backend of an API URL (any string), created from the seed on first use.
        public static SuzyBackend For(string url) => Backends.GetOrAdd(url ?? string.Empty, u => new SuzyBackend(u));

        // Fresh start: every backend is dropped; the next call to a URL gets a newly seeded one.
        public static void Reset() => Backends.Clear();

        // Every message the backend "sends" (SMS codes, e-mail links), as one line: "[sms] ..." or "[email] ...".
        public static event Action<string> MessageDelivered;

        SuzyBackend(string url)
        {
            Url = url;
            using var stream = typeof(SuzyBackend).Assembly.GetManifestResourceStream("Suzy.SDK.seed.json");
            Seed = JsonConvert.DeserializeObject<SeedData>(new StreamReader(stream).ReadToEnd());
            foreach (var mission in Seed.missions.Concat(Seed.tutorial_missions))
                foreach (var a in mission.actions) { a.mission_id = mission.mission_id; a.brand_id = mission.brand_id; }
            foreach (var m in new[] { Seed.member }.Concat(Seed.members ?? new List<SeedMember>()))
            {
                var member = CreateMember(m.email, m.password, m.first_name, m.last_name, m.profile);
                member.User.total_points = m.total_points;
                member.User.mobile_phone = m.mobile_phone;
                member.User.status = m.status;
                member.User.phone_verified_utc = member.User.email_verified_utc = member.User.created_utc = Now.AddDays(-30);
                member.User.verification_status = m.verification_status ?? VerificationStatus.verified;
                member.User.onboarding_status = OnboardingStatus.complete;
                member.User.tutorial_status = m.tutorial_status ?? TutorialStatus.complete;
                UpdateProfileState(member.User.profile);
            }
        }

        public string Url { get; }
        public SeedData Seed { get; }
        public List<Member> Members { get; } = new List<Member>();
        public List<string> DeliveredMessages { get; } = new List<string>();
        // The last SMS or e-mail code/token the backend generated (phone, e-mail link, redemption).
        public string LastCode { get; private set; }
        // Calls fail as timeouts while set (no network).
        public bool Unreachable { get; set; }
        // Moves the backend's clock (days for streaks and challenges).
        public TimeSpan ClockOffset { get; set; }
        public DateTime Now => DateTime.UtcNow + ClockOffset;
        // The device session (x-device-session-id, e.g. "verisoul:<id>") the last call carried.
        public string DeviceSessionId { get; private set; }

        public Member FindMember(string email) => Members.FirstOrDefault(x => string.Equals(x.User.email, email?.Trim(), StringComparison.OrdinalIgnoreCase));

        internal (HttpStatusCode, object) Handle(Caller caller, Func<SuzyBackend, Caller, object> operation, bool versionCheck)
        {
            lock (_sync)
            {
                DeviceSessionId = caller.SessionId;
                try
                {
                    // An app older than the minimum version is refused (426) on every call but the update check.
                    if (versionCheck && Version.TryParse(caller.Version, out var v) && v < Version.Parse(Seed.minimum_version))
                        throw new BackendException(HttpStatusCode.UpgradeRequired, "This version of the app is no longer supported. Please update the app.");
                    return (HttpStatusCode.OK, operation(this, caller));
                }
                catch (BackendException e)
                {
                    return (e.Status, new ActionResult { success = false, message = e.Message, error_code = e.ErrorCode, message_token = e.Token });
                }
            }
        }

        #region helpers

        static T Fail<T>(T result, string message, string token = null, int? errorCode = null) where T : ActionResult
        {
            result.success = false;
            result.message = message;
            result.message_token = token;
            result.error_code = errorCode;
            return result;
        }

        static string NewSecret() => Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
        static string NewCode() => RandomNumberGenerator.GetInt32(0, 1000000).ToString("D6");

        void Deliver(string channel, string to, string text, string code)
        {
            LastCode = code;
            var line = $"[{channel}] to {to}: {text}";
            DeliveredMessages.Add(line);
            MessageDelivered?.Invoke(line);
        }

        Member RequireMember(Caller c, bool allowBanned = false)
        {
            var member = string.IsNullOrEmpty(c.Secret) ? null : Members.FirstOrDefault(x => x.User.api_key == c.Key && x.User.api_secret == c.Secret);
            if (member == null)
                throw new BackendException(HttpStatusCode.Forbidden, "The x-obvetix-signature in the request does not match.");
            if (!allowBanned && member.User.status is UserStatus.Banned or UserStatus.Disabled)
                throw new BackendException(HttpStatusCode.Unauthorized, "Your account has been disabled. Please contact support.", 7001);
            return member;
        }

        internal ListResult<T> Page<T>(List<T> all, int skip, int take, ListResult<T> result = null)
        {
            all ??= new List<T>();
            take = Math.Max(1, take);
            var items = all.Skip(skip).Take(take).ToList();
            result ??= new ListResult<T>();
            result.success = true;
            result.items = items;
            result.paging = new Paging { total_items = all.Count, page_size = take, current_page = skip / take + 1, total_pages = (all.Count + take - 1) / take };
            result.stepping = new Stepping { skip = skip + items.Count, current = skip, total = all.Count, more = skip + items.Count < all.Count };
            return result;
        }

        static UserSelf ToSelf(UserSlim u) => new UserSelf
        {
            user_id = u.user_id, user_profile_id = u.user_profile_id, status = u.status, verification_status = u.verification_status,
            onboarding_status = u.onboarding_status, tutorial_status = u.tutorial_status, total_points = u.total_points, tutorial_points = u.tutorial_points
        };

        InteractionResultDetail Detail(Member m, int awarded = 0) => new InteractionResultDetail { user_total_points = m.User.total_points, points_awarded = awarded };

        Member CreateMember(string email, string password, string firstName, string lastName, UserProfile profile)
        {
            var userId = Guid.NewGuid();
            profile ??= new UserProfile();
            profile.user_id = userId;
            profile.user_profile_id = profile.user_profile_id == Guid.Empty ? Guid.NewGuid() : profile.user_profile_id;
            var member = new Member
            {
                Password = password,
                ReferralCode = NewSecret().Substring(0, 8).ToUpperInvariant(),
                ProgramUserId = Guid.NewGuid(),
                User = new UserSlim
                {
                    user_id = userId, user_profile_id = profile.user_profile_id, email = email?.Trim(), first_name = firstName, last_name = lastName,
                    handle = firstName, display_name = $"{firstName} {lastName?.FirstOrDefault()}".Trim(), api_key = NewSecret(), api_secret = NewSecret(),
                    created_utc = Now, onboarding_status = OnboardingStatus.start, tutorial_status = TutorialStatus.eligible,
                    verification_status = VerificationStatus.unverified, entitlements = new List<string>(), profile = profile
                }
            };
            Members.Add(member);
            return member;
        }

        #endregion

        #region server, config, legal, lists

        internal Dictionary<string, string> GetLocalization(string culture) => new Dictionary<string, string>(Seed.localization ?? new Dictionary<string, string>());

        internal ItemResult<UpdateRequiredInfo> GetIsUpdateRequired(string platform, string version)
        {
            Version.TryParse(version, out var v);
            v ??= new Version(0, 0);
            return new ItemResult<UpdateRequiredInfo>(new UpdateRequiredInfo
            {
                required = v < Version.Parse(Seed.minimum_version),
                recommended = v < Version.Parse(Seed.recommended_version)
            }, null);
        }

        internal ItemResult<AppConfig> GetAppConfig() => new ItemResult<AppConfig>(Seed.app_config, null);

        internal ListResult<LegalInfo> FindLegal(int skip, int take, string keyword) =>
            Page(Seed.legal.Where(x => string.IsNullOrEmpty(keyword) || x.token.Contains(keyword, StringComparison.OrdinalIgnoreCase) ||
                x.caption?.Contains(keyword, StringComparison.OrdinalIgnoreCase) == true).OrderBy(x => x.priority).ToList(), skip, take);

        internal ListResult<Legal, UserSlim, InteractionResultDetail> GetLegalAvailable(Caller c, string token)
        {
            var m = RequireMember(c);
            var docs = Seed.legal.Where(x => x.enabled && x.token == token && !m.OptedInLegal.Contains(x.legal_id))
                .Select(x => JObject.FromObject(x).ToObject<Legal>()).ToList();
            var result = Page(docs, 0, Math.Max(1, docs.Count), new ListResult<Legal, UserSlim, InteractionResultDetail>());
            ((ListResult<Legal, UserSlim, InteractionResultDetail>)result).meta = m.User;
            ((ListResult<Legal, UserSlim, InteractionResultDetail>)result).detail = Detail(m);
            return (ListResult<Legal, UserSlim, InteractionResultDetail>)result;
        }

        internal ItemResult<bool, UserSlim, InteractionResultDetail> SetOptIn(Caller c, Guid legalId, bool optIn)
        {
            var m = RequireMember(c);
            var result = new ItemResult<bool, UserSlim, InteractionResultDetail> { meta = m.User, detail = Detail(m) };
            if (!Seed.legal.Any(x => x.legal_id == legalId))
                return Fail(result, "The legal document was not found.");
            if (optIn) m.OptedInLegal.Add(legalId); else m.OptedInLegal.Remove(legalId);
            result.item = true;
            result.success = true;
            result.message = optIn ? "OptedIn" : "OptedOut";
            return result;
        }

        #endregion

        #region members: register, login, self, profile

        internal ItemResult<UserSlim, UINotificationMessage, InteractionResultDetail> Register(RegisterInput input)
        {
            var result = new ItemResult<UserSlim, UINotificationMessage, InteractionResultDetail>();
            var errors = new Dictionary<string, string>();
            AppleAuthInfo apple = input.apple_sign_in != null ? AppleInfo(input.apple_sign_in) : null;
            var email = string.IsNullOrWhiteSpace(input.email) ? apple?.email : input.email;
            if (string.IsNullOrWhiteSpace(email) || !email.Contains('@'))
                errors["email"] = "A valid e-mail address is required.";
            else if (FindMember(email) != null)
                errors["email"] = "An account with this e-mail address already exists.";
            if (apple == null && (input.password == null || input.password.Length < 8))
                errors["password"] = "The password must be at least 8 characters.";
            if (string.IsNullOrWhiteSpace(input.first_name ?? apple?.first_name))
                errors["first_name"] = "First name is required.";
            if (input.birthdate != null && input.birthdate.Value.AddYears(18) > Now)
                errors["birthdate"] = "You must be 18 or older to join.";
            if (errors.Count > 0)
            {
                result.errors = errors;
                return Fail(result, errors.Values.First(), "register.Invalid");
            }

            var state = Seed.states.FirstOrDefault(x => x.state_id == input.state_id);
            var ethnicity = Seed.ethnicities.FirstOrDefault(x => x.ethnicity_id == input.ethnicity_id);
            var profile = new UserProfile
            {
                birthdate = input.birthdate, gender = input.gender, state_id = state?.state_id, state_short = state?.state_short,
                country_id = state?.country_id, country_code = state?.code, city = input.city, zip_code = input.zip_code,
                ethnicity_id = ethnicity?.ethnicity_id, ethnicity_name = ethnicity?.ethnicity_name, profile_state = ProfileState.registered
            };
            var m = CreateMember(email, input.password, input.first_name ?? apple?.first_name, input.last_name ?? apple?.last_name, profile);
            m.User.apple_id = apple?.apple_id;
            if (input.tutorial_status != null) m.User.tutorial_status = input.tutorial_status;
            UpdateProfileState(profile, keepRegistered: true);

            var referrer = string.IsNullOrWhiteSpace(input.referral_token) ? null
                : Members.FirstOrDefault(x => string.Equals(x.ReferralCode, input.referral_token.Trim(), StringComparison.OrdinalIgnoreCase));
            if (referrer != null)
            {
                var referral = new MemberReferralInfo
                {
                    member_referral_id = Guid.NewGuid(), incentive_program_user_id = referrer.ProgramUserId, user_id_referee = m.User.user_id,
                    first_name = m.User.first_name, last_name = m.User.last_name, email = m.User.email, user_id = referrer.User.user_id
                };
                referrer.Referrals.Add(referral);
                referrer.ReferralPoints.Add(new MemberReferralPointInfo
                { member_referral_id = referral.member_referral_id, referral_approval_status = ReferralApprovalStatus.Joined, rewarded_utc = Now }); // the page's joined date
                m.User.total_points += Seed.referral_points; // the friend's sign-up bonus
            }
            result.item = m.User;
            result.detail = Detail(m);
            result.success = true;
            return result;
        }

        internal ItemResult<UserSlim, string, InteractionResultDetail> Login(AuthLoginInput input)
        {
            var result = new ItemResult<UserSlim, string, InteractionResultDetail> { meta = "email" };
            var m = FindMember(input.user);
            if (m != null && m.User.locked_out_expire_utc > Now)
            {
                result.item = new UserSlim { is_locked_out = true, locked_out_expire_utc = m.User.locked_out_expire_utc };
                return Fail(result, "Too many failed attempts. Try again later.", "Auth.Login.LockedOut");
            }
            if (m == null || m.Password == null || m.Password != input.password)
            {
                if (m != null && ++m.FailedLogins >= 5)
                {
                    m.FailedLogins = 0;
                    m.User.locked_out_expire_utc = Now.AddMinutes(15);
                    result.item = new UserSlim { is_locked_out = true, locked_out_expire_utc = m.User.locked_out_expire_utc };
                }
                return Fail(result, "Invalid password/user combination", "Auth.Login.Invalid");
            }
            return LoggedIn(m, result);
        }

        T LoggedIn<T>(Member m, T result) where T : ItemResult<UserSlim>
        {
            if (m.User.status == UserStatus.Disabled || m.User.status == UserStatus.Banned || m.User.status == UserStatus.Suspended_AUP)
                return Fail(result, "Your account has been disabled. Please contact support.", "user.Disabled", 7001);
            if (m.User.status == UserStatus.Suspended_TOS)
                return Fail(result, "Your account has been suspended. Please contact support.", "user.Suspended", 7002);
            m.FailedLogins = 0;
            m.User.is_locked_out = false;
            m.User.locked_out_expire_utc = null;
            m.User.last_login_utc = Now;
            result.item = m.User;
            result.success = true;
            if (result is ItemResult<UserSlim, string, InteractionResultDetail> r) r.detail = Detail(m);
            if (result is ItemResult<UserSlim, AppleAuthInfo, InteractionResultDetail> a) a.detail = Detail(m);
            return result;
        }

        static AppleAuthInfo AppleInfo(AppleAuthData data)
        {
            var user = string.IsNullOrWhiteSpace(data?.user) ? null : JsonConvert.DeserializeObject<AppleAuthUser>(data.user);
            return new AppleAuthInfo { apple_id = data?.id_token, email = user?.email, first_name = user?.name?.firstName, last_name = user?.name?.lastName };
        }

        internal ItemResult<AppleAuthInfo> AppleExchange(AppleAuthData data)
        {
            if (string.IsNullOrWhiteSpace(data?.id_token))
                return Fail(new ItemResult<AppleAuthInfo>(), "The Apple sign-in could not be verified.");
            return new ItemResult<AppleAuthInfo>(AppleInfo(data), null);
        }

        internal ItemResult<UserSlim, AppleAuthInfo, InteractionResultDetail> LoginApple(AppleAuthData data)
        {
            var info = AppleInfo(data);
            var result = new ItemResult<UserSlim, AppleAuthInfo, InteractionResultDetail> { meta = info };
            var m = Members.FirstOrDefault(x => x.User.apple_id != null && x.User.apple_id == info.apple_id);
            if (m == null)
                return Fail(result, "No account is linked to this Apple ID.", "Auth.Apple.NotFound");
            return LoggedIn(m, result);
        }

        internal ItemResult<UserSlim> GetSelf(Caller c)
        {
            var m = RequireMember(c);
            return new ItemResult<UserSlim>(m.User, null);
        }

        internal ItemResult<string> GenerateLoginToken(Caller c)
        {
            var m = RequireMember(c);
            var token = NewSecret();
            m.LoginTokens.Add(token);
            return new ItemResult<string>(token, null);
        }

        internal ActionResult RegisterPushToken(Caller c, PushTokenInput input)
        {
            var m = RequireMember(c);
            m.PushTokens.RemoveAll(x => x.token == input.token);
            m.PushTokens.Add(input);
            return new ActionResult(true);
        }

        internal ItemResult<UserSlim> UpdateSelf(Caller c, UserUpdateInput input)
        {
            var m = RequireMember(c);
            var result = new ItemResult<UserSlim>();
            if (!string.IsNullOrWhiteSpace(input.email) && !string.Equals(input.email, m.User.email, StringComparison.OrdinalIgnoreCase))
            {
                if (FindMember(input.email) != null)
                    return Fail(result, "An account with this e-mail address already exists.");
                m.User.email = input.email.Trim();
                m.User.email_verified_utc = null;
            }
            if (!string.IsNullOrWhiteSpace(input.first_name)) m.User.first_name = input.first_name.Trim();
            if (!string.IsNullOrWhiteSpace(input.last_name)) m.User.last_name = input.last_name.Trim();
            m.User.display_name = $"{m.User.first_name} {m.User.last_name?.FirstOrDefault()}".Trim();
            result.item = m.User;
            result.success = true;
            return result;
        }

        static readonly string[] RequiredProfile = { "birthdate", "gender", "state", "city", "zip_code", "ethnicity" };
        static readonly string[] OptionalProfile = { "relationship", "education", "household", "income_level", "employment", "parenting" };

        void UpdateProfileState(UserProfile p, bool keepRegistered = false)
        {
            var present = new Dictionary<string, bool>
            {
                ["birthdate"] = p.birthdate != null, ["gender"] = p.gender != null, ["state"] = p.state_id != null,
                ["city"] = !string.IsNullOrWhiteSpace(p.city), ["zip_code"] = !string.IsNullOrWhiteSpace(p.zip_code), ["ethnicity"] = p.ethnicity_id != null,
                ["relationship"] = p.relationship_id != null, ["education"] = p.education_id != null, ["household"] = p.household_id != null,
                ["income_level"] = p.income_level_id != null, ["employment"] = p.employment_id != null, ["parenting"] = p.parenting_id != null
            };
            p.completion_missing = RequiredProfile.Where(x => !present[x]).ToList();
            p.completion_optional_missing = OptionalProfile.Where(x => !present[x]).ToList();
            p.completion_percentage = 1.0 - (double)p.completion_missing.Count / RequiredProfile.Length;
            p.completion_optional_percentage = 1.0 - (double)p.completion_optional_missing.Count / OptionalProfile.Length;
            if (keepRegistered) return;
            p.profile_state = p.completion_missing.Count == 0 && p.completion_optional_missing.Count == 0 ? ProfileState.Complete
                : p.employment_id != null ? ProfileState.EmploymentStatusEntered : ProfileState.incomplete;
        }

        internal ItemResult<UserProfile, List<UserOperationOfferSlim>> UpdateProfile(Caller c, Guid userProfileId, UserProfile input)
        {
            var m = RequireMember(c);
            var result = new ItemResult<UserProfile, List<UserOperationOfferSlim>> { meta = new List<UserOperationOfferSlim>() };
            var p = m.User.profile;
            if (userProfileId != p.user_profile_id)
                return Fail(result, "The profile was not found.");
            if (input.birthdate != null && input.birthdate.Value.AddYears(18) > Now)
                return Fail(result, "You must be 18 or older.");
            var state = Seed.states.FirstOrDefault(x => x.state_id == input.state_id);
            var ethnicity = Seed.ethnicities.FirstOrDefault(x => x.ethnicity_id == input.ethnicity_id);
            var relationship = Seed.relationships.FirstOrDefault(x => x.relationship_id == input.relationship_id);
            var education = Seed.education.FirstOrDefault(x => x.education_id == input.education_id);
            var household = Seed.households.FirstOrDefault(x => x.household_id == input.household_id);
            var income = Seed.income_levels.FirstOrDefault(x => x.income_level_id == input.income_level_id);
            var employment = Seed.employment.FirstOrDefault(x => x.employment_id == input.employment_id);
            var parenting = Seed.parenting.FirstOrDefault(x => x.parenting_id == input.parenting_id);
            p.address1 = input.address1; p.address2 = input.address2; p.city = input.city; p.zip_code = input.zip_code;
            p.birthdate = input.birthdate; p.gender = input.gender;
            p.state_id = state?.state_id; p.state_short = state?.state_short; p.country_id = state?.country_id ?? p.country_id; p.country_code = state?.code ?? p.country_code;
            p.ethnicity_id = ethnicity?.ethnicity_id; p.ethnicity_name = ethnicity?.ethnicity_name;
            p.relationship_id = relationship?.relationship_id; p.relationship_name = relationship?.relationship_name;
            p.education_id = education?.education_id; p.education_name = education?.education_name;
            p.household_id = household?.household_id; p.household_name = household?.household_name;
            p.income_level_id = income?.income_level_id; p.income_level_name = income?.income_level_name;
            p.employment_id = employment?.employment_id; p.employment_name = employment?.employment_name;
            p.parenting_id = parenting?.parenting_id; p.parenting_name = parenting?.parenting_name;
            p.children_details = input.children_details;
            p.children_count = input.children_details?.Length ?? input.children_count;
            p.has_children = parenting?.has_children ?? (p.children_count > 0);
            p.locked_until_utc = Now.AddDays(30); // the app's DEFAULT_NUM_DAYS_EDIT_PROFILE
            UpdateProfileState(p);
            if (p.profile_state == ProfileState.Complete && m.User.onboarding_status != OnboardingStatus.complete)
                m.User.onboarding_status = OnboardingStatus.complete;
            result.item = p;
            result.success = true;
            return result;
        }

        #endregion

        #region verification

        // The tokens the reCAPTCHA widget handed out for solved challenges (one verification service for every
        // backend, as Google's is); each passes the check once.
        static readonly HashSet<string> _captchaTokens = new HashSet<string>();

        // The reCAPTCHA widget's part (stubs/Android ReCaptcha.cs): a solved challenge yields a token for the page's callback.
        public static string SolveCaptcha()
        {
            lock (_captchaTokens)
            {
                var token = NewSecret();
                _captchaTokens.Add(token);
                return token;
            }
        }

        internal ItemResult<UserSlim, string, InteractionResultDetail> VerifyCaptcha(Caller c, VerificationInput input)
        {
            var m = RequireMember(c);
            var result = new ItemResult<UserSlim, string, InteractionResultDetail> { detail = Detail(m) };
            m.User.verification_attempts = (m.User.verification_attempts ?? 0) + 1;
            m.User.verification_kind = VerificationKind.headless_recaptcha;
            bool solved;
            lock (_captchaTokens) solved = !string.IsNullOrWhiteSpace(input.token) && _captchaTokens.Remove(input.token);
            if (!solved)
            {
                m.User.verification_status = VerificationStatus.RECAPTCHA_FAIL;
                result.item = m.User;
                return Fail(result, "The reCAPTCHA check failed.", "verification.RecaptchaFailed");
            }
            // A passed captcha leaves the bank/SMS step to do.
            m.User.verification_status = m.User.phone_verified_utc != null ? VerificationStatus.verified : VerificationStatus.NotVerified_Banking;
            result.item = m.User;
            result.success = true;
            return result;
        }

        static string NorthAmericanNumber(string phone)
        {
            var digits = new string((phone ?? string.Empty).Where(char.IsDigit).ToArray());
            if (digits.Length == 11 && digits[0] == '1') digits = digits.Substring(1);
            return digits.Length == 10 && digits[0] >= '2' && digits[3] >= '2' ? "+1" + digits : null;
        }

        internal ItemResult<string, UserSlim, InteractionResultDetail> VerifyPhoneStart(Caller c, PhoneInput input)
        {
            var m = RequireMember(c);
            var result = new ItemResult<string, UserSlim, InteractionResultDetail> { meta = m.User, detail = Detail(m) };
            var phone = NorthAmericanNumber(input.mobile_phone);
            if (phone == null)
                return Fail(result, "Phone number does not match the North American Numbering Plan", "userPhone.InvalidNorthAmericanFormat");
            if (Members.Any(x => x != m && x.User.mobile_phone == phone && x.User.phone_verified_utc != null))
                return Fail(result, "This phone number is already in use.", "userPhone.InUse");
            m.PendingPhone = phone;
            m.PhoneCode = NewCode();
            Deliver("sms", phone, $"Your Obvetix verification code is {m.PhoneCode}", m.PhoneCode);
            result.item = string.Empty;
            result.success = true;
            return result;
        }

        internal ItemResult<bool, UserSlim, InteractionResultDetail> VerifyPhoneComplete(Caller c, VerifyPhoneInput input)
        {
            var m = RequireMember(c);
            var result = new ItemResult<bool, UserSlim, InteractionResultDetail> { meta = m.User, detail = Detail(m) };
            if (m.PhoneCode == null || input.token?.Trim() != m.PhoneCode)
                return Fail(result, "Invalid or expired token provided.", "general.InvalidPhoneToken");
            m.User.mobile_phone = m.PendingPhone;
            m.User.phone_verified_utc = Now;
            if (m.User.verification_status != VerificationStatus.verified) m.User.verification_status = VerificationStatus.verified;
            m.PhoneCode = null;
            result.item = true;
            result.success = true;
            return result;
        }

        internal ItemResult<VisionInputResponse, UserSlim, InteractionResultDetail> VerifyFaceStart(Caller c, VisionVerificationKind kind, byte[] image)
        {
            var m = RequireMember(c);
            var result = new ItemResult<VisionInputResponse, UserSlim, InteractionResultDetail> { meta = m.User, detail = Detail(m) };
            if (image == null || image.Length == 0)
                return Fail(result, "No image was received.");
            var id = Guid.NewGuid();
            m.VisionVerifications.Add(id);
            m.User.verification_status = VerificationStatus.pending;
            result.item = new VisionInputResponse { vision_verification_id = id };
            result.success = true;
            return result;
        }

        internal ActionResult VerifyFaceComplete(Caller c, VisionVerificationCompleteInput input)
        {
            var m = RequireMember(c);
            var ids = input.vision_verification_ids ?? Array.Empty<Guid>();
            if (ids.Length == 0 || !ids.All(m.VisionVerifications.Contains))
                return Fail(new ActionResult(), "The verification images were not found.");
            m.User.verification_status = VerificationStatus.verified;
            return new ActionResult(true);
        }

        internal ItemResult<string, UserSlim, InteractionResultDetail> VerifyEmailStart(Caller c, EmailInput input)
        {
            var m = RequireMember(c);
            var result = new ItemResult<string, UserSlim, InteractionResultDetail> { meta = m.User, detail = Detail(m) };
            var email = string.IsNullOrWhiteSpace(input.email) ? m.User.email : input.email.Trim();
            if (!email.Contains('@'))
                return Fail(result, "A valid e-mail address is required.");
            var other = FindMember(email);
            if (other != null && other != m)
                return Fail(result, "An account with this e-mail address already exists.");
            m.User.email = email;
            m.User.email_confirm_utc = Now;
            m.User.email_verified_utc = null;
            m.EmailToken = NewSecret();
            Deliver("email", email, $"Confirm your e-mail address: {Url.TrimEnd('/')}/verify?token={m.EmailToken}", m.EmailToken);
            result.item = email;
            result.success = true;
            return result;
        }

        internal ItemResult<bool, UserSlim, InteractionResultDetail> VerifyEmailComplete(Caller c, VerifyCompleteInput input)
        {
            var m = string.IsNullOrEmpty(c.Secret) ? null : Members.FirstOrDefault(x => x.User.api_key == c.Key && x.User.api_secret == c.Secret);
            var token = input.verification_confirm_token?.Trim();
            m ??= Members.FirstOrDefault(x => x.EmailToken != null && x.EmailToken == token);
            var result = new ItemResult<bool, UserSlim, InteractionResultDetail>();
            if (m == null || m.EmailToken == null || m.EmailToken != token)
            {
                result.errors = new Dictionary<string, string> { ["token"] = "The link is invalid or has expired." };
                return Fail(result, "The link is invalid or has expired.", "email.InvalidToken");
            }
            m.EmailToken = null;
            m.User.email_verified_utc = Now;
            result.meta = m.User;
            result.detail = Detail(m);
            result.item = true;
            result.success = true;
            return result;
        }

        #endregion

        #region missions

        IEnumerable<SeedMission> OpenMissions(Member m) =>
            Seed.missions.Where(x => (x.offered_to == null || x.offered_to.Contains(m.User.email, StringComparer.OrdinalIgnoreCase))
                && !m.CompletedMissions.Contains(x.mission_id) && !m.SkippedMissions.Contains(x.mission_id));

        List<ActionSlim> PendingActions(Member m, SeedMission mission)
        {
            var answered = m.Answers.Where(x => x.MissionId == mission.mission_id).Select(x => x.Input.action_id).ToHashSet();
            return mission.actions.Where(x => !answered.Contains(x.action_id)).ToList();
        }

        MissionSlim ToWire(Member m, SeedMission mission, bool withPhases)
        {
            var wire = JObject.FromObject(mission);
            wire.Remove("actions");
            var slim = wire.ToObject<MissionSlim>();
            var pending = PendingActions(m, mission);
            slim.action_count = mission.actions.Count;
            slim.first_action = pending.FirstOrDefault() ?? mission.actions.First();
            slim.mission_status = m.CompletedMissions.Contains(mission.mission_id) ? MissionStatus.Completed : MissionStatus.Active;
            if (withPhases)
                slim.pending_phases = new List<PhaseSlim> { new PhaseSlim { pending_steps = new List<StepSlim> { new StepSlim { pending_actions = pending } } } };
            return slim;
        }

        static bool KindMatches(SeedMission x, string missionKinds)
        {
            if (string.IsNullOrWhiteSpace(missionKinds)) return true;
            var kinds = missionKinds.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            return kinds.Any(k => string.Equals(k, x.mission_kind.ToString(), StringComparison.OrdinalIgnoreCase) || k == ((int)x.mission_kind).ToString());
        }

        internal ItemResult<MissionAvailableResponse, string, InteractionResultDetail> GetAllAvailable(Caller c, int max, string missionKinds)
        {
            var m = RequireMember(c);
            var missions = OpenMissions(m).Where(x => KindMatches(x, missionKinds)).OrderBy(x => x.weight).Select(x => ToWire(m, x, false)).ToList();
            return new ItemResult<MissionAvailableResponse, string, InteractionResultDetail>
            {
                success = true,
                item = new MissionAvailableResponse { available = Page(missions, 0, Math.Max(1, max)) },
                detail = Detail(m)
            };
        }

        internal ListResult<MissionSlim, UserSelf, InteractionResultDetail> GetAvailable(Caller c, int skip, int take, MissionKind? missionKind, ActionKind? actionKind,
            Guid? brandId, string searchText, Guid? missionId)
        {
            var m = RequireMember(c);
            var missions = OpenMissions(m)
                .Where(x => missionKind == null || x.mission_kind == missionKind)
                .Where(x => actionKind == null || x.actions.Any(a => a.action_kind == actionKind))
                .Where(x => brandId == null || x.brand_id == brandId)
                .Where(x => missionId == null || x.mission_id == missionId)
                .Where(x => string.IsNullOrWhiteSpace(searchText) || x.mission_caption?.Contains(searchText, StringComparison.OrdinalIgnoreCase) == true)
                .OrderBy(x => x.weight).Select(x => ToWire(m, x, false)).ToList();
            var result = (ListResult<MissionSlim, UserSelf, InteractionResultDetail>)Page(missions, skip, take, new ListResult<MissionSlim, UserSelf, InteractionResultDetail>());
            result.meta = ToSelf(m.User);
            result.detail = Detail(m);
            if (missionId != null && missions.Count == 0)
            {
                var known = Seed.missions.Any(x => x.mission_id == missionId);
                return Fail(result, known ? "This mission is no longer available." : "The mission was not found.", null, known ? 409 : 404);
            }
            return result;
        }

        internal ItemResult<MissionSlim, string, InteractionResultDetail> GetForPerforming(Caller c, Guid brandId, Guid missionId)
        {
            var m = RequireMember(c);
            var result = new ItemResult<MissionSlim, string, InteractionResultDetail> { detail = Detail(m) };
            var mission = Seed.missions.FirstOrDefault(x => x.mission_id == missionId && x.brand_id == brandId);
            if (mission == null)
                return Fail(result, "The mission was not found.", null, 404);
            if (m.CompletedMissions.Contains(missionId))
                return Fail(result, "This mission was already completed.", null, 409);
            if (m.SkippedMissions.Contains(missionId))
                return Fail(result, "This mission was skipped.", null, 402);
            result.item = ToWire(m, mission, true);
            result.success = true;
            return result;
        }

        internal ListResult<TutorialMissionSlim, UserSelf> GetTutorialMissions(Caller c, int skip, int take)
        {
            var m = RequireMember(c);
            var missions = Seed.tutorial_missions.Where(x => !m.CompletedMissions.Contains(x.mission_id)).OrderBy(x => x.weight)
                .Select(x => JObject.FromObject(ToWire(m, x, false)).ToObject<TutorialMissionSlim>()).ToList();
            var result = (ListResult<TutorialMissionSlim, UserSelf>)Page(missions, skip, take, new ListResult<TutorialMissionSlim, UserSelf>());
            result.meta = ToSelf(m.User);
            return result;
        }

        internal ItemResult<PreSignedUrl> GetUploadInfo(Caller c, string fileName, Guid entityId)
        {
            RequireMember(c);
            var assetId = Guid.NewGuid();
            return new ItemResult<PreSignedUrl>(new PreSignedUrl
            {
                asset_id = assetId,
                url = $"{UploadReceiver.Address}{assetId:N}/{Uri.EscapeDataString(fileName ?? "file")}",
                fields = new Dictionary<string, string> { ["key"] = $"{entityId:N}/{assetId:N}" }
            }, null);
        }

        // Checks an answer against its action; null when it is valid, else the reason.
        static string Validate(ActionSlim a, ActionResponseInput input)
        {
            var pairs = input.answer_pairs ?? Array.Empty<ActionResponseAnswerPair>();
            switch (a.action_kind)
            {
                case ActionKind.Single_Choice_Poll_Type:
                case ActionKind.Star_Single_Choice_Poll_Type:
                {
                    var mc = a.multiple_choice;
                    var ids = input.answer_ids ?? (input.answer_id != null ? new[] { input.answer_id.Value } : Array.Empty<Guid>());
                    if (ids.Length < Math.Max(1, mc.min_choices) || (mc.max_choices > 0 && ids.Length > mc.max_choices))
                        return mc.max_choices > 1 ? $"Choose between {Math.Max(1, mc.min_choices)} and {mc.max_choices} answers." : "Choose one answer.";
                    if (ids.Any(id => mc.options.All(o => o.answer_id != id)) || ids.Distinct().Count() != ids.Length)
                        return "The answer is not one of the choices.";
                    return null;
                }
                case ActionKind.Grid_Type:
                case ActionKind.Alt_Grid_Type:
                case ActionKind.Grid_Table_Type:
                {
                    var g = a.grid;
                    if (pairs.Any(p => g.rows.All(r => r.answer_id != p.answer_id_row) || g.columns.All(col => col.answer_id != p.answer_id_column)))
                        return "The answer does not fit the grid.";
                    if (g.rows.Any(r => !r.is_none && pairs.All(p => p.answer_id_row != r.answer_id)))
                        return "Answer every row.";
                    if (g.grid_kind == ActionStructureGridKind.Rank && pairs.Select(p => p.answer_id_column).Distinct().Count() != pairs.Length)
                        return "Each rank can be used once.";
                    return null;
                }
                case ActionKind.Double_Handled_Image_Poll_Type:
                {
                    var md = a.maxdiff;
                    var high = pairs.Where(p => p.answer_id_column == md.high_value_answer_id).ToList();
                    var low = pairs.Where(p => p.answer_id_column == md.low_value_answer_id).ToList();
                    if (high.Count != 1 || low.Count != 1 || high[0].answer_id_row == low[0].answer_id_row)
                        return "Choose one most and one least.";
                    if (pairs.Any(p => md.attributes.All(x => x.answer_id != p.answer_id_row)))
                        return "The answer is not one of the choices.";
                    return null;
                }
                case ActionKind.Video_Open_Ended:
                    if (input.videos == null || input.videos.Length == 0 || input.videos.Any(v => string.IsNullOrWhiteSpace(v.url)))
                        return "Record a video to answer.";
                    if (input.videos.Any(v => !UploadReceiver.Received.ContainsKey(v.url)))
                        return "The video was not uploaded.";
                    if (a.openended_video?.required_legal_id != null && input.legal_id_opted_in != a.openended_video.required_legal_id)
                        return "Accept the video terms to answer.";
                    return null;
                default:
                {
                    var oe = a.open_ended;
                    var text = input.response_value?.Trim() ?? string.Empty;
                    if (oe == null) return text.Length == 0 ? "An answer is required." : null;
                    if (oe.openended_kind == ActionStructureOpenEndedKind.numeric)
                    {
                        if (!decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out var n))
                            return "Enter a number.";
                        if ((oe.numeric_bounds_min_enabled && n < oe.numeric_min) || (oe.numeric_bounds_max_enabled && n > oe.numeric_max))
                            return $"Enter a number between {oe.numeric_min} and {oe.numeric_max}.";
                        return null;
                    }
                    if (text.Length < Math.Max(1, oe.min_characters)) return $"Enter at least {Math.Max(1, oe.min_characters)} characters.";
                    if (oe.max_characters > 0 && text.Length > oe.max_characters) return $"Enter at most {oe.max_characters} characters.";
                    return null;
                }
            }
        }

        internal ItemResult<ActionSlim, UserSlim, ActionSubmitDetail> Respond(Caller c, Guid? brandId, Guid? missionId, ActionResponseInput input, bool tutorial)
        {
            var m = RequireMember(c, allowBanned: true);
            var result = new ItemResult<ActionSlim, UserSlim, ActionSubmitDetail> { meta = m.User, detail = new ActionSubmitDetail { monadic_variant_id = input.monadic_variant_id } };
            if (m.User.status is UserStatus.Banned or UserStatus.Disabled)
                return Fail(result, "Your account has been disabled. Please contact support.", m.User.status == UserStatus.Banned ? "user.Banned" : "user.Disabled");
            var pool = tutorial ? Seed.tutorial_missions : Seed.missions;
            var mission = pool.FirstOrDefault(x => tutorial ? x.actions.Any(a => a.action_id == input.action_id) : x.mission_id == missionId && x.brand_id == brandId);
            if (mission == null)
                return Fail(result, "The mission was not found.", null, 404);
            if (m.CompletedMissions.Contains(mission.mission_id))
                return Fail(result, "This mission was already completed.", null, 409);
            if (m.SkippedMissions.Contains(mission.mission_id))
                return Fail(result, "This mission was skipped.", null, 402);
            var action = PendingActions(m, mission).FirstOrDefault(x => x.action_id == input.action_id);
            if (action == null)
                return Fail(result, "This question was already answered.", null, 409);
            var invalid = Validate(action, input);
            if (invalid != null)
                return Fail(result, invalid, "respond.InvalidAnswer");

            m.Answers.Add(new Answer { MissionId = mission.mission_id, Input = input, AnsweredUtc = Now });
            if (tutorial) ApplyTutorialAnswer(m, mission, input);
            var next = PendingActions(m, mission).FirstOrDefault();
            if (action.action_kind == ActionKind.Double_Handled_Image_Poll_Type && action.maxdiff.chained_action_index >= action.maxdiff.chained_action_count)
                next = null;
            if (next == null)
                CompleteMission(m, mission, tutorial);
            result.item = next;
            result.success = true;
            return result;
        }

        void ApplyTutorialAnswer(Member m, SeedMission mission, ActionResponseInput input)
        {
            var p = m.User.profile;
            var kind = mission.additional_fields != null && mission.additional_fields.TryGetValue("tutorial_map_kind", out var k) ? k.ToObject<TutorialMapKind>() : TutorialMapKind.none;
            var value = input.response_value?.Trim();
            switch (kind)
            {
                case TutorialMapKind.Birthday:
                case TutorialMapKind.Date_Picker:
                    if (DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) || DateTime.TryParse(value, out d)) p.birthdate = d.Date;
                    break;
                case TutorialMapKind.State:
                case TutorialMapKind.Multi_Select_Dropdown:
                    var state = Seed.states.FirstOrDefault(x => x.state_id.ToString() == value || x.state_short == value);
                    if (state != null) { p.state_id = state.state_id; p.state_short = state.state_short; p.country_id = state.country_id; p.country_code = state.code; }
                    break;
                case TutorialMapKind.survey_open_end_zip_code:
                    p.zip_code = value;
                    break;
            }
            UpdateProfileState(p, keepRegistered: p.profile_state == ProfileState.registered);
        }

        void CompleteMission(Member m, SeedMission mission, bool tutorial)
        {
            m.CompletedMissions.Add(mission.mission_id);
            var external = string.IsNullOrWhiteSpace(mission.external_json) ? new JObject() : JObject.Parse(mission.external_json);
            var multiplier = external.Value<int?>("points_multiplier") ?? 0;
            var points = mission.points * Math.Max(1, multiplier);
            if (tutorial)
            {
                // a tutorial's points count apart while it runs (the app shows them then); its end adds them to the total
                m.User.tutorial_points += points;
                if (Seed.tutorial_missions.All(x => m.CompletedMissions.Contains(x.mission_id)))
                {
                    m.User.total_points += m.User.tutorial_points;
                    m.User.tutorial_points = 0;
                    m.User.tutorial_status = TutorialStatus.complete;
                    m.User.onboarding_status = OnboardingStatus.complete;
                }
                return;
            }
            m.User.total_points += points;
            var specialTile = external.Value<string>("special_tile_id") != null;
            foreach (var utc in m.Challenges.Where(x => x.completed_utc == null && !(x.expires_utc < Now)))
            {
                var tc = utc.track_challenge;
                if (tc.challenge_type == ChallengeType.Mission)
                {
                    if (tc.track_challenge_config.mission?.special_tile_challenge == true && !specialTile) continue;
                    utc.progress.mission.mission_count++;
                    utc.updated_utc = Now; // the app completes it (CompleteChallenge) once its count is reached
                }
                else if (tc.challenge_type == ChallengeType.Streak && CountDay(utc) && utc.streak_count >= tc.challenge_duration)
                {
                    utc.completed_utc = utc.awarded_utc = Now; // the app shows only awarded streaks: the backend awards them
                    m.User.total_points += tc.award_points ?? 0;
                }
            }
        }

        // Counts today in a streak once; a missed day breaks it. True when the count grew.
        bool CountDay(UserTrackChallenge utc)
        {
            var today = Now.Date;
            var last = utc.updated_utc?.Date;
            if (last == today) return false;
            if (last != null && last != today.AddDays(-1))
            {
                utc.previous_streak_count = utc.streak_count;
                utc.streak_broken_utc = Now;
                utc.streak_count = 0;
            }
            utc.streak_count++;
            utc.highest_streak_count = Math.Max(utc.highest_streak_count, utc.streak_count);
            utc.updated_utc = Now;
            return true;
        }

        internal ActionResult Skip(Caller c, Guid brandId, Guid missionId)
        {
            var m = RequireMember(c);
            var mission = Seed.missions.FirstOrDefault(x => x.mission_id == missionId && x.brand_id == brandId);
            if (mission == null) return Fail(new ActionResult(), "The mission was not found.", null, 404);
            if (mission.prevent_skip) return Fail(new ActionResult(), "This mission cannot be skipped.", null, 405);
            if (m.CompletedMissions.Contains(missionId)) return Fail(new ActionResult(), "This mission was already completed.", null, 409);
            if (!m.SkippedMissions.Add(missionId)) return Fail(new ActionResult(), "This mission was already skipped.", null, 402);
            return new ActionResult(true);
        }

        #endregion

        #region challenges and streaks

        UserTrackChallenge NewUserChallenge(Member m, TrackChallenge tc)
        {
            var utc = new UserTrackChallenge
            {
                user_track_challenge_id = Guid.NewGuid(), user_id = m.User.user_id, track_challenge_id = tc.track_challenge_id, start_utc = Now,
                expires_utc = tc.challenge_type == ChallengeType.InfiniteStreak ? null : Now.AddDays(Math.Max(1, tc.challenge_duration)),
                progress = new UserTrackChallengeProgress { mission = new MissionChallengeProgress() },
                track_challenge = tc
            };
            utc.user_track_challenge_key = $"{tc.track_challenge_id}:{utc.start_utc:O}";
            m.Challenges.Add(utc);
            return utc;
        }

        internal ItemResult<AvailableChallengesResponse, UserSelf> GetChallenges(Caller c, bool processStreaks)
        {
            var m = RequireMember(c);
            if (processStreaks)
                foreach (var tc in Seed.challenges.Where(x => x.enabled && x.challenge_type == ChallengeType.InfiniteStreak))
                {
                    var utc = m.Challenges.FirstOrDefault(x => x.track_challenge_id == tc.track_challenge_id) ?? NewUserChallenge(m, tc);
                    if (!CountDay(utc)) continue;
                    var milestone = tc.track_challenge_config.streak_infinite_milestones?.FirstOrDefault(x => x.required_streak_count == utc.streak_count);
                    if (milestone != null)
                    {
                        m.User.total_points += milestone.award_points;
                        utc.awarded_utc = Now;
                    }
                }
            var live = m.Challenges.Where(x => !(x.expires_utc < Now && x.completed_utc == null)).ToList();
            var response = new AvailableChallengesResponse
            {
                in_progress = live.Where(x => x.completed_utc == null).ToList(),
                completed = live.Where(x => x.completed_utc != null && (x.awarded_utc == null || x.awarded_utc.Value.Date == Now.Date)).ToList(),
                available = Seed.challenges.Where(tc => tc.enabled && tc.start_utc <= Now && Now <= tc.end_utc && tc.challenge_type != ChallengeType.InfiniteStreak
                    && !live.Any(x => x.track_challenge_id == tc.track_challenge_id && (x.completed_utc == null || !(x.expires_utc < Now)))
                    && !(tc.track_challenge_config.mission?.one_time_challenge == true && m.Challenges.Any(x => x.track_challenge_id == tc.track_challenge_id))
                    && !(tc.track_challenge_config.mission?.has_never_redeemed == true && m.Redemptions.Count > 0)
                    && m.CompletedMissions.Count >= (tc.track_challenge_config.mission?.mission_eligibility_threshold ?? 0)).ToList()
            };
            return new ItemResult<AvailableChallengesResponse, UserSelf> { success = true, item = response, meta = ToSelf(m.User) };
        }

        internal ItemResult<UserTrackChallenge> StartChallenge(Caller c, Guid trackChallengeId)
        {
            var m = RequireMember(c);
            var result = new ItemResult<UserTrackChallenge>();
            var tc = Seed.challenges.FirstOrDefault(x => x.track_challenge_id == trackChallengeId && x.enabled);
            if (tc == null) return Fail(result, "The challenge was not found.", null, 404);
            if (m.Challenges.Any(x => x.track_challenge_id == trackChallengeId && x.completed_utc == null && !(x.expires_utc < Now)))
                return Fail(result, "This challenge has already started.");
            result.item = NewUserChallenge(m, tc);
            result.success = true;
            return result;
        }

        internal ItemResult<UserTrackChallenge, UserSelf> GetUserTrackChallenge(Caller c, Guid id)
        {
            var m = RequireMember(c);
            var result = new ItemResult<UserTrackChallenge, UserSelf> { meta = ToSelf(m.User) };
            result.item = m.Challenges.FirstOrDefault(x => x.user_track_challenge_id == id);
            if (result.item == null) return Fail(result, "The challenge was not found.", null, 404);
            result.success = true;
            return result;
        }

        internal ItemResult<UserTrackChallenge, UserSlim> CompleteChallenge(Caller c, Guid id)
        {
            var m = RequireMember(c);
            var result = new ItemResult<UserTrackChallenge, UserSlim> { meta = m.User };
            var utc = m.Challenges.FirstOrDefault(x => x.user_track_challenge_id == id);
            if (utc == null) return Fail(result, "The challenge was not found.", null, 404);
            result.item = utc;
            if (utc.completed_utc == null && utc.track_challenge.challenge_type == ChallengeType.Mission
                && utc.progress.mission.mission_count >= utc.track_challenge.track_challenge_config.mission.required_mission_count)
                utc.completed_utc = Now;
            if (utc.completed_utc == null) return Fail(result, "The challenge is not complete yet.");
            if (utc.awarded_utc != null) return Fail(result, "The challenge was already awarded.");
            utc.awarded_utc = Now;
            m.User.total_points += utc.track_challenge.award_points ?? 0;
            result.success = true;
            return result;
        }

        #endregion

        #region rewards, goals, redemptions

        IEnumerable<TrackReward> AllRewards => Seed.rewards.SelectMany(x => x.rewards).SelectMany(g => g.track_rewards);

        internal ListResult<CompositeTrackReward> GetCompositeRewards(TrackRewardSort? sort, string searchText, RewardCategory? category, int? points, LimitationOperator? op)
        {
            // The limitation puts the given points (the member's) before the reward's: LessThanOrEqualTo finds the rewards
            // the points have not passed yet (the goals the member can still set).
            bool Fits(TrackReward r) => r.enabled
                && (string.IsNullOrWhiteSpace(searchText) || r.reward_name.Contains(searchText, StringComparison.OrdinalIgnoreCase) || r.reward_group_name?.Contains(searchText, StringComparison.OrdinalIgnoreCase) == true)
                && (points == null || op switch
                {
                    LimitationOperator.LessThanOrEqualTo => points <= r.points_required,
                    LimitationOperator.GreaterThanOrEqualTo => points >= r.points_required,
                    _ => r.points_required == points
                });
            var composite = Seed.rewards.Where(x => category == null || x.category == category).Select(x => new CompositeTrackReward
            {
                category = x.category,
                rewards = x.rewards.Select(g => JObject.FromObject(g).ToObject<RewardGroup>()).Select(g =>
                {
                    g.track_rewards = g.track_rewards.Where(Fits).OrderBy(r => r.points_required).ToArray();
                    return g;
                }).Where(g => g.track_rewards.Length > 0)
                  .OrderBy(g => sort == TrackRewardSort.Alphabetical ? g.reward_group_name : null).ThenBy(g => g.priority).ToList()
            }).Where(x => x.rewards.Count > 0).ToList();
            return Page(composite, 0, Math.Max(1, composite.Count));
        }

        internal ListResult<TrackReward> RewardSearch(int skip, int take, string sort, int? category)
        {
            var rewards = AllRewards.Where(x => x.enabled && (category == null || (int)x.reward_category == category));
            rewards = sort == "points_required" ? rewards.OrderBy(x => x.points_required) : rewards.OrderBy(x => x.reward_name);
            return Page(rewards.ToList(), skip, take);
        }

        internal ListResult<UserTrackRewardSlim> GetUserRewards(Caller c, int skip, int take, string sort)
        {
            var m = RequireMember(c);
            var list = sort == "reward_status" ? m.Redemptions.OrderBy(x => x.reward_status).ThenByDescending(x => x.stamp_utc) : m.Redemptions.OrderByDescending(x => x.stamp_utc);
            return Page(list.ToList(), skip, take);
        }

        internal ItemResult<UserTrackRewardSlim> GetUserReward(Caller c, Guid id)
        {
            var m = RequireMember(c);
            var r = m.Redemptions.FirstOrDefault(x => x.user_track_reward_id == id);
            return r == null ? Fail(new ItemResult<UserTrackRewardSlim>(), "The redemption was not found.", null, 404) : new ItemResult<UserTrackRewardSlim>(r, null);
        }

        internal ItemResult<UserSlim, string, InteractionResultDetail> RequestReward(Caller c, Guid trackRewardId)
        {
            var m = RequireMember(c);
            var result = new ItemResult<UserSlim, string, InteractionResultDetail> { item = m.User, detail = Detail(m) };
            var reward = AllRewards.FirstOrDefault(x => x.track_reward_id == trackRewardId && x.enabled);
            if (reward == null) return Fail(result, "This reward is not available.", null, 404);
            if (m.User.total_points < reward.points_required)
                return Fail(result, "You do not have enough points for this reward.", "redeem.InsufficientPoints");
            m.User.total_points -= reward.points_required;
            m.User.total_points_redeemed += reward.points_required;
            m.User.last_reward_utc = Now;
            var verify = Seed.redemption_verification_required && reward.reward_category != RewardCategory.charity;
            var utr = new UserTrackRewardSlim
            {
                user_track_reward_id = Guid.NewGuid(), track_reward_id = reward.track_reward_id, stamp_utc = Now, points_requested = reward.points_required,
                points_consumed = reward.points_required, email = m.User.GetUserEmail(), first_name = m.User.first_name, last_name = m.User.last_name,
                reward_name = reward.reward_name, reward_value = reward.reward_value, reward_photo = reward.photo, reward_category = reward.reward_category,
                reward_status = verify ? RewardStatus.PendingVerification : reward.reward_category == RewardCategory.charity ? RewardStatus.Donated : RewardStatus.Pending
            };
            m.Redemptions.Add(utr);
            // A referee's first redemption approves the referral and pays the referrer.
            if (m.Redemptions.Count == 1)
                foreach (var referrer in Members)
                    foreach (var r in referrer.Referrals.Where(x => x.user_id_referee == m.User.user_id))
                        foreach (var p in referrer.ReferralPoints.Where(x => x.member_referral_id == r.member_referral_id && x.referral_approval_status == ReferralApprovalStatus.Joined))
                        {
                            p.referral_approval_status = ReferralApprovalStatus.Approved;
                            p.points = Seed.referral_points;
                            p.rewarded_utc = Now;
                            referrer.User.total_points += p.points;
                        }
            if (verify) SendRedemptionCode(m, utr);
            if (m.Goal?.track_reward_id == reward.track_reward_id)
                m.Goal.user_reward_goal_status = UserRewardGoalStatus.complete;
            result.meta = utr.user_track_reward_id.ToString();
            result.detail = Detail(m);
            result.detail.user_track_reward = utr;
            result.success = true;
            return result;
        }

        void SendRedemptionCode(Member m, UserTrackRewardSlim utr)
        {
            var code = NewCode();
            m.RedemptionCodes[utr.user_track_reward_id] = code;
            utr.verification_sent_utc = Now;
            Deliver("email", utr.email, $"Your code to confirm the {utr.reward_name} reward is {code}", code);
        }

        internal ItemResult<UserTrackRewardSlim> VerifyRedeemStart(Caller c, Guid id)
        {
            var m = RequireMember(c);
            var utr = m.Redemptions.FirstOrDefault(x => x.user_track_reward_id == id);
            if (utr == null) return Fail(new ItemResult<UserTrackRewardSlim>(), "The redemption was not found.", null, 404);
            if (utr.reward_status != RewardStatus.PendingVerification) return Fail(new ItemResult<UserTrackRewardSlim> { item = utr }, "This redemption needs no verification.");
            SendRedemptionCode(m, utr);
            return new ItemResult<UserTrackRewardSlim>(utr, null);
        }

        internal ItemResult<UserSlim, string, InteractionResultDetail> VerifyRedeemComplete(Caller c, Guid id, string code)
        {
            var m = RequireMember(c);
            var result = new ItemResult<UserSlim, string, InteractionResultDetail> { item = m.User, meta = id.ToString() };
            var utr = m.Redemptions.FirstOrDefault(x => x.user_track_reward_id == id);
            if (utr == null) return Fail(result, "The redemption was not found.", null, 404);
            if (utr.reward_status != RewardStatus.PendingVerification) return Fail(result, "This redemption needs no verification.");
            if (!m.RedemptionCodes.TryGetValue(id, out var expected) || expected != code?.Trim())
                return Fail(result, "Invalid or expired code provided.", "redeem.InvalidCode");
            m.RedemptionCodes.Remove(id);
            utr.verification_completed_utc = Now;
            utr.reward_status = RewardStatus.Approved;
            result.detail = Detail(m);
            result.detail.user_track_reward = utr;
            result.success = true;
            return result;
        }

        internal ItemResult<UserTrackRewardGoal, TrackReward> GetGoal(Caller c)
        {
            var m = RequireMember(c);
            var reward = m.Goal == null ? null : AllRewards.FirstOrDefault(x => x.track_reward_id == m.Goal.track_reward_id);
            return new ItemResult<UserTrackRewardGoal, TrackReward> { success = true, item = m.Goal, meta = reward };
        }

        internal ItemResult<UserTrackRewardGoal, TrackReward> CreateGoal(Caller c, Guid trackRewardId)
        {
            var m = RequireMember(c);
            var reward = AllRewards.FirstOrDefault(x => x.track_reward_id == trackRewardId && x.enabled);
            if (reward == null) return Fail(new ItemResult<UserTrackRewardGoal, TrackReward>(), "This reward is not available.", null, 404);
            m.Goal = new UserTrackRewardGoal
            {
                user_track_reward_goal_id = m.Goal?.user_track_reward_goal_id ?? Guid.NewGuid(), user_id = m.User.user_id, track_reward_id = trackRewardId,
                goal_start_utc = Now, user_reward_goal_status = UserRewardGoalStatus.InProgress
            };
            return new ItemResult<UserTrackRewardGoal, TrackReward> { success = true, item = m.Goal, meta = reward };
        }

        internal ActionResult DeleteGoal(Caller c, Guid id)
        {
            var m = RequireMember(c);
            if (m.Goal?.user_track_reward_goal_id != id) return Fail(new ActionResult(), "The reward goal was not found.", null, 404);
            m.Goal = null;
            return new ActionResult(true);
        }

        #endregion

        #region referrals

        internal ListResult<IncentiveProgramSlim> GetIncentivePrograms(Caller c)
        {
            var m = RequireMember(c);
            var program = new IncentiveProgramSlim
            {
                incentive_program_id = Seed.incentive_program_id, enabled = true, can_invite = m.User.status == UserStatus.Active,
                program_user = new IncentiveProgramUserSlim { code = m.ReferralCode }
            };
            return Page(new List<IncentiveProgramSlim> { program }, 0, 1);
        }

        internal ListResult<MemberReferralInfo> GetMemberReferrals(Caller c, int skip, int take) => Page(RequireMember(c).Referrals, skip, take);

        internal ListResult<MemberReferralPointInfo> GetMemberReferralPoints(Caller c, Guid memberReferralId, int skip, int take) =>
            Page(RequireMember(c).ReferralPoints.Where(x => x.member_referral_id == memberReferralId).ToList(), skip, take);

        internal ItemResult<int> GetReferralPoints(Caller c) =>
            new ItemResult<int>(RequireMember(c).ReferralPoints.Sum(x => x.points), null);

        #endregion
    }
}
