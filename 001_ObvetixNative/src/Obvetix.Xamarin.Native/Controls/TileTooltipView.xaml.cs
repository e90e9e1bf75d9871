/*
 * Exposes the tooltip's title, subtitle and close command as bindable properties so XAML bindings
 * can set them. Each CLR wrapper reads and writes through GetValue and SetValue.
 */
using System.Windows.Input;
using Obvetix.Native.UITests.Data;

namespace Obvetix.Native.Controls;

public partial class TileTooltipView
{
    /// <summary>
    /// The default literal makes the initial value null, so TitleText, SubtitleText and
    /// CloseCommand all stay null until they are set or bound.
    /// </summary>
    public static readonly BindableProperty TitleTextProperty = BindableProperty.Create(
        nameof(TitleText),
        typeof(string),
        typeof(TileTooltipView),
        default);

    public static readonly BindableProperty SubtitleTextProperty = BindableProperty.Create(
        nameof(SubtitleText),
        typeof(string),
        typeof(TileTooltipView),
        default);

    public static readonly BindableProperty CloseCommandProperty = BindableProperty.Create(
        nameof(CloseCommand),
        typeof(ICommand),
        typeof(TileTooltipView),
        default);

    /// <summary>
    /// The base constructor receives this type's name as a string.
    /// </summary>
    public TileTooltipView()
        : base(nameof(TileTooltipView))
    {
        InitializeComponent();
    }

    public string TitleText
    {
        get => (string)GetValue(TitleTextProperty);
        set => SetValue(TitleTextProperty, value);
    }

    public string SubtitleText
    {
        get => (string)GetValue(SubtitleTextProperty);
        set => SetValue(SubtitleTextProperty, value);
    }

    public ICommand CloseCommand
    {
        get => (ICommand)GetValue(CloseCommandProperty);
        set => SetValue(CloseCommandProperty, value);
    }
}
