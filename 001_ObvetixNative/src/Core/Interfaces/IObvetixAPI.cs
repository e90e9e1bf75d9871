/*
 * Gathers the app's services behind fourteen get-only properties: the analytics, app rating, view
 * platform, Apple sign-in, feature flags, application, language, dialogs, logger, deep links,
 * popup navigation, external API and crash reporting interfaces.
 */
using Obvetix.Native.Shared;
using Mopups.Interfaces;
using Controls.UserDialogs.Maui;

namespace Obvetix.Native.Core.Interfaces;

public interface IObvetixAPI
{
    IObvetixSegmentAnalytics SegmentAnalytics { get; }

    IObvetixBrazeAnalytics BrazeAnalytics { get; }

    IObvetixAppRating AppRating { get; }

    IViewPlatform ViewPlatform { get; }

    IAppleSignInService AppleSignInService { get; }

    IAppFeatureFlagService AppFeatureFlagService { get; }

    IObvetixApplication Application { get; }

    IObvetixLanguage Language { get; }

    IUserDialogs Dialogs { get; }

    ILogger Logger { get; }

    IDeepLinkManager DeepLinkManager { get; }

    IPopupNavigation PopupNavigation { get; }

    IObvetixExternalAPI ExternalAPI { get; }

    IObvetixCrashReporting CrashReporting { get; }
}
