/*
 * Defines three flagged-response outcomes; None, the first, is the default value.
 */
namespace Obvetix.Native.Core.MessageData
{

    public enum FlaggedResponseType
    {
        None,
        Skip,
        Close
    }
}
