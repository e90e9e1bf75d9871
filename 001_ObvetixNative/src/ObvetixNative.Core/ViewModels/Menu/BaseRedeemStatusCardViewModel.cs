/*
 * Shared base for menu screens that list redeemed rewards as status cards.
 * GenerateRedeemStatusCard turns one reward record into a RedeemStatusCard with localized value,
 * date, points and status texts. It calls GenerateStepProgressItem to build the three-step
 * progress item, whose steps are requested, approved and email pending. Derived classes supply the
 * track prefix and call these helpers. The only language section requested here is rewardstatus.
 */
using System;
using System.Collections.Generic;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.Interfaces;
using Obvetix.Native.Core.MessageData;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Pages.Fragments.Dashboard;
using Obvetix.Native.ViewModels.Fragments;
using Suzy.SDK.Models;
using Suzy.SDK.Models.Requests;
using RewardCategory = Suzy.SDK.Models.RewardCategory;

namespace Obvetix.Native.ViewModels.Menu;

public abstract class BaseRedeemStatusCardViewModel : MenuViewModel
{
    /// <summary>
    /// Icon file names that mark a progress step as done, cancelled or pending.
    /// </summary>
    protected readonly string _successIcon = "status_done.png";
    protected readonly string _failureIcon = "status_cancelled.png";
    protected readonly string _pendingIcon = "status_pending.png";

    #region I18N Text Properties

    public string Text_Card_Sent => API.Language.Localize(I18NTokenSection.rewardstatus, I18NToken.Redeem_Status_CardSent, "Card Sent");
    public string Text_Donated => API.Language.Localize(I18NTokenSection.rewardstatus, I18NToken.Redeem_Status_Donated, "Donated");
    public string Text_Reward_Approved => API.Language.Localize(I18NTokenSection.rewardstatus, I18NToken.Redeem_Status_Approved, "Approved");
    public string Text_Reward_EmailPending => API.Language.Localize(I18NTokenSection.rewardstatus, I18NToken.Redeem_Status_EmailPending, "Email Pending");
    public string Text_Reward_Requested => API.Language.Localize(I18NTokenSection.rewardstatus, I18NToken.Redeem_Status_Requested, "Requested");
    public string Text_USDAmount_Format => API.Language.Localize(I18NTokenSection.general, I18NToken.USDAmount_Format, "${0}");

    public string Text_USDAmount_CardSentFormat => API.Language.Localize(I18NTokenSection.rewardstatus, I18NToken.Redeem_Status_USDAmount_CardSentFormat, "${0} • Card Sent");

    public string Text_USDAmount_DonatedFormat => API.Language.Localize(I18NTokenSection.rewardstatus, I18NToken.Redeem_Status_USDAmount_DonatedFormat, "${0} • Donated");
    public string Text_DateFormat => API.Language.Localize(I18NTokenSection.rewardstatus, I18NToken.Redeem_Status_DateFormat, "MMM d");
    public string Text_PointsFormat => API.Language.Localize(I18NTokenSection.rewardstatus, I18NToken.Redeem_Status_PointsFormat, "{0}pts");
    public string Text_PointsReturnedFormat => API.Language.Localize(I18NTokenSection.rewardstatus, I18NToken.Redeem_Status_PointsReturnedFormat, "{0}pts Returned");

    #endregion

    protected BaseRedeemStatusCardViewModel(string trackPrefix, INavigation navigation, SettingsDashboardViewModel settingsDashboardViewModel) : base(trackPrefix, navigation, settingsDashboardViewModel)
    {
    }

    #region Overrides

    protected override List<I18NTokenSection> GetLanguageSections()
    {
        return ExecuteFunction(nameof(GetLanguageSections), () =>
        {
            return [I18NTokenSection.rewardstatus];
        });
    }

    #endregion

