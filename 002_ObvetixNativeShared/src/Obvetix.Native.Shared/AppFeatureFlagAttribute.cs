using System;

namespace Obvetix.Native.Shared
{
    /// <summary>
    /// Generic app feature flag attribute in order to mark any enum as 
    /// a app feature value we control off of in the app like this [AppFeatureLaunchDarkly(globalKeyName, mobileKeyName)]
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class AppFeatureLaunchDarklyAttribute : Attribute
    {
        /// <summary>
        /// Every argument is optional, and unset key names become empty strings rather than null.
        /// IsForKey calls ToLower on both names, so an explicit null name would throw there.
        /// </summary>
        public AppFeatureLaunchDarklyAttribute(string globalKeyName = "", string mobileKeyName = "", bool checkGlobalKeyForEnabled = true, bool doesGlobalKeyHaveVariations = false)
        {
            GlobalKeyName = globalKeyName;
            MobileKeyName = mobileKeyName;
            CheckGlobalKeyForEnabled = checkGlobalKeyForEnabled;
            // Both booleans feed IsMobileOnly. A feature counts as mobile only when its global key
            // is blank or CheckGlobalKeyForEnabled is false.
            DoesGlobalKeyHaveVariations = doesGlobalKeyHaveVariations;
        }

        /// <summary>
        /// Feature flag key for cross plat - global
        /// </summary>
        public string GlobalKeyName { get; private set; }

        /// <summary>
        /// Feature flag key for mobile
        /// </summary>
        public string MobileKeyName { get; private set; }

        /// <summary>
        /// Should the cross plat (Global) key be checked as feature flag True
        /// </summary>
        public bool CheckGlobalKeyForEnabled { get; private set; }

        /// <summary>
        /// Do we expect to get variations for this flag that are not true or false, in which case we would use GetJsonVariation after checking whee
        /// IsEnabled for this feature is true. If false, Just use GetJsonVariation without checking enabled!
        /// </summary>
        public bool DoesGlobalKeyHaveVariations { get; private set; }

        /// <summary>
        /// Returns true if this feature flag does not have a cross plat or source flag
        /// </summary>
        public bool IsMobileOnly { get => string.IsNullOrWhiteSpace(GlobalKeyName) || !CheckGlobalKeyForEnabled; }

        /// <summary>
        /// Returns true if this string is either this feamtures Mobile, or Global key formatted lower.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool IsForKey(string key)
        {
            // The key must not be null. Both sides are lowercased, so "SM-1612-ADD-SPRING-THEME"
            // matches SpringTheme through its mobile key.
            return key.ToLower() == MobileKeyName.ToLower() ||
                key.ToLower() == GlobalKeyName.ToLower();
        }
    }

    /// <summary>
    /// No member sets an explicit value, so values follow position: Unknown is 0 and HolidayTheme
    /// is 1. Adding a member mid-list renumbers every member after it.
    /// </summary>
    public enum AppFeature
    {
        //The default value for the AppFeature enum if none is assigned.
        Unknown,

        //sm-1525-create-a-holiday-themed-dashboard
        [AppFeatureLaunchDarkly(mobileKeyName: "sm-1525-create-a-holiday-themed-dashboard")]
        HolidayTheme,

        /// <summary>
        /// Only a mobile key is set, so GlobalKeyName stays empty and IsMobileOnly is true.
        /// </summary>
        [AppFeatureLaunchDarkly(mobileKeyName: "sm-1612-add-spring-theme")]
        SpringTheme,

        /// <summary>
        /// Both keys are set and CheckGlobalKeyForEnabled defaults to true, so IsMobileOnly is
        /// false. ChallengeMissions is the only other member like this.
        /// </summary>
        [AppFeatureLaunchDarkly(globalKeyName: "cwdt-1562-sm-1709-summer-theme", mobileKeyName: "sm-1709-summer-theme")]
        SummerTheme,

        //cwdt-1182-sm-1691-challenge-missions-completed-v-1
        [AppFeatureLaunchDarkly(globalKeyName: "cwdt-1182-sm-1691-challenge-missions-completed-v-1", mobileKeyName: "sm-1691-challenge-missions-completed-v-1")]
        ChallengeMissions,

        [AppFeatureLaunchDarkly(mobileKeyName: "sm-1461-reskin-actions")]
        ReskinActions,

        //sm-1816-fall-clear-the-board-theme-week-1
        [AppFeatureLaunchDarkly(mobileKeyName: "sm-1816-fall-clear-the-board-theme-week-1")]
        FallThemeWeek1,

        //sm-1816-fall-clear-the-board-theme-week-2
        [AppFeatureLaunchDarkly(mobileKeyName: "sm-1816-fall-clear-the-board-theme-week-2")]
        FallThemeWeek2,

        [AppFeatureLaunchDarkly(mobileKeyName: "sdom-358-add-feature-flag-to-visa-gift-card")]
        VisaRewards,

        [AppFeatureLaunchDarkly(mobileKeyName: "plg-161-update-profile-points-banner")]
        UpdateProfilePointsBanner,

        [AppFeatureLaunchDarkly(mobileKeyName: "cwdt-1847-sm-1879-7-day-streak-challenge")]
        StreakChallenges,

        [AppFeatureLaunchDarkly(mobileKeyName: "cwdt-2328-2329-move-sms-prior-to-profile-screens")]
        SmsPriorToProfileScreens,

        [AppFeatureLaunchDarkly(mobileKeyName: "cwdt-2410-2411-holiday-streak-milestone-modal")]
        HolidayStreakMilestones,

        [AppFeatureLaunchDarkly(mobileKeyName: "cwdt-2541-2542-add-venmo-and-paypal-reward")]
        VenmoAndPayPalRewards,

        [AppFeatureLaunchDarkly(mobileKeyName: "cwdt-2433-2434-add-tile-tooltip")]
        TileTooltip,

        [AppFeatureLaunchDarkly(mobileKeyName: "cwdt-2108-2417-show-time-on-tiles")]
        ShowTimeOnTiles,

        [AppFeatureLaunchDarkly(mobileKeyName: "rw-1544-app-only-email-verification-at-signup")]
        EmailVerification,

        [AppFeatureLaunchDarkly(mobileKeyName: "cwdt-2647-2648-show-points-on-tiles")]
        ShowPointsOnTiles,

        [AppFeatureLaunchDarkly(mobileKeyName: "rw-2295-app-instant-redemption-challenge")]
        InstantRedemptionChallenge,

        [AppFeatureLaunchDarkly(mobileKeyName: "rw-80-104-show-sms-prompts-to-users")]
        ShowSMSPrompt
    }
}
