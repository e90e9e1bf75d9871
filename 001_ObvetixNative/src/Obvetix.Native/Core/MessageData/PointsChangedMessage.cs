/*
 * Message data carrying a single integer points value.
 */
namespace Obvetix.Native.Core.MessageData
{
    public class PointsChangedMessage
    {
        public int Points { get; set; }
    }
}
