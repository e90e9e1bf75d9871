using Obvetix.Native.Core;

namespace Obvetix.Native.Controls.Fabs;

/// <summary>
/// The close (X) button of a question: runs Command when tapped.
/// </summary>
public class CloseView : IconFab
{
	public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(CloseView), null,
		propertyChanged: (b, o, n) => ((CloseView)b).IconColor = (Color)n);

	public CloseView()
	{
		IconText = ObveTixIcons.Times;
	}

	public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
}
