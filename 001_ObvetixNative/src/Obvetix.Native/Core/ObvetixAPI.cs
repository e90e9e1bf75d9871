using Controls.UserDialogs.Maui;
using Mopups.Interfaces;
using Obvetix.Native.Core.Interfaces;
using Obvetix.Native.Shared;

namespace Obvetix.Native.Core
{
    /// <summary>
    /// The app's services, each taken from the service provider when it is asked for.
    /// </summary>
    public class ObvetixAPI : IObvetixAPI
    {
        public IObvetixSegmentAnalytics SegmentAnalytics => ServiceHelper.GetService<IObvetixSegmentAnalytics>();

        public IObvetixBrazeAnalytics BrazeAnalytics => ServiceHelper.GetService<IObvetixBrazeAnalytics>();

        public IObvetixAppRating AppRating => ServiceHelper.GetService<IObvetixAppRating>();

        public IViewPlatform ViewPlatform => ServiceHelper.GetService<IViewPlatform>();

        public IAppleSignInService AppleSignInService => ServiceHelper.GetService<IAppleSignInService>();

        public IAppFeatureFlagService AppFeatureFlagService => ServiceHelper.GetService<IAppFeatureFlagService>();

        public IObvetixApplication Application => ServiceHelper.GetService<IObvetixApplication>();

        public IObvetixLanguage Language => ServiceHelper.GetService<IObvetixLanguage>();

        public IUserDialogs Dialogs => ServiceHelper.GetService<IUserDialogs>() ?? UserDialogs.Instance;

        public ILogger Logger => ServiceHelper.GetService<ILogger>();

        public IDeepLinkManager DeepLinkManager => ServiceHelper.GetService<IDeepLinkManager>();

        public IPopupNavigation PopupNavigation => ServiceHelper.GetService<IPopupNavigation>();

        public IObvetixExternalAPI ExternalAPI => ServiceHelper.GetService<IObvetixExternalAPI>();

        public IObvetixCrashReporting CrashReporting => ServiceHelper.GetService<IObvetixCrashReporting>();
    }
}
