using Obvetix.Native.Core.Enums;

namespace Obvetix.Native.Controls.Buttons;

/// <summary>
/// The "Sign in with Apple" button: shows its Text and runs its Command; ButtonStyle picks the look.
/// </summary>
public class AppleSignInButton : Button
{
	public static readonly BindableProperty ButtonStyleProperty = BindableProperty.Create(nameof(ButtonStyle), typeof(AppleSignInButtonStyle), typeof(AppleSignInButton), AppleSignInButtonStyle.Black);

	public AppleSignInButtonStyle ButtonStyle { get => (AppleSignInButtonStyle)GetValue(ButtonStyleProperty); set => SetValue(ButtonStyleProperty, value); }
}
