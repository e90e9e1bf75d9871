/*
 * Message data holding a single FlaggedResponseType value.
 */
namespace Obvetix.Native.Core.MessageData
{
	public class MissionFlaggedMessage
	{
		public FlaggedResponseType FlaggedResponseType { get; set; }
	}
}
