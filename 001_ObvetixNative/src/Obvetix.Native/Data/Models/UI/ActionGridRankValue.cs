using Obvetix.Native.Core;
using Suzy.SDK.Models;

namespace Obvetix.Native.Data.Models.UI;

public class ActionGridRankValue : PropertyClass
{
	private ActionStructureGridItem _gridItem;
	private bool _selected;
	private bool _isBlank;
	private string _text;

	public ActionStructureGridItem GridItem
	{
		get { return _gridItem; }
		set { SetProperty(ref _gridItem, value); }
	}

	public bool Selected
	{
		get { return _selected; }
		set { SetProperty(ref _selected, value); }
	}

	public bool IsBlank
	{
		get { return _isBlank; }
		set { SetProperty(ref _isBlank, value); }
	}

	public string Text
	{
		get { return _text; }
		set { SetProperty(ref _text, value); }
	}
}
