/*
 * Wraps a UserTrackChallenge and derives the challenge card's title, subtitle, progress, points
 * and completion from it according to Type. The derived properties read the model on every get and
 * have no backing fields, so a change to the model or to Type is seen only after the owner calls
 * ApplyChanges or re-binds. StartAsync picks the streak or the mission start call by Type.
 * ChallengePillProgressData just holds an observable list of challenges.
 */
using System;
using Suzy.SDK.Models;
using Suzy.SDK;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Data.Models.UI.Interfaces;
using Microsoft.Maui.Graphics.Text;

namespace Obvetix.Native.Data.Models.UI;

public class Challenge : BaseClass, IChallenge
{
    /// <summary>
    /// Each localized string is looked up again on every read, and the English text given here is
    /// the fallback passed to Localize.
    /// </summary>
    public string Text_SurveyChallengeTitle => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Challenges_Modal_SurveyChallengeTitle, "Survey Challenge");

    public string Text_StreakChallengeTitle => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Challenges_Modal_StreakChallengeTitle, "Streak Challenge");

    public string Text_SpecialTileChallengeTitle => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Challenges_Modal_SpecialTileChallengeTitle, "Special Tile Challenge");

    public string Text_ChallengePointsFormat => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Challenges_Modal_ChallengePointsFormat, "+{0}");

    public string Text_SurveyChallengeSubtitleFormat => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Challenges_Modal_SurveyChallengeSubtitleFormat, "Complete {0} surveys");

    public string Text_SpecialTileChallengeSubtitleFormat => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Challenges_Modal_SpecialTileChallengeSubtitleFormat, "Complete {0} special tile surveys");

    public string Text_StreakChallengeSubtitleFormat => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Challenges_Modal_StreakChallengeSubtitleFormat, "Answer a survey {0} days in a row");

    public string Text_CurrentAndTotalMissionCountFormat => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Challenges_Modal_MilestoneCurrentAndTotalMissionsCountFormat, "{0}/{1}");

    public string Text_BonusPointsSubtitleFormat => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Challenges_Modal_BonusPointsSubtitleFormat, "{0} bonus points");

    public string Text_InstantRedemption_PermanentUnlock => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Challenges_Modal_InstantRedemption_PermanentUnlock, "Permanent Unlock");

    public string Text_InstantRedemption_RapidRewards => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Challenges_Modal_InstantRedemption_RapidRewards, "Rapid Rewards");

    /// <summary>
    /// Type selects the branch in every derived property below. StreakInfinite has no title,
    /// subtitle, award points or start call, so for it those return empty text, 0 or null.
    /// </summary>
    ChallengeType _type;
    public ChallengeType Type
    {
        get
        {
            return _type;
        }
        set
        {
            SetProperty(ref _type, value);
        }
    }

    UserTrackChallenge _userTrackChallenge;
    public UserTrackChallenge UserTrackChallenge
    {
        get
        {
            return _userTrackChallenge;
        }
        set
        {
            SetProperty(ref _userTrackChallenge, value);
        }
    }

    /// <summary>
    /// For example, a CurrentProgress of 3 and a ChallengeTotal of 5 with the fallback format give
    /// "3/5".
    /// </summary>
    public string ProgressDisplay
    {
        get
        {
            return string.Format(Text_CurrentAndTotalMissionCountFormat, CurrentProgress, ChallengeTotal);
        }
    }

    public string AwardPointsDisplay
    {
        get
        {
            return string.Format(Text_ChallengePointsFormat, AwardPoints);
        }
    }

    /// <summary>
    /// Instant-redemption challenges show the permanent-unlock text in place of a points figure,
    /// because their AwardPoints is always 0.
    /// </summary>
    public string BonusPointsDisplay
    {
        get
        {
            if (Type == ChallengeType.InstantRedemption)
            {
                return Text_InstantRedemption_PermanentUnlock;
            }

            return string.Format(Text_BonusPointsSubtitleFormat, AwardPoints);
        }
    }

    /// <summary>
    /// A challenge whose total is 0 counts as completed at once, because 0 &gt;= 0.
    /// </summary>
    public bool HasCompletedChallenge
    {
        get
        {
            return CurrentProgress >= ChallengeTotal;
        }
    }

    /// <summary>
    /// Only Survey, Streak and SpecialTile read award_points, and a null value gives 0. Every other
    /// type gives 0.
    /// </summary>
    public int AwardPoints
    {
        get
        {
            return Type switch
            {
                ChallengeType.Survey => UserTrackChallenge.track_challenge.award_points is null ? 0 : UserTrackChallenge.track_challenge.award_points.Value,
                ChallengeType.Streak => UserTrackChallenge.track_challenge.award_points is null ? 0 : UserTrackChallenge.track_challenge.award_points.Value,
                ChallengeType.SpecialTile => UserTrackChallenge.track_challenge.award_points is null ? 0 : UserTrackChallenge.track_challenge.award_points.Value,
                ChallengeType.InstantRedemption => 0,
                _ => 0
            };
        }
    }

    public int CurrentProgress
    {
        get
        {
            if (Type == ChallengeType.Survey || Type == ChallengeType.SpecialTile || Type == ChallengeType.InstantRedemption)
            {
                // A null progress object counts as 0 missions.
                int missionCount = UserTrackChallenge.progress?.mission.mission_count is null ? 0 : UserTrackChallenge.progress.mission.mission_count;
                // Mission counts are capped at the total, so 7 missions against 5 required reports
                // 5 and the display never goes past "5/5".
                if (missionCount >= ChallengeTotal)
                {
                    missionCount = ChallengeTotal;
                }

                return missionCount;
            }

            // Streak counts are returned without a cap, so they can be higher than ChallengeTotal.
            if (Type == ChallengeType.Streak || Type == ChallengeType.StreakInfinite)
            {
                return UserTrackChallenge.streak_count;
            }

            return 0;
        }
    }

    /// <summary>
    /// Mission types measure against required_mission_count, and streak types measure against
    /// challenge_duration in days.
    /// </summary>
    public int ChallengeTotal
    {
        get
        {
            return Type switch
            {
                ChallengeType.Survey => UserTrackChallenge.track_challenge.track_challenge_config.mission.required_mission_count,
                ChallengeType.SpecialTile => UserTrackChallenge.track_challenge.track_challenge_config.mission.required_mission_count,
                ChallengeType.InstantRedemption => UserTrackChallenge.track_challenge.track_challenge_config.mission.required_mission_count,
                ChallengeType.Streak => UserTrackChallenge.track_challenge.challenge_duration,
                ChallengeType.StreakInfinite => UserTrackChallenge.track_challenge.challenge_duration,
                _ => 0
            };
        }
    }

    public string Title
    {
        get
        {
            return Type switch
            {
                ChallengeType.Survey => Text_SurveyChallengeTitle,
                ChallengeType.Streak => Text_StreakChallengeTitle,
                ChallengeType.SpecialTile => Text_SpecialTileChallengeTitle,
                ChallengeType.InstantRedemption => Text_InstantRedemption_RapidRewards,
                _ => string.Empty
            };
        }
    }

    /// <summary>
    /// InstantRedemption uses the survey subtitle format, so it reads as "Complete {n} surveys".
    /// </summary>
    public string SubTitle
    {
        get
        {
            return Type switch
            {
                ChallengeType.Survey => string.Format(Text_SurveyChallengeSubtitleFormat, ChallengeTotal),
                ChallengeType.InstantRedemption => string.Format(Text_SurveyChallengeSubtitleFormat, ChallengeTotal),
                ChallengeType.SpecialTile => string.Format(Text_SpecialTileChallengeSubtitleFormat, ChallengeTotal),
                ChallengeType.Streak => string.Format(Text_StreakChallengeSubtitleFormat, ChallengeTotal),
                _ => string.Empty
            };
        }
    }

    /// <summary>
    /// Virtual so that subclasses can define completion differently. Here a challenge is completed
    /// exactly when completed_utc is set.
    /// </summary>
    public virtual bool IsCompleted()
    {
        return ExecuteFunction(nameof(IsCompleted), () =>
        {
            return UserTrackChallenge.completed_utc is not null;
        });
    }

    public bool IsAwarded()
    {
        return ExecuteFunction(nameof(IsAwarded), () =>
        {
            return UserTrackChallenge.awarded_utc is not null;
        });
    }

    /// <summary>
    /// Raises change notifications for five derived properties that bindings would otherwise not
    /// re-read. AwardPoints, ChallengeTotal and Title are not in the list.
    /// </summary>
    public void ApplyChanges()
    {
        ExecuteMethod(nameof(ApplyChanges), () =>
        {
            OnPropertyChanged(nameof(CurrentProgress));
            OnPropertyChanged(nameof(SubTitle));
            OnPropertyChanged(nameof(ProgressDisplay));
            OnPropertyChanged(nameof(HasCompletedChallenge));
            OnPropertyChanged(nameof(BonusPointsDisplay));
        });
    }

    /// <summary>
    /// Streak challenges go to the streak start call, and all three mission-based types go to the
    /// mission start call. Any other type returns a null result without calling the API.
    /// </summary>
    public Task<ItemResult<Suzy.SDK.Models.UserTrackChallenge>> StartAsync()
    {
        return ExecuteFunctionAsync<ItemResult<Suzy.SDK.Models.UserTrackChallenge>>(nameof(StartAsync), async () =>
        {
            return Type switch
            {
                ChallengeType.Streak => await API.Application.ChallengeProtocol.StartStreakChallengeAsync(UserTrackChallenge.track_challenge),
                ChallengeType.Survey => await API.Application.ChallengeProtocol.StartMissionChallengeAsync(UserTrackChallenge.track_challenge),
                ChallengeType.SpecialTile => await API.Application.ChallengeProtocol.StartMissionChallengeAsync(UserTrackChallenge.track_challenge),
                ChallengeType.InstantRedemption => await API.Application.ChallengeProtocol.StartMissionChallengeAsync(UserTrackChallenge.track_challenge),
                _ => null
            };
        });
    }
}

/// <summary>
/// The list is created in the constructor, so it starts empty rather than null.
/// </summary>
public class ChallengePillProgressData : PropertyClass
{
    public ChallengePillProgressData()
    {
        Challenges = new();
    }

    System.Collections.ObjectModel.ObservableCollection<IChallenge> _challenges;
    public System.Collections.ObjectModel.ObservableCollection<IChallenge> Challenges
    {
        get
        {
            return _challenges;
        }
        set
        {
            SetProperty(ref _challenges, value);
        }
    }
}
