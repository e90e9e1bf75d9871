/*
 * Shows the popup for a reward goal the user has reached and lets them go on to redeem it. OnInit
 * copies the goal and point total from the navigation parameter and builds the subtitle, button
 * label and thumbnail URL from the goal. OnAppearing reports the view with those values. Claiming
 * builds a redeem card from the goal and finds the matching reward group, either from the locally
 * held groups or, when none are held, by requesting it by brand name. It then either shows an
 * alert or closes all popups and opens the redeem modal for the card.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.Parameters;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Data.Models.UI.Rewards;
using Obvetix.Native.Modals;
using Suzy.SDK.Models;

namespace Obvetix.Native.ViewModels
{
	public class RewardGoalReachedPopupViewModel : BaseViewModel<RewardGoalReachedPopupParameters>
	{
		/// <summary>
		/// Point total supplied by the parameter, used only for the analytics event.
		/// </summary>
		private int _currentPoints;

		#region Accessors

		public string Text_Title => Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Reward_Goal_GoalReached_Header, "You reached your goal!");
		public string Text_Subtitle_Format => Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Reward_Goal_GoalReached_SubHeader, "You just earned a {0} {1}");
		public string Text_Reward_Goal_Name_Category_GiftCard => Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_RewardGoal_Name_GiftCard, "gift card");
		public string Text_Reward_Goal_Name_Category_Subscription => Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_RewardGoal_Name_Subscription, "subscription");
		public string Text_Reward_Goal_Name_Category_Charity => Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_RewardGoal_Name_Charity, "charity");
		public string Text_ButtonText_Format => Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Claim_Button_Format, "Claim {0}");
		public string Text_Currency_Format => Language.Localize(I18NTokenSection.general, I18NToken.Currency_Format, "${0}");

		public string Text_Reward_Goal_Reached_Text => Language.Localize(I18NTokenSection.redeem, I18NToken.Reward_Goal_Reached, "Ready to redeem your reward!");
		public string Text_No_Rewards_Found_For_Brand => Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_No_Rewards_Found_For_Brand, "No rewards were found for this brand. Please choose another brand or contact support.");
		
		#endregion
		
		#region Backing Fields

		private UserTrackRewardGoalEx _rewardData;
		public UserTrackRewardGoalEx RewardGoalData
		{
			get => _rewardData;
			protected set => SetProperty(ref _rewardData, value);
		}

		private string _subTitleText;
		public string SubtitleTextFormat
		{
			get => _subTitleText;
			set => SetProperty(ref _subTitleText, value);
		}
		
		private string _buttonText;
		public string ButtonText
		{
			get => _buttonText;
			set => SetProperty(ref _buttonText, value);
		}

		private string _photoUrl;
		public string PhotoUrl
		{
			get => _photoUrl;
			set => SetProperty(ref _photoUrl, value);
		}
		#endregion

		#region Initialize

		public override void OnInit()
		{
			ExecuteMethod(() =>
			{
				base.OnInit();
				_rewardData = Parameter.RewardGoalData;
				_currentPoints = Parameter.CurrentPoints;

				// The value is cast to int, dropping any fraction: a reward_value of 25.75 becomes
				// 25 and, with the default format, "$25", which both the subtitle and the button
				// text reuse.
				var rewardValue = string.Format(Text_Currency_Format, (int)RewardGoalData.reward_value);
				SubtitleTextFormat = string.Format(Text_Subtitle_Format, rewardValue, RewardGoalData.reward_name);
				ButtonText = string.Format(Text_ButtonText_Format, rewardValue);

				var rewardPhotoUrl = string.Empty;
				
				if (RewardGoalData.reward_photo is not null)
				{
					// PhotoUrl stays empty when there is no photo, but becomes null when the photo
					// has no thumbnail data.
					rewardPhotoUrl = RewardGoalData.reward_photo.GetThumbData()?.url;
				}
				
				PhotoUrl = rewardPhotoUrl;
			});
		}

		public override void OnAppearing()
		{
			ExecuteMethod(() =>
			{
				base.OnAppearing();

				SegmentAnalytics.TrackRewardGoalReachedModalViewed(RewardGoalData, _currentPoints);
			});
		}

		#endregion
		
		#region Commands

		private IAsyncRelayCommand _closeModalCommand;
		public IAsyncRelayCommand CloseModalCommand => _closeModalCommand ?? (_closeModalCommand = new AsyncRelayCommand(CloseModalAsync));
		/// <summary>
		/// Closes only this popup, unlike the claim path, which pops all of them.
		/// </summary>
		public Task CloseModalAsync()
		{
			return ExecuteMethodAsync(async () =>
			{
				await PopupNavigation.PopIfNecessaryAsync();
			});
		}
		
		private IAsyncRelayCommand _claimRewardCommand;
		public IAsyncRelayCommand ClaimRewardCommand => _claimRewardCommand ?? (_claimRewardCommand = new AsyncRelayCommand(ClaimRewardAsync));

		protected Task ClaimRewardAsync()
		{
			return ExecuteMethodAsync(async () =>
			{
				// The null cast selects the TrackReward overload of ToUIModel; its result is
				// checked for null before redeeming.
				var trackReward = RewardGoalData.TrackReward.ToUIModel((Obvetix.Native.Data.Models.UI.Rewards.TrackReward)null);
				var cardItem = new RedeemCardItem
				{
					Photo = PhotoUrl,
					Brand = RewardGoalData.reward_name,
					RewardId = RewardGoalData.track_reward_id,
					PointsRequired = RewardGoalData.points_required,
					RewardValue = RewardGoalData.reward_value,
					Category = RewardGoalData.TrackReward.reward_category,
					TrackReward = trackReward
				};

				var allRewardGroups = API.Application.RewardProtocol.GetAllRewardGroupsFromLocal();

				RewardGroupInfo rewardGroup = null;
				// Local groups are searched by track reward id. The remote lookup by brand name
				// happens only when no groups are held locally, so a non-empty local list without
				// a match leaves the group null.
				if (allRewardGroups.Count > 0)
				{
					rewardGroup = allRewardGroups.FirstOrDefault(group =>
						group.TrackRewards.Any(reward => reward.TrackRewardID == cardItem.RewardId));
				}
				else
				{
					rewardGroup = await API.Application.RewardProtocol.GetRewardGroupAsync(cardItem.Brand);
				}

				if (rewardGroup is not null)
				{
					cardItem.RewardGroup = rewardGroup;
				}
				
				// Either a missing group or a missing UI reward ends in the alert, and this popup
				// stays open.
				if (cardItem.RewardGroup is null || cardItem.TrackReward is null)
				{
					Dialogs.Alert(Text_No_Rewards_Found_For_Brand);
				}
				else
				{
					// Popups are cleared before the redeem modal is shown, and the parameters mark
					// the redemption as claiming a reward goal.
					await PopupNavigation.PopAllIfNecessaryAsync();
					var redeemRewardParameters = new RedeemRewardParameters
					{
						CardItem = cardItem,
						IsClaimingRewardGoal = true
					};
					await Navigation.ShowModalAsync<RedeemDetailModal, RedeemRewardParameters>(redeemRewardParameters);
				}
			});
		}

		#endregion
		
		protected override System.Collections.Generic.List<I18NTokenSection> GetLanguageSections() =>
			ExecuteFunction(() => new System.Collections.Generic.List<I18NTokenSection>
			{
				I18NTokenSection.redeem
			});
	}
}
