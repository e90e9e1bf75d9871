using Controls.UserDialogs.Maui;
using Mopups.Interfaces;
using Obvetix.Native.Core.Interfaces;
using Obvetix.Native.Shared;

namespace Obvetix.Native.Core
{
    /// <summary>
    /// Static access to the registered <see cref="IObvetixAPI"/>.
    /// </summary>
    public static class API
    {
        public static IObvetixAPI Current => ServiceHelper.GetService<IObvetixAPI>();

        public static IObvetixSegmentAnalytics SegmentAnalytics => Current.SegmentAnalytics;

        public static IObvetixBrazeAnalytics BrazeAnalytics => Current.BrazeAnalytics;

        public static IObvetixAppRating AppRating => Current.AppRating;

        public static IViewPlatform ViewPlatform => Current.ViewPlatform;

        public static IAppleSignInService AppleSignInService => Current.AppleSignInService;

        public static IAppFeatureFlagService AppFeatureFlagService => Current.AppFeatureFlagService;

        public static IObvetixApplication Application => Current.Application;

        public static IObvetixLanguage Language => Current.Language;

        public static IUserDialogs Dialogs => Current.Dialogs;

        public static ILogger Logger => Current.Logger;

        public static IDeepLinkManager DeepLinkManager => Current.DeepLinkManager;

        public static IPopupNavigation PopupNavigation => Current.PopupNavigation;

        public static IObvetixExternalAPI ExternalAPI => Current.ExternalAPI;

        public static IObvetixCrashReporting CrashReporting => Current.CrashReporting;
    }
}
