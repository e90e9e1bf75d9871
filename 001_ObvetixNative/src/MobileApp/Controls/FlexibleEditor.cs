/*
 * Extends the MAUI Editor with five bindable settings: two height bounds, two flags and a command.
 * The class has no logic of its own. It only stores these values for whatever renders or observes
 * the control.
 */
using System.Windows.Input;
using Microsoft.Maui.Controls;

namespace Obvetix.Native.Controls;

public class FlexibleEditor : Editor
{
    /// <summary>
    /// Defaults to 300 and is typed as int, so only whole values are stored.
    /// </summary>
    public static readonly BindableProperty MaxHeightProperty = BindableProperty.Create(
        nameof(MaxHeight),
        typeof(int),
        typeof(FlexibleEditor),
        300);

    /// <summary>
    /// Defaults to 30. Nothing here enforces that MinHeight stays at or below MaxHeight.
    /// </summary>
    public static readonly BindableProperty MinHeightProperty = BindableProperty.Create(
        nameof(MinHeight),
        typeof(int),
        typeof(FlexibleEditor),
        30);

    /// <summary>
    /// No default value is given, so this flag and DismissOnReturn both start as false.
    /// </summary>
    public static readonly BindableProperty PreventIOSAccessoryProperty = BindableProperty.Create(
        nameof(PreventIOSAccessory),
        typeof(bool),
        typeof(FlexibleEditor));

    public static readonly BindableProperty DismissOnReturnProperty = BindableProperty.Create(
        nameof(DismissOnReturn),
        typeof(bool),
        typeof(FlexibleEditor));

    /// <summary>
    /// No default value is given, so the command starts as null until it is bound or set.
    /// </summary>
    public static readonly BindableProperty OnDismissedCommandProperty = BindableProperty.Create(
        nameof(OnDismissedCommand),
        typeof(ICommand),
        typeof(FlexibleEditor));

    public int MaxHeight
    {
        get => (int)GetValue(MaxHeightProperty);
        set => SetValue(MaxHeightProperty, value);
    }

    public int MinHeight
    {
        get => (int)GetValue(MinHeightProperty);
        set => SetValue(MinHeightProperty, value);
    }

    public bool PreventIOSAccessory
    {
        get => (bool)GetValue(PreventIOSAccessoryProperty);
        set => SetValue(PreventIOSAccessoryProperty, value);
    }

    public bool DismissOnReturn
    {
        get => (bool)GetValue(DismissOnReturnProperty);
        set => SetValue(DismissOnReturnProperty, value);
    }

    public ICommand OnDismissedCommand
    {
        get => (ICommand)GetValue(OnDismissedCommandProperty);
        set => SetValue(OnDismissedCommandProperty, value);
    }
}
