using Obvetix.Native.Core;
using Obvetix.Native.ViewModels.Actions;
using Microsoft.Maui.Controls;

namespace Obvetix.Native.Data.Models.UI;

// The low or the high choice of one max diff attribute.
public class ActionMaxDiffColumnItem : PropertyClass
{
	private Guid _answerID;
	private bool _isLowSelection;
	private bool _isSelected;

	public ActionMaxDiffViewModel ViewModel { get; set; }

	public Command Command { get; set; }

	public Guid AnswerID
	{
		get { return _answerID; }
		set { SetProperty(ref _answerID, value); }
	}

	public bool IsLowSelection
	{
		get { return _isLowSelection; }
		set { SetProperty(ref _isLowSelection, value); }
	}

	public bool IsSelected
	{
		get { return _isSelected; }
		set { SetProperty(ref _isSelected, value); }
	}
}
