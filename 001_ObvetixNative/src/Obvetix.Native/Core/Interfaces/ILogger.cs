using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Obvetix.Native.Core.Interfaces;

/// <summary>
/// Interface to handle interaction with platform-specific logging APIs.
/// </summary>
public interface ILogger
{
    /// <summary>
    /// Logs a debug message
    /// </summary>
    public void LogDebug(string message, [CallerMemberName] string caller = null);

    /// <summary>
    /// Logs the error to the platform-specific console and to Sentry
    /// </summary>
    /// <param name="source">The method in which the function was raised</param>
    /// <param name="ex">The entire exception (not just the message, stack context is helpful)</param>
    /// <param name="properties">Custom properties/context that will be attached to the exception in Sentry</param>
    public void LogError(string source, Exception ex, Dictionary<string, string> properties = null);
}
