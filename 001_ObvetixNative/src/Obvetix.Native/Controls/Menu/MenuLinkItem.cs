namespace Obvetix.Native.Controls.Menu;

/// <summary>Settings menu link: a title that runs its command when tapped.</summary>
public class MenuLinkItem : MenuRowItem
{
    public MenuLinkItem() : base(nameof(MenuLinkItem))
    {
    }
}
