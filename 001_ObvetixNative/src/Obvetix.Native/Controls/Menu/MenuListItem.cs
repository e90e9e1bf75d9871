namespace Obvetix.Native.Controls.Menu;

/// <summary>Settings menu entry with title, subtext and caret.</summary>
public class MenuListItem : MenuRowItem
{
    public static readonly BindableProperty SubtextProperty = InfoTextProperty;

    public MenuListItem() : base(nameof(MenuListItem))
    {
    }
}
