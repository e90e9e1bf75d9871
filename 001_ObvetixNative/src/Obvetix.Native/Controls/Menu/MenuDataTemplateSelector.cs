using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI;
using MenuItem = Obvetix.Native.Data.Models.UI.MenuItem;

namespace Obvetix.Native.Controls.Menu;

/// <summary>Picks the settings menu's item template by the item's <see cref="MenuItemKind"/>.</summary>
public class MenuDataTemplateSelector : BaseDataTemplateSelector
{
    public DataTemplate MenuListHeadItemTemplate { get; set; }
    public DataTemplate MenuListItemTemplate { get; set; }
    public DataTemplate MenuListEntryItemTemplate { get; set; }
    public DataTemplate MenuDividerItemTemplate { get; set; }
    public DataTemplate MenuDisplayItemTemplate { get; set; }
    public DataTemplate MenuLinkItemTemplate { get; set; }
    public DataTemplate MenuBlockDisplayItemTemplate { get; set; }
    public DataTemplate MenuListHeaderDisplayItemTemplate { get; set; }
    public DataTemplate MenuDisplayItemSwitchTemplate { get; set; }
    public DataTemplate MenuDisplayItemCheckboxTemplate { get; set; }
    public DataTemplate MenuButtonItemTemplate { get; set; }
    public DataTemplate MenuListLabelItemTemplate { get; set; }

    protected override DataTemplate OnSelectTemplate(object item, BindableObject container) =>
        ExecuteFunction<DataTemplate>(nameof(OnSelectTemplate), () =>
        {
            switch ((item as MenuItem)?.Kind)
            {
                case MenuItemKind.MenuListHeadItem:
                    return MenuListHeadItemTemplate;
                case MenuItemKind.MenuListEntryItem:
                    return MenuListEntryItemTemplate;
                case MenuItemKind.MenuDividerItem:
                    return MenuDividerItemTemplate;
                case MenuItemKind.MenuDisplayItem:
                    return MenuDisplayItemTemplate;
                case MenuItemKind.MenuLinkItem:
                    return MenuLinkItemTemplate;
                case MenuItemKind.MenuBlockDisplayItem:
                    return MenuBlockDisplayItemTemplate;
                case MenuItemKind.MenuListHeaderDisplayItem:
                    return MenuListHeaderDisplayItemTemplate;
                case MenuItemKind.MenuDisplayItemSwitch:
                    return MenuDisplayItemSwitchTemplate;
                case MenuItemKind.MenuDisplayItemCheckbox:
                    return MenuDisplayItemCheckboxTemplate;
                case MenuItemKind.MenuButtonItem:
                    return MenuButtonItemTemplate;
                case MenuItemKind.MenuListLabelItem:
                    return MenuListLabelItemTemplate;
                default:
                    return MenuListItemTemplate;
            }
        });
}
