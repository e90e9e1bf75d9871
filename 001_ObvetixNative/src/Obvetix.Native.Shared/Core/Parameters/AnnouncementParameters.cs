using Suzy.SDK.Models;

namespace Obvetix.Native.Core.Parameters;

/// <summary>
/// Holds the legal record to present and the async callback for confirmation.
/// </summary>
public class AnnouncementParameters
{
    /// <summary>
    /// The announcement data to show to user.
    /// </summary>
    public Legal Announcement { get; set; }

    /// <summary>
    /// The action to perform when the user confirms an Announcement
    /// </summary>
    public Func<Task> OnCompleteOptIn { get; set; }
}
