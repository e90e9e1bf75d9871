/*
 * Five lowercase members; none is zero, the default, and ToString returns these exact names.
 */
namespace Obvetix.Native.Core.Enums;

public enum LoadingAnimationState
{
    none,
    start,
    stop,
    error,
    success,
}
