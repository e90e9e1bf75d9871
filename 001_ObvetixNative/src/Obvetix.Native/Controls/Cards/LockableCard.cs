using System.Windows.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Data.Models.UI;

namespace Obvetix.Native.Controls.Cards;

/// <summary>
/// A profile card that can be locked.
/// </summary>
public class LockableCard : ContentView
{
	static BindableProperty Shown(string name, Type type, object defaultValue = null) =>
		BindableProperty.Create(name, type, typeof(LockableCard), defaultValue, propertyChanged: (b, o, n) => ((LockableCard)b).Apply());

	public static readonly BindableProperty ProfileLockStateProperty = Shown(nameof(ProfileLockState), typeof(ProfileLockStatus), ProfileLockStatus.loading);
	public static readonly BindableProperty FirstLabelTextProperty = Shown(nameof(FirstLabelText), typeof(string));
	public static readonly BindableProperty SecondLabelTextProperty = Shown(nameof(SecondLabelText), typeof(string));
	public static readonly BindableProperty ThirdLabelTextProperty = Shown(nameof(ThirdLabelText), typeof(string));
	public static readonly BindableProperty ButtonTextProperty = Shown(nameof(ButtonText), typeof(string));
	public static readonly BindableProperty OnTappedCommandProperty = Shown(nameof(OnTappedCommand), typeof(ICommand));

	readonly Label _lock = new() { FontFamily = "ObveTixIcon" };
	readonly Label _first = new();
	readonly Label _second = new();
	readonly Label _third = new();
	readonly Button _button = new();

	public LockableCard()
	{
		Content = new VerticalStackLayout { Children = { _lock, _first, _second, _third, _button } };
		Apply();
	}

	public ProfileLockStatus ProfileLockState { get => (ProfileLockStatus)GetValue(ProfileLockStateProperty); set => SetValue(ProfileLockStateProperty, value); }
	public string FirstLabelText { get => (string)GetValue(FirstLabelTextProperty); set => SetValue(FirstLabelTextProperty, value); }
	public string SecondLabelText { get => (string)GetValue(SecondLabelTextProperty); set => SetValue(SecondLabelTextProperty, value); }
	public string ThirdLabelText { get => (string)GetValue(ThirdLabelTextProperty); set => SetValue(ThirdLabelTextProperty, value); }
	public string ButtonText { get => (string)GetValue(ButtonTextProperty); set => SetValue(ButtonTextProperty, value); }
	public ICommand OnTappedCommand { get => (ICommand)GetValue(OnTappedCommandProperty); set => SetValue(OnTappedCommandProperty, value); }

	/// <summary>
	/// Shows the card's texts.
	/// </summary>
	public Task AnimateLoadingCompleteAsync()
	{
		Opacity = 1;
		return Task.CompletedTask;
	}

	void Apply()
	{
		_lock.Text = ProfileLockState == ProfileLockStatus.locked ? ObveTixIcons.Lock : ObveTixIcons.Unlock;
		_first.Text = FirstLabelText;
		_second.Text = SecondLabelText;
		_third.Text = ThirdLabelText;
		_button.Text = ButtonText;
		_button.Command = OnTappedCommand;
		_button.IsEnabled = ProfileLockState != ProfileLockStatus.locked;
		_second.IsVisible = _third.IsVisible = ProfileLockState == ProfileLockStatus.locked;
	}
}
