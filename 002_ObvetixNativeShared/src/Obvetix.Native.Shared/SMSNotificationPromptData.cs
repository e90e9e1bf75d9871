/*
 * Stores the last SMS prompt date, null when unset, and which prompt kinds have been shown.
 */
using System;

namespace Obvetix.Native.Shared
{
    public class SMSNotificationPromptData
    {
        public DateTime? LastPromptDate { get; set; }

        public bool HasPromptedForVerification { get; set; } = false;

        public bool HasPromptedForRewardGoal { get; set; } = false;

        public bool HasPromptedForRewardRedeemed { get; set; } = false;
    }
}
