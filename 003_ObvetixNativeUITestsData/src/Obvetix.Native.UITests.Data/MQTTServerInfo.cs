namespace Obvetix.Native.UITests.Data;

/// <summary>
/// Endpoint info for connecting to a server implementing the MQTT protocol.
/// </summary>
public static class MQTTServerInfo
{
    /// <summary>
    /// 1883 is the standard MQTT port without TLS.
    /// </summary>
    public const int DefaultHostPort = 1883;
    public const string DefaultServerName = "mqtt.eclipseprojects.io";
}
