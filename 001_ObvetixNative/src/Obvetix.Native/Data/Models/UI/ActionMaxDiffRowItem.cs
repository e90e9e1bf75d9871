using Obvetix.Native.Core;
using Microsoft.Maui.Controls;
using Suzy.SDK.Models;

namespace Obvetix.Native.Data.Models.UI;

// One attribute of a max diff action with its low and high columns.
public class ActionMaxDiffRowItem : PropertyClass
{
	private Guid _answerID;
	private string _answer_text;
	private bool _isImageSelect;
	private string _photoSource;
	private int _priority;
	private List<ActionMaxDiffColumnItem> _columns;
	private Command _enlargeCommand;

	public Asset Asset { get; set; }

	public Func<ActionMaxDiffRowItem, Task> OnEnlargeImage { get; set; }

	public Guid AnswerID
	{
		get { return _answerID; }
		set { SetProperty(ref _answerID, value); }
	}

	public string Answer_text
	{
		get { return _answer_text; }
		set { SetProperty(ref _answer_text, value); }
	}

	public bool IsImageSelect
	{
		get { return _isImageSelect; }
		set { SetProperty(ref _isImageSelect, value); }
	}

	public string PhotoSource
	{
		get { return _photoSource; }
		set { SetProperty(ref _photoSource, value); }
	}

	public int Priority
	{
		get { return _priority; }
		set { SetProperty(ref _priority, value); }
	}

	public List<ActionMaxDiffColumnItem> Columns
	{
		get { return _columns; }
		set { SetProperty(ref _columns, value); }
	}

	public Command EnlargeCommand
	{
		get { return _enlargeCommand ??= new Command(async () => await (OnEnlargeImage?.Invoke(this) ?? Task.CompletedTask)); }
	}
}
