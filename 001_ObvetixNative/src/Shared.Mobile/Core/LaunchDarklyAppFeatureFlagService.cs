/*
 * Answers feature-flag queries for AppFeature values from a LaunchDarkly client, mapping each enum
 * value to flag keys through its AppFeatureLaunchDarklyAttribute. Initialize or IdentifyUser
 * creates the single shared client for a context keyed by the current user's id or the Segment
 * anonymous id. Reset disposes that client so the next call creates a new one. Until a client
 * exists, each query returns its fallback value. Bool flag changes reported by the client are
 * rebroadcast as FeatureFlagChangedMessage.
 */
using Obvetix.Native.Core;
using Obvetix.Native.Core.MessageData;
using Obvetix.Native.Platforms.Android.Core;
using Obvetix.Native.Shared;
using LaunchDarkly.Sdk;
using LaunchDarkly.Sdk.Client;
using LaunchDarkly.Sdk.Client.Integrations;
using LaunchDarkly.Sdk.Client.Interfaces;
using Newtonsoft.Json;
using Suzy.SDK.Models;

namespace Obvetix.Native.Core
{
public class LaunchDarklyAppFeatureFlagService : BaseClass, IAppFeatureFlagService
{
    ILdClient _ldClient = null;

    public LaunchDarklyAppFeatureFlagService()
      : base(nameof(LaunchDarklyAppFeatureFlagService))
    {
    }

    public void Initialize()
    {
        ExecuteMethod(nameof(Initialize), delegate
        {
            // Repeated calls do nothing while a client exists, so the change handler is attached
            // once per client.
            if (_ldClient is not null)
            {
                return;
            }

            Context context = BuildUserContext();

            HttpConfigurationBuilder httpConfigurationBuilder = new HttpConfigurationBuilder();
            // LaunchDarkly HTTP traffic goes through ObvetixAndroidMessageHandler instead of the
            // default handler.
            httpConfigurationBuilder.MessageHandler(new ObvetixAndroidMessageHandler());

            Configuration launchDarklyConfig = Configuration.Builder(AppAssumptions.LAUNCH_DARKLY_MOBILE_KEY, ConfigurationBuilder.AutoEnvAttributes.Enabled)
                .Http(httpConfigurationBuilder)
                .Build();

            // Init waits up to 10 seconds for flags before returning the client.
            _ldClient = LdClient.Init(launchDarklyConfig, context, TimeSpan.FromSeconds(10));

            _ldClient.FlagTracker.FlagValueChanged += FlagTracker_FlagValueChanged;
            // Listeners are told that flags may have changed, through a message built by its
            // parameterless constructor and not tied to any one feature.
            Messaging.Send<FeatureFlagChangedMessage>();
        });

    }

    public TReturnType GetJsonVariation<TReturnType>(AppFeature appFeature)
    {
        return ExecuteFunction(nameof(GetJsonVariation), delegate
        {
            // The attribute is read from the enum field whose name matches the value. A value
            // without the attribute yields null and the default return.
            AppFeatureLaunchDarklyAttribute attribute = typeof(AppFeature).GetField(appFeature.ToString())
                ?.GetCustomAttributes(false)
                .FirstOrDefault((object t) => t is AppFeatureLaunchDarklyAttribute) as AppFeatureLaunchDarklyAttribute;

            var returnValue = default(TReturnType);
            if (attribute is null || _ldClient is null)
            {
                return returnValue;
            }

            // The global key is used unless the feature is mobile-only and its global key has no
            // variations. For example, IsMobileOnly true with DoesGlobalKeyHaveVariations false
            // selects MobileKeyName.
            var keyToUse = attribute.GlobalKeyName;

            if (attribute.IsMobileOnly && !attribute.DoesGlobalKeyHaveVariations)
            {
                keyToUse = attribute.MobileKeyName;
            }

            // LdValue.Null as the fallback marks a missing flag, which leaves
            // default(TReturnType). Otherwise the flag's JSON text is deserialized into
            // TReturnType with Newtonsoft.
            LdValue jsonValue = _ldClient.JsonVariation(keyToUse, LdValue.Null);
            if(jsonValue != LdValue.Null)
            {
                Logger.LogDebug("LD Json:\n\t"+ jsonValue.ToString());
                returnValue = JsonConvert.DeserializeObject<TReturnType>(jsonValue.ToString());
            }

            return returnValue;
        });
    }

