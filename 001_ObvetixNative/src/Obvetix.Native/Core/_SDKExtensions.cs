using Suzy.SDK.Models;

namespace Obvetix.Native.Core
{
    public static class _SDKExtensions
    {
        /// <summary>
        /// A member may ask for more missions once past onboarding and the tutorial.
        /// </summary>
        public static bool AllowMissionRefresh(UserSlim user)
        {
            return user != null && !user.IsUserOnboardingOrTutorial();
        }
    }
}
