using Obvetix.Native.Core;
using Obvetix.Native.ViewModels.Actions;
using Suzy.SDK.Models;

namespace Obvetix.Native.Data.Models.UI;

// One row of a custom grid action, or one column (answer) inside a row.
public class ActionCustomGridItem : PropertyClass
{
	private Guid _answerID;
	private string _text;
	private string _rowNumberText;
	private string _selectedColumnItemsText;
	private List<ActionCustomGridItem> _columns;
	private bool _isSelected;
	private bool _isMultiSelect;
	private bool _isNone;
	private bool _isLastItem;
	private bool _hasAnswer;
	private bool _hasError;
	private bool _showSeparator;
	private bool _showNextButton;
	private DateTime? _selectedStamp;

	public ActionCustomGridViewModel ViewModel { get; set; }

	public ActionStructureGridItem Option { get; set; }

	public ActionCustomGridItem ParentRowItem { get; set; }

	public Guid AnswerID
	{
		get { return _answerID; }
		set { SetProperty(ref _answerID, value); }
	}

	public string Text
	{
		get { return _text; }
		set { SetProperty(ref _text, value); }
	}

	public string RowNumberText
	{
		get { return _rowNumberText; }
		set { SetProperty(ref _rowNumberText, value); }
	}

	public string SelectedColumnItemsText
	{
		get { return _selectedColumnItemsText; }
		set { SetProperty(ref _selectedColumnItemsText, value); }
	}

	public List<ActionCustomGridItem> Columns
	{
		get { return _columns; }
		set { SetProperty(ref _columns, value); }
	}

	public bool IsSelected
	{
		get { return _isSelected; }
		set
		{
			if (SetProperty(ref _isSelected, value))
			{
				SelectedStamp = value ? DateTime.UtcNow : null;
			}
		}
	}

	public DateTime? SelectedStamp
	{
		get { return _selectedStamp; }
		set { SetProperty(ref _selectedStamp, value); }
	}

	public bool IsMultiSelect
	{
		get { return _isMultiSelect; }
		set { SetProperty(ref _isMultiSelect, value); }
	}

	public bool IsNone
	{
		get { return _isNone; }
		set { SetProperty(ref _isNone, value); }
	}

	public bool IsLastItem
	{
		get { return _isLastItem; }
		set { SetProperty(ref _isLastItem, value); }
	}

	public bool HasAnswer
	{
		get { return _hasAnswer; }
		set { SetProperty(ref _hasAnswer, value); }
	}

	public bool HasError
	{
		get { return _hasError; }
		set { SetProperty(ref _hasError, value); }
	}

	public bool ShowSeparator
	{
		get { return _showSeparator; }
		set { SetProperty(ref _showSeparator, value); }
	}

	public bool ShowNextButton
	{
		get { return _showNextButton; }
		set { SetProperty(ref _showNextButton, value); }
	}
}
