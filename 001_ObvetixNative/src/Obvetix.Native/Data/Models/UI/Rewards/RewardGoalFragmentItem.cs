using CommunityToolkit.Mvvm.Input;
using Suzy.SDK.Models;

namespace Obvetix.Native.Data.Models.UI.Rewards
{
    /// <summary>
    /// The reward goal as the rewards list and the points pill show it.
    /// </summary>
    public class RewardGoalFragmentItem : RewardItem
    {
        UserTrackRewardGoalEx _userTrackRewardGoal;
        int _currentPoints;
        int _goalPoints;
        bool _canEditOrSetReward;

        public UserTrackRewardGoalEx UserTrackRewardGoal
        {
            get => _userTrackRewardGoal;
            set
            {
                if (SetProperty(ref _userTrackRewardGoal, value))
                {
                    OnPropertyChanged(nameof(HasGoalBeenSet));
                    OnPropertyChanged(nameof(RewardGoalImageUrl));
                }
            }
        }

        public bool HasGoalBeenSet => UserTrackRewardGoal != null;

        public string RewardGoalImageUrl => UserTrackRewardGoal?.RewardPhotoUrl;

        public RewardCategory? Category { get; set; }

        public int CurrentPoints
        {
            get => _currentPoints;
            set => SetProperty(ref _currentPoints, value);
        }

        public int GoalPoints
        {
            get => _goalPoints;
            set => SetProperty(ref _goalPoints, value);
        }

        public bool CanEditOrSetReward
        {
            get => _canEditOrSetReward;
            set => SetProperty(ref _canEditOrSetReward, value);
        }

        public bool IsContainedInModal { get; set; }
        public string ButtonText { get; set; }
        public string SetGoalTitle { get; set; }
        public string SetGoalDetail { get; set; }
        public string GoalReachedText { get; set; }
        public string ProgressPointsText { get; set; }
        public string DollarAmountText { get; set; }
        public FormattedString FormattedBottomText { get; set; }
        public string Text_Claim_Reward_Button_Text { get; set; }
        public string Text_Update_Gift_Card_Goal { get; set; }
        public string Text_Reward_No_Longer_Available { get; set; }
        public string Text_Edit { get; set; }
        public string Text_Remove { get; set; }
        public string Text_Completed { get; set; }
        public string Text_Goal_Points_Format { get; set; }

        public Func<Task> SetGoalTapped { get; set; }
        public Func<UserTrackRewardGoal, Task> EditTapped { get; set; }
        public Func<UserTrackRewardGoalEx, Task> RemoveTapped { get; set; }
        public Func<UserTrackRewardGoalEx, Task> ClaimRewardTapped { get; set; }
        public System.Action CloseModalAction { get; set; }

        IAsyncRelayCommand _setGoalTappedCommand;
        public IAsyncRelayCommand SetGoalTappedCommand => _setGoalTappedCommand ??= new AsyncRelayCommand(() => SetGoalTapped?.Invoke() ?? Task.CompletedTask);

        IAsyncRelayCommand _editTappedCommand;
        public IAsyncRelayCommand EditTappedCommand => _editTappedCommand ??= new AsyncRelayCommand(() => EditTapped?.Invoke(UserTrackRewardGoal) ?? Task.CompletedTask);

        IAsyncRelayCommand _removeTappedCommand;
        public IAsyncRelayCommand RemoveTappedCommand => _removeTappedCommand ??= new AsyncRelayCommand(() => RemoveTapped?.Invoke(UserTrackRewardGoal) ?? Task.CompletedTask);

        IAsyncRelayCommand _claimRewardTappedCommand;
        public IAsyncRelayCommand ClaimRewardTappedCommand => _claimRewardTappedCommand ??= new AsyncRelayCommand(() => ClaimRewardTapped?.Invoke(UserTrackRewardGoal) ?? Task.CompletedTask);

        IRelayCommand _closeModalCommand;
        public IRelayCommand CloseModalCommand => _closeModalCommand ??= new RelayCommand(() => CloseModalAction?.Invoke());
    }
}
