/*
 * Opens a shared MQTT connection to the public Eclipse broker for UI tests, then lets tests
 * publish messages over it and close it. ConnectClientAsync builds the client, stores it in the
 * static MqttClient field, optionally attaches a receive handler, retries the connection and
 * subscribes to topics. SendMessageAsync and DisconnectClientAsync use that same field, so
 * ConnectClientAsync must run first or they do nothing.
 */
using System;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using MQTTnet;
using MQTTnet.Client;
using MQTTnet.Packets;
using MQTTnet.Protocol;

namespace Obvetix.Native.UITests.Data
{
    public static class BackdoorServiceHelper
    {
        /// <summary>
        /// Shared by every method here; null until ConnectClientAsync has run.
        /// </summary>
        public static IMqttClient MqttClient;

        public static async Task ConnectClientAsync(Func<MqttApplicationMessageReceivedEventArgs, Task> messageReceivedHandler = null)
        {
            var mqttFactory = new MqttFactory();
            IMqttClient mqttClient = mqttFactory.CreateMqttClient();

            // A new GUID client id on each call; each connect attempt times out after two seconds.
            MqttClientOptions mqttClientOptions = new MqttClientOptionsBuilder()
                .WithClientId(Guid.NewGuid().ToString())
                .WithTcpServer("mqtt.eclipseprojects.io", 1883, AddressFamily.Unspecified)
                .WithTimeout(TimeSpan.FromSeconds(2))
                .Build();

            MqttClient = mqttClient;

            if (messageReceivedHandler != null)
                MqttClient.ApplicationMessageReceivedAsync += messageReceivedHandler;

            // errorCounter rises before each attempt and the loop runs while it is at most 5, so
            // there are up to six attempts (counter 1 to 6), one second apart.
            var errorCounter = 0;
            var counterMax = 5;
            var isTryingToConnect = true;

            // repetetive connection attempts
            while (isTryingToConnect && errorCounter <= counterMax)
            {
                try
                {
                    errorCounter++;
                    await MqttClient.ConnectAsync(mqttClientOptions, CancellationToken.None);
                    isTryingToConnect = false;
                }
                catch
                {
                    await Task.Delay(1000);
                }
            }


            // Checked after the loop because connection failures are swallowed inside it.
            if (!MqttClient.IsConnected)
            {
                throw new Exception("MQTT client could not be established");
            }


            // Each public field name of BackdoorMethodNames becomes a subscribed topic.
            foreach (var field in typeof(BackdoorMethodNames).GetFields())
            {
                 await MqttClient.SubscribeAsync(field.Name, MqttQualityOfServiceLevel.AtMostOnce);    
            }

           
        }



        public static async Task DisconnectClientAsync()
        {
            if (MqttClient is not null)
                await MqttClient.DisconnectAsync();
        }

        public static async Task SendMessageAsync(string topic, string parameter)
        {
            var backdoorMessage = new MqttApplicationMessageBuilder()
                .WithTopic(topic)
                .WithPayload(parameter)
                .WithQualityOfServiceLevel(MqttQualityOfServiceLevel.ExactlyOnce)
                .WithRetainFlag(false)
                .Build();

            // Publishing is skipped if no client was ever created.
            if (MqttClient is not null)
                await MqttClient.PublishAsync(backdoorMessage, CancellationToken.None);
        }

    }
}
