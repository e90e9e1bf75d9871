using Obvetix.Native.Core;
using Obvetix.Native.ViewModels.Actions;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Suzy.SDK.Models;

namespace Obvetix.Native.Data.Models.UI;

public class ActionGridScaleRow : PropertyClass
{
	private ActionStructureGridItem _gridRow;
	private List<ActionGridScaleColumn> _columns;
	private Guid? _selectedColumn;
	private string _selectedText;
	private bool _isHeader;
	private bool _isInstruction;
	private bool _isSpacer;
	private bool _isHorizontalLine;
	private Color _actionColor;
	private FormattedString _formattedText;
	private FormattedString _instructionText;
	private FormattedString _leftText;
	private FormattedString _rightText;

	public ActionGridScaleViewModel ViewModel { get; set; }

	public Action<ActionGridScaleRow> OnSelectedChanged { get; set; }

	public ActionStructureGridItem GridRow
	{
		get { return _gridRow; }
		set { SetProperty(ref _gridRow, value); }
	}

	public List<ActionGridScaleColumn> Columns
	{
		get { return _columns; }
		set { SetProperty(ref _columns, value); }
	}

	public Guid? SelectedColumn
	{
		get { return _selectedColumn; }
		set
		{
			if (SetProperty(ref _selectedColumn, value))
			{
				OnPropertyChanged(nameof(HasSelection));
			}
		}
	}

	public bool HasSelection
	{
		get { return SelectedColumn != null; }
	}

	public string SelectedText
	{
		get { return _selectedText; }
		set { SetProperty(ref _selectedText, value); }
	}

	public bool IsHeader
	{
		get { return _isHeader; }
		set { SetProperty(ref _isHeader, value); }
	}

	public bool IsInstruction
	{
		get { return _isInstruction; }
		set { SetProperty(ref _isInstruction, value); }
	}

	public bool IsSpacer
	{
		get { return _isSpacer; }
		set { SetProperty(ref _isSpacer, value); }
	}

	public bool IsHorizontalLine
	{
		get { return _isHorizontalLine; }
		set { SetProperty(ref _isHorizontalLine, value); }
	}

	public Color ActionColor
	{
		get { return _actionColor; }
		set { SetProperty(ref _actionColor, value); }
	}

	public FormattedString FormattedText
	{
		get { return _formattedText; }
		set { SetProperty(ref _formattedText, value); }
	}

	public FormattedString InstructionText
	{
		get { return _instructionText; }
		set { SetProperty(ref _instructionText, value); }
	}

	public FormattedString LeftText
	{
		get { return _leftText; }
		set { SetProperty(ref _leftText, value); }
	}

	public FormattedString RightText
	{
		get { return _rightText; }
		set { SetProperty(ref _rightText, value); }
	}

	// Selects one column of the row (the others are cleared); the popover, where given, shows the chosen value.
	public void SelectColumn(ActionGridScaleColumn column, VisualElement popover = null)
	{
		if (column == null)
		{
			return;
		}

		foreach (var item in Columns ?? new List<ActionGridScaleColumn>())
		{
			item.Selected = item == column;
		}

		SelectedText = column.GridItem?.ui_text;
		SelectedColumn = column.GridItem?.answer_id;

		if (popover != null)
		{
			popover.IsVisible = true;
		}

		OnSelectedChanged?.Invoke(this);
	}
}
