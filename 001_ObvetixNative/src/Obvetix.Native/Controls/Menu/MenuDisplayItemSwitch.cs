namespace Obvetix.Native.Controls.Menu;

/// <summary>Settings menu entry with a switch that shows <see cref="IsToggled"/>; a tap runs the row's command.</summary>
public class MenuDisplayItemSwitch : MenuRowItem
{
    public static readonly BindableProperty IsToggledProperty = BindableProperty.Create(nameof(IsToggled), typeof(bool), typeof(MenuDisplayItemSwitch));

    public MenuDisplayItemSwitch() : base(nameof(MenuDisplayItemSwitch))
    {
        var toggle = new Switch { InputTransparent = true, VerticalOptions = LayoutOptions.Center };
        toggle.SetBinding(Switch.IsToggledProperty, new Binding(nameof(IsToggled), source: this));
        Row.Add(toggle, 1, 0);
    }

    public bool IsToggled
    {
        get => (bool)GetValue(IsToggledProperty);
        set => SetValue(IsToggledProperty, value);
    }
}
