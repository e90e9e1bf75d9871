/*
 * Message data holding a single connection flag, IsConnected.
 */
namespace Obvetix.Native.Core.MessageData
{
	public class NetworkConnectionChangedMessage
	{
		public bool IsConnected { get; set; }
	}
}
