using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;

namespace Obvetix.Native.Data.Models.UI
{
    public class VerifyBanner : PropertyClass
    {
        bool _isVisible;
        bool _isDisabled;
        string _title;
        string _message;
        string _buttonText;
        IAsyncRelayCommand _tapCommand;

        public VerifyBanner()
        {
            Title = API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Dashboard_VerifyBanner_NotVerified_Title, "Get verified");
            Message = API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Dashboard_VerifyBanner_NotVerified_Message, "Verify your account to redeem rewards.");
            ButtonText = API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Dashboard_VerifyBanner_NotVerified_Button, "Verify now");
        }

        public bool IsVisible
        {
            get => _isVisible;
            set => SetProperty(ref _isVisible, value);
        }

        public bool IsDisabled
        {
            get => _isDisabled;
            set => SetProperty(ref _isDisabled, value);
        }

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public string Message
        {
            get => _message;
            set => SetProperty(ref _message, value);
        }

        public string ButtonText
        {
            get => _buttonText;
            set => SetProperty(ref _buttonText, value);
        }

        public IAsyncRelayCommand TapCommand
        {
            get => _tapCommand;
            set => SetProperty(ref _tapCommand, value);
        }

        public void ApplyAsRequested()
        {
            Title = API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Dashboard_VerifyBanner_Requested_Title, "Verification requested");
            Message = API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Dashboard_VerifyBanner_Requested_Message, "We are reviewing your verification. We will let you know when it is done.");
            ButtonText = API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Dashboard_VerifyBanner_Requested_Button, "Contact support");
        }

        public void ApplyAsTryAgain()
        {
            Title = API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Dashboard_VerifyBanner_RetryAllow_Title, "Verification failed");
            Message = API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Dashboard_VerifyBanner_RetryAllow_Message, "We could not verify your account. Please try again.");
            ButtonText = API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Dashboard_VerifyBanner_RetryAllow_Button, "Try again");
        }

        public void ApplyAsDenied()
        {
            Title = API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Dashboard_VerifyBanner_Denied_Title, "Verification denied");
            Message = API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Dashboard_VerifyBanner_Denied_Message, "We could not verify your account.");
            ButtonText = API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Dashboard_VerifyBanner_Denied_Button, "Contact support");
        }
    }
}
