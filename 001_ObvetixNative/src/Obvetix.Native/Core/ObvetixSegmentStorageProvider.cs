using Segment.Analytics;
using Segment.Analytics.Utilities;

namespace Obvetix.Native.Core
{
    /// <summary>
    /// Where Segment keeps its events until they are sent: a folder of the app's data (by default its data folder).
    /// </summary>
    public class ObvetixSegmentStorageProvider : IStorageProvider
    {
        public ObvetixSegmentStorageProvider(string directory)
        {
            Directory = directory ?? Path.Combine(FileSystem.AppDataDirectory, "segment");
        }

        public string Directory { get; }

        public Configuration Configuration { get; set; }
    }
}
