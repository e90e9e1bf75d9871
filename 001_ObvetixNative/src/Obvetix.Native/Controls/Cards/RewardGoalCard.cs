using Obvetix.Native.Data.Models.UI.Rewards;

namespace Obvetix.Native.Controls.Cards;

/// <summary>
/// A reward shown by its picture and name in the list a reward goal is chosen from; a tap selects it.
/// </summary>
public class RewardGoalCard : ContentView
{
	public static readonly BindableProperty PhotoSourceProperty = BindableProperty.Create(nameof(PhotoSource), typeof(ImageSource), typeof(RewardGoalCard), null,
		propertyChanged: (b, o, n) => ((RewardGoalCard)b)._photo.Source = (ImageSource)n);

	readonly Image _photo = new() { Aspect = Aspect.AspectFit };

	public RewardGoalCard()
	{
		var name = new Label();
		name.SetBinding(Label.TextProperty, nameof(RewardGoalItem.RewardName));
		var selected = new Label { Text = "✓" };
		selected.SetBinding(IsVisibleProperty, nameof(RewardGoalItem.IsSelected));
		Content = new VerticalStackLayout { Children = { _photo, name, selected } };
		GestureRecognizers.Add(new TapGestureRecognizer
		{
			Command = new Command(() => (BindingContext as RewardGoalItem)?.OnSelected?.Invoke((RewardGoalItem)BindingContext))
		});
	}

	public ImageSource PhotoSource { get => (ImageSource)GetValue(PhotoSourceProperty); set => SetValue(PhotoSourceProperty, value); }
}
