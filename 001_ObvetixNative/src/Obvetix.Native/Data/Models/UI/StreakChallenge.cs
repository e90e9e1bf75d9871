// Written from its callers (ChallengeProtocol): a streak challenge shown in the challenges pill, intro and milestone popups.
namespace Obvetix.Native.Data.Models.UI
{
    public class StreakChallenge : Challenge
    {
    }
}
