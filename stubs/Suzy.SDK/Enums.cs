// Stands in for the enums of the maker's Suzy.SDK (not served). Values are the wire's ints; members the app
// spells in several ways share a value.
using System.Collections.Generic;

namespace Suzy.SDK.Models
{
    public enum OnboardingStatus { none = 0, None = 0, complete = 1, Complete = 1, Completed = 1, start = 2, new_user = 2, pending = 3, accepted = 4, declined = 5, error = 6 }

    public enum VerificationStatus
    {
        unverified = 0, NOT_VERIFIED = 0, pending = 1, review = 2, questioned = 3, verified = 4, Verified = 4, VERIFIED = 4, Completed = 4,
        approved = 5, denied = 6, failed = 7, timed_out = 8, accepted = 9, nonrequired = 10, required = 11, NEEDS_VERIFICATION = 11,
        required_renew = 12, requested = 13, required_for_redemption = 14, denied_excessive_gcs = 15, NotVerified_Banking = 16,
        RECAPTCHA_FAIL = 17, INVITATIONS_PAUSED = 18, PRE_REGISTRATION = 19
    }

    public enum TutorialStatus { NotStarted = 0, eligible = 1, Tutorial_Button_Clicked = 2, complete = 3, Complete = 3, Completed = 3 }

    public enum ProfileState { incomplete = 0, Complete = 1, registered = 2, EmploymentStatusEntered = 3, EmptyProfile = 4 }

    public enum UserStatus { Active = 0, Banned = 1, Disabled = 2, Suspended_AUP = 3, Suspended_TOS = 4 }

    public enum Gender { Unspecified = 0, male = 1, Male = 1, female = 2, Female = 2, FEMALE = 2 }

    public enum RewardCategory { giftcard = 0, gift_card = 0, charity = 1, subscription = 2 }

    public enum RewardStatus { Requested = 0, Pending = 1, Approved = 2, EmailPending = 3, CardSent = 4, Donated = 5, PendingVerification = 6, Returned = 7, Refunded = 8 }

    public enum UserRewardGoalStatus { InProgress = 0, complete = 1, FulfilledAndVerified = 1 }

    public enum ChallengeType { Mission = 0, TotalMissions = 0, Streak = 1, MissionStreak = 1, InfiniteStreak = 2, Phase = 3 }

    public enum ChallengePeriod { week = 0, weekly = 0, month = 1, monthly = 1, day = 3 }

    public enum MissionKind { FoundationalSingleAction = 0, Multiple = 1, Monadic = 2, Survey = 3, SurveyMissionMultiAction = 4, MonadicSurvey = 5, Video = 6, VideoSDK = 7, Share = 8, Nativeform = 9, ExtendedDemographics = 10 }

    public enum MissionStatus { Active = 0, Completed = 1, Awarded = 2 }

    public enum ActionKind
    {
        NULL_VALUE = 0, Single_Choice_Poll_Type = 1, Star_Single_Choice_Poll_Type = 2, Checkbox_Question_Type = 3, Grid_Type = 4, Alt_Grid_Type = 5,
        Grid_Table_Type = 6, Video_Open_Ended = 7, Double_Handled_Image_Poll_Type = 8, Basic_Open_Ended_Type = 9, Audio_Open_Ended = 10,
        Native_Form_Type = 11, Image_Open_Ended_Type = 12, Group_Poll = 13, File_Upload_Receipt_Scanner = 14, Thirst_Meter_Start = 15,
        Thirst_Meter_Update = 16, Branch_Poll = 17, Confirmation_Type = 18, Basic_Open_Ended_With_Verb = 19, Share_Link = 20, Emotion_Type = 21,
        MultipleChoice = 22, GridRadio = 23, GridSelectImage = 24, GridSelectMultiple = 25, turf = 26
    }

    public enum PreRollKind { none = 0, NoPreroll = 0, image = 1, Image = 1, video = 2, Video = 2, link = 3, text = 4 }

    public enum TutorialMapKind
    {
        none = 0, NONE = 0, NULL_VALUE = 1, Birthday = 2, State = 3, survey_open_end_zip_code = 4, Multi_Select_Dropdown = 5, Date_Picker = 6,
        Company_Size = 7, Employment_Type = 8, Household_Income = 9, Household_Size = 10, Marital_Status = 11, Website_URL = 12, Job_Title = 13,
        Newly_Entered_Civilian_Labor_Force_Percentage = 14
    }

    public enum ActionStructureGridKind { rating = 0, Rating = 0, Rank = 1 }

    public enum ActionStructureOpenEndedKind { text = 0, numeric = 1, Numeric = 1 }

    public enum ActionStructureMultipleChoiceKind { standard = 0, monadic = 1 }

    public enum ValidationType { none = 0, email = 1, number = 2, postal_code = 3, us_phone_number = 4 }

    public enum AssetType { Unknown = 0, image = 1, video = 2 }

    public enum AssetPurpose { Unknown = 0, Attachment = 1, UserUploadedContent = 2 }

    public enum VerificationKind { Unknown = 0, headless_recaptcha = 1, sms = 2, face = 3 }

    public enum VisionVerificationKind { face = 0, id_document = 1 }

    public enum ReferralApprovalStatus { Joined = 0, AwaitingApproval = 1, PendingApproval = 2, OnHold = 3, Approved = 4, Rejected = 5 }

    public enum ReferralPointPurpose { Referrer = 0, Referee = 1 }

    public enum LimitationOperator { EqualTo = 0, LessThanOrEqualTo = 1, GreaterThanOrEqualTo = 2 }

    public enum TrackRewardSort { PointsRequired = 0, Alphabetical = 1 }

    // Error codes whose server message the app shows as is.
    public enum WellKnownErrorCodes
    {
        NotUSResident = 201, NotUSResidentIP = 202, NotUSResidentPhone = 203, TrapWarning = 5001, TrapBan = 5002, AttentionWarning = 6000,
        UserDisabled = 7001, UserSuspended = 7002, UserLocked = 7003
    }

    public static class MissionKindExtensions
    {
        static readonly HashSet<MissionKind> MultiAction = new HashSet<MissionKind>
        { MissionKind.Multiple, MissionKind.Monadic, MissionKind.SurveyMissionMultiAction, MissionKind.MonadicSurvey, MissionKind.Video, MissionKind.VideoSDK, MissionKind.Share };

        public static bool IsMultiActionMission(this MissionKind kind) => MultiAction.Contains(kind);
    }
}
