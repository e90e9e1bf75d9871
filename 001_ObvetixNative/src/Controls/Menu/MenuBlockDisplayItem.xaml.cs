/*
 * Menu item view that exposes a bindable FormattedString LabelText with no default value; the
 * constructor only loads the XAML and passes the class name to the base view.
 */
namespace Obvetix.Native.Controls.Menu;

public partial class MenuBlockDisplayItem : Core.Elements.BaseContentView
{
    public static readonly BindableProperty LabelTextProperty = BindableProperty.Create(nameof(LabelText), typeof(FormattedString), typeof(MenuBlockDisplayItem));

    public MenuBlockDisplayItem() : base(nameof(MenuBlockDisplayItem))
    {
        InitializeComponent();
    }

    public FormattedString LabelText
    {
        get => (FormattedString)GetValue(LabelTextProperty);
        set => SetValue(LabelTextProperty, value);
    }
}
