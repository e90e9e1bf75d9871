/*
 * Holds a user track challenge ID and a map from Guids to dates for the milestone prompt.
 */
using System;
using System.Collections.Generic;

namespace Obvetix.Native.Shared
{
    public class ChallengeMilestoneCompletePromptData
    {
        public ChallengeMilestoneCompletePromptData()
        {
            // Starts the map empty, so a newly built instance never holds a null dictionary.
            UserTrackChallengeDates = new Dictionary<Guid, DateTime>();
        }

        public Guid UserTrackChallengeID																						 											{ get; set; }
        public Dictionary<Guid, DateTime> UserTrackChallengeDates																										{ get; set; }
    }
}
