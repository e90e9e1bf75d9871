using Obvetix.Native.Data.Models.UI.Rewards;

namespace Obvetix.Native.Controls.Buttons;

/// <summary>
/// An amount of a reward card to pick.
/// </summary>
public class RewardCardOptionButton : PaddedButton
{
	public static readonly BindableProperty CardOptionTypeProperty = BindableProperty.Create(nameof(CardOptionType), typeof(RewardCardOptionType), typeof(RewardCardOptionButton), RewardCardOptionType.Available,
		propertyChanged: (b, o, n) => ((RewardCardOptionButton)b).IsEnabled = (RewardCardOptionType)n is RewardCardOptionType.Available or RewardCardOptionType.Selected);

	public RewardCardOptionType CardOptionType { get => (RewardCardOptionType)GetValue(CardOptionTypeProperty); set => SetValue(CardOptionTypeProperty, value); }
}
