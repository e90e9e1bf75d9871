namespace Obvetix.Native.UITests.Data.Data;

/// <summary>
/// Sets the mock data for reward goals.
/// </summary>
public enum MockRewardGoalState
{
    /// <summary>
    /// The user does not have a reward goal set.
    /// </summary>
    GoalNotSet,

    /// <summary>
    /// The user has a reward goal set but has not met it.
    /// </summary>
    GoalNotMet,

    /// <summary>
    /// The user has a reward goal set and has met it.
    /// </summary>
    GoalMet,

    // The names MockObvetixSDK calls these members by.
    NotSet = GoalNotSet,
    /// <summary>
    /// SetAndNotMet is 1, like GoalNotMet. GoalMet (2) has no alias.
    /// </summary>
    SetAndNotMet = GoalNotMet,
}
