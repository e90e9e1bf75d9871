using System;
using System.Threading.Tasks;

namespace Obvetix.Native.Core.Parameters
{
	/// <summary>
	/// URL is null unless set, and CloseFunc may be left null, so callers must check before
	/// awaiting it.
	/// </summary>
	public class WebPageParameters
	{
		public string URL { get; set; }

		//Additional steps that need to be done after returning to a previous page
		public Func<Task> CloseFunc { get; set; }

		//Name of the page to be tracked in Segment
		public string AnalyticsPageName { get; set; }
	}
}
