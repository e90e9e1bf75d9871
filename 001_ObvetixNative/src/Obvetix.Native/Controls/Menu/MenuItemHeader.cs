namespace Obvetix.Native.Controls.Menu;

/// <summary>Header of a settings sub-menu: its title and subtitle.</summary>
public class MenuItemHeader : Core.Elements.BaseContentView
{
    public static readonly BindableProperty HeaderTextProperty = BindableProperty.Create(nameof(HeaderText), typeof(string), typeof(MenuItemHeader));

    public static readonly BindableProperty SubheaderTextProperty = BindableProperty.Create(nameof(SubheaderText), typeof(string), typeof(MenuItemHeader));

    public MenuItemHeader() : base(nameof(MenuItemHeader))
    {
        var header = new Label { FontSize = 24 };
        header.SetBinding(Label.TextProperty, new Binding(nameof(HeaderText), source: this));
        var subheader = new Label();
        subheader.SetBinding(Label.TextProperty, new Binding(nameof(SubheaderText), source: this));
        Content = new VerticalStackLayout { Margin = new Thickness(15, 0, 15, 20), Spacing = 4, Children = { header, subheader } };
    }

    public string HeaderText
    {
        get => (string)GetValue(HeaderTextProperty);
        set => SetValue(HeaderTextProperty, value);
    }

    public string SubheaderText
    {
        get => (string)GetValue(SubheaderTextProperty);
        set => SetValue(SubheaderTextProperty, value);
    }
}