    /// <summary>
    /// The three captions are always set. Icons and progress are set only for Requested (first step
    /// done, 0.33), Approved (first two steps done, 0.66) and EmailPending (no step done, 0).
    /// Returned, CardSent, Donated and any other status leave progress and icons at the item's
    /// defaults.
    /// </summary>
    protected StepProgressItem GenerateStepProgressItem(RewardStatus status)
    {
        return ExecuteFunction(nameof(GenerateStepProgressItem), () =>
        {
            var item = new StepProgressItem
            {
                Step1Caption = Text_Reward_Requested,
                Step2Caption = Text_Reward_Approved,
                Step3Caption = Text_Reward_EmailPending
            };

            switch (status)
            {
                case RewardStatus.Requested:
                    item.Progress = 0.33;
                    item.Step1Icon = _successIcon;
                    item.Step2Icon = _pendingIcon;
                    item.Step3Icon = _pendingIcon;
                    break;

                case RewardStatus.Approved:
                    item.Progress = 0.66;
                    item.Step1Icon = _successIcon;
                    item.Step2Icon = _successIcon;
                    item.Step3Icon = _pendingIcon;
                    break;

                case RewardStatus.EmailPending:
                    item.Progress = 0;
                    item.Step1Icon = _pendingIcon;
                    item.Step2Icon = _pendingIcon;
                    item.Step3Icon = _pendingIcon;
                    break;

                case RewardStatus.Returned:
                    break;

                case RewardStatus.CardSent:
                    break;

                case RewardStatus.Donated:
                    break;
            }

            return item;
        });
    }

    /// <summary>
    /// Returns null for a null record. Otherwise the status text depends on reward_status. Returned
    /// shows the points given back, for example "500pts Returned". CardSent shows the dollar amount
    /// as donated for charity rewards and as sent for all others. Donated always shows it as
    /// donated. Any other status keeps an empty StatusText.
    /// </summary>
    protected RedeemStatusCard? GenerateRedeemStatusCard(UserTrackRewardSlim? item)
    {
        return ExecuteFunction(nameof(GenerateRedeemStatusCard), () =>
        {
            if (item is not null)
            {
                var status = string.Empty;
                var photo = string.Empty;
                // The reward value is converted to a whole number once and reused for the value
                // and status texts. With the default formats, a value of 25 gives "$25" and "$25 •
                // Card Sent".
                var value = Convert.ToInt32(item.reward_value);

                switch (item.reward_status)
                {
                    case RewardStatus.Returned:
                        status = string.Format(Text_PointsReturnedFormat, item.points_consumed);
                        break;
                    case RewardStatus.CardSent:
                        if (item.reward_category == RewardCategory.charity)
                        {
                            status = string.Format(Text_USDAmount_DonatedFormat, value);
                        }
                        else
                        {
                            status = string.Format(Text_USDAmount_CardSentFormat, value);
                        }

                        break;
                    case RewardStatus.Donated:
                        status = string.Format(Text_USDAmount_DonatedFormat, value);
                        break;
                }

                // The photo stays an empty string unless the reward has a photo whose thumbnail
                // URL is not blank.
                if (item.reward_photo is not null && !string.IsNullOrWhiteSpace(item.reward_photo.GetThumbData().url))
                {
                    photo = item.reward_photo.GetThumbData().url;
                }

                var progress = GenerateStepProgressItem(item.reward_status);

                // RequestDate uses the localized date pattern, which defaults to "MMM d", so a
                // stamp on 3 March gives "Mar 3" under an English culture. That pattern has no
                // year, so Year carries it separately. Points uses "{0}pts" by default, so 500
                // consumed points become "500pts".
                return new RedeemStatusCard
                {
                    UserTrackRewardId = item.user_track_reward_id,
                    Name = item.reward_name,
                    Value = string.Format(Text_USDAmount_Format, value),
                    RequestDate = item.stamp_utc.ToString(Text_DateFormat),
                    Year = item.stamp_utc.Year,
                    Points = string.Format(Text_PointsFormat, item.points_consumed),
                    Photo = photo,
                    Status = item.reward_status,
                    ProgressItem = progress,
                    Email = item.email,
                    RewardCategory = item.reward_category,
                    StatusText = status
                };
            }
            return null;
        });
    }
}
