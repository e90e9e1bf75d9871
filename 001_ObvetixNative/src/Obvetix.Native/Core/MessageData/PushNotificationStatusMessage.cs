/*
 * Message data holding a single IsGranted permission flag.
 */
namespace Obvetix.Native.Core.MessageData
{
	public class PushNotificationStatusMessage
	{
		public bool IsGranted { get; set; }
	}
}
