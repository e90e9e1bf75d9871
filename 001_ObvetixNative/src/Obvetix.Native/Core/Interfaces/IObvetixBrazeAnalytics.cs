/*
 * Switch user, log named custom events with optional values, and flush.
 */
namespace Obvetix.Native.Core.Interfaces;

public interface IObvetixBrazeAnalytics
{
    void ChangeUser(string userId);

    void LogCustomEvent(string eventName, Dictionary<string, object> values = null);

    void Flush();
}
