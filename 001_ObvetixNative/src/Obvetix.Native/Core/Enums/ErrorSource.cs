/*
 * Where an error came from; unknown is the zero default.
 */
namespace Obvetix.Native.Core.Enums
{
    public enum ErrorSource
    {
        unknown,
        backend,
        frontend
    }
}
