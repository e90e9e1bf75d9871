using Obvetix.Native.Data.Models.UI;

namespace Obvetix.Native.Controls.Menu;

/// <summary>Settings menu entry with a check box that shows <see cref="CheckBoxState"/>; a tap runs the row's command.</summary>
public class MenuDisplayItemCheckbox : MenuRowItem
{
    public static readonly BindableProperty CheckBoxStateProperty = BindableProperty.Create(nameof(CheckBoxState), typeof(CheckBoxState), typeof(MenuDisplayItemCheckbox), CheckBoxState.off_enabled);

    public static readonly BindableProperty HasBottomDividerProperty = BindableProperty.Create(nameof(HasBottomDivider), typeof(bool), typeof(MenuDisplayItemCheckbox));

    private readonly CheckBox _checkBox = new CheckBox { InputTransparent = true, VerticalOptions = LayoutOptions.Center };
    private readonly BoxView _divider = new BoxView { HeightRequest = 1, IsVisible = false, VerticalOptions = LayoutOptions.End };

    public MenuDisplayItemCheckbox() : base(nameof(MenuDisplayItemCheckbox))
    {
        Row.Add(_checkBox, 1, 0);
        Row.Add(_divider, 0, 0);
        Grid.SetColumnSpan(_divider, 2);
    }

    public CheckBoxState CheckBoxState
    {
        get => (CheckBoxState)GetValue(CheckBoxStateProperty);
        set => SetValue(CheckBoxStateProperty, value);
    }

    public bool HasBottomDivider
    {
        get => (bool)GetValue(HasBottomDividerProperty);
        set => SetValue(HasBottomDividerProperty, value);
    }

    protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string? propertyName = null)
    {
        base.OnPropertyChanged(propertyName);
        if (propertyName == CheckBoxStateProperty.PropertyName)
        {
            _checkBox.IsChecked = CheckBoxState is CheckBoxState.on_enabled or CheckBoxState.on_disabled;
            _checkBox.IsEnabled = CheckBoxState is not (CheckBoxState.off_disabled or CheckBoxState.on_disabled);
        }
        else if (propertyName == HasBottomDividerProperty.PropertyName)
        {
            _divider.IsVisible = HasBottomDivider;
        }
    }
}
