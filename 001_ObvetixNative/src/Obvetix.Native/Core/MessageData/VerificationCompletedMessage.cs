/*
 * Message data pairing a VerificationType with the VerificationOrigination the verification came
 * from.
 */
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Data.Models.UI;

namespace Obvetix.Native.Core.MessageData
{
	public class VerificationCompletedMessage
	{
		public VerificationType VerificationType { get; set; }
		public VerificationOrigination Origination { get; set; }
	}
}
