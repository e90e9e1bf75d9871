using System;
using Obvetix.Native.Data.Models;

namespace Obvetix.Native.Core.Interfaces;

/// <summary>
/// Interface to handle interaction with platform-specific crash reporting APIs (Crashes SDK)
/// </summary>
public interface IObvetixCrashReporting
{
    /// <summary>
    /// Start Crash SDK
    /// </summary>
    void Initialize();

    /// <summary>
    /// Calls the respective platform API and sets the current user id in the error log
    /// </summary>
    void SetUserID(string userID);
    
    /// <summary>
    /// Track whether the app crashed in the last session
    /// </summary>
    Task<bool> DidCrashInLastSessionAsync();

    /// <summary>
    /// Get a summary of the crash from the last session to be sent to segment
    /// </summary>    
    Task<CrashReport> GetLastSessionCrashReportAsync();

    /// <summary>
    /// Tracks the exception through Sentry
    /// </summary>
    void TrackError(Exception ex, Dictionary<string, string> properties = null);
}
