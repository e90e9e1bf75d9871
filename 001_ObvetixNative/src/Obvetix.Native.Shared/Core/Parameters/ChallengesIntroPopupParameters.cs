/*
 * Holds the list of challenge items handed to an intro popup.
 */
using Obvetix.Native.Data.Models.UI.Interfaces;

namespace Obvetix.Native.Core.Parameters;

public class ChallengesIntroPopupParameters
{
    public List<IChallenge> Challenges { get; set; }
}
