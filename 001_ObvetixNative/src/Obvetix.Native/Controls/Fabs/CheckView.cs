using Obvetix.Native.Core;

namespace Obvetix.Native.Controls.Fabs;

/// <summary>
/// The check (submit) button of a question: runs Command when tapped; IsActive shows it as ready.
/// </summary>
public class CheckView : IconFab
{
	public static readonly BindableProperty IsActiveProperty = BindableProperty.Create(nameof(IsActive), typeof(bool), typeof(CheckView), false);

	public CheckView()
	{
		IconText = ObveTixIcons.Check;
	}

	public bool IsActive { get => (bool)GetValue(IsActiveProperty); set => SetValue(IsActiveProperty, value); }
}
