using Obvetix.Native.Data.Models.UI;

namespace Obvetix.Native.Controls.Menu;

/// <summary>Settings menu entry with title, info line, caret and a badge beside the title.</summary>
public class MenuDisplayItem : MenuRowItem
{
    public static readonly BindableProperty LabelBadgeTypeProperty = BindableProperty.Create(nameof(LabelBadgeType), typeof(BadgeType), typeof(MenuDisplayItem), BadgeType.None);

    private readonly Label _badge = new Label { IsVisible = false, VerticalOptions = LayoutOptions.Center };

    public MenuDisplayItem() : base(nameof(MenuDisplayItem))
    {
        Row.ColumnDefinitions.Insert(1, new ColumnDefinition(GridLength.Auto));
        Grid.SetColumn(Row.Children.OfType<Label>().Last(), 2);
        Row.Add(_badge, 1, 0);
    }

    public BadgeType LabelBadgeType
    {
        get => (BadgeType)GetValue(LabelBadgeTypeProperty);
        set => SetValue(LabelBadgeTypeProperty, value);
    }

    protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string? propertyName = null)
    {
        base.OnPropertyChanged(propertyName);
        if (propertyName == LabelBadgeTypeProperty.PropertyName)
        {
            _badge.Text = LabelBadgeType.ToString();
            _badge.IsVisible = LabelBadgeType != BadgeType.None;
        }
    }
}
