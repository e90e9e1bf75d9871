namespace Obvetix.Native.Pages.Fragments.Redeem;

/// <summary>
/// The "set a reward goal" card of the reward-goal pill modal.
/// </summary>
public class RewardGoalCardFragment : ContentView
{
	public RewardGoalCardFragment()
	{
		var title = new Label();
		title.SetBinding(Label.TextProperty, "SetGoalTitle");
		var detail = new Label();
		detail.SetBinding(Label.TextProperty, "SetGoalDetail");
		var button = new Button();
		button.SetBinding(Button.TextProperty, "ButtonText");
		button.SetBinding(Button.CommandProperty, "SetGoalTappedCommand");
		Content = new VerticalStackLayout { Children = { title, detail, button } };
	}
}
