/*
 * Registers the app's services, pages and view models with the MAUI dependency container, and
 * configures Sentry on the app builder. InjectObvetix first adds fixed interface-to-class
 * singletons. In UI-test mode it then registers several of those interfaces again with mock
 * classes. Finally it scans the executing assembly by namespace and name convention to add data
 * services, protocols, view models, pages and modals. The container resolves a single service from
 * its last registration, so the order of these calls decides which implementation each interface
 * gets. BuildSentry is a separate builder extension that only sets Sentry options.
 */
using Obvetix.Native.Core.Interfaces;
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.Data;
using Obvetix.Native.Data.Interfaces;
using Obvetix.Native.Platforms.Android.Core;
using Obvetix.Native.Shared;
using Controls.UserDialogs.Maui;
using Mopups.Interfaces;
using Mopups.Services;
using Sentry;
using Sentry.Maui;
using Sentry.Protocol;
using Suzy.SDK.Exceptions;
using System.Reflection;

namespace Obvetix.Native.Core
{
    public static class DependencyInjector
    {
        public static MauiAppBuilder InjectObvetix(this MauiAppBuilder builder)
        {
            // Each step runs inside CoreUtility.ExecuteFunction under a name label. The builder is
            // returned so this call can be chained with other builder extensions.
            return CoreUtility.ExecuteFunction("DependencyInjector.InjectObvetix", delegate
            {
                builder.Services.AddSingleton<ILogger, Logger>();
                builder.Services.AddSingleton<IObvetixLanguage, ObvetixLanguage>();
                builder.Services.AddSingleton<IObvetixAPI, ObvetixAPI>();
                builder.Services.AddSingleton<IObvetixApplication, ObvetixApplication>();
                builder.Services.AddSingleton<IAppleSignInService, AppleSignInService>();
                builder.Services.AddSingleton<IObvetixAppRating, ObvetixAppRating>();
                builder.Services.AddSingleton<IObvetixCrashReporting, ObvetixSentryCrashReporting>();
                builder.Services.AddSingleton<IViewPlatform, ViewPlatform>();
                builder.Services.AddSingleton<IObvetixExternalAPI, ObvetixExternalAPI>();
                builder.Services.AddSingleton<IObvetixSegmentAnalytics, ObvetixSegmentAnalytics>();
                builder.Services.AddSingleton<IObvetixBrazeAnalytics, ObvetixBrazeAnalytics>();
                builder.Services.AddSingleton<IAppFeatureFlagService, LaunchDarklyAppFeatureFlagService>();
                builder.Services.AddSingleton<IAppsFlyerAnalytics, AppsFlyerAnalytics>();
                builder.Services.AddSingleton<IObvetixSDK, ObvetixSDK>();
                builder.Services.AddSingleton<IDeepLinkManager, DeepLinkManager>();
                // Popup navigation and user dialogs are registered as existing shared instances
                // rather than as types, so the container hands out those same objects.
                builder.Services.AddSingleton<IPopupNavigation>(MopupService.Instance);
                builder.Services.AddSingleton<IUserDialogs>(UserDialogs.Instance);
                // Mock registrations come after the real ones for the same interfaces, so
                // resolving IObvetixSDK, IViewPlatform and the others returns the mock. The
                // earlier real registrations stay in the collection.
                if (AppAssumptions.IsUITestMode)
                    RegisterMockServices(builder.Services);
                // The convention scans run after the explicit registrations. Any interface they
                // register again takes precedence in the same way.
                RegisterDataServices(builder.Services);
                RegisterProtocols(builder.Services);
                RegisterViewModels(builder.Services);
                RegisterPages(builder.Services);
                RegisterModals(builder.Services);
                return builder;
            });
        }

        /// <summary>
        /// UI-test mode: canned data and recording services in place of the backend and the outside services.
        /// </summary>
        private static void RegisterMockServices(IServiceCollection serviceCollection)
        {
            serviceCollection.AddSingleton<IObvetixSDK, MockObvetixSDK>();
            serviceCollection.AddSingleton<IViewPlatform, Mock.MockViewPlatform>();
            serviceCollection.AddSingleton<IObvetixCrashReporting, Mock.MockCrashReporting>();
            serviceCollection.AddSingleton<IObvetixExternalAPI, Mock.MockExternalAPI>();
            serviceCollection.AddSingleton<IObvetixSegmentAnalytics, Mock.MockSegmentAnalytics>();
            serviceCollection.AddSingleton<IObvetixBrazeAnalytics, Mock.MockBrazeAnalytics>();
            serviceCollection.AddSingleton<IAppsFlyerAnalytics, Mock.MockAppsFlyerAnalytics>();
            serviceCollection.AddSingleton<IAppFeatureFlagService, UITests.Data.Services.MockFeatureFlagService>();
            // BackdoorService is registered only by its concrete type, with no interface.
            serviceCollection.AddSingleton<Mock.BackdoorService>();
        }

