/*
 * Message data with one IsGranted flag, which MockViewPlatform publishes.
 */
namespace Obvetix.Native.Core.MessageData
{
    public class PermissionStatusChangedMessage
    {
        public bool IsGranted { get; set; }
    }
}
