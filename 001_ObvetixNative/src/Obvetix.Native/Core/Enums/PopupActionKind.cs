/*
 * Three lowercase members; ToString returns names such as permanent_negative verbatim.
 */
namespace Obvetix.Native.Core.Enums;

public enum PopupActionKind
{
    confirmation,
    negative,
    permanent_negative,
}
