/*
 * Exposes the database, SDK and cache together through one object.
 */
namespace Obvetix.Native.Data.Interfaces
{
    public interface IObvetixData
    {
        IObvetixDatabase Database { get; }
        IObvetixSDK SDK { get; }
        IObvetixCache Cache { get; }
    }
}
