/*
 * Lists the app features, each tagged with the LaunchDarkly toggle keys that the attribute's
 * IsForKey compares case-insensitively. Unknown has no attribute.
 */
namespace Obvetix.Native.Core.Enums;

public enum AppFeature
{
    Unknown,

    [AppFeatureLaunchDarkly("refer-a-friend", "refer-a-friend")]
    ReferAFriend,

    /// <summary>
    /// Only a mobile key is given, so GlobalKeyName is empty and IsMobileOnly is true.
    /// </summary>
    [AppFeatureLaunchDarkly(mobileKeyName: "sm-1525-create-a-holiday-themed-dashboard")]
    HolidayTheme,
    
    [AppFeatureLaunchDarkly(mobileKeyName: "sm-1612-add-spring-theme")]
    SpringTheme,

    /// <summary>
    /// The third argument, checkGlobalKeyForEnabled, is false, so IsMobileOnly is true even though
    /// a global key is set. The fourth argument marks the global key as having variations.
    /// </summary>
    [AppFeatureLaunchDarkly("cwdt-1193-sm-1563-milestone-progress-towards-reward-goal", "sm-1563-milestone-progress-toward-reward-goal", false, true)]
    RewardGoalMilestone,
    
    [AppFeatureLaunchDarkly("cwdt-1562-sm-1709-summer-theme", "sm-1709-summer-theme")]
    SummerTheme,

    [AppFeatureLaunchDarkly("cwdt-1182-sm-1691-challenge-missions-completed-v-1", "sm-1691-challenge-missions-completed-v-1")]
    ChallengeMissions,

    /// <summary>
    /// An empty global key makes this mobile-only, the same as leaving the key out.
    /// </summary>
    [AppFeatureLaunchDarkly("", "sm-1461-reskin-actions")]
    ReskinActions,
    
    [AppFeatureLaunchDarkly("cwdt-1796-sm-1809-ability-to-maintain-a-streak", "sm-1809-ability-to-maintain-a-streak")]
    Streaks,
    
    [AppFeatureLaunchDarkly(mobileKeyName: "sm-1816-fall-clear-the-board-theme-week-1")]
    FallThemeWeek1,
    
    [AppFeatureLaunchDarkly(mobileKeyName: "sm-1816-fall-clear-the-board-theme-week-2")]
    FallThemeWeek2,

    [AppFeatureLaunchDarkly(mobileKeyName: "sdom-747-make-mission-special-tile")]
    MissionSpecialTile,
}
