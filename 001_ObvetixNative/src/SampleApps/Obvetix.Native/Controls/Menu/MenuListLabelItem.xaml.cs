/*
 * Presents a menu list item whose text comes from a one-way bindable string property.
 */
namespace Obvetix.Native.Controls.Menu;

public partial class MenuListLabelItem : Core.Elements.BaseContentView
{
    public MenuListLabelItem() : base(nameof(MenuListLabelItem))
	{
		InitializeComponent();
	}

    /// <summary>
    /// LabelText stays null until a binding or setter supplies a value; one-way binding carries
    /// source changes into the view but not back.
    /// </summary>
    public static readonly BindableProperty LabelTextProperty =
        BindableProperty.Create(
            propertyName: nameof(LabelText),
            returnType: typeof(string),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay,
            declaringType: typeof(MenuListLabelItem));

    public string LabelText
    {
        // Goes through the bindable property store so bindings and styles see the same value.
        get => (string)GetValue(LabelTextProperty);
        set => SetValue(LabelTextProperty, value);
    }
}
