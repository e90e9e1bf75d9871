using System.Windows.Input;
using Obvetix.Native.Data.Models.UI;

namespace Obvetix.Native.Controls.Buttons;

/// <summary>
/// The app's main button: shows ButtonText and runs ButtonCommand.
/// </summary>
public class PrimaryButton_V1 : Button
{
	public static readonly BindableProperty ButtonTextProperty = BindableProperty.Create(nameof(ButtonText), typeof(string), typeof(PrimaryButton_V1), null,
		propertyChanged: (b, o, n) => ((PrimaryButton_V1)b).Text = (string)n);

	public static readonly BindableProperty ButtonCommandProperty = BindableProperty.Create(nameof(ButtonCommand), typeof(ICommand), typeof(PrimaryButton_V1), null,
		propertyChanged: (b, o, n) => ((PrimaryButton_V1)b).Command = (ICommand)n);

	public static readonly BindableProperty ButtonSizeProperty = BindableProperty.Create(nameof(ButtonSize), typeof(ButtonSize), typeof(PrimaryButton_V1), ButtonSize.Large);

	public static readonly BindableProperty LoadingStateProperty = BindableProperty.Create(nameof(LoadingState), typeof(ButtonLoadingState), typeof(PrimaryButton_V1), ButtonLoadingState.NotLoading,
		propertyChanged: (b, o, n) => ((PrimaryButton_V1)b).AnimationCompletionTask = Task.CompletedTask);

	public static readonly BindableProperty AnimationCompletionTaskProperty = BindableProperty.Create(nameof(AnimationCompletionTask), typeof(Task), typeof(PrimaryButton_V1), null, BindingMode.OneWayToSource);

	public static readonly BindableProperty CustomBackgroundColorProperty = BindableProperty.Create(nameof(CustomBackgroundColor), typeof(Color), typeof(PrimaryButton_V1), null,
		propertyChanged: (b, o, n) => ((PrimaryButton_V1)b).BackgroundColor = (Color)n);

	public static readonly BindableProperty CustomTextColorProperty = BindableProperty.Create(nameof(CustomTextColor), typeof(Color), typeof(PrimaryButton_V1), null,
		propertyChanged: (b, o, n) => ((PrimaryButton_V1)b).TextColor = (Color)n);

	public static readonly BindableProperty ButtonLabelFontSizeProperty = BindableProperty.Create(nameof(ButtonLabelFontSize), typeof(double), typeof(PrimaryButton_V1), 14d,
		propertyChanged: (b, o, n) => ((PrimaryButton_V1)b).FontSize = (double)n);

	public static readonly BindableProperty TrailingIconProperty = BindableProperty.Create(nameof(TrailingIcon), typeof(string), typeof(PrimaryButton_V1), null);

	public static readonly BindableProperty HasTrailingIconProperty = BindableProperty.Create(nameof(HasTrailingIcon), typeof(bool), typeof(PrimaryButton_V1), false);

	public static readonly BindableProperty TrailingIconFontSizeProperty = BindableProperty.Create(nameof(TrailingIconFontSize), typeof(double), typeof(PrimaryButton_V1), 24d);

	public string ButtonText { get => (string)GetValue(ButtonTextProperty); set => SetValue(ButtonTextProperty, value); }
	public ICommand ButtonCommand { get => (ICommand)GetValue(ButtonCommandProperty); set => SetValue(ButtonCommandProperty, value); }
	public ButtonSize ButtonSize { get => (ButtonSize)GetValue(ButtonSizeProperty); set => SetValue(ButtonSizeProperty, value); }
	public ButtonLoadingState LoadingState { get => (ButtonLoadingState)GetValue(LoadingStateProperty); set => SetValue(LoadingStateProperty, value); }
	public Task AnimationCompletionTask { get => (Task)GetValue(AnimationCompletionTaskProperty); set => SetValue(AnimationCompletionTaskProperty, value); }
	public Color CustomBackgroundColor { get => (Color)GetValue(CustomBackgroundColorProperty); set => SetValue(CustomBackgroundColorProperty, value); }
	public Color CustomTextColor { get => (Color)GetValue(CustomTextColorProperty); set => SetValue(CustomTextColorProperty, value); }
	public double ButtonLabelFontSize { get => (double)GetValue(ButtonLabelFontSizeProperty); set => SetValue(ButtonLabelFontSizeProperty, value); }
	public string TrailingIcon { get => (string)GetValue(TrailingIconProperty); set => SetValue(TrailingIconProperty, value); }
	public bool HasTrailingIcon { get => (bool)GetValue(HasTrailingIconProperty); set => SetValue(HasTrailingIconProperty, value); }
	public double TrailingIconFontSize { get => (double)GetValue(TrailingIconFontSizeProperty); set => SetValue(TrailingIconFontSizeProperty, value); }
}
