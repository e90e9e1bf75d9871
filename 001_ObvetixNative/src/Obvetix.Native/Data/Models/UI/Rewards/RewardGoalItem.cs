namespace Obvetix.Native.Data.Models.UI.Rewards
{
    /// <summary>
    /// A reward that can be chosen as the reward goal.
    /// </summary>
    public class RewardGoalItem : RedeemCardItem
    {
        bool _isSelected;

        public string RewardName { get; set; }

        public Action<RewardGoalItem> OnSelected { get; set; }

        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }
    }
}
