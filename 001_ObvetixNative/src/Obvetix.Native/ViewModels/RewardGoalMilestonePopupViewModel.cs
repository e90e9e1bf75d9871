/*
 * Shows a popup telling the user how far their points have moved them toward a reward goal. OnInit
 * reads the goal from the navigation parameter and the current user's point total. It compares
 * that total with the one stored when the previous milestone popup was shown, fills the bound
 * texts and progress value, and then stores the new total so the next popup counts from here.
 * OnAppearing reports the view to analytics, and both commands close every open popup.
 */
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Core.AppPreferences;
using Obvetix.Native.Core.Parameters;
using Obvetix.Native.Data.Models.UI.Rewards;
using Obvetix.Native.Core.Enums;

namespace Obvetix.Native.ViewModels
{
	public class RewardGoalMilestonePopupViewModel : BaseViewModel<RewardGoalMilestonePopupParameters>
	{
		private UserTrackRewardGoalEx _rewardGoal;
		private string _titleText;
		private string _earnedAdditionalPointsText;
		private string _pointsLeftToGiftCardText;
		private double _progressPercentage;
		
		#region Accessors

		public string Text_EarnedAdditionalPointsFormat => Language.Localize(I18NTokenSection.rewards, I18NToken.Reward_Goal_Milestone_Earned_Additional_Points_Format, "You earned an additional {0} points towards your goal");
		public string Text_PointsLeftToGiftCardFormat => Language.Localize(I18NTokenSection.rewards, I18NToken.Reward_Goal_Milestone_Points_Left_To_Gift_Card_Format, "{0}/{1} points to get your gift card");
		public string Text_ButtonText => Language.Localize(I18NTokenSection.rewards, I18NToken.Reward_Goal_Milestone_Button_Text, "Continue");
		public string Text_Default_25PercentToGiftCard => Language.Localize(I18NTokenSection.rewards, I18NToken.Reward_Goal_Milestone_25Percent_To_Gift_Card, "You're 25% to your gift card!");
		public string Text_Default_50PercentToGiftCard => Language.Localize(I18NTokenSection.rewards, I18NToken.Reward_Goal_Milestone_50Percent_To_Gift_Card, "You're 50% to your gift card!");
		public string Text_Default_75PercentToGiftCard => Language.Localize(I18NTokenSection.rewards, I18NToken.Reward_Goal_Milestone_75Percent_To_Gift_Card, "You're 75% to your gift card!");
		
		public string TitleText
		{
			get => _titleText;
			set => SetProperty(ref _titleText, value);
		}

		public string EarnedAdditionalPointsText
		{
			get => _earnedAdditionalPointsText;
			set => SetProperty(ref _earnedAdditionalPointsText, value);
		}

		public string PointsLeftToGiftCardText
		{
			get => _pointsLeftToGiftCardText;
			set => SetProperty(ref _pointsLeftToGiftCardText, value);
		}

		public double ProgressPercentage
		{
			get => _progressPercentage;
			set => SetProperty(ref _progressPercentage, value);
		}

		#endregion
		
		#region Initialize

		public override void OnInit()
		{
			ExecuteMethod(() =>
			{
				base.OnInit();

				_rewardGoal = Parameter.RewardGoal;
				var user = CurrentUser;
				var lastShownPointsTotal = Obvetix.Native.Core.AppPreferences.AppPreferencesUtility.GetRewardGoalMilestoneLastPointsTotalShown();
				// Points gained since the last milestone popup: with total_points 600 and a stored
				// total of 450, the text reports 150.
				var pointsEarnedSinceLastModal = user.total_points - lastShownPointsTotal;
				EarnedAdditionalPointsText = string.Format(Text_EarnedAdditionalPointsFormat, pointsEarnedSinceLastModal);
				// With the default format, 600 points against a goal of 1000 gives "600/1000
				// points to get your gift card".
				PointsLeftToGiftCardText = string.Format(Text_PointsLeftToGiftCardFormat, user.total_points, _rewardGoal.points_required);
				// The casts make this a floating-point division, so 600 points against 1000
				// required gives 60.0.
				ProgressPercentage = ((double)user.total_points / (double)_rewardGoal.points_required) * 100.0;

				// The title depends on which band between consecutive thresholds in
				// REWARD_GOAL_MILESTONE_PERCENTS_TO_CROSS the progress falls in, with the last
				// band ending below 100. A value below the first threshold, or at 100 or more,
				// matches no band and leaves TitleText unchanged.
				if (ProgressPercentage >= AppAssumptions.REWARD_GOAL_MILESTONE_PERCENTS_TO_CROSS[0] &&
				    ProgressPercentage < AppAssumptions.REWARD_GOAL_MILESTONE_PERCENTS_TO_CROSS[1])
				{
					TitleText = Text_Default_25PercentToGiftCard;
				}
				else if (ProgressPercentage >= AppAssumptions.REWARD_GOAL_MILESTONE_PERCENTS_TO_CROSS[1] &&
				         ProgressPercentage < AppAssumptions.REWARD_GOAL_MILESTONE_PERCENTS_TO_CROSS[2])
				{
					TitleText = Text_Default_50PercentToGiftCard;
				}
				else if (ProgressPercentage >= AppAssumptions.REWARD_GOAL_MILESTONE_PERCENTS_TO_CROSS[2] &&
				         ProgressPercentage < 100)
				{
					TitleText = Text_Default_75PercentToGiftCard;
				}
				
				// This is stored only after the difference above is computed, so the next popup
				// measures its earned points from this total.
				AppPreferencesUtility.SetRewardGoalMilestoneLastPointsTotalShown(user.total_points);
			});
		}

		public override void OnAppearing()
		{
			ExecuteMethod(() =>
			{
				base.OnAppearing();

				// Uses the live CurrentUser total, which OnInit has just stored as the last shown
				// total.
				SegmentAnalytics.TrackRewardGoalMilestoneViewed(_rewardGoal, CurrentUser.total_points);
			});
		}
		#endregion

		protected override System.Collections.Generic.List<I18NTokenSection> GetLanguageSections() =>
			ExecuteFunction(() => new System.Collections.Generic.List<I18NTokenSection>
			{
				I18NTokenSection.rewards
			});
		
		#region Commands

		private IAsyncRelayCommand _closeCommand;
		public IAsyncRelayCommand CloseCommand => _closeCommand ?? (_closeCommand = new AsyncRelayCommand(CloseAsync));
		public Task CloseAsync()
		{
			return ExecuteMethodAsync(async () =>
			{ 
				// Pops every open popup, not just this one.
				await PopupNavigation.PopAllIfNecessaryAsync();
			});
		}

		private IAsyncRelayCommand _continueCommand;
		public IAsyncRelayCommand ContinueCommand => _continueCommand ?? (_continueCommand = new AsyncRelayCommand(ContinueAsync));
		public Task ContinueAsync()
		{
			return ExecuteMethodAsync(async () =>
			{ 
				// Continue has the same effect as closing.
				await CloseAsync();
			});
		}

		#endregion
	}
}
