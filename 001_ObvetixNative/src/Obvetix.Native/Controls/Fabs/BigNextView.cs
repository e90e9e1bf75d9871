using Obvetix.Native.Core;
using Obvetix.Native.Data.Models.UI;

namespace Obvetix.Native.Controls.Fabs;

/// <summary>
/// The big arrow that moves a pre-roll splash up or down: runs Command when tapped.
/// </summary>
public class BigNextView : IconFab
{
	public static readonly BindableProperty DirectionProperty = BindableProperty.Create(nameof(Direction), typeof(ArrowDirection), typeof(BigNextView), ArrowDirection.up,
		propertyChanged: (b, o, n) => ((BigNextView)b).IconText = (ArrowDirection)n == ArrowDirection.down ? ObveTixIcons.ArrowDown : ObveTixIcons.ArrowUp);

	public BigNextView()
	{
		IconText = ObveTixIcons.ArrowUp;
	}

	public ArrowDirection Direction { get => (ArrowDirection)GetValue(DirectionProperty); set => SetValue(DirectionProperty, value); }
}
