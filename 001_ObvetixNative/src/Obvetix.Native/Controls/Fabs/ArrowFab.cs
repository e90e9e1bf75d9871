using System.Windows.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Data.Models.UI;

namespace Obvetix.Native.Controls.Fabs;

/// <summary>
/// The back (or forward) arrow: runs TapCommand when tapped; ArrowKind picks the arrow.
/// </summary>
public class ArrowFab : IconFab
{
	public static readonly BindableProperty ArrowKindProperty = BindableProperty.Create(nameof(ArrowKind), typeof(ArrowKind), typeof(ArrowFab), ArrowKind.none,
		propertyChanged: (b, o, n) => ((ArrowFab)b).IconText = (ArrowKind)n switch
		{
			ArrowKind.left_white => ObveTixIcons.ArrowLeft,
			ArrowKind.right_white => ObveTixIcons.ArrowRight,
			_ => null
		});

	public static readonly BindableProperty TapCommandProperty = BindableProperty.Create(nameof(TapCommand), typeof(ICommand), typeof(ArrowFab), null,
		propertyChanged: (b, o, n) => ((ArrowFab)b).Command = (ICommand)n);

	public ArrowKind ArrowKind { get => (ArrowKind)GetValue(ArrowKindProperty); set => SetValue(ArrowKindProperty, value); }
	public ICommand TapCommand { get => (ICommand)GetValue(TapCommandProperty); set => SetValue(TapCommandProperty, value); }
}
