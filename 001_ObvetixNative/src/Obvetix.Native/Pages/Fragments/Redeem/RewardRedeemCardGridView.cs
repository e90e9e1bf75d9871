namespace Obvetix.Native.Pages.Fragments.Redeem;

/// <summary>
/// A redeemed reward in the redemption history.
/// </summary>
public class RewardRedeemCardGridView : ContentView
{
	public static readonly BindableProperty HasShadowProperty = BindableProperty.Create(nameof(HasShadow), typeof(bool), typeof(RewardRedeemCardGridView), false);
	public static readonly BindableProperty CornerRadiusOverrideProperty = BindableProperty.Create(nameof(CornerRadiusOverride), typeof(double), typeof(RewardRedeemCardGridView), 0d);

	public RewardRedeemCardGridView()
	{
		var card = new VerticalStackLayout();
		foreach (var path in new[] { "Name", "Value", "Points", "RequestDate", "StatusText" })
		{
			var label = new Label();
			label.SetBinding(Label.TextProperty, path);
			card.Children.Add(label);
		}
		Content = card;
	}

	public bool HasShadow { get => (bool)GetValue(HasShadowProperty); set => SetValue(HasShadowProperty, value); }
	public double CornerRadiusOverride { get => (double)GetValue(CornerRadiusOverrideProperty); set => SetValue(CornerRadiusOverrideProperty, value); }
}
