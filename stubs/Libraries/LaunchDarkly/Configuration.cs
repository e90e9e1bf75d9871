// Stand-in for LaunchDarkly.ClientSdk (not served): the client configuration. Nothing connects anywhere:
// the flags come from flags.json (see LdClient).
using LaunchDarkly.Sdk.Client.Integrations;

namespace LaunchDarkly.Sdk.Client
{
    public class Configuration
    {
        internal Configuration(string mobileKey, HttpConfigurationBuilder? http)
        {
            MobileKey = mobileKey;
            Http = http;
        }

        public string MobileKey { get; }

        internal HttpConfigurationBuilder? Http { get; }

        public static ConfigurationBuilder Builder(string mobileKey, ConfigurationBuilder.AutoEnvAttributes autoEnvAttributes)
            => new(mobileKey);
    }

    public class ConfigurationBuilder
    {
        public enum AutoEnvAttributes
        {
            Enabled,
            Disabled
        }

        readonly string _mobileKey;
        HttpConfigurationBuilder? _http;

        internal ConfigurationBuilder(string mobileKey)
        {
            _mobileKey = mobileKey;
        }

        public ConfigurationBuilder Http(HttpConfigurationBuilder httpConfigurationBuilder)
        {
            _http = httpConfigurationBuilder;
            return this;
        }

        public Configuration Build() => new(_mobileKey, _http);
    }
}

namespace LaunchDarkly.Sdk.Client.Integrations
{
    public class HttpConfigurationBuilder
    {
        internal HttpMessageHandler? Handler { get; private set; }

        public HttpConfigurationBuilder MessageHandler(HttpMessageHandler messageHandler)
        {
            Handler = messageHandler;
            return this;
        }
    }
}
