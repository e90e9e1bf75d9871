using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.MessageData;
using Obvetix.Native.Core.Parameters;
using Obvetix.Native.Data.Models.UI.Rewards;
using Obvetix.Native.Modals;
using Microsoft.Maui.Controls;

namespace Obvetix.Native.ViewModels
{
    /// <summary>
    /// Redeems one amount of a reward group, or the reached reward goal.
    /// </summary>
    public class RedeemDetailModalViewModel : BaseViewModel<RedeemRewardParameters>
    {
        #region Fields

        private ObservableCollection<RewardOptionItem> _rewardOptions;
        private RewardOptionItem _selectedOption;
        private string _pointsText;
        private string _redeemButtonText;
        private bool _isComplete;
        private IAsyncRelayCommand _redeemCommand;
        private IAsyncRelayCommand _closeModalCommand;

        #endregion

        #region Text Translations

        public string Text_Redeem_Claim_Title => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Claim_Title, "Claim your reward");
        public string Text_Redeem_Claim_Choose_Amount => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Claim_Choose_Amount, "Choose an amount");
        public string Text_Redeem_Claim_Button_Format => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Claim_Button_Format, "Claim {0}");
        public string Text_Redeem_Claim_Amount_Format => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Claim_Amount_Format, "This reward costs {0} points");
        public string Text_Redeem_Claim_Need_More_Points => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Claim_Need_More_Points, "You need more points for this reward");
        public string Text_Redeem_Claim_Requested_Complete => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Claim_Requested_Complete, "Reward requested!");
        public string Text_Redeem_Claim_Requested_Complete_Email_Start => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Claim_Requested_Complete_Email_Start, "We will send your reward to ");
        public string Text_Redeem_Claim_Requested_Complete_Email_End => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Claim_Requested_Complete_Email_End, " once it is approved.");
        public string Text_USDAmount_Format => API.Language.Localize(I18NTokenSection.general, I18NToken.USDAmount_Format, "${0}");

        #endregion

        #region Properties

        protected override string AnalyticsPageName => "Redeem: Detail";

        public string Brand => Parameter?.CardItem?.Brand;
        public ImageSource Photo => Parameter?.CardItem?.Photo;

        public ObservableCollection<RewardOptionItem> RewardOptions { get => _rewardOptions; set => SetProperty(ref _rewardOptions, value); }
        public RewardOptionItem SelectedOption { get => _selectedOption; set => SetProperty(ref _selectedOption, value); }
        public string PointsText { get => _pointsText; set => SetProperty(ref _pointsText, value); }
        public string RedeemButtonText { get => _redeemButtonText; set => SetProperty(ref _redeemButtonText, value); }
        public bool IsComplete { get => _isComplete; set => SetProperty(ref _isComplete, value); }
        public string CompleteEmailInformation => Text_Redeem_Claim_Requested_Complete_Email_Start + CurrentUser?.email + Text_Redeem_Claim_Requested_Complete_Email_End;

        #endregion

        #region Lifecycle

        public override void OnInit()
        {
            ExecuteMethod(nameof(OnInit), () =>
            {
                base.OnInit();

                var cardItem = Parameter?.CardItem;
                var rewards = Parameter?.IsClaimingRewardGoal == true && cardItem?.TrackReward != null
                    ? new List<TrackReward> { cardItem.TrackReward }
                    : cardItem?.Rewards ?? cardItem?.RewardGroup?.TrackRewards ?? new List<TrackReward>();
                var tapped = new RelayCommand<RewardOptionItem>(SelectOption);
                var options = rewards.Where(reward => reward.Enabled)
                                     .OrderBy(reward => reward.RewardValue)
                                     .Select(reward => new RewardOptionItem
                                     {
                                         TrackReward = reward,
                                         DollarAmount = string.Format(Text_USDAmount_Format, reward.RewardValue.ToString("0.##")),
                                         TappedCommand = tapped
                                     }).ToList();
                RewardOptions = new ObservableCollection<RewardOptionItem>(options);
                SelectOption(options.FirstOrDefault(option => option.TrackReward.TrackRewardID == cardItem?.TrackReward?.TrackRewardID)
                             ?? options.FirstOrDefault(CanAfford)
                             ?? options.FirstOrDefault());
                OnPropertyChanged(nameof(Brand));
                OnPropertyChanged(nameof(Photo));
            });
        }

        protected override List<I18NTokenSection> GetLanguageSections()
        {
            return ExecuteFunction(nameof(GetLanguageSections), () => new List<I18NTokenSection> { I18NTokenSection.redeem, I18NTokenSection.general });
        }

        #endregion

        #region Commands

        public IAsyncRelayCommand RedeemCommand => _redeemCommand ??= new AsyncRelayCommand(RedeemAsync);
        public IAsyncRelayCommand CloseModalCommand => _closeModalCommand ??= new AsyncRelayCommand(CloseModalAsync);

        public Task CloseModalAsync()
        {
            return ExecuteMethodAsync(nameof(CloseModalAsync), async () =>
            {
                await API.PopupNavigation.PopAsync(true);
            });
        }

        private Task RedeemAsync()
        {
            return ExecuteMethodAsync(nameof(RedeemAsync), async () =>
            {
                if (IsComplete)
                {
                    await CloseModalAsync();
                    return;
                }

                if (SelectedOption is null)
                {
                    return;
                }

                var result = await API.Application.RewardProtocol.RequestRewardAsync(SelectedOption.TrackReward.TrackRewardID);
                if (result.IsSuccessResult())
                {
                    await API.Application.UserProtocol.RefreshUserIfRequiredAsync(forceRefresh: true);
                    Messaging.Send(new PointsChangedMessage { Points = CurrentUser.total_points });
                    if (Parameter?.IsClaimingRewardGoal == true)
                    {
                        Messaging.Send(new RewardGoalRedeemedMessage());
                    }

                    IsComplete = true;
                    RedeemButtonText = Text_Generic_Okay;
                    OnPropertyChanged(nameof(CompleteEmailInformation));
                }
                else
                {
                    await CloseModalAsync();
                    await Navigation.ShowModalAsync<RedemptionErrorPopup>();
                }
            });
        }

        #endregion

        #region Methods

        private bool CanAfford(RewardOptionItem option)
        {
            return option.TrackReward.PointsRequired <= (CurrentUser?.total_points ?? 0);
        }

        private void SelectOption(RewardOptionItem option)
        {
            ExecuteMethod(nameof(SelectOption), () =>
            {
                if (option is null || IsComplete)
                {
                    return;
                }

                SelectedOption = option;
                foreach (var item in RewardOptions)
                {
                    item.CardOptionType = item == option
                        ? (CanAfford(item) ? RewardCardOptionType.Selected : RewardCardOptionType.SelectedNotAvailable)
                        : (CanAfford(item) ? RewardCardOptionType.Available : RewardCardOptionType.NotAvailable);
                }

                PointsText = CanAfford(option)
                    ? string.Format(Text_Redeem_Claim_Amount_Format, option.TrackReward.PointsRequired)
                    : Text_Redeem_Claim_Need_More_Points;
                RedeemButtonText = string.Format(Text_Redeem_Claim_Button_Format, option.DollarAmount);
            });
        }

        #endregion
    }
}
