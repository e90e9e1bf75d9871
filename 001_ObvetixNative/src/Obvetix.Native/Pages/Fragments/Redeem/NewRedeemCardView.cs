using System.Windows.Input;

namespace Obvetix.Native.Pages.Fragments.Redeem;

/// <summary>
/// A reward card of the rewards grid.
/// </summary>
public class NewRedeemCardView : ContentView
{
	public static readonly BindableProperty CardContentProperty = BindableProperty.Create(nameof(CardContent), typeof(object), typeof(NewRedeemCardView), null,
		propertyChanged: (b, o, n) => ((NewRedeemCardView)b)._card.BindingContext = n);
	public static readonly BindableProperty RedeemCardCommandProperty = BindableProperty.Create(nameof(RedeemCardCommand), typeof(ICommand), typeof(NewRedeemCardView), null,
		propertyChanged: (b, o, n) => ((NewRedeemCardView)b)._tap.Command = (ICommand)n);
	public static readonly BindableProperty RedeemCardCommandParameterProperty = BindableProperty.Create(nameof(RedeemCardCommandParameter), typeof(object), typeof(NewRedeemCardView), null,
		propertyChanged: (b, o, n) => ((NewRedeemCardView)b)._tap.CommandParameter = n);

	readonly VerticalStackLayout _card = new();
	readonly TapGestureRecognizer _tap = new();

	public NewRedeemCardView()
	{
		var photo = new Image { Aspect = Aspect.AspectFit };
		photo.SetBinding(Image.SourceProperty, "Photo");
		var brand = new Label();
		brand.SetBinding(Label.TextProperty, "Brand");
		var points = new Label();
		points.SetBinding(Label.TextProperty, "PointsRangeText");
		_card.Children.Add(photo);
		_card.Children.Add(brand);
		_card.Children.Add(points);
		Content = _card;
		GestureRecognizers.Add(_tap);
	}

	public object CardContent { get => GetValue(CardContentProperty); set => SetValue(CardContentProperty, value); }
	public ICommand RedeemCardCommand { get => (ICommand)GetValue(RedeemCardCommandProperty); set => SetValue(RedeemCardCommandProperty, value); }
	public object RedeemCardCommandParameter { get => GetValue(RedeemCardCommandParameterProperty); set => SetValue(RedeemCardCommandParameterProperty, value); }
}
