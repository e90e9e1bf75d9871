// Shim: the MQTTnet 4.x names that 003's BackdoorServiceHelper uses, on the served MQTTnet 5.
// Version 5 moved the client types from MQTTnet.Client into MQTTnet and renamed MqttFactory.
namespace MQTTnet.Client
{
    public class MqttFactory : MqttClientFactory
    {
    }
}
