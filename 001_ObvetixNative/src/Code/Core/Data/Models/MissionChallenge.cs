/*
 * Builds the countdown text for a mission challenge by overriding the base class's
 * ApplyCountdownText. A completed challenge stops the timer and clears both texts. Otherwise the
 * time left until the end of the expiry day is formatted and dropped into a localized summary
 * format.
 */
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.Utilities;
using Suzy.SDK.Models;
using System;

namespace Obvetix.Native.Data.Models.UI
{
    public class MissionChallenge : ChallengeTimeConstrained
    {
        public string Text_TimeLeftSummaryTextFormat
        {
            // Uses the localized format, passing "Ends in {0}" as the default, and {0} receives
            // CountdownText.
            get { return API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Challenges_Modal_MissionTimeLeftFormat, "Ends in {0}"); }
        }
        protected override void ApplyCountdownText()
        {
            ExecuteMethod(nameof (ApplyCountdownText), () =>
            {
                if (IsCompleted())
                {
                    // Clears the base class's timer flag so the countdown stops once the mission
                    // is completed.
                    _shouldContinueTimer = false;
                    CountdownSummaryText = string.Empty;
                    CountdownText = string.Empty;
                    return;
                }
                var timeDiff = default(TimeSpan);
                DateTime? challengeExpires = UserTrackChallenge.expires_utc;
                // Converts the expiry with ToEasternTime and truncates it to midnight, then steps
                // back one minute, so an expiry at any time of a day counts down to 23:59 of the
                // day before.
                DateTime endDate = challengeExpires.Value.ToEasternTime().Date;
                timeDiff = endDate.AddMinutes(-1) - DateTime.UtcNow.ToEasternTime();
                if (timeDiff.Days > 0)
                {
                    // The day count appears only when at least one full day remains: 2 days 5
                    // hours 30 minutes gives "02d 05h 30m", and 5 hours 30 minutes gives "05h
                    // 30m".
                    CountdownText = timeDiff.ToString("dd'd 'hh'h 'mm'm'");
                }
                else
                {
                    CountdownText = timeDiff.ToString("hh'h 'mm'm'");
                }
                CountdownSummaryText = string.Format(Text_TimeLeftSummaryTextFormat, CountdownText);
            });
        }
    }
}
