/*
 * Holds compile-time string constants whose values each spell their own identifier, so tests share
 * one place for backdoor method names instead of repeating literals. Because they are const, C#
 * copies each value into every referencing assembly at compile time, so a changed value reaches
 * callers only after they are rebuilt. Renaming an identifier does not change its string, so both
 * must be edited together.
 */
namespace Obvetix.Native.UITests.Data;

/// <summary>
/// Names of methods that can be invoked on the app via a backdoor.
/// This is basically just a list and doesn't contain any information about the method signatures.
/// </summary>
public static class BackdoorMethodNames
{
    // Pre-existing backdoor methods
    public const string SetDeeplink = "SetDeeplink";
    /// <summary>
    /// Shares its name with the MockMissionDataType enum in this assembly, whose members start at 1
    /// and which gives some values a second name, such as OpenEndedMission for OpenEnded;
    /// Enum.ToString does not specify which name it returns for such a value.
    /// </summary>
    public const string SetMockMissionDataType = "SetMockMissionDataType";
    public const string SetUserPoints = "SetUserPoints";
    /// <summary>
    /// The MockRewardType enum of the same name defines only 1 and 2, so its default value 0
    /// matches no member.
    /// </summary>
    public const string SetMockRewardType = "SetMockRewardType";
    public const string SetProfileEditDate = "SetProfileEditDate";
    public const string EnableFeature = "EnableFeature";
    /// <summary>
    /// MockRewardGoalState gives GoalNotSet the alias NotSet and GoalNotMet the alias SetAndNotMet,
    /// so those two values each have two names while GoalMet has one.
    /// </summary>
    public const string SetRewardGoalState = "SetRewardGoalState";
    public const string IsEditingRewardGoal = "IsEditingRewardGoal";
    public const string SetUserHasRatedApp = "SetUserHasRatedApp";
    public const string SetMobilePhone = "SetMobilePhone";
    public const string SetHasPushNotificationPermissions = "SetHasPushNotificationPermissions";
    public const string SetMissionErrorCode = "SetMissionErrorCode";
    public const string ForceMissionResultGenericFailure = "ForceMissionResultGenericFailure";
    public const string SetRewardGoalMilestoneLastPercentCrossed = "SetRewardGoalMilestoneLastPercentCrossed";
    public const string SetRewardGoalMilestoneLastPointsShown = "SetRewardGoalMilestoneLastPointsShown";
    /// <summary>
    /// MockChallengeDataType starts at 0, so Mission_Available is its default value; its trailing
    /// members are other names for earlier values, not new cases.
    /// </summary>
    public const string SetMockChallengeDataType = "SetMockChallengeDataType";
    public const string SetInProgressChallengeMissionCount = "SetInProgressChallengeMissionCount";
    public const string SetInProgressChallengeStreakCount = "SetInProgressChallengeStreakCount";
    public const string SetChallengesMilestoneLastPercentCrossed = "SetChallengesMilestoneLastPercentCrossed";
    public const string SetStreakChallengesMilestoneShown = "SetStreakChallengesMilestoneShown";
    public const string SetChallengesMilestoneCompletePromptData = "SetChallengesMilestoneCompletePromptData";
    public const string SetTotalAvailableMissionCount = "SetTotalAvailableMissionCount";
    public const string SetStreaksCount = "SetStreaksCount";
    public const string SetIsUserLockedOut = "SetIsUserLockedOut";
    public const string ResetData = "ResetData";
    public const string SetUserAsBanned = "SetUserAsBanned";
    public const string SetUserAsUnauthorized = "SetUserAsUnauthorized";
    public const string SetHolidayMilestoneData = "SetHolidayMilestoneData";
    public const string SetStreakInfiniteMilestoneAwardPoints = "SetStreakInfiniteMilestoneAwardPoints";
    public const string SetAutoLaunchMissionData = "SetAutoLaunchMissionData";
    public const string SetTileTooltipData = "SetTileTooltipData";
    public const string ResetMissionRetrievalDate = "ResetMissionRetrievalDate";
    public const string ResetLastUserRefreshDate = "ResetLastUserRefreshDate";
    public const string SetUserAsRedeemVerificationRequired = "SetUserAsRedeemVerificationRequired";
    public const string SetStreakInfiniteMilestoneData = "SetStreakInfiniteMilestoneData";
    public const string SetStreakInfiniteHolidayMilestoneData = "SetStreakInfiniteHolidayMilestoneData";
    /// <summary>
    /// In MockSpecialTileDataType, None is 0 and DoublePointsByMissionType is another name for
    /// DoublePoints.
    /// </summary>
    public const string SetMockSpecialTileDataType = "SetMockSpecialTileDataType";
    
    // User methods
    public const string SetMagicLinkVerificationData = "SetMagicLinkVerificationData";
    public const string SetUserEmailConfirmDate = "SetUserEmailConfirmDate";
    public const string SetUserEmailVerifiedDate = "SetUserEmailVerifiedDate";
    public const string SetEmailVerificationData = "SetEmailVerificationData";
    public const string SetEmailVerificationStatus = "SetEmailVerificationStatus";
    public const string SetPushNotificationPromptData = "SetPushNotificationPromptData";
    
    // Mission methods
    public const string SetMissionCount = "SetMissionCount";
    
    // SMS methods
    public const string SetUserAsSMSOptedIn = "SetUserAsSMSOptedIn";
    /// <summary>
    /// Uses the same upper-case SMS spelling as SetUserAsSMSOptedIn, in both the identifier and the
    /// string.
    /// </summary>
    public const string SetSMSNotificationPromptData = "SetSMSNotificationPromptData";
}
