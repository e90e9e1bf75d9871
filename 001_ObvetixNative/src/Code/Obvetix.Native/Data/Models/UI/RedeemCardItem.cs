/*
 * Describes one reward card on the redeem screen: kind, category, brand, points, value, reward
 * group, related rewards and a tap callback. Only Photo goes through SetProperty.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Obvetix.Native.Data.Models.UI.Rewards;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Suzy.SDK.Models;
using Obvetix.Native.Core;
using TrackReward = Obvetix.Native.Data.Models.UI.Rewards.TrackReward;

namespace Obvetix.Native.Data.Models.UI
{
    public class RedeemCardItem : PropertyClass
    {
        #region - Private Properties and Fields -
        ImageSource _photo;
        #endregion

        public RewardItemKind Kind { get; set; }

        /// <summary>
        /// Nullable, so a card may have no category.
        /// </summary>
        public RewardCategory? Category { get; set; }

        public ImageSource Photo
        {
            get => _photo;
            set => SetProperty(ref _photo, value);
        }

        public Guid RewardId { get; set; }

        public string Brand { get; set; }

        /// <summary>
        /// Called with the card itself so that one handler can serve many cards.
        /// </summary>
        public Func<RedeemCardItem, Task> OnRewardTapped { get; set; }

        public string Disclaimer { get; set; }

        public int PointsRequired { get; set; }

        public decimal RewardValue { get; set; }

        public string PointsRangeText { get; set; }

        public List<TrackReward> Rewards { get; set; }

        public RewardGroupInfo RewardGroup { get; set; }

        public TrackReward TrackReward { get; set; }

        public Guid RewardGroupId { get; set; }

        public int Priority { get; set; }
        
        public UserTrackRewardGoal UserTrackRewardGoal { get; set; }
    }
}
