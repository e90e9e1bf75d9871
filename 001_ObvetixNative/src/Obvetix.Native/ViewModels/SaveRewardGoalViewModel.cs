using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.MessageData;
using Obvetix.Native.Core.Parameters;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Data.Models.UI.Rewards;
using Microsoft.Maui.Controls;

namespace Obvetix.Native.ViewModels
{
    public class SaveRewardGoalViewModel : BaseViewModel<SaveRewardGoalParameters>
    {
        #region Fields

        private ObservableCollection<RewardOptionItem> _rewardOptions;
        private RewardOptionItem _selectedOption;
        private bool _hasSavedRewardGoal;
        private string _headerText;
        private string _subheaderText;
        private string _buttonText;
        private string _redeemAmountText;
        private string _goalProgressLabel;
        private string _goalDollarValue;
        private int _currentPoints;
        private int _goalPoints;
        private ButtonLoadingState _buttonLoadingState;
        private Task _buttonAnimationTask;
        private IAsyncRelayCommand _buttonCommand;
        private IAsyncRelayCommand _closeModalCommand;
        private IAsyncRelayCommand _navigateBackCommand;

        #endregion

        #region Text Translations

        public string Text_SaveGoal_Header => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_RewardGoal_SaveGoal_Header, "Save your reward goal");
        public string Text_SaveGoal_Subheader => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_RewardGoal_SaveGoal_Subheader, "Choose the amount you want to work towards.");
        public string Text_SaveGoal_Save => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_RewardGoal_SaveGoal_Save, "Save goal");
        public string Text_Maybe_Later => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_RewardGoal_SaveGoal_Dismiss, "Maybe later");
        public string Text_Button_Edit => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_RewardGoal_SaveGoal_EditGoal, "Edit");
        public string Text_Success_Header => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_RewardGoal_SaveGoal_Success_Header, "Goal saved!");
        public string Text_Success_Subheader => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_RewardGoal_SaveGoal_Success_Subheader, "Keep answering missions to reach your goal.");
        public string Text_Success_Dismiss => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_RewardGoal_SaveGoal_Success_Dismiss, "Done");
        public string Text_SaveGoal_Error => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_RewardGoal_SaveGoal_Error, "Your reward goal could not be saved. Please try again.");
        public string Text_RewardCostFormat => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_RewardGoal_SaveGoal_RewardCostFormat, "This reward costs {0} points");
        public string Text_USDAmount_Format => API.Language.Localize(I18NTokenSection.general, I18NToken.USDAmount_Format, "${0}");
        public string Text_PointProgressFormat => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_RewardGoal_SaveGoal_PointProgressFormat, "{0} / {1} points");

        #endregion

        #region Properties

        protected override string AnalyticsPageName => "Reward Goal: Save";

        public ImageSource ImageSource => Parameter?.RewardGoalItem?.Photo;
        public string RewardDescription => Parameter?.RewardGoalItem?.RewardName ?? Parameter?.RewardGoalItem?.Brand;

        public ObservableCollection<RewardOptionItem> RewardOptions { get => _rewardOptions; set => SetProperty(ref _rewardOptions, value); }
        public bool HasSavedRewardGoal { get => _hasSavedRewardGoal; set => SetProperty(ref _hasSavedRewardGoal, value); }
        public string HeaderText { get => _headerText; set => SetProperty(ref _headerText, value); }
        public string SubheaderText { get => _subheaderText; set => SetProperty(ref _subheaderText, value); }
        public string ButtonText { get => _buttonText; set => SetProperty(ref _buttonText, value); }
        public string RedeemAmountText { get => _redeemAmountText; set => SetProperty(ref _redeemAmountText, value); }
        public string GoalProgressLabel { get => _goalProgressLabel; set => SetProperty(ref _goalProgressLabel, value); }
        public string GoalDollarValue { get => _goalDollarValue; set => SetProperty(ref _goalDollarValue, value); }
        public int CurrentPoints { get => _currentPoints; set => SetProperty(ref _currentPoints, value); }
        public int GoalPoints { get => _goalPoints; set => SetProperty(ref _goalPoints, value); }
        public ButtonLoadingState ButtonLoadingState { get => _buttonLoadingState; set => SetProperty(ref _buttonLoadingState, value); }
        public Task ButtonAnimationTask { get => _buttonAnimationTask; set => SetProperty(ref _buttonAnimationTask, value); }

        #endregion

        #region Lifecycle

        public override void OnInit()
        {
            ExecuteMethod(nameof(OnInit), () =>
            {
                base.OnInit();

                var rewards = Parameter?.RewardGoalItem?.Rewards ?? new List<TrackReward>();
                var options = rewards.Where(reward => reward.Enabled)
                                     .OrderBy(reward => reward.RewardValue)
                                     .Select(reward => new RewardOptionItem
                                     {
                                         TrackReward = reward,
                                         DollarAmount = string.Format(Text_USDAmount_Format, reward.RewardValue.ToString("0.##")),
                                         CardOptionType = RewardCardOptionType.Available
                                     }).ToList();
                var tapped = new RelayCommand<RewardOptionItem>(SelectOption);
                options.ForEach(option => option.TappedCommand = tapped);
                RewardOptions = new ObservableCollection<RewardOptionItem>(options);

                var current = Parameter?.RewardGoalItem?.TrackReward;
                SelectOption(options.FirstOrDefault(option => option.TrackReward.TrackRewardID == current?.TrackRewardID) ?? options.FirstOrDefault());

                HasSavedRewardGoal = Parameter?.HasSavedRewardGoal == true;
                ApplyTexts();
            });
        }

        protected override List<I18NTokenSection> GetLanguageSections()
        {
            return ExecuteFunction(nameof(GetLanguageSections), () => new List<I18NTokenSection> { I18NTokenSection.redeem, I18NTokenSection.general });
        }

        #endregion

        #region Commands

        public IAsyncRelayCommand ButtonCommand => _buttonCommand ??= new AsyncRelayCommand(OnButtonTappedAsync);
        public IAsyncRelayCommand CloseModalCommand => _closeModalCommand ??= new AsyncRelayCommand(CloseModalAsync);
        public IAsyncRelayCommand NavigateBackCommand => _navigateBackCommand ??= new AsyncRelayCommand(CloseModalAsync);

        public Task CloseModalAsync()
        {
            return ExecuteMethodAsync(nameof(CloseModalAsync), async () =>
            {
                await API.PopupNavigation.PopAsync(true);
            });
        }

        private Task OnButtonTappedAsync()
        {
            return ExecuteMethodAsync(nameof(OnButtonTappedAsync), async () =>
            {
                if (HasSavedRewardGoal)
                {
                    // done: the saved goal closes this modal and the list it was chosen from
                    await API.PopupNavigation.PopAllIfNecessaryAsync();
                    return;
                }

                if (_selectedOption is null)
                {
                    return;
                }

                ButtonLoadingState = ButtonLoadingState.Loading;
                var result = await API.Application.RewardProtocol.SetRewardGoalAsync(_selectedOption.TrackReward);
                if (result.IsSuccessResult())
                {
                    var progress = await API.Application.RewardProtocol.GetRewardGoalProgressDataAsync(true);
                    CurrentPoints = CurrentUser?.total_points ?? 0;
                    GoalPoints = progress?.GoalPoints ?? _selectedOption.TrackReward.PointsRequired;
                    GoalDollarValue = progress?.DollarAmountText ?? _selectedOption.DollarAmount;
                    GoalProgressLabel = progress?.ProgressPointsText ?? string.Format(Text_PointProgressFormat, CurrentPoints, GoalPoints);
                    HasSavedRewardGoal = true;
                    ButtonLoadingState = ButtonLoadingState.Success;
                    ApplyTexts();
                    Messaging.Send(new RewardGoalSetMessage());
                }
                else
                {
                    ButtonLoadingState = ButtonLoadingState.NotLoading;
                    SubheaderText = Text_SaveGoal_Error;
                }
            });
        }

        #endregion

        #region Methods

        private void SelectOption(RewardOptionItem option)
        {
            ExecuteMethod(nameof(SelectOption), () =>
            {
                if (option is null || HasSavedRewardGoal)
                {
                    return;
                }

                _selectedOption = option;
                foreach (var item in RewardOptions)
                {
                    item.CardOptionType = item == option ? RewardCardOptionType.Selected : RewardCardOptionType.Available;
                }
                RedeemAmountText = string.Format(Text_RewardCostFormat, option.TrackReward.PointsRequired);
            });
        }

        private void ApplyTexts()
        {
            HeaderText = HasSavedRewardGoal ? Text_Success_Header : Text_SaveGoal_Header;
            SubheaderText = HasSavedRewardGoal ? Text_Success_Subheader : Text_SaveGoal_Subheader;
            ButtonText = HasSavedRewardGoal ? Text_Success_Dismiss : Text_SaveGoal_Save;
        }

        #endregion
    }
}
