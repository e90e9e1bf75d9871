namespace Obvetix.Native.UITests.Data.Data;

/// <summary>
/// Sets the mock data for special tiles (e.g. tooltips, points tiles, etc.).
/// </summary>
public enum MockSpecialTileDataType
{
    /// <summary>
    /// Not a special tile.
    /// </summary>
    None,

    /// <summary>
    /// The default tile.
    /// </summary>
    Default,

    /// <summary>
    /// Tile that attempts to Auto-launch.
    /// </summary>
    AutoLaunch,

    /// <summary>
    /// Tile that has a tooltip.
    /// </summary>
    Tooltip,

    /// <summary>
    /// Tile that has a double points bonus.
    /// </summary>
    DoublePoints,

    // The names MockObvetixSDK calls these members by.
    DoublePointsByMissionType = DoublePoints,
}
