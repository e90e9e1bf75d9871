/*
 * Respond error codes; the last three names reuse earlier members' values, so formatting such a
 * value may yield either name.
 */
namespace Obvetix.Native.Shared
{
    public enum RespondProtocolErrorCodes
    {
        mission_closed  = 401,
        already_skipped = 402,
        cannot_skip = 405,
        already_completed = 409,
        missing_or_disabled = 404,
        UserIsBlocked = 403,
        NotFound = missing_or_disabled,
        MissionLocked = already_skipped,
        MissionStale = already_completed
    }
}
