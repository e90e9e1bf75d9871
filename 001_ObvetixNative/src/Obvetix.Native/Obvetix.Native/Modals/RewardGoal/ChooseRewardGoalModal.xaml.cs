/*
 * Full-screen popup page backed by ChooseRewardGoalViewModel that loads its XAML layout and builds
 * reward goal cards whose photo shows each item's Photo.
 */
using Obvetix.Native.Controls.Cards;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.UITests.Data;
using Obvetix.Native.ViewModels;
using Microsoft.Maui.Controls;

namespace Obvetix.Native.Modals.RewardGoal;

public partial class ChooseRewardGoalModal : BaseFullPopupPage<ChooseRewardGoalViewModel>
{
	public ChooseRewardGoalModal()
	{
		this.InitializeComponent();
	}

	private static DataTemplate CreateRewardItemTemplate()
	{
		return new DataTemplate(() =>
		{
			var card = new RewardGoalCard();
			// The binding path is relative, so it resolves against whatever item becomes this
			// card's BindingContext.
			card.SetBinding(RewardGoalCard.PhotoSourceProperty, new Binding(nameof(RedeemCardItem.Photo)));
			card.AutomationId = Automation.ChooseRewardGoalModal_RewardItem;
			return card;
		});
	}
}
