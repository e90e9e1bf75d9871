
/*
 * Carries no data; the message type alone is the signal.
 */
namespace Obvetix.Native.Core.MessageData
{
	public class RewardGoalRemovedMessage
	{
	}
}
