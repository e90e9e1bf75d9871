using System.Windows.Input;
using Obvetix.Native.Core;

namespace Obvetix.Native.Data.Models.UI.Rewards
{
    // One amount of a reward group, as the reward-option buttons of the reward goal modal show it.
    public class RewardOptionItem : PropertyClass
    {
        private RewardCardOptionType _cardOptionType;

        public TrackReward TrackReward { get; set; }
        public string DollarAmount { get; set; }
        public ICommand TappedCommand { get; set; }

        public RewardCardOptionType CardOptionType
        {
            get => _cardOptionType;
            set => SetProperty(ref _cardOptionType, value);
        }
    }
}
