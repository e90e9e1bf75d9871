/*
 * Holds one member referral, with the referee's identity and ids, plus a separate
 * MemberReferralPointInfo holding the points, approval and reward state for that referral. Only
 * DetailInfo goes through SetProperty. The other members of both classes are plain
 * auto-properties.
 */
using Obvetix.Native.Core;
using Obvetix.Native.Core.Utilities;
using Suzy.SDK.Models;
using System;

namespace Obvetix.Native.Data.Models.UI
{
    public class MemberReferralInfo : PropertyClass
    {
        MemberReferralPointInfo _detailInfo;

        public Guid MemberReferralId { get; set; }

        public Guid IncentiveProgramUserId { get; set; }

        public Guid? IncentiveProgramInvitationId { get; set; }

        public Guid UserIdReferee { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string Email { get; set; }

        public Guid UserId { get; set; }

        /// <summary>
        /// The only member here routed through SetProperty, so replacing the whole point record is
        /// the change this class reports.
        /// </summary>
        public MemberReferralPointInfo DetailInfo
        {
            get { return _detailInfo; }
            set { SetProperty(ref _detailInfo, value); }
        }
    }

    public class MemberReferralPointInfo
    {
        public Guid MemberReferralPointId { get; set; }

        public Guid UserTrackId { get; set; }

        public ReferralPointPurpose ReferralPointPurpose { get; set; }

        public DateTime? SatisfiedDate { get; set; }

        public DateTime? RewardedDate { get; set; }

        public ReferralApprovalStatus ReferralApprovalStatus { get; set; }

        public string ApprovalStatusText { get; set; }

        public int Points { get; set; }

        public int ConsumedPoints { get; set; }

        /// <summary>
        /// Stored as text next to RewardedDate, and nothing here keeps the two in step.
        /// </summary>
        public string FormattedRewardedDate { get; set; }

        /// <summary>
        /// Worked out again on every read from ReferralApprovalStatus, so it is true only for the
        /// Joined status.
        /// </summary>
        public bool HasJoined => ReferralApprovalStatus == ReferralApprovalStatus.Joined;
    }
}
