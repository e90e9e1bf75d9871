/*
 * Groups string keys as constants into App, Database and Network sets; all 24 values are distinct.
 * Because they are const, their values are compiled into every caller, so changing one means
 * rebuilding the code that uses it.
 */
namespace Obvetix.Native.Data
{
    public static class Messages
    {
        /// <summary>
        /// Several values differ from their constant names, such as PUSH_NOTIFICATIONS_GRANTED
        /// holding "PushNotificationGranted" and GAMEBOARD_INITIAL_ANIMATION_COMPLETED holding
        /// "GameboardInitialAnimationComplete"; anything matching on the raw string must use the
        /// value, not the name.
        /// </summary>
        public static class App
        {
            public const string POINTS_CHANGED = "PointsChanged";
            public const string APPLE_SIGNIN = "AppleSignIn";
            public const string PUSH_NOTIFICATIONS_GRANTED = "PushNotificationGranted";
            public const string PUSH_NOTIFICATIONS_DENIED = "PushNotificationDenied";
            public const string INSTANT_VERIFICATION_COMPLETED = "InstantVerificationCompleted";
            public const string RECAPTCHA_VERIFICATION_COMPLETED = "RecaptchaVerificationCompleted";
            public const string MANUAL_VERIFICATION_COMPLETED = "ManualVerificationCompleted";
            public const string ACTIVE_TILES_COUNT_CHANGED = "ActiveTilesCountChanged";
            public const string REFERRAL_TABLE_DATA_INITIALIZED = "ReferralDataInitialized";
            public const string USER_UPDATED = "UserUpdated";
            public const string NOTIFICATION_STATUS_CHANGED = "NotificationStatusChanged";
            public const string SCREENSHOT_TAKEN = "ScreenshotTaken";
            public const string APP_FEATURE_UPDATED = "AppFeatureUpdated";
            public const string REWARD_GOAL_REDEEMED = "RewardGoalRedeemed";
            public const string APP_RESUMED = "AppResumed";
            public const string GAMEBOARD_INITIAL_ANIMATION_COMPLETED = "GameboardInitialAnimationComplete";
            public const string REWARD_GOAL_SET = "RewardGoalSet";
            public const string REWARD_GOAL_REMOVED = "RewardGoalRemoved";
            public const string MISSION_COMPLETED = "MissionCompleted";
            public const string CHALLENGE_STARTED = "ChallengeStarted";
            public const string CHALLENGE_CLAIMED = "ChallengeClaimed";
        }

        /// <summary>
        /// Holds a single key, MissionsRetrieved, kept apart from the App keys.
        /// </summary>
        public static class Database
        {
            public const string MISSIONS_RETRIEVED = "MissionsRetrieved";
        }

        /// <summary>
        /// These values drop the NETWORK_ prefix, so "ConnectionLost" is the string to match.
        /// </summary>
        public static class Network
        {
            public const string NETWORK_CONNECTION_LOST = "ConnectionLost";
            public const string NETWORK_CONNECTION_RESTORED = "ConnectionRestored";
        }
    }
}
