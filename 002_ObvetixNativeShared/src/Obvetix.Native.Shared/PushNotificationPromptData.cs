/*
 * Stores the last push prompt date, null when unset, and which prompt kinds have been shown.
 */
using System;

namespace Obvetix.Native.Shared
{
    public class PushNotificationPromptData
    {
        public DateTime? LastPromptDate { get; set; }

        public bool HasPromptedForVerification { get; set; }

        public bool HasPromptedForStreakCount { get; set; }

        public bool HasPromptedForSpecialTile { get; set; }
    }
}
