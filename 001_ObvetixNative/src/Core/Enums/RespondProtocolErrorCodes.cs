namespace Obvetix.Native.Core.Enums;

/// <summary>
/// These are the error codes that can be returned from the respond api
/// </summary>
public enum RespondProtocolErrorCodes
{
    /// <summary>
    /// The values are the codes the respond api returns, so keep the numbers as they are.
    /// </summary>
    mission_closed = 401,
    already_skipped = 402,
    cannot_skip = 405,
    already_completed = 409,
    missing_or_disabled = 404
}
