/*
 * Trailing icon kinds for an entry; None leaves it unchanged, and Lock is the only other kind.
 */
namespace Obvetix.Native.Core.Enums
{
    public enum EntryTrailingIconKind
    {
        None, // Default/unchanged
        Lock
    }
}
