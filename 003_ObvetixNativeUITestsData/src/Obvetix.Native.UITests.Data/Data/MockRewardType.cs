namespace Obvetix.Native.UITests.Data.Data;

/// <summary>
/// Sets the mock data for rewards.
/// </summary>
public enum MockRewardType
{
    /// <summary>
    /// Gift card reward type.
    /// </summary>
    GiftCard = 1,
    /// <summary>
    /// Subscription reward type.
    /// </summary>
    Subscription = 2,
}
