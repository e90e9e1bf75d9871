/*
 * Message data pairing a success flag with a URL string.
 */
namespace Obvetix.Native.Core.MessageData
{
	public class FriendReferralMessage
	{
		public bool IsSuccess { get; set; }
		public string Url { get; set; }
	}
}
