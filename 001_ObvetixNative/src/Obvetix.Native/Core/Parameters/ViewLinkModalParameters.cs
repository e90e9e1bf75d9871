/*
 * Modal parameters carrying the single MissionSlim whose link is shown.
 */
using Suzy.SDK.Models;

namespace Obvetix.Native.Core.Parameters
{
	public class ViewLinkModalParameters
	{
		public MissionSlim Mission { get; set; }
	}
}
