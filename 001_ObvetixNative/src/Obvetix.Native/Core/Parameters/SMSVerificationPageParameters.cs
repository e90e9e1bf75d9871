/*
 * Page parameters carrying only the RegisterInput used for SMS verification.
 */
using Suzy.SDK.Models.Requests;

namespace Obvetix.Native.Core.Parameters
{
	public class SMSVerificationPageParameters
	{
		public RegisterInput RegisterInput { get; set; }
	}
}
