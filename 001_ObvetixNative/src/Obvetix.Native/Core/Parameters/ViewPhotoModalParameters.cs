/*
 * Modal parameters carrying the single MissionSlim whose photo is shown.
 */
using Suzy.SDK.Models;

namespace Obvetix.Native.Core.Parameters
{
	public class ViewPhotoModalParameters
	{
		public MissionSlim Mission { get; set; }
	}
}
