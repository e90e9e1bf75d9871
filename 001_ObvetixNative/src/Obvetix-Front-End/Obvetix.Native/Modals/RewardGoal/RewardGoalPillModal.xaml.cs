/*
 * Shows a user's reward goal in a MAUI modal and lets them claim it, using a
 * RewardGoalFragmentItem as binding context. When the binding context changes, InitializeData
 * copies values from that item into the named child controls and computes the two flags that drive
 * visibility and claiming. ClaimRewardCommand runs ClaimRewardAsync, which builds a RedeemCardItem
 * from the goal and resolves its reward group from the reward protocol. It then opens the redeem
 * detail modal, or shows an alert when no group or reward is found.
 */
using System.Linq;
using System.Threading.Tasks;

using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using Suzy.SDK.Models;

using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Core.Parameters;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Data.Models.UI.Rewards;
using Obvetix.Native.UITests.Data;

namespace Obvetix.Native.Modals.RewardGoal
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RewardGoalPillModal : BaseContentView
    {
        private bool _shouldShowRewardDetails = false;
        private bool _canClaimReward = false;
        /// <summary>
        /// Stays null until ClaimRewardCommand is first read.
        /// </summary>
        private IAsyncRelayCommand _claimRewardCommand = null;

        public RewardGoalPillModal() : base(nameof(RewardGoalPillModal))
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
            => this.ExecuteMethod(delegate
            {
                base.OnBindingContextChanged();

                // A null binding context skips InitializeData, so the controls keep whatever
                // values they last received.
                if (BindingContext != null)
                {
                    InitializeData();
                }
            });

        #region Text Properties

        public string Text_Title => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Reward_Goal_Modal_Title, "My Points");

        public string Text_Button_Edit => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_RewardGoal_SaveGoal_EditGoal, "Edit");

        public string Text_Reward_Goal_Name_Category_GiftCard => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_RewardGoal_Name_GiftCard, "gift card");

        public string Text_Reward_Goal_Name_Category_Subscription => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_RewardGoal_Name_Subscription, "subscription");

        public string Text_Reward_Goal_Name_Category_Charity => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_RewardGoal_Name_Charity, "charity");

        /// <summary>
        /// The {0} placeholder is filled with the item's DollarAmountText in InitializeData.
        /// </summary>
        public string Text_Claim_Button => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Claim_Button_Format, "Claim {0}");

        public string Text_No_Rewards_Found_For_Brand => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_No_Rewards_Found_For_Brand, "No rewards were found for this brand. Please choose another brand or contact support.");

        #endregion Text Properties

        #region Properties

        public bool ShouldShowRewardDetails
        {
            get => _shouldShowRewardDetails;
            // Only this class or subclasses can change it; InitializeData recomputes it on each
            // non-null binding context.
            protected set => SetProperty(ref _shouldShowRewardDetails, value);
        }

        public bool CanClaimReward
        {
            get => _canClaimReward;
            set => SetProperty(ref _canClaimReward, value);
        }

        /// <summary>
        /// The ??= builds the command once on first access, so every later read returns the same
        /// instance.
        /// </summary>
        public IAsyncRelayCommand ClaimRewardCommand => _claimRewardCommand ??= new AsyncRelayCommand(ClaimRewardAsync);

        #endregion Properties

        #region Tasks

        public Task ClaimRewardAsync()
            => this.ExecuteMethodAsync(async delegate
            {
                // Validate Reward
                if (BindingContext is not RewardGoalFragmentItem rgfItem)
                {
                    // Any other binding context type ends the claim silently, with no alert.
                    return;
                }

                // Create Redeem Popup
                var trackReward = rgfItem.UserTrackRewardGoal.TrackReward.ToUIModel(defaultValue: null);
                // TrackReward may be null here because the conversion is given a null default; the
                // check further down catches that case.
                var cardItem = new RedeemCardItem
                {
                    Photo = rgfItem.RewardGoalImageUrl,
                    Brand = rgfItem.UserTrackRewardGoal.reward_name,
                    RewardId = rgfItem.UserTrackRewardGoal.track_reward_id,
                    PointsRequired = rgfItem.UserTrackRewardGoal.points_required,
                    RewardValue = rgfItem.UserTrackRewardGoal.reward_value,
                    Category = rgfItem.Category,
                    TrackReward = trackReward
                };

                // With an empty local list, the group is fetched by brand name. Otherwise the
                // local groups are searched for one holding a reward whose TrackRewardID equals
                // the goal's track_reward_id. A non-empty list with no match yields null and does
                // not fall back to the brand fetch.
                var rewardGroups = API.Application.RewardProtocol.GetAllRewardGroupsFromLocal();
                var rewardGroup = rewardGroups.Count == 0
                    ? await API.Application.RewardProtocol.GetRewardGroupAsync(cardItem.Brand)
                    : rewardGroups.FirstOrDefault(group => group.TrackRewards
                                                              .Any(reward => reward.TrackRewardID == cardItem.RewardId));

                // Assigning only on a hit leaves any existing RewardGroup value on the card
                // untouched.
                if (rewardGroup != null)
                {
                    cardItem.RewardGroup = rewardGroup;
                }

                // The redeem flow needs both a group and a reward, so a miss on either shows the
                // alert instead of opening the modal.
                if (cardItem.RewardGroup is null || cardItem.TrackReward is null)
                {
                    API.Dialogs.Alert(Text_No_Rewards_Found_For_Brand);
                    return;
                }

                var redeemParameters = new RedeemRewardParameters
                {
                    CardItem = cardItem,
                    IsClaimingRewardGoal = true
                };

                await Navigation.ShowModalAsync<RedeemDetailModal, RedeemRewardParameters>(redeemParameters);
            });

        #endregion Tasks

        void InitializeData()
            => this.ExecuteMethod(delegate
            {
                if (this.BindingContext is RewardGoalFragmentItem viewModel)
                {
                    // A null UserTrackRewardGoal makes the ?. comparison null != complete, which
                    // is true. So details show whenever HasGoalBeenSet is true, unless the status
                    // is complete.
                    ShouldShowRewardDetails = viewModel.HasGoalBeenSet && viewModel.UserTrackRewardGoal?.user_reward_goal_status != UserRewardGoalStatus.complete;
                    // The set-goal card appears only when details are hidden and the item allows
                    // editing or setting a goal.
                    setRewardGoalCardFragment.IsVisible = !ShouldShowRewardDetails && viewModel.CanEditOrSetReward;
                    // For example, CurrentPoints 500 with GoalPoints 500 passes the first test, so
                    // the reward is claimable unless the goal status is already complete.
                    CanClaimReward = viewModel.CurrentPoints >= viewModel.GoalPoints && viewModel.UserTrackRewardGoal?.user_reward_goal_status != UserRewardGoalStatus.complete;

                    closeIcon.Command = viewModel.CloseModalCommand;
                    // If DollarAmountText were "$10", the button would read "Claim $10" with the
                    // default format.
                    claimButton.ButtonText = string.Format(Text_Claim_Button, viewModel.DollarAmountText);
                    rewardImage.Source = viewModel.RewardGoalImageUrl;
                    progressComponent.CurrentPoints = viewModel.CurrentPoints;
                    progressComponent.GoalPoints = viewModel.GoalPoints;
                    progressComponent.GoalReachedText = viewModel.GoalReachedText;
                    progressComponent.ProgressPointsText = viewModel.ProgressPointsText;
                    dollarAmountView.DollarAmountText = viewModel.DollarAmountText;
                    setRewardGoalCardFragment.BindingContext = viewModel;
                    bottomTextLabel.FormattedText = viewModel.FormattedBottomText;

                    // The edit label, reward name and tap command are set only when a goal record
                    // exists; otherwise those controls keep their earlier values.
                    if (viewModel.UserTrackRewardGoal != null)
                    {
                        editLabel.IsVisible = viewModel.CanEditOrSetReward;
                        rewardNameLabel.Text = viewModel.UserTrackRewardGoal.reward_name;
                        editLabelTapGesture.Command = viewModel.EditTappedCommand;
                    }
                }
            });
    }
}
