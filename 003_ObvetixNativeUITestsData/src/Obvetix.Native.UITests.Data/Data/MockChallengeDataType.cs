namespace Obvetix.Native.UITests.Data.Data;

/// <summary>
/// Sets the mock data for challenges.
/// </summary>
public enum MockChallengeDataType
{
    /// <summary>
    /// A single challenge mission that is available to start.
    /// </summary>
    Mission_Available,

    /// <summary>
    /// Multiple challenge missions that are available to start.
    /// </summary>
    Mission_Multiple_Available,

    /// <summary>
    /// A single challenge mission that is in progress.
    /// </summary>
    Mission_InProgress,

    /// <summary>
    /// A single challenge mission that is in progress, and also an existing streak in progress.
    /// </summary>
    Streak_InProgress,

    /// <summary>
    /// Multiple challenge missions that are in progress.
    /// </summary>
    Mission_Multiple_InProgress,

    /// <summary>
    /// A single challenge mission that is completed, with the reward for the mission not yet awarded.
    /// </summary>
    Mission_Completed,

    /// <summary>
    /// A single challenge mission whose reward was awarded today.
    /// </summary>
    Mission_Awarded_Today,

    /// <summary>
    /// A single challenge mission that is completed, and with the reward for the mission already awarded.
    /// </summary>
    Mission_Awarded,

    /// <summary>
    /// A challenge mission for a streak infinite (multiple surveys per day) that is not available to the user.
    /// </summary>
    StreakInfinite_Not_Available,

    /// <summary>
    /// A challenge mission for a streak infinite (multiple surveys per day) that is available, with no current streak.
    /// </summary>
    StreakInfinite_Available_No_Streak,

    /// <summary>
    /// A challenge mission for a streak infinite (multiple surveys per day) that is available, with a current streak.
    /// </summary>
    StreakInfinite_Available_With_Streak,

    /// <summary>
    /// A challenge mission for a broken streak that is available to start again.
    /// The date is the same as the streak last starting date.
    /// </summary>
    Streak_Broken_And_Available_Same_Date,

    /// <summary>
    /// See <see cref="MockChallengeDataType.Streak_Broken_And_Available_Same_Date"/>.
    /// The date is different from the streak last starting date.
    /// </summary>
    Streak_Broken_And_Available_Different_Date,

    /// <summary>
    /// A challenge mission for an awarded streak that is available to start again.
    /// The date is the same as the streak last starting date.
    /// </summary>
    Streak_Awarded_And_Available_Same_Date,

    /// <summary>
    /// See <see cref="MockChallengeDataType.Streak_Awarded_And_Available_Same_Date"/>.
    /// The date is different from the streak last starting date.
    /// </summary>
    Streak_Awarded_And_Available_Different_Date,

    /// <summary>
    /// A challenge mission for a streak that is available to start.
    /// </summary>
    Streak_Available,

    /// <summary>
    /// Multiple challenge missions that are available to start, with one of them being a streak mission.
    /// </summary>
    Streak_Multiple_Available,

    /// <summary>
    /// Multiple challenge missions that are in progress, with one of them being a streak mission.
    /// </summary>
    Streak_Multiple_InProgress,

    /// <summary>
    /// A single special tile challenge mission that is available to start.
    /// </summary>
    Mission_SpecialTile_Available,

    /// <summary>
    /// Multiple special tile challenge missions that are available to start.
    /// </summary>
    Mission_SpecialTile_Multiple_Available,

    /// <summary>
    /// A single special tile challenge mission that is in progress.
    /// </summary>
    Mission_SpecialTile_InProgress,

    /// <summary>
    /// Multiple special tile challenge missions that are in progress.
    /// </summary>
    Mission_SpecialTile_Multiple_InProgress,

    // The names MockObvetixSDK calls these members by.
    InProgressMissionChallengeDataSingle = Mission_InProgress,
    /// <summary>
    /// Aliases must stay after all plain members. A member without an initializer takes the
    /// previous member's value plus one, so an alias placed mid-list would renumber everything
    /// after it. Each alias shares its target's number, e.g. InProgressMissionChallengeDataSingle
    /// is 2, like Mission_InProgress.
    /// </summary>
    InProgressStreakChallengeDataSingle = Streak_InProgress,
    /// <summary>
    /// ToString and Enum.GetName on a shared value may return either name. Code that sends these
    /// names as text should not depend on which one comes back.
    /// </summary>
    AwardedMissionChallengeDataToday = Mission_Awarded_Today,
    BrokenAndAvailableStreakChallenge = Streak_Broken_And_Available_Same_Date,
    /// <summary>
    /// BrokenStreakChallenge is the different-date case (12), while
    /// BrokenAndAvailableStreakChallenge is the same-date case (11). The awarded pair below splits
    /// the same way (13 and 14).
    /// </summary>
    BrokenStreakChallenge = Streak_Broken_And_Available_Different_Date,
    AwardedAndAvailableStreakChallenge = Streak_Awarded_And_Available_Same_Date,
    AwardedStreakChallenge = Streak_Awarded_And_Available_Different_Date,
    /// <summary>
    /// Enum.GetValues lists every alias as its own entry, so looping over this enum yields
    /// duplicate values.
    /// </summary>
    AvailableStreakChallengeDataSingle = Streak_Available,
}