    public int GetIntVariation(AppFeature appFeature)
    {
        return ExecuteFunction(nameof(GetIntVariation), delegate
        {
            AppFeatureLaunchDarklyAttribute attribute = typeof(AppFeature).GetField(appFeature.ToString())
                ?.GetCustomAttributes(false)
                .FirstOrDefault((object t) => t is AppFeatureLaunchDarklyAttribute) as AppFeatureLaunchDarklyAttribute;

            if(attribute is null || _ldClient is null)
            {
                return 0;
            }

            var keyToUse = attribute.GlobalKeyName;

            if (attribute.IsMobileOnly && !attribute.DoesGlobalKeyHaveVariations)
            {
                keyToUse = attribute.MobileKeyName;
            }

            // The result is 0 when the flag is missing and also when the attribute or client is
            // absent.
            return _ldClient.IntVariation(keyToUse, 0);
        });
    }

    public bool IsFeatureEnabled(AppFeature appFeature, bool isEnabledByDefault = false)
    {
        return ExecuteFunction(nameof(IsFeatureEnabled), delegate
        {
            if (_ldClient is null)
            {
                return isEnabledByDefault;
            }

            AppFeatureLaunchDarklyAttribute attribute = typeof(AppFeature).GetField(appFeature.ToString())
                ?.GetCustomAttributes(false)
                .FirstOrDefault((object t) => t is AppFeatureLaunchDarklyAttribute) as AppFeatureLaunchDarklyAttribute;

            if (attribute is null)
            {
                return isEnabledByDefault;
            }

            // The mobile key is read first, falling back to isEnabledByDefault, and mobile-only
            // features stop there. Otherwise a false mobile value returns isEnabledByDefault, and
            // a true one defers to the global key, which falls back to false. For example, with
            // default false, mobile true and global false, the result is false.
            bool isLDEnabled = _ldClient.BoolVariation(attribute.MobileKeyName, isEnabledByDefault);
            if (attribute.IsMobileOnly)
            {
                return isLDEnabled;
            }
            else if (!isLDEnabled)
            {
                return isEnabledByDefault;
            }
            return _ldClient.BoolVariation(attribute.GlobalKeyName, false);
        });
    }

    public void Reset()
    {
        ExecuteMethod(nameof(Reset), delegate
        {
            if (_ldClient is not null)
            {
                // The handler is detached before Dispose and the field is cleared, so a later
                // Initialize builds a new client with a fresh context.
                _ldClient.FlagTracker.FlagValueChanged -= FlagTracker_FlagValueChanged;
                _ldClient.Dispose();
                _ldClient = null;
            }
        });
    }

    public bool IdentifyUser()
    {
        return ExecuteFunction(nameof(IdentifyUser), delegate
        {
            // The context is built before the client check. If no client exists, Initialize
            // creates one; Identify then switches the client to this context, waits up to 10
            // seconds and returns the SDK's bool result.
            Context context = BuildUserContext();

            if (_ldClient is null)
            {
                Initialize();
            }

            return _ldClient.Identify(context, TimeSpan.FromSeconds(10));
        });
    }

    private void FlagTracker_FlagValueChanged(object sender, FlagValueChangeEvent e)
    {
        ExecuteMethod(nameof(FlagTracker_FlagValueChanged), delegate
        {
            // Only boolean flag changes are broadcast. The message names the first AppFeature
            // whose attribute reports IsForKey for the changed key, or AppFeature.Unknown if none
            // matches.
            if (e.NewValue.Type == LdValueType.Bool)
            {
                var flagChanged = AppFeature.Unknown;
                foreach (AppFeature feature in Enum.GetValues<AppFeature>())
                {
                    AppFeatureLaunchDarklyAttribute attribute = typeof(AppFeature).GetField(feature.ToString())
                        ?.GetCustomAttributes(false)
                        .FirstOrDefault((object t) => t is AppFeatureLaunchDarklyAttribute) as AppFeatureLaunchDarklyAttribute;

                    if (attribute?.IsForKey(e.Key) == true)
                    {
                        flagChanged = feature;
                        break;
                    }
                }

                Messaging.Send(new FeatureFlagChangedMessage { FeatureFlag = flagChanged });
            }

        });
    }

    private Context BuildUserContext()
    {
        return ExecuteFunction(nameof(BuildUserContext), delegate
        {
            // The context key starts as the Segment anonymous id and is replaced by the user id
            // string when a current user exists.
            var anonID = API.SegmentAnalytics.AnonymousId;

            UserSlim? user = API.Application.UserProtocol.CurrentUser;
            if (user is not null)
            {
                anonID = user.user_id.ToString();
            }

            ContextBuilder context = Context.Builder(anonID);

            if(user is not null)
            {
                if(user.created_utc != null && user.created_utc.HasValue)
                {
                    // created_utc is added as milliseconds since the Unix epoch, and only when the
                    // user has a value for it.
                    var utcTime = new DateTimeOffset(user.created_utc.Value);
                    context.Set("created_utc", utcTime.ToUnixTimeMilliseconds());
                }
            }

            return context.Build();
        });
    }

}
}
