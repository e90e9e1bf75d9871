/*
 * Message data holding only the ChallengeType of a challenge.
 */
using System;
using Obvetix.Native.Data.Models.UI;

namespace Obvetix.Native.Core.MessageData
{
	public class ChallengeStartedMessage
	{
		public ChallengeType Type { get; set; }
	}
}
