/*
 * Holds the display values of one redeemed-reward status card. The values come in as text that is
 * already formatted, apart from the numeric Year, the Status enum and the progress item. Every
 * property except UserTrackRewardId goes through SetProperty.
 */
using Microsoft.Maui.Controls;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Utilities;
using Suzy.SDK.Models;
using System;

namespace Obvetix.Native.Data.Models.UI
{
    public class RedeemStatusCard : PropertyClass
    {
        #region - Private Properties and Fields -
        string _name;
        string _photo;
        string _value;
        string _requestDate;
        int _year;
        string _points;
        string _statusText;
        RewardStatus _status;
        StepProgressItem _progressItem;
        RewardCategory _rewardCategory;
        string _email;
        bool _isLoadingElement;
        #endregion

        /// <summary>
        /// A plain auto-property, not routed through SetProperty like the rest of the card. It
        /// identifies the user's reward record.
        /// </summary>
        public Guid UserTrackRewardId { get; set; }

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        public string Photo
        {
            get => _photo;
            set => SetProperty(ref _photo, value);
        }

        public string Value
        {
            get => _value;
            set => SetProperty(ref _value, value);
        }

        public string RequestDate
        {
            get => _requestDate;
            set => SetProperty(ref _requestDate, value);
        }

        /// <summary>
        /// Kept as a number, not formatted text, which makes it usable as a grouping key such as
        /// the year that RedeemStatusCardGroup takes.
        /// </summary>
        public int Year
        {
            get => _year;
            set => SetProperty(ref _year, value);
        }

        public string Points
        {
            get => _points;
            set => SetProperty(ref _points, value);
        }

        /// <summary>
        /// Set apart from Status, and nothing here derives one from the other, so whoever fills the
        /// card must keep the two consistent.
        /// </summary>
        public string StatusText
        {
            get => _statusText;
            set => SetProperty(ref _statusText, value);
        }

        public RewardStatus Status
        {
            get => _status;
            set => SetProperty(ref _status, value);
        }

        /// <summary>
        /// Holds the card's step-progress display. It is replaced as a whole through SetProperty.
        /// </summary>
        public StepProgressItem ProgressItem
        {
            get => _progressItem;
            set => SetProperty(ref _progressItem, value);
        }
        public RewardCategory RewardCategory
        {
            get => _rewardCategory;
            set => SetProperty(ref _rewardCategory, value);
        }

        public string Email
        {
            get => _email;
            set => SetProperty(ref _email, value);
        }

        /// <summary>
        /// A flag stored like the other properties. This class gives it no other behaviour.
        /// </summary>
        public bool IsLoadingElement
        {
            get => _isLoadingElement;
            set => SetProperty(ref _isLoadingElement, value);
        }
    }
}
