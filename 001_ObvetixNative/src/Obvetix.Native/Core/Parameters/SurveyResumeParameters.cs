using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.ViewModels.Fragments;

namespace Obvetix.Native.Core.Parameters
{
	/// <summary>
	/// Both references stay null unless the caller sets them.
	/// </summary>
	public class SurveyResumeParameters
	{
		public Cell Cell { get; set; }
		public ToDoViewModel ToDoViewModel { get; set; }
	}
}
