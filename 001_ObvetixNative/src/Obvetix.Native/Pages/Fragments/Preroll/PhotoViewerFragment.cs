using Obvetix.Native.Controls.Buttons;

namespace Obvetix.Native.Pages.Fragments.Preroll;

/// <summary>
/// The pre-roll's full-screen photo with its continue button.
/// </summary>
public class PhotoViewerFragment : ContentView
{
	public static readonly BindableProperty PhotoSourceProperty = BindableProperty.Create(nameof(PhotoSource), typeof(ImageSource), typeof(PhotoViewerFragment), null,
		propertyChanged: (b, o, n) => ((PhotoViewerFragment)b)._photo.Source = (ImageSource)n);
	public static readonly BindableProperty PhotoSourceUrlProperty = BindableProperty.Create(nameof(PhotoSourceUrl), typeof(string), typeof(PhotoViewerFragment), null);
	public static readonly BindableProperty PhotoWidthProperty = BindableProperty.Create(nameof(PhotoWidth), typeof(int), typeof(PhotoViewerFragment), 0,
		propertyChanged: (b, o, n) => ((PhotoViewerFragment)b)._photo.WidthRequest = (int)n > 0 ? (int)n : -1);
	public static readonly BindableProperty PhotoHeightProperty = BindableProperty.Create(nameof(PhotoHeight), typeof(int), typeof(PhotoViewerFragment), 0,
		propertyChanged: (b, o, n) => ((PhotoViewerFragment)b)._photo.HeightRequest = (int)n > 0 ? (int)n : -1);
	public static readonly BindableProperty HasBeenNavigatedToProperty = BindableProperty.Create(nameof(HasBeenNavigatedTo), typeof(bool), typeof(PhotoViewerFragment), false);

	readonly Image _photo = new() { Aspect = Aspect.AspectFit };

	public PhotoViewerFragment()
	{
		var close = new PrimaryButton_V1();
		close.SetBinding(PrimaryButton_V1.ButtonTextProperty, "ViewModel.Preroll_Media_PhotoViewer_Continue");
		close.SetBinding(PrimaryButton_V1.ButtonCommandProperty, "ViewModel.EndPrerollCommand");
		Content = new VerticalStackLayout { Children = { _photo, close } };
	}

	public ImageSource PhotoSource { get => (ImageSource)GetValue(PhotoSourceProperty); set => SetValue(PhotoSourceProperty, value); }
	public string PhotoSourceUrl { get => (string)GetValue(PhotoSourceUrlProperty); set => SetValue(PhotoSourceUrlProperty, value); }
	public int PhotoWidth { get => (int)GetValue(PhotoWidthProperty); set => SetValue(PhotoWidthProperty, value); }
	public int PhotoHeight { get => (int)GetValue(PhotoHeightProperty); set => SetValue(PhotoHeightProperty, value); }
	public bool HasBeenNavigatedTo { get => (bool)GetValue(HasBeenNavigatedToProperty); set => SetValue(HasBeenNavigatedToProperty, value); }
}
