/*
 * Carries the track challenge that the challenge intro popup shows.
 */
using Suzy.SDK.Models;

namespace Obvetix.Native.Core.Parameters;

public class MissionChallengesIntroPopupParameters
{
    public TrackChallenge TrackChallenge { get; set; }
}
