using System.Collections.Generic;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.MessageData;
using Obvetix.Native.Core.Parameters;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Data.Models.UI.Rewards;
using Obvetix.Native.Pages;
using Microsoft.Maui.Controls;

namespace Obvetix.Native.ViewModels
{
    // Claims the member's reward goal once it is reached: accept the terms, request the reward, show where it goes.
    public class RedeemRewardGoalDetailViewModel : BaseViewModel
    {
        #region Fields

        private UserTrackRewardGoalEx _rewardGoal;
        private CheckBoxState _termsCheckboxState = CheckBoxState.off_enabled;
        private bool _hasTermsError;
        private bool _hasRateLimitingError;
        private bool _isComplete;
        private FormattedString _redeemRateLimitingErrorMessage;
        private IAsyncRelayCommand _claimButtonCommand;
        private IAsyncRelayCommand _closeCommand;
        private IAsyncRelayCommand _goToRewardStatusCommand;
        private IRelayCommand _onAcceptedTappedCommand;

        #endregion

        #region Text Translations

        public string Text_Redeem_Claim_Title => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Claim_Title, "Claim your reward");
        public string Text_Redeem_Claim_Button_Format => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Claim_Button_Format, "Claim {0}");
        public string Text_Redeem_Claim_Agreement => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Claim_Agreement, "I agree to the ");
        public string Text_Redeem_Claim_Agreement_Terms_Of_Service => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Claim_Agreement_Terms_Of_Service, "Terms of Service");
        public string Text_Redeem_Claim_Agreement_Error => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Claim_Agreement_Error, "Please accept the terms to continue.");
        public string Text_Redeem_Claim_Requested_Complete => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Claim_Requested_Complete, "Reward requested!");
        public string Text_Redeem_Claim_Requested_Complete_Email_Start => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Claim_Requested_Complete_Email_Start, "We will send your reward to ");
        public string Text_Redeem_Claim_Requested_Complete_Email_End => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Claim_Requested_Complete_Email_End, " once it is approved.");
        public string Text_Redeem_Claim_Requested_Complete_View_Reward_Status => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Claim_Requested_Complete_View_Reward_Status, "View reward status");
        public string Text_USDAmount_Format => API.Language.Localize(I18NTokenSection.general, I18NToken.USDAmount_Format, "${0}");

        #endregion

        #region Properties

        protected override string AnalyticsPageName => "Reward Goal: Claim";

        public UserTrackRewardGoalEx RewardGoal
        {
            get => _rewardGoal;
            set
            {
                if (SetProperty(ref _rewardGoal, value))
                {
                    OnPropertyChanged(nameof(CardTitle));
                    OnPropertyChanged(nameof(RewardCardImageUrl));
                    OnPropertyChanged(nameof(ClaimButtonText));
                }
            }
        }

        public string CardTitle => RewardGoal?.reward_name;
        public string RewardCardImageUrl => RewardGoal?.RewardPhotoUrl;
        public string ClaimButtonText => string.Format(Text_Redeem_Claim_Button_Format, string.Format(Text_USDAmount_Format, (RewardGoal?.reward_value ?? 0).ToString("0.##")));
        public string ClaimRequestedCompleteEmailInformation => Text_Redeem_Claim_Requested_Complete_Email_Start + CurrentUser?.email + Text_Redeem_Claim_Requested_Complete_Email_End;

        public FormattedString AgreementText
        {
            get
            {
                var text = new FormattedString();
                text.Spans.Add(new Span { Text = Text_Redeem_Claim_Agreement });
                var terms = new Span { Text = Text_Redeem_Claim_Agreement_Terms_Of_Service, TextDecorations = TextDecorations.Underline };
                terms.GestureRecognizers.Add(new TapGestureRecognizer { Command = ViewTermsOfServiceCommand });
                text.Spans.Add(terms);
                return text;
            }
        }

        public CheckBoxState TermsCheckboxState { get => _termsCheckboxState; set => SetProperty(ref _termsCheckboxState, value); }
        public bool HasTermsError { get => _hasTermsError; set => SetProperty(ref _hasTermsError, value); }
        public bool HasRateLimitingError { get => _hasRateLimitingError; set => SetProperty(ref _hasRateLimitingError, value); }
        public FormattedString RedeemRateLimitingErrorMessage { get => _redeemRateLimitingErrorMessage; set => SetProperty(ref _redeemRateLimitingErrorMessage, value); }
        public bool IsComplete { get => _isComplete; set => SetProperty(ref _isComplete, value); }

        #endregion

        #region Lifecycle

        public override void OnInit()
        {
            ExecuteMethod(nameof(OnInit), () =>
            {
                base.OnInit();
                LoadRewardGoalAsync().SafeFireAndForget();
            });
        }

        private Task LoadRewardGoalAsync()
        {
            return ExecuteMethodAsync(nameof(LoadRewardGoalAsync), async () =>
            {
                RewardGoal = await API.Application.RewardProtocol.GetRewardGoalAsync();
            });
        }

        protected override List<I18NTokenSection> GetLanguageSections()
        {
            return ExecuteFunction(nameof(GetLanguageSections), () => new List<I18NTokenSection> { I18NTokenSection.redeem, I18NTokenSection.general });
        }

        #endregion

        #region Commands

        public IRelayCommand OnAcceptedTappedCommand => _onAcceptedTappedCommand ??= new RelayCommand(OnAcceptedTapped);
        public IAsyncRelayCommand ClaimButtonCommand => _claimButtonCommand ??= new AsyncRelayCommand(ClaimAsync);
        public IAsyncRelayCommand CloseCommand => _closeCommand ??= new AsyncRelayCommand(CloseAsync);
        public IAsyncRelayCommand GoToRewardStatusCommand => _goToRewardStatusCommand ??= new AsyncRelayCommand(GoToRewardStatusAsync);

        private void OnAcceptedTapped()
        {
            ExecuteMethod(nameof(OnAcceptedTapped), () =>
            {
                TermsCheckboxState = TermsCheckboxState == CheckBoxState.on_enabled ? CheckBoxState.off_enabled : CheckBoxState.on_enabled;
                if (TermsCheckboxState == CheckBoxState.on_enabled)
                {
                    HasTermsError = false;
                }
            });
        }

        private Task ClaimAsync()
        {
            return ExecuteMethodAsync(nameof(ClaimAsync), async () =>
            {
                if (TermsCheckboxState != CheckBoxState.on_enabled)
                {
                    HasTermsError = true;
                    return;
                }

                if (RewardGoal is null)
                {
                    return;
                }

                HasRateLimitingError = false;
                var result = await API.Application.RewardProtocol.RequestRewardAsync(RewardGoal.track_reward_id);
                if (result.IsSuccessResult())
                {
                    IsComplete = true;
                    OnPropertyChanged(nameof(ClaimRequestedCompleteEmailInformation));
                    Messaging.Send(new RewardGoalRedeemedMessage());
                }
                else
                {
                    var message = new FormattedString();
                    message.Spans.Add(new Span { Text = result.message });
                    RedeemRateLimitingErrorMessage = message;
                    HasRateLimitingError = true;
                }
            });
        }

        private Task CloseAsync()
        {
            return ExecuteMethodAsync(nameof(CloseAsync), async () =>
            {
                await API.PopupNavigation.PopAsync(true);
            });
        }

        private Task GoToRewardStatusAsync()
        {
            return ExecuteMethodAsync(nameof(GoToRewardStatusAsync), async () =>
            {
                await API.PopupNavigation.PopAsync(true);
                var url = await GenerateMobileLoginUrlAsync(AppAssumptions.URL_REWARD_STATUS);
                await Navigation.GoToAsync<WebViewPage, WebPageParameters>(new WebPageParameters { URL = url }, true);
            });
        }

        #endregion
    }
}
