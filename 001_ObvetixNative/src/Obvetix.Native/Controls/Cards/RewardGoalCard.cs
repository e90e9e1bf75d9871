namespace Obvetix.Native.Controls.Cards;

/// <summary>
/// A reward shown by its picture in the list a reward goal is chosen from.
/// </summary>
public class RewardGoalCard : ContentView
{
	public static readonly BindableProperty PhotoSourceProperty = BindableProperty.Create(nameof(PhotoSource), typeof(ImageSource), typeof(RewardGoalCard), null,
		propertyChanged: (b, o, n) => ((RewardGoalCard)b)._photo.Source = (ImageSource)n);

	readonly Image _photo = new() { Aspect = Aspect.AspectFit };

	public RewardGoalCard()
	{
		Content = _photo;
	}

	public ImageSource PhotoSource { get => (ImageSource)GetValue(PhotoSourceProperty); set => SetValue(PhotoSourceProperty, value); }
}