        /// <summary>
        /// Adds each type whose namespace begins with Obvetix.Native.Pages and whose name ends in
        /// Page as transient, so every resolution builds a new page. FriendReferralsPage is left
        /// out by name. Types with no namespace are dropped by the whitespace check before
        /// StartsWith runs.
        /// </summary>
        private static void RegisterPages(IServiceCollection serviceCollection)
        {
            CoreUtility.ExecuteMethod("DependencyInjector.RegisterPages", delegate
            {
                foreach (Type item in (from t in Assembly.GetExecutingAssembly().GetTypes()
                                       where !string.IsNullOrWhiteSpace(t.Namespace) && t.Namespace.StartsWith("Obvetix.Native.Pages") && t.Name.EndsWith("Page") && t.Name != "FriendReferralsPage"
                                       select t).ToList())
                {
                    serviceCollection.AddTransient(item);
                }
            });
        }

        /// <summary>
        /// Runs the same scan for modals, where a name ending in Modal or Popup qualifies. For
        /// example, a type named SharePopup in Obvetix.Native.Modals.Share would be added as
        /// transient.
        /// </summary>
        private static void RegisterModals(IServiceCollection serviceCollection)
        {
            CoreUtility.ExecuteMethod("DependencyInjector.RegisterModals", delegate
            {
                foreach (Type item in (from t in Assembly.GetExecutingAssembly().GetTypes()
                                       where !string.IsNullOrWhiteSpace(t.Namespace) && t.Namespace.StartsWith("Obvetix.Native.Modals") && (t.Name.EndsWith("Modal") || t.Name.EndsWith("Popup"))
                                       select t).ToList())
                {
                    serviceCollection.AddTransient(item);
                }
            });
        }

        /// <summary>
        /// View models are transient too. Abstract classes and interfaces are excluded, so only
        /// types the container can construct are added.
        /// </summary>
        private static void RegisterViewModels(IServiceCollection serviceCollection)
        {
            CoreUtility.ExecuteMethod("DependencyInjector.RegisterViewModels", delegate
            {
                foreach (Type item in (from t in Assembly.GetExecutingAssembly().GetTypes()
                                       where t.Namespace != null && t.Namespace.StartsWith("Obvetix.Native.ViewModels") && t.Name.EndsWith("ViewModel") && !t.IsAbstract && !t.IsInterface
                                       select t).ToList())
                {
                    serviceCollection.AddTransient(item);
                }
            });
        }

        /// <summary>
        /// Pairs each non-abstract class named ...Protocol in exactly the
        /// Obvetix.Native.Core.Protocols namespace with an interface and registers the pair as a
        /// singleton. Names starting with Mock are skipped.
        /// </summary>
        private static void RegisterProtocols(IServiceCollection serviceCollection)
        {
            CoreUtility.ExecuteMethod("DependencyInjector.RegisterProtocols", delegate
            {
                Type[] types = Assembly.GetExecutingAssembly().GetTypes();
                foreach (Type item in (from t in types
                                       where t.Namespace == "Obvetix.Native.Core.Protocols" && !t.Name.StartsWith("Mock") && t.Name.EndsWith("Protocol") && !t.IsAbstract
                                       select t).ToList())
                {
                    // The interface is found by simple name across the whole assembly, in any
                    // namespace: for a class XProtocol it takes the first type named IXProtocol. A
                    // class with no such type is skipped without error.
                    Type type = types.FirstOrDefault((Type t) => t.Name == "I" + item.Name);
                    if (type != null)
                    {
                        serviceCollection.AddSingleton(type, item);
                    }
                }
            });
        }

        private static void RegisterDataServices(IServiceCollection serviceCollection)
        {
            CoreUtility.ExecuteMethod("DependencyInjector.RegisterDataServices", delegate
            {
                Type[] types = Assembly.GetExecutingAssembly().GetTypes();
                // Data services are types in exactly Obvetix.Native.Data whose names start with
                // Obvetix, excluding names that contain Assumptions or ObvetixSDK. Because of that
                // exclusion, no ObvetixSDK-named type is registered here after the explicit or
                // mock IObvetixSDK registration.
                foreach (Type item in (from t in types
                                       where t.Namespace == "Obvetix.Native.Data" && t.Name.StartsWith("Obvetix") && !t.Name.Contains("Assumptions") && t.Name != "ObvetixSDKMobile" && !t.Name.Contains("ObvetixSDK")
                                       select t).ToList())
                {
                    // This uses the same I-prefix name pairing as the protocols; a class with no
                    // matching interface is skipped.
                    Type type = types.FirstOrDefault((Type t) => t.Name == "I" + item.Name);
                    if (type != null)
                    {
                        serviceCollection.AddSingleton(type, item);
                    }
                }
            });
        }

        public static MauiAppBuilder BuildSentry(this MauiAppBuilder mauiAppBuilder)
        {
            return CoreUtility.ExecuteFunction("DependencyInjector.BuildSentry", delegate
            {
                // Sentry keeps at most 100 breadcrumbs and filters out events for
                // EndpointTimeoutException. A traces sample rate of 0.0 sends no performance
                // traces.
                mauiAppBuilder.UseSentry(delegate (SentryMauiOptions options)
                {
                    options.Dsn = AppAssumptions.SENTRY_DNS;
                    options.MaxBreadcrumbs = 100;
                    options.AddExceptionFilterForType<EndpointTimeoutException>();
                    options.TracesSampleRate = 0.0;
                });
                return mauiAppBuilder;
            });
        }
    }
}
