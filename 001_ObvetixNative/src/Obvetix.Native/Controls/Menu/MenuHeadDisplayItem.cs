namespace Obvetix.Native.Controls.Menu;

/// <summary>Section heading of the settings menu (title, info line, caret).</summary>
public class MenuHeadDisplayItem : MenuRowItem
{
    public MenuHeadDisplayItem() : base(nameof(MenuHeadDisplayItem))
    {
    }
}
