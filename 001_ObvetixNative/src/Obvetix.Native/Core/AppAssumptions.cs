namespace Obvetix.Native.Core
{
    /// <summary>
    /// App-wide settings and constants.
    /// </summary>
    public static class AppAssumptions
    {
        #region Environment

        /// <summary>
        /// Gets the API URL of the selected environment.
        /// </summary>
        public static string API_URL => IsProduction ? PRODUCTION_API_URL : STAGING_API_URL;

        public static readonly string PRODUCTION_API_URL = Environment.GetEnvironmentVariable("OBVETIX_API_URL") ?? "http://localhost/obvetix/api/";
        public static readonly string STAGING_API_URL = Environment.GetEnvironmentVariable("OBVETIX_STAGING_API_URL") ?? "http://localhost/obvetix/staging/api/";

        public static bool IsProduction { get; set; } = true;

        /// <summary>
        /// Gets or sets a value indicating whether the app runs in UI-test mode.
        /// </summary>
        public static bool IsUITestMode { get; set; } = Environment.GetEnvironmentVariable("OBVETIX_UI_TEST_MODE") == "true";

        /// <summary>
        /// Gets or sets the MQTT broker (host:port) of the UI-test backdoor.
        /// </summary>
        public static string BACKDOOR_MQTT_SERVER { get; set; } = Environment.GetEnvironmentVariable("OBVETIX_BACKDOOR_MQTT") ?? "localhost:1883";

        public const string INTERNAL_APP_NAME = "Obvetix";
        public const string APP_PREFERENCES_FILENAME = "app_preferences.json";

        #endregion

        #region Keys

        public const string SENTRY_DNS = "";
        public const string SEGMENT_ANDROID_API_KEY = "";
        public const string SEGMENT_IOS_API_KEY = "";
        public const string LAUNCH_DARKLY_MOBILE_KEY = "";
        public const string GOOGLE_RECAPTCHA_KEY = "";
        public const string RECAPTCHA_SITE_KEY = "";
        public const string RECAPTCHA_DOMAIN = "https://app.example";
        public const string VERISOUL_SESSION_ID = "session_id";

        #endregion

        #region Web pages

        private const string WEB_URL = "https://app.example";
        private const string SUPPORT_URL = "https://support.app.example/hc/en-us";

        public const string URL_SUPPORT_LANDING = SUPPORT_URL;
        public const string URL_SUPPORT_VERIFICATIONS = SUPPORT_URL + "/articles/verifications";
        public const string URL_SUPPORT_REFERRALS = SUPPORT_URL + "/articles/referrals";
        public const string URL_BIOMETRIC_DATA_POLICY = WEB_URL + "/auth/biometric-data-policy";
        public const string URL_MOBILE_LOGIN_TOKEN_APIKEY = WEB_URL + "/auth/mobile-login?token={0}&key={1}";
        public const string URL_MOBILE_LOGIN_TOKEN_APIKEY_REDIRECT = WEB_URL + "/auth/mobile-login?token={0}&key={1}&redirect={2}";
        public const string URL_REWARD_STATUS = "rewards/status";
        public const string WEB_FORGOT_PASSWORD_LINK = WEB_URL + "/auth/forgot-password";
        public const string WEB_PRIVACY_REQUEST_LINK = WEB_URL + "/auth/privacy-request";
        public const string WEB_SMS_PRIVACY_POLICY_LINK = WEB_URL + "/auth/sms-privacy-policy";
        public const string WEB_QUALITY_GUIDELINES_LINK = SUPPORT_URL + "/articles/quality-guidelines";

        #endregion

        #region Localization

        public const string LOCALIZATION_SDK_PLATFORM = "mobile";
        public const string LOCALIZATION_FOLDER_NAME = "localization";
        public const string LOCALIZATION_FILE_PATH_FORMAT = "localization.{0}.json";
        public const string LOCALIZATION_FILE_CULTURE_FORMAT = "{0}.json";
        public const string DEFAULT_LOCALIZATION_CULTURE = "en-US";
        public const int LOCALIZATION_RETRIEVAL_DAYS = 1;

        #endregion

        #region Caching and retries

        public const int USER_DATA_CACHE_SECONDS = 60;
        public const int REWARD_GOAL_CACHE_SECONDS = 300;
        public const int REDEEM_REWARDS_CACHE_DAYS = 1;
        public const int MAX_API_RETRIES = 3;
        public const int MAX_MISSIONS_FROM_SDK = 50;
        public const int MAX_MISSIONS_FOR_REFRESH = 3;
        public const int MAX_DEEPLINK_DASHBOARD_LOAD_WAIT_IN_SECONDS = 30;

        #endregion

        #region Profile and registration

        public const int MIN_YEARS_FOR_BIRTHDAY = 13;
        public const int MAX_YEARS_FOR_BIRTHDAY = 100;
        public const int USER_AGE_MAXIMUM = 100;
        public const int AGE_CONSENT_MIN_AGE = 13;
        public const int AGE_CONSENT_MAX_AGE = 17;
        public const int DEFAULT_NUM_DAYS_EDIT_PROFILE = 30;
        public const int MAX_CHILDREN_BEFORE_ALLOWING_DELETE = 1;
        public const int ZIP_CODE_MIN_LENGTH = 5;
        public const int ZIP_CODE_MAX_LENGTH = 10;
        public const string PROFILE_DEFAULT_SOURCE = "profile_default.png";
        public const string DEFAULT_US_PHONE_COUNTRY_CODE = "+1";

        public static readonly List<string> PROFILE_CHILD_SEGMENT_VALUES = new List<string> { "1", "2", "3", "4", "5+" };

        public static readonly Dictionary<string, string> PHONE_NUMBER_COUNTRY_CODE = new Dictionary<string, string>
        {
            { "US", "+1" },
        };

        #endregion

        #region Verification

        public const int EMAIL_VERIFICATION_LINK_SEND_WAIT_MINUTES = 5;
        public static readonly TimeSpan EMAIL_VERIFICATION_COMPLETE_WAIT_SECONDS = TimeSpan.FromSeconds(2);
        public const int PHONE_VERIFICATION_CODE_RESEND_THRESHOLD_MINUTES = 1;

        #endregion

        #region Missions, rewards and challenges

        public const int DOUBLE_POINTS_MULTIPLIER_VALUE = 2;
        public const int PREROLL_RETRY_THRESHOLD_FOR_SKIP = 3;
        public const double MAX_INLINE_MEDIA_SIZE_PERCENTAGE = 0.4;
        public const int MINIMUM_VIDEO_RECORDING_LENGTH_IN_SECONDS = 5;
        public const int MAX_VIDEO_RECORDING_LENGTH_IN_SECONDS = 60;
        public const int REWARD_GOAL_PROGRESS_INTERVAL = 1000;
        public const int MAX_REDEEM_REWARD_CARDS_HORIZONTAL_SCROLL = 10;
        public const int STREAK_MILESTONE_MODAL_THRESHOLD_COUNT = 3;

        public static readonly List<int> REWARD_GOAL_MILESTONE_PERCENTS_TO_CROSS = new List<int> { 25, 50, 75, 100 };
        public static readonly List<int> MISSION_CHALLENGES_MILESTONE_PERCENTS_TO_CROSS = new List<int> { 25, 50, 75, 100 };

        /// <summary>
        /// The incentive programs whose member code is the refer-a-friend token.
        /// </summary>
        public static readonly Guid[] REFER_A_FRIEND_INCENTIVE_PROGRAM_IDS = { new Guid("5b1a3a44-2f0e-4c2a-9d8e-7a61c0f2b001") };

        /// <summary>
        /// Backend messages after which a failed answer simply ends the mission (lower case).
        /// </summary>
        public static readonly List<string> IGNORED_SDK_ERROR_MESSAGES = new List<string> { "mission closed", "action already completed" };

        #endregion

        #region Prompts and animations

        public const int PUSH_PROMPT_MIN_HOURS = 72;
        public const int PUSH_PROMPT_STREAK_COUNT = 3;
        public const int SMS_PROMPT_MIN_HOURS = 72;
        public const int NOTIFY_BAR_DURATION = 3000;
        public const uint PAGE_LOADING_ANIMATION_FADE_DURATION_MILLISECONDS = 250;

        #endregion
    }
}
