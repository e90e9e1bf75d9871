using Obvetix.Native.Core;
using Obvetix.Native.ViewModels.Actions;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Suzy.SDK.Models;

namespace Obvetix.Native.Data.Models.UI;

public class ActionGridRankItem : PropertyClass
{
	private ActionStructureGridItem _gridRow;
	private Guid? _selectedRank;
	private string _selectedRankText;
	private int _selectedRankPosition;
	private int _defaultPriority;
	private bool _isHeader;
	private bool _isInstruction;
	private bool _isSpacer;
	private bool _isDivider;
	private Color _actionColor;
	private string _text;
	private FormattedString _formattedText;
	private FormattedString _instructionText;
	private string _valuePointTopText;
	private string _valuePointBottomText;

	public ActionGridRankViewModel ViewModel { get; set; }

	public Command<ActionGridRankItem> TapCommand { get; set; }

	public ActionStructureGridItem GridRow
	{
		get { return _gridRow; }
		set { SetProperty(ref _gridRow, value); }
	}

	public Guid? SelectedRank
	{
		get { return _selectedRank; }
		set
		{
			if (SetProperty(ref _selectedRank, value))
			{
				OnPropertyChanged(nameof(HasSelection));
			}
		}
	}

	public bool HasSelection
	{
		get { return SelectedRank != null; }
	}

	public string SelectedRankText
	{
		get { return _selectedRankText; }
		set { SetProperty(ref _selectedRankText, value); }
	}

	public int SelectedRankPosition
	{
		get { return _selectedRankPosition; }
		set { SetProperty(ref _selectedRankPosition, value); }
	}

	public int DefaultPriority
	{
		get { return _defaultPriority; }
		set { SetProperty(ref _defaultPriority, value); }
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

	public bool IsDivider
	{
		get { return _isDivider; }
		set { SetProperty(ref _isDivider, value); }
	}

	public Color ActionColor
	{
		get { return _actionColor; }
		set { SetProperty(ref _actionColor, value); }
	}

	public string Text
	{
		get { return _text; }
		set { SetProperty(ref _text, value); }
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

	public string ValuePointTopText
	{
		get { return _valuePointTopText; }
		set { SetProperty(ref _valuePointTopText, value); }
	}

	public string ValuePointBottomText
	{
		get { return _valuePointBottomText; }
		set { SetProperty(ref _valuePointBottomText, value); }
	}

	// Ranked items (and the divider after them) sort by their rank position, the others by their default place.
	public int GetPriority()
	{
		return SelectedRankPosition >= 0 && (HasSelection || IsDivider) ? SelectedRankPosition : DefaultPriority;
	}
}
