using System.Windows.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Elements;

namespace Obvetix.Native.Controls.Menu;

/// <summary>
/// Base row of the settings menu items: title, info line and caret.
/// </summary>
public abstract class MenuRowItem : BaseContentView
{
    public static readonly BindableProperty LabelTextProperty = BindableProperty.Create(nameof(LabelText), typeof(string), typeof(MenuRowItem));

    public static readonly BindableProperty InfoTextProperty = BindableProperty.Create(nameof(InfoText), typeof(string), typeof(MenuRowItem));

    public static readonly BindableProperty HasCaretProperty = BindableProperty.Create(nameof(HasCaret), typeof(bool), typeof(MenuRowItem));

    public static readonly BindableProperty OnTappedCommandProperty = BindableProperty.Create(nameof(OnTappedCommand), typeof(ICommand), typeof(MenuRowItem));

    protected MenuRowItem(string trackPrefix) : base(trackPrefix)
    {
        var title = new Label { VerticalOptions = LayoutOptions.Center };
        title.SetBinding(Label.TextProperty, new Binding(nameof(LabelText), source: this));
        title.SetDynamicResource(Label.TextColorProperty, "ThemeText");

        var info = new Label { VerticalOptions = LayoutOptions.Center };
        info.SetBinding(Label.TextProperty, new Binding(nameof(InfoText), source: this));

        var caret = new Label { Text = ObveTixIcons.AngleRight, VerticalOptions = LayoutOptions.Center };
        caret.SetBinding(IsVisibleProperty, new Binding(nameof(HasCaret), source: this));

        Row = new Grid { Padding = new Thickness(16, 8), ColumnDefinitions = { new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Auto) } };
        Row.Add(new VerticalStackLayout { Spacing = 4, Children = { title, info } }, 0, 0);
        Row.Add(caret, 1, 0);
        Content = Row;

        var tap = new TapGestureRecognizer();
        tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(nameof(OnTappedCommand), source: this));
        GestureRecognizers.Add(tap);
    }

    protected Grid Row { get; }

    public string LabelText
    {
        get => (string)GetValue(LabelTextProperty);
        set => SetValue(LabelTextProperty, value);
    }

    public string InfoText
    {
        get => (string)GetValue(InfoTextProperty);
        set => SetValue(InfoTextProperty, value);
    }

    public bool HasCaret
    {
        get => (bool)GetValue(HasCaretProperty);
        set => SetValue(HasCaretProperty, value);
    }

    public ICommand OnTappedCommand
    {
        get => (ICommand)GetValue(OnTappedCommandProperty);
        set => SetValue(OnTappedCommandProperty, value);
    }
}
