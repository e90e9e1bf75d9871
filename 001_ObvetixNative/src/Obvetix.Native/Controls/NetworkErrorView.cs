namespace Obvetix.Native.Controls;

/// <summary>
/// The banner shown while the device has no connection: a title and a body.
/// </summary>
public class NetworkErrorView : ContentView
{
	public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(NetworkErrorView), null,
		propertyChanged: (b, o, n) => ((NetworkErrorView)b)._title.Text = (string)n);
	public static readonly BindableProperty BodyProperty = BindableProperty.Create(nameof(Body), typeof(string), typeof(NetworkErrorView), null,
		propertyChanged: (b, o, n) => ((NetworkErrorView)b)._body.Text = (string)n);

	readonly Label _title = new() { FontAttributes = FontAttributes.Bold };
	readonly Label _body = new();

	public NetworkErrorView()
	{
		Content = new VerticalStackLayout { Children = { _title, _body } };
	}

	public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
	public string Body { get => (string)GetValue(BodyProperty); set => SetValue(BodyProperty, value); }
}
