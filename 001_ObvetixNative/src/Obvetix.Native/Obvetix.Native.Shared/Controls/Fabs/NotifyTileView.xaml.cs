/*
 * A MAUI content view that builds its XAML-defined layout when constructed and exposes one
 * bindable tile color.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Obvetix.Native.Controls.Fabs;

public partial class NotifyTileView : Core.Elements.BaseContentView
{
    /// <summary>
    /// The default is null, so TileColor returns null until a value is set or bound.
    /// </summary>
    public static readonly BindableProperty TileColorProperty =
        BindableProperty.Create(nameof(TileColor), typeof(Color), typeof(NotifyTileView), null,
            BindingMode.OneWay);
         
    public Color TileColor 
    { 
        get => (Color)GetValue(TileColorProperty); 
        set => SetValue(TileColorProperty, value);
    }

	public NotifyTileView() : base(nameof(NotifyTileView))
	{
		InitializeComponent();
	}
}
