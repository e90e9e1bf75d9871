/*
 * Nullable mission and brand identifier strings, set and read through properties.
 */
namespace Obvetix.Native.UITests.Data;

public class UITestMissionDeeplinkData
{
    public string? MissionID { get; set; }
    public string? BrandID { get; set; }
}
