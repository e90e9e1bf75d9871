using Obvetix.Native.Core;
using Microsoft.Maui.Graphics;
using Suzy.SDK.Models;

namespace Obvetix.Native.Data.Models.UI;

public class ActionGridScaleColumn : PropertyClass
{
	private ActionStructureGridItem _gridItem;
	private Color _actionColor;
	private bool _selected;

	public ActionStructureGridItem GridItem
	{
		get { return _gridItem; }
		set { SetProperty(ref _gridItem, value); }
	}

	public Color ActionColor
	{
		get { return _actionColor; }
		set
		{
			if (SetProperty(ref _actionColor, value))
			{
				OnPropertyChanged(nameof(BackgroundColor));
			}
		}
	}

	public bool Selected
	{
		get { return _selected; }
		set { SetProperty(ref _selected, value); }
	}

	// The selected column's number shows in white on the action colour.
	public Color BackgroundColor
	{
		get { return ActionColor; }
	}

	public Color TextColor
	{
		get { return Colors.White; }
	}
}
