/*
 * Bundles the database, SDK and cache services passed to the constructor into one object, exposing
 * each through a read-only property.
 */
using Obvetix.Native.Data.Interfaces;

namespace Obvetix.Native.Data
{
    public class ObvetixData: IObvetixData
    {
        public ObvetixData(IObvetixDatabase database, IObvetixSDK sdk, IObvetixCache cache)
        {
            Database = database;
            SDK = sdk;
            Cache = cache;
        }
        public IObvetixDatabase Database { get; }
        public IObvetixSDK SDK { get; }
        public IObvetixCache Cache { get; }
    }
}
