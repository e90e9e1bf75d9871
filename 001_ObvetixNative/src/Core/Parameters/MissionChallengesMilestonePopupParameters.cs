/*
 * Passes a user track challenge and whether the popup shows in a modal.
 */
using Suzy.SDK.Models;

namespace Obvetix.Native.Core.Parameters;

public class MissionChallengesMilestonePopupParameters
{
    public UserTrackChallenge UserTrackChallenge { get; set; }
    public bool IsInModal { get; set; }
}
