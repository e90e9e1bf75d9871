/*
 * Settable user ID plus event and screen tracking, each taking a property dictionary.
 */
namespace Obvetix.Native.Core.Interfaces;

public interface IAppsFlyerAnalytics 
{
    string UserId { get; set; }

    void TrackEvent(string eventName, Dictionary<string,object> properties);

    void TrackScreenView(string screen, Dictionary<string, object> properties);
}
