/*
 * Icon kinds for special mission tiles, each with an explicit number; a new kind takes a fresh
 * number so existing ones keep theirs.
 */
namespace Obvetix.Native.Shared
{
    public enum SpecialMissionTileType
    {
        /// <summary>
        /// Zero is the enum's default, so an unset value reads as None.
        /// </summary>
        None = 0,
        Birthday = 1,
        Profile = 2,
        Sparkle = 3,
        DollarSignCircle = 4,
        Celebrate = 5,
        Question = 6,
        StarTarget = 7,
        Streak = 8,
        ClockNine = 9,
        UserExclamation = 10,
        Chat = 11,
        DoublePoints = 12,
        PumpkinSweater = 13,
        LeafSweater = 14,
        FallSweater = 15,
        Cauldron = 16,
        Champagne = 17,
        NewYears = 18,
        ShoppingBag = 19,
        ChristmasTree = 20,
        TreeSweater = 21,
        SnowflakeSweater = 22,
        SnowmanSweater = 23,
        Pumpkin = 24,
        InYourFace = 25
    }
}
