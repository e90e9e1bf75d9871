using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.ViewModels.Fragments;
using Microsoft.Maui.Controls;
using Suzy.SDK.Models;
using RewardCategory = Suzy.SDK.Models.RewardCategory;

namespace Obvetix.Native.ViewModels.Menu;

public abstract class BaseRedeemStatusViewModel : BaseRedeemStatusCardViewModel
{
    private RedeemStatusCard _card;
    private string _step1Text;
    private string _step2Text;
    private string _step3Text;
    private ImageSource _step1Icon;
    private ImageSource _step2Icon;
    private ImageSource _step3Icon;
    private double _progress;
    private string _detailStatusTitle;
    private string _detailStatusBody1;
    private string _detailStatusBody2;
    private IAsyncRelayCommand _navigateBackCommand;

    protected BaseRedeemStatusViewModel(string trackPrefix, INavigation navigation, SettingsDashboardViewModel settingsDashboardViewModel)
        : base(trackPrefix, navigation, settingsDashboardViewModel)
    {
    }

    #region I18N Text Properties

    public string Text_GiftCard_Sent_H1 => API.Language.Localize(I18NTokenSection.rewardstatus, I18NToken.Redeem_Status_GiftCard_Sent_H1, "Your card has been sent!");
    public string Text_GiftCard_Sent_Body => API.Language.Localize(I18NTokenSection.rewardstatus, I18NToken.Redeem_Status_GiftCard_Sent_Body, "Your reward was sent to {0}.");
    public string Text_GiftCard_Requested_H1 => API.Language.Localize(I18NTokenSection.rewardstatus, I18NToken.Redeem_Status_GiftCard_Requested_H1, "Your reward is on its way");
    public string Text_GiftCard_Requested_P1 => API.Language.Localize(I18NTokenSection.rewardstatus, I18NToken.Redeem_Status_GiftCard_Requested_P1, "We have received your request and are reviewing it.");
    public string Text_GiftCard_Requested_P2 => API.Language.Localize(I18NTokenSection.rewardstatus, I18NToken.Redeem_Status_GiftCard_Requested_P2, "You will receive an e-mail at {0} once it is sent.");
    public string Text_GiftCard_Denied_H1 => API.Language.Localize(I18NTokenSection.rewardstatus, I18NToken.Redeem_Status_GiftCard_Denied_H1, "Your request was denied");
    public string Text_GiftCard_Denied_P1 => API.Language.Localize(I18NTokenSection.rewardstatus, I18NToken.Redeem_Status_GiftCard_Denied_P1, "We could not approve this reward request.");
    public string Text_GiftCard_Denied_P2 => API.Language.Localize(I18NTokenSection.rewardstatus, I18NToken.Redeem_Status_GiftCard_Denied_P2, "Your points have been returned to your account.");
    public string Text_Donation_Sent_H1 => API.Language.Localize(I18NTokenSection.rewardstatus, I18NToken.Redeem_Status_Donation_Sent_H1, "Thank you for donating!");
    public string Text_Donation_Sent_P1 => API.Language.Localize(I18NTokenSection.rewardstatus, I18NToken.Redeem_Status_Donation_Sent_P1, "Your donation has been made.");
    public string Text_Subscription_Sent_Body => API.Language.Localize(I18NTokenSection.rewardstatus, I18NToken.Redeem_Status_Subscription_Sent_Body, "Your subscription was sent to {0}.");

    #endregion

    #region Properties

    public RedeemStatusCard Card
    {
        get => _card;
        set => SetProperty(ref _card, value);
    }

    public string Step1Text { get => _step1Text; set => SetProperty(ref _step1Text, value); }
    public string Step2Text { get => _step2Text; set => SetProperty(ref _step2Text, value); }
    public string Step3Text { get => _step3Text; set => SetProperty(ref _step3Text, value); }
    public ImageSource Step1Icon { get => _step1Icon; set => SetProperty(ref _step1Icon, value); }
    public ImageSource Step2Icon { get => _step2Icon; set => SetProperty(ref _step2Icon, value); }
    public ImageSource Step3Icon { get => _step3Icon; set => SetProperty(ref _step3Icon, value); }
    public double Progress { get => _progress; set => SetProperty(ref _progress, value); }
    public string DetailStatusTitle { get => _detailStatusTitle; set => SetProperty(ref _detailStatusTitle, value); }
    public string DetailStatusBody1 { get => _detailStatusBody1; set => SetProperty(ref _detailStatusBody1, value); }
    public string DetailStatusBody2 { get => _detailStatusBody2; set => SetProperty(ref _detailStatusBody2, value); }

    public IAsyncRelayCommand NavigateBackCommand => _navigateBackCommand ??= new AsyncRelayCommand(NavigateBackAsync);

    #endregion

    public abstract Task NavigateBackAsync();

    protected void InitializeUI()
    {
        ExecuteMethod(nameof(InitializeUI), () =>
        {
            if (Card is null)
            {
                return;
            }

            var progress = Card.ProgressItem ?? GenerateStepProgressItem(Card.Status);
            Step1Text = progress.Step1Caption;
            Step2Text = progress.Step2Caption;
            Step3Text = progress.Step3Caption;
            Step1Icon = progress.Step1Icon;
            Step2Icon = progress.Step2Icon;
            Step3Icon = progress.Step3Icon;
            Progress = progress.Progress;

            switch (Card.Status)
            {
                case RewardStatus.CardSent:
                case RewardStatus.Donated:
                    if (Card.RewardCategory == RewardCategory.charity)
                    {
                        DetailStatusTitle = Text_Donation_Sent_H1;
                        DetailStatusBody1 = Text_Donation_Sent_P1;
                    }
                    else
                    {
                        DetailStatusTitle = Text_GiftCard_Sent_H1;
                        DetailStatusBody1 = string.Format(Card.RewardCategory == RewardCategory.subscription ? Text_Subscription_Sent_Body : Text_GiftCard_Sent_Body, Card.Email);
                    }
                    DetailStatusBody2 = string.Empty;
                    break;

                case RewardStatus.Returned:
                case RewardStatus.Refunded:
                    DetailStatusTitle = Text_GiftCard_Denied_H1;
                    DetailStatusBody1 = Text_GiftCard_Denied_P1;
                    DetailStatusBody2 = Text_GiftCard_Denied_P2;
                    break;

                default:
                    DetailStatusTitle = Text_GiftCard_Requested_H1;
                    DetailStatusBody1 = Text_GiftCard_Requested_P1;
                    DetailStatusBody2 = string.Format(Text_GiftCard_Requested_P2, Card.Email);
                    break;
            }
        });
    }
}
