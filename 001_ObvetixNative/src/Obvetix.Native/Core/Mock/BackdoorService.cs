using System.Reflection;
using MQTTnet;
using Newtonsoft.Json;
using Obvetix.Native.Core.AppPreferences;
using Obvetix.Native.Data.Interfaces;
using Obvetix.Native.Shared;
using Obvetix.Native.UITests.Data;

namespace Obvetix.Native.Core.Mock
{
    /// <summary>
    /// The UI-test backdoor: calls the mock services by MQTT topic.
    /// </summary>
    public class BackdoorService : BaseClass
    {
        private readonly IObvetixSDK _sdk;
        private readonly IAppFeatureFlagService _featureFlags;
        private IMqttClient _client;

        public BackdoorService(IObvetixSDK sdk, IAppFeatureFlagService featureFlags) : base(nameof(BackdoorService))
        {
            _sdk = sdk;
            _featureFlags = featureFlags;
        }

        public Task StartAsync()
        {
            return ExecuteMethodAsync(nameof(StartAsync), async () =>
            {
                if (_client != null)
                    return;

                var server = AppAssumptions.BACKDOOR_MQTT_SERVER.Split(':');
                _client = new MqttClientFactory().CreateMqttClient();
                _client.ApplicationMessageReceivedAsync += args =>
                {
                    string method = args.ApplicationMessage.Topic;
                    string payload = args.ApplicationMessage.ConvertPayloadToString();
                    MainThread.BeginInvokeOnMainThread(() => ExecuteMethod(nameof(StartAsync), () => Invoke(method, payload)));
                    return Task.CompletedTask;
                };
                await _client.ConnectAsync(new MqttClientOptionsBuilder()
                    .WithClientId("obvetix-app-" + Guid.NewGuid())
                    .WithTcpServer(server[0], server.Length > 1 ? int.Parse(server[1]) : MQTTServerInfo.DefaultHostPort)
                    .Build());

                var subscription = new MqttClientSubscribeOptionsBuilder();
                foreach (var field in typeof(BackdoorMethodNames).GetFields())
                    subscription.WithTopicFilter((string)field.GetValue(null));
                await _client.SubscribeAsync(subscription.Build());
            });
        }

        private void Invoke(string method, string payload)
        {
            foreach (var (target, type) in new (object, Type)[] { (_sdk, _sdk.GetType()), (null, typeof(AppPreferencesUtility)), (_featureFlags, _featureFlags.GetType()) })
            {
                var flags = BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance);
                var candidate = type.GetMethods(flags).FirstOrDefault(m => m.Name == method && m.GetParameters().Length <= 1);
                if (candidate == null)
                    continue;

                var parameters = candidate.GetParameters();
                var arguments = parameters.Length == 0
                    ? Array.Empty<object>()
                    : new[] { parameters[0].ParameterType == typeof(string) ? payload : JsonConvert.DeserializeObject(payload, parameters[0].ParameterType) };
                candidate.Invoke(target, arguments);
                Logger.LogDebug($"Backdoor {method}({payload})", nameof(Invoke));
                return;
            }

            Logger.LogDebug($"Backdoor {method}: no such method", nameof(Invoke));
        }
    }
}
