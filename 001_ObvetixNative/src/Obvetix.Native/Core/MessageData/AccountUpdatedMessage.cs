/*
 * Carries no data; the message type alone is the signal.
 */
using Obvetix.Native.Core.Interfaces;
using Obvetix.Native.Data.Models;
using Obvetix.Native.Data.Models.UI;

namespace Obvetix.Native.Core.MessageData
{
	public class AccountUpdatedMessage
	{
	}
}
