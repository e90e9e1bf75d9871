/*
 * Holds the challenge list for a milestone popup, shaped like the intro variant.
 */
using Obvetix.Native.Data.Models.UI.Interfaces;

namespace Obvetix.Native.Core.Parameters;

public class ChallengesMilestonePopupParameters
{
    public List<IChallenge> Challenges { get; set; }
}
