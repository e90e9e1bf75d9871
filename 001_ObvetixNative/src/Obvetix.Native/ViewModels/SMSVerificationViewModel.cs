/*
 * Runs a two-page phone check: page one takes a mobile number and asks for an SMS code, and page
 * two sends that code back and then moves the user on. CurrentPosition picks which of the two
 * FragmentInfos entries is shown. NavigateNextAsync uses that position and IsVerificationStarted
 * to choose between the start call and the complete call. App preferences keep the sent flag, the
 * spaced phone number and the send time, so OnInit can reopen straight on page two with the resend
 * countdown resumed. The button animation, snackbars and field errors are all driven through bound
 * properties.
 */
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Core.AppPreferences;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.Parameters;
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.Data.Models.UI;
using Suzy.SDK;
using Microsoft.Maui.Controls;
using System.Collections.ObjectModel;
using Obvetix.Native.Pages;

namespace Obvetix.Native.ViewModels;

/// <summary>
/// Both fragments bind back to this one instance, so every property and command below is shared by
/// page one and page two.
/// </summary>
public class SMSVerificationViewModel : BaseViewModel<SMSVerificationPageParameters>
{
    #region Values

    /// <summary>
    /// Holds exactly two entries built in OnInit, page one then page two; CurrentPosition indexes
    /// into them.
    /// </summary>
    private ObservableCollection<SMSVerificationFragmentInfo> _fragmentInfos;
	private ButtonLoadingState _buttonLoadingState;
    /// <summary>
    /// When non-null, this task is awaited after ButtonLoadingState is set to Loading or Success,
    /// so the flow continues only once that animation task has finished.
    /// </summary>
    private Task _buttonAnimationCompletionTask;
	private bool _canResendCode = false;
    
    private string _pageTwoBodyText = null;
    private FormattedString _pageTwoSubHeaderSendInText = null;
    /// <summary>
    /// 0 is the phone-number page and 1 the code page; in this class only OnInit's restore path, a
    /// successful start and NavigateBack change it.
    /// </summary>
    private int _currentPosition = 0;
    private bool _isBackAllowed = false;
    private CheckBoxState _smsOptInCheckboxState = CheckBoxState.off_enabled;
    /// <summary>
    /// Toggled by the opt-in checkbox and read only after a successful code check, to decide
    /// whether SMSOptInAsync is called.
    /// </summary>
    private bool _shouldAttemptSmsOptIn = false;
    private bool _boolHasBottomButton = false;
    private FormattedString _privacyStatement;

    private string _phoneNumber = null;
    private string _phoneCountryCode = null;
    private bool _hasPhoneNumberError = false;
    private bool _isPhoneNumberValid = true;
    private string _phoneNumberErrorMessage = string.Empty;
    private bool _hasPhoneBeenTouched = false;
    private bool _hasCodeBeenTouched = false;

    private string _verificationCode = null;
    private bool _hasCodeError = false;
    private string _codeErrorMessage = string.Empty;

    /// <summary>
    /// Set once a code has been sent or restored from preferences and never cleared in this class;
    /// NavigateNextAsync combines it with CurrentPosition to choose the page.
    /// </summary>
    private bool _isVerificationStarted = false;

    private AsyncRelayCommand _navigateNextCommand;
    private Command _navigateBackCommand;
    private AsyncRelayCommand _resendCodeCommand;
    private Command _onSmsOptInTappedCommand;
    private AsyncRelayCommand _navigateToPrivacyPolicyCommand;

    #endregion

    #region Text
    
    public string Text_Next => API.Language.Localize(I18NTokenSection.general, I18NToken.Generic_Next, "Next");
    
	public string Text_Confirm => API.Language.Localize(I18NTokenSection.general, I18NToken.Generic_Confirm, "Confirm");
	
    public string Text_PageOne_Entry_Label_Text => API.Language.Localize(I18NTokenSection.verification, I18NToken.SMS_Verification_Page_One_Entry_Label_Text, "Mobile number*");
	public string Text_PageTwo_Entry_Label_Text => API.Language.Localize(I18NTokenSection.verification, I18NToken.SMS_Verification_Page_Two_Entry_Label_Text, "Enter SMS Code");

    public string Text_PageOne_H1 => API.Language.Localize(I18NTokenSection.verification, I18NToken.SMS_Verification_Page_One_H1, "Let's get you verified");
	public string Text_PageTwo_H1 => API.Language.Localize(I18NTokenSection.verification, I18NToken.SMS_Verification_Page_Two_H1, "Confirm your number");

    public string Text_PageOne_Body => API.Language.Localize(I18NTokenSection.verification, I18NToken.SMS_Verification_Page_One_Body, "We just need your number to send a quick verification code.");

    public string Text_PageOne_ButtonText => API.Language.Localize(I18NTokenSection.verification, I18NToken.SMS_Verification_Page_One_Body, "Get Code");
    
    /// <summary>
    /// The {0} slot receives the country code followed by the space-free number, as built in OnInit
    /// and AttemptSmsVerificationStartAsync.
    /// </summary>
    public string Text_PageTwo_Body => API.Language.Localize(I18NTokenSection.verification, I18NToken.SMS_Verification_Page_Two_Body, "Please enter the SMS code we sent to {0}");

    public string Text_PageTwo_SubTitle => API.Language.Localize(I18NTokenSection.verification, I18NToken.SMS_Verification_Page_Two_SubTitle, "Didn't get anything?");

    public string Text_PageTwo_Sub_New_Code => API.Language.Localize(I18NTokenSection.verification, I18NToken.SMS_Verification_Page_Two_Send_New_Code, "Send a new code");

    /// <summary>
    /// {0} receives the mm:ss countdown produced by StartResendCodeTimer.
    /// </summary>
    public string Text_PageTwo_Resend_Code => API.Language.Localize(I18NTokenSection.verification, I18NToken.SMS_Verification_Page_Two_Resend_Code, "Resend code in {0}");

    public string Text_EmptyPhoneNumber_ErrorMessage 
        => API.Language.Localize(I18NTokenSection.verification, I18NToken.SMS_Verification_PhoneNumber_ErrorMessage, "Please enter a valid U.S. mobile number.");
    
     public string Text_EmptyCode_ErrorMessage 
        => API.Language.Localize(I18NTokenSection.verification, I18NToken.SMS_Verification_EmptyCode_ErrorMessage, "Type your code above");
    
    public string Text_Verifying_Code => API.Language.Localize(I18NTokenSection.verification, I18NToken.SMS_Verification_Verifying, "Verifying code...");

    public string Text_SMS_OptIn => API.Language.Localize(I18NTokenSection.verification, I18NToken.SMS_Verification_Sms_OptIn, "Yes! I would like to receive SMS alerts when I have rewards, exclusive offers, and updates. Messaging and data rates may apply.");
    public string Text_SMS_OptIn_Error => API.Language.Localize(I18NTokenSection.verification, I18NToken.SMS_Verification_Sms_OptIn_Error, "Unable to opt-in to SMS, please try again later.");

    public string Text_Dashboard_SMS_Resend_Code => API.Language.Localize(I18NTokenSection.verification, I18NToken.SMS_Verification_Resend_Code, "Resend Code");
    public string Text_Dashboard_SMS_Phone_Number_Placeholder => API.Language.Localize(I18NTokenSection.verification, I18NToken.SMS_Verification_Phone_Placeholder, "Enter your phone number");
	public string Text_Dashboard_SMS_Button_Submit => API.Language.Localize(I18NTokenSection.verification, I18NToken.SMS_Verification_Submit, "Submit");
	public string Text_Dashboard_SMS_Code_Placeholder => API.Language.Localize(I18NTokenSection.verification, I18NToken.SMS_Verification_Code_Placeholder, "Enter your confirmation code");
    
    public string Text_SMS_Privacy_Statement_Beginning => API.Language.Localize(I18NTokenSection.verification, I18NToken.SMS_Verification_PrivacyStatement_Beginning, "We keep your personal information safe - learn more at Obvetix's ");
    public string Text_SMS_Privacy_Statement_Privacy_Policy => API.Language.Localize(I18NTokenSection.verification, I18NToken.SMS_Verification_PrivacyStatement_PrivacyPolicy, "Privacy Policy");
    public string Text_SMS_Privacy_Statement_Period => API.Language.Localize(I18NTokenSection.general, I18NToken.PeriodSymbol, ".");

    #endregion

    #region Properties

	public ObservableCollection<SMSVerificationFragmentInfo> FragmentInfos {
        get => _fragmentInfos;
		set => SetProperty(ref _fragmentInfos, value);
    }

    protected override string AnalyticsPageName => "SMS Verification";

    public ButtonLoadingState ButtonLoadingState {
        get => _buttonLoadingState;
        set => SetProperty(ref _buttonLoadingState, value);
    }

    public Task ButtonAnimationCompletionTask {
        get => _buttonAnimationCompletionTask;
        set => SetProperty(ref _buttonAnimationCompletionTask, value);
    }

    public bool CanResendCode {
        get => _canResendCode;
        set => SetProperty(ref _canResendCode, value);
    }

    public string PageTwoBodyText {
        get => _pageTwoBodyText;
        set => SetProperty(ref _pageTwoBodyText, value);
    }

    public FormattedString PageTwoSubHeaderSendInText {
        get => _pageTwoSubHeaderSendInText;
        set => SetProperty(ref _pageTwoSubHeaderSendInText, value);
    }

    public int CurrentPosition {
        get => _currentPosition;
        set => SetProperty(ref _currentPosition, value);
    }

    public bool IsBackAllowed {
        get => _isBackAllowed;
        set => SetProperty(ref _isBackAllowed, value);
    }

    public CheckBoxState SmsOptInCheckboxState {
        get => _smsOptInCheckboxState;
        set => SetProperty(ref _smsOptInCheckboxState, value);
    }

    public bool ShouldAttemptSmsOptIn {
        get => _shouldAttemptSmsOptIn;
        set => SetProperty(ref _shouldAttemptSmsOptIn, value);
    }

    public bool HasBottomButton {
        get => _boolHasBottomButton;
        set => SetProperty(ref _boolHasBottomButton, value);
    }

    public FormattedString PrivacyStatement {
        get => _privacyStatement;
        set => SetProperty(ref _privacyStatement, value);
    }

    /// <summary>
    /// Keeps whatever spaces the user typed; spaces are removed only when the full number is built
    /// for the request and the page-two text.
    /// </summary>
    public string PhoneNumber {
        get => _phoneNumber;
        set => SetProperty(ref _phoneNumber, value);
    }

    public string PhoneCountryCode {
        get => _phoneCountryCode;
        set => SetProperty(ref _phoneCountryCode, value);
    }

    public bool HasPhoneNumberError {
        get => _hasPhoneNumberError;
        set => SetProperty(ref _hasPhoneNumberError, value);
    }

    public bool IsPhoneNumberValid {
        get => _isPhoneNumberValid;
        set => SetProperty(ref _isPhoneNumberValid, value);
    }

    public string PhoneNumberErrorMessage {
        get => _phoneNumberErrorMessage;
        set => SetProperty(ref _phoneNumberErrorMessage, value);
    }

    public bool HasPhoneBeenTouched {
        get => _hasPhoneBeenTouched;
        set => SetProperty(ref _hasPhoneBeenTouched, value);
    }

    public bool HasCodeBeenTouched {
        get => _hasCodeBeenTouched;
        set => SetProperty(ref _hasCodeBeenTouched, value);
    }

    public string VerificationCode {
        get => _verificationCode;
        set => SetProperty(ref _verificationCode, value);
    }

    public bool HasCodeError {
        get => _hasCodeError;
        set => SetProperty(ref _hasCodeError, value);
    }

    public string CodeErrorMessage {
        get => _codeErrorMessage;
        set => SetProperty(ref _codeErrorMessage, value);
    }

    public bool IsVerificationStarted {
        get => _isVerificationStarted;
        set => SetProperty(ref _isVerificationStarted, value);
    }

    #endregion

    #region Event Handlers

    public override void OnInit()
    {
        ExecuteMethod(nameof(OnInit), () =>
        {
            AppPreferencesUtility.SetHasStartedSmsVerification(true);
            // Resets the checkbox display and hides the bottom button so init starts with page
            // one's layout; the restore block below may switch to page two.
            SmsOptInCheckboxState = CheckBoxState.off_enabled;
            HasBottomButton = false;
            // Two fragments, each pointing back at this view model; their order must match the
            // CurrentPosition values 0 and 1.
            var backing = new List<SMSVerificationFragmentInfo> {
                new()
                {
                    FragmentKind = SMSVerificationFragmentKind.PageOne,
                    ViewModel = this
                },
                new()
                {
                    FragmentKind = SMSVerificationFragmentKind.PageTwo,
                    ViewModel = this
                },
            };
            
            FragmentInfos = new ObservableCollection<SMSVerificationFragmentInfo>(backing);
            IsBackAllowed = false;

            // Handle User Persistence
            if (AppPreferencesUtility.GetHasSentVerificationCode()) 
            {
                // The stored value is the country code, one space, then the number as typed. For
                // example "+1 555 0100" splits into "+1", "555" and "0100"; the code becomes "+1",
                // the rest rejoins to "555 0100", and the body shows "+1 5550100".
                var phoneNumberRaw = AppPreferencesUtility.GetSmsVerificationPhoneNumber();
                var phoneNumberComponents = phoneNumberRaw.Split(" ");
                if (phoneNumberComponents.Length > 0)
                {
                    PhoneCountryCode = phoneNumberComponents[0];
                    PhoneNumber = string.Join(" ", phoneNumberComponents.Skip(1));
                    var formattedPhoneNumber = PhoneCountryCode + " " + PhoneNumber.Replace(" ", "");
                    PageTwoBodyText = string.Format(Text_PageTwo_Body, formattedPhoneNumber);
                    // Reopens directly on page two and sets the same flags a successful start
                    // sets, so back navigation, the bottom button and the page-two branch of
                    // NavigateNextAsync behave as if the code had just been sent.
                    CurrentPosition = 1;
                    IsVerificationStarted = true;
                    var sentVerificationDate = AppPreferencesUtility.GetVerificationCodeSentDate();
                    // Passing the stored send date resumes the countdown from the original send
                    // instead of restarting it, and leaves that stored date unchanged.
                    StartResendCodeTimer(sentVerificationDate);
                    IsBackAllowed = true;
                    HasPhoneBeenTouched = true;
                    HasBottomButton = true;
                }
            }

            // Builds the privacy line as three spans: a plain lead-in, a blue tappable policy
            // link, then a period. The outer spans use the "White" colour resource, with
            // Colors.White as the fallback.
            var backgroundColor = ResourcesUtility.GetColorResource("White", Colors.White);
            var baseSpanStyle = ResourcesUtility.GetStyleResource("CaptionSmall");
            var privacyStatement = new FormattedString();
            privacyStatement.Spans.Add(new ()
            {
                Text = Text_SMS_Privacy_Statement_Beginning,
                Style = baseSpanStyle,
                TextColor = backgroundColor,
                FontAutoScalingEnabled = false,
                LineHeight = 1
            });
            var privacyPolicySpan = new Span()
            {
                Text = Text_SMS_Privacy_Statement_Privacy_Policy,
                Style = baseSpanStyle,
                TextColor = ResourcesUtility.GetColorResource("ColorBlue", Color.FromArgb("#3589F9")),
                FontAutoScalingEnabled = false,
                LineHeight = 1
            };
            // The tap recognizer sits on the middle span only, so just the policy words open the
            // web page; reading the command property here also creates it.
            privacyPolicySpan.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = NavigateToSmsPrivacyPolicyCommand
            });
            privacyStatement.Spans.Add(privacyPolicySpan);
            privacyStatement.Spans.Add(new ()
            {
                Text = Text_SMS_Privacy_Statement_Period,
                Style = baseSpanStyle,
                TextColor = backgroundColor,
                FontAutoScalingEnabled = false,
                LineHeight = 1
            });
            PrivacyStatement = privacyStatement;
        });
    }

    public override void OnAppearing()
    {
        ExecuteMethodAsync(nameof(OnAppearing), async () =>
        {
            // The base handler runs first, then the country-code load, which assigns
            // PhoneCountryCode without checking for an existing value when it finishes.
            base.OnAppearing();
            await InitializeVerificationDataAsync();
        });
    }

    public Task InitializeVerificationDataAsync()
    {
        return ExecuteMethodAsync(nameof(InitializeVerificationDataAsync), async () =>
        {
            API.Application.EnsureCacheDataIsUpdated();
            var countryCodes = await API.Application.ProfileProtocol.FetchCountryCodesAsync(true);
            // Starts from the app's default US code and replaces it only when a fetched entry's
            // Country equals the invariant culture's two-letter language name; an empty list or no
            // match keeps the default.
            string currentCountryCode = AppAssumptions.DEFAULT_US_PHONE_COUNTRY_CODE;
            var matchingCountryCode = countryCodes.FirstOrDefault(t => t.Country == System.Globalization.CultureInfo.InvariantCulture.TwoLetterISOLanguageName);
            if (matchingCountryCode != null) 
            {
                currentCountryCode = matchingCountryCode.Code;
            }
            PhoneCountryCode = currentCountryCode;
        });
    }

    protected override void Signout()
    {
        ExecuteMethod(nameof(Signout), () =>
        {
            // Stored verification data is cleared before the base sign-out runs.
            AppPreferencesUtility.ResetSmsVerificationData();
            base.Signout();
        });
    }

    #endregion

    #region Methods

    /// <summary>
    /// Only a null or empty number fails; whitespace-only or malformed input passes here, and the
    /// server response handled in AttemptSmsVerificationStartAsync decides.
    /// </summary>
    protected bool ValidatePageOne()
    {
        return ExecuteFunction(nameof(ValidatePageOne), () =>
        {
            if (string.IsNullOrEmpty(PhoneNumber))
            {
                return false;
            }

            return true;
        });
    }

    /// <summary>
    /// Same rule for the code: only null or empty is rejected locally.
    /// </summary>
    protected bool ValidatePageTwo()
    {
        return ExecuteFunction(nameof(ValidatePageTwo), () =>
        {
            if (string.IsNullOrEmpty(VerificationCode))
            {
                return false;
            }

            return true;
        });
    }

    /// <summary>
    /// isRequestingNewCode is true for the resend link and false for the page-one button. Only the
    /// button path shows the loading animation, but every path that reaches the request ends by
    /// setting NotLoading.
    /// </summary>
    protected Task AttemptSmsVerificationStartAsync(bool isRequestingNewCode)
    {
        return ExecuteMethodAsync(nameof(AttemptSmsVerificationStartAsync), async () =>
        {
            // Checked before any state changes, so an offline tap shows only the snackbar and
            // leaves the button and page as they were.
            if (!API.Application.NetworkProtocol.IsConnectedToInternet())
            {
                await DisplaySnackbarAsync(Text_Connection_Error_Snackbar);
                return;
            }

            // Country code, one space, then the number with its spaces removed; for example "+1"
            // and "555 0100" give "+1 5550100".
            var fullNumber = PhoneCountryCode + " " + PhoneNumber.Replace(" ", "");

            if (!isRequestingNewCode)
            {
                ButtonLoadingState = ButtonLoadingState.Loading;
                // A fixed 300 ms pause after entering Loading, then the bound animation task if
                // one is set, before the request goes out.
                await Task.Delay(300);
                if (ButtonAnimationCompletionTask != null)
                {
                    await ButtonAnimationCompletionTask;
                }
            }
            
            var result = await API.Application.UserProtocol.VerifyPhoneStartAsync(fullNumber);

            if (result.IsSuccessResult())
            {
                API.SegmentAnalytics.TrackEvent("SMS Verification Submitted");
                // On success the page moves to the code step and the resend countdown restarts
                // from now, and the new send time is stored.
                PageTwoBodyText = string.Format(Text_PageTwo_Body, fullNumber);
                CurrentPosition = 1;
				HasBottomButton = true;
				IsBackAllowed = true;
                IsVerificationStarted = true;
                StartResendCodeTimer();
                AppPreferencesUtility.SetHasSentVerificationCode(true);
                // Stored with the number's own spaces so OnInit can split the country code off at
                // the first space.
                AppPreferencesUtility.SetSmsVerificationPhoneNumber(PhoneCountryCode + " " + PhoneNumber);
            }
            else
            {
                HasPhoneBeenTouched = true;
                // Errors carrying an error code become a snackbar. Errors without one put the
                // server message under the field of the page shown: position 0 uses the phone
                // field, and any other position, such as a resend from page two, uses the code
                // field.
                if (result.error_code.HasValue)
                {
                    var text = GetErrorTextFromResult(result);
                    await DisplaySnackbarAsync(text);
                }
                else
                {
                    // If Posn 0 its pg 1.
                    if (CurrentPosition == 0)
                    {
                        PhoneNumberErrorMessage = result.message;
						HasPhoneNumberError = true;
                    }
                    // If Pos 1 its pg 2.
                    else
                    {
                        CodeErrorMessage = result.message;
						HasCodeError = true;
                    }
                }
            }

            // Reached after success and after both failure branches.
            ButtonLoadingState = ButtonLoadingState.NotLoading;
        });
    }

    protected Task AttemptSmsVerificationCompleteAsync()
    {
        return ExecuteMethodAsync(nameof(AttemptSmsVerificationCompleteAsync), async () =>
        {
            // Unlike the start call, this always shows the loading animation before calling
            // VerifyPhoneCompleteAsync with the typed code.
            ButtonLoadingState = ButtonLoadingState.Loading;
            await Task.Delay(300);
            if (ButtonAnimationCompletionTask != null)
            {
                await ButtonAnimationCompletionTask;
            }
            
            var result = await API.Application.UserProtocol.VerifyPhoneCompleteAsync(VerificationCode);

            if (result.IsSuccessResult())
            {
                // An opt-in failure does not stop the flow; it is remembered and shown in a
                // snackbar only after the success animation.
                bool hasSmsOptInError = false;
                // Opt user in to Sms
                if (ShouldAttemptSmsOptIn) 
                {
                    bool success = await API.Application.UserProtocol.SMSOptInAsync();
                    hasSmsOptInError = !success;
                }
                // Replace User
                API.Application.UserProtocol.ReplaceUser(result.meta);

                
                // The user is replaced with result.meta before this point. The button stays in
                // Success on this path; only the failure branch sets NotLoading.
                ButtonLoadingState = ButtonLoadingState.Success;
                await Task.Delay(300);
                if (ButtonAnimationCompletionTask != null)
                {
                    await ButtonAnimationCompletionTask;
                }
                API.SegmentAnalytics.TrackEvent("SMS Verification Success");
                if (hasSmsOptInError)
				{
                    await DisplaySnackbarAsync(Text_SMS_OptIn_Error);
				}
                // The route depends on the main page's binding context. A dashboard goes to
                // ReCaptcha verification and then has its empty state reset. Otherwise, if SMS
                // comes before the profile the user goes to registration, on iOS to the
                // push-permission page, and in any other case home; each of these replaces the
                // current page.
                var viewModel = Microsoft.Maui.Controls.Application.Current.GetMainPage()
                        ?.GetBindingContextAsBaseViewModel();

                if (viewModel is DashboardViewModel dashboardViewModel) {
                    await dashboardViewModel.NavigateToReCaptchaVerificationAsync();
                    dashboardViewModel.EmptyStateViewModel.EmptyState = DashboardEmptyState.not_set;
                }
                else if (IsSmsPriorToProfileEnabled) {
                    // If Parameter is null or has no RegisterInput, a new empty RegisterInput is
                    // passed instead.
                    await Navigation.GoToAsync<RegistrationPage, RegistrationPageParameters>(new RegistrationPageParameters() {
                        RegisterInput = Parameter?.RegisterInput ?? new Suzy.SDK.Models.Requests.RegisterInput()
                    }, replace: true);
                }
                else if (IsIOS) {
                    await Navigation.GoToAsync<PushNotificationPermissionPage>(replace: true);
                }
                else {
                    await (Microsoft.Maui.Controls.Application.Current as MainApp).NavigateToHomeAsync(replace: true);
                }
                // Stored verification data is cleared only after the navigation call has
                // completed.
                AppPreferencesUtility.ResetSmsVerificationData();
            }
            else
            {
                ButtonLoadingState = ButtonLoadingState.NotLoading;
                if(result.error_code.HasValue)
                {
                    var text = GetErrorTextFromResult(result);
                    // The snackbar is started without awaiting it, so the code error below is set
                    // at once; the server message appears under the code field whether or not an
                    // error code was present.
                    DisplaySnackbarAsync(text).SafeFireAndForget();
                }
                CodeErrorMessage = result.message;
                HasCodeError = true;
            }
        });
    }

    /// <summary>
    /// sentDate is null for a fresh send, and then the current time is written to preferences; a
    /// restored date is used as it is and not written again.
    /// </summary>
    protected void StartResendCodeTimer(DateTime? sentDate = null)
    {
        ExecuteMethod(nameof(StartResendCodeTimer), () =>
        {
            var verificationCodeSentDate = DateTime.Now;
            if (sentDate != null)
            {
                verificationCodeSentDate = sentDate.Value;
            }
            else 
            {
                AppPreferencesUtility.SetVerificationCodeSentDate(verificationCodeSentDate);
            }
            var timeWhenResendAvailable = verificationCodeSentDate
				.AddMinutes(AppAssumptions.PHONE_VERIFICATION_CODE_RESEND_THRESHOLD_MINUTES);

            // The callback runs every second. It returns true while time remains, after updating
            // the countdown text, and false once the resend time has passed, after setting
            // CanResendCode.
            StartTimer(TimeSpan.FromSeconds(1),
				() =>
				{
				    var currentTime = DateTime.Now;
				    var hasExpired = timeWhenResendAvailable < currentTime;
				    if (hasExpired)
				    {
				        CanResendCode = true;
				        return false;
				    }

				    CanResendCode = false;

				    // Example: with 1 minute 5 seconds left, mm\:ss yields "01:05" for the resend
				    // template; only the minutes and seconds fields are formatted, so any whole
				    // hours do not appear.
				    var timeSpanDifference = timeWhenResendAvailable - currentTime;
				    var timeSpanDifferenceFormattedString = timeSpanDifference.ToString(@"mm\:ss");
				    PageTwoSubHeaderSendInText = string.Format(Text_PageTwo_Resend_Code, timeSpanDifferenceFormattedString);
				    return true;
				});
        });
    }
    
    protected override List<I18NTokenSection> GetLanguageSections()
    {
        return ExecuteFunction(nameof(GetLanguageSections), () =>
        {
            // This page asks only for the verification token section.
            return new List<I18NTokenSection>
            {
                I18NTokenSection.verification
            };
        });
    }

    #endregion

    #region Commands

    /// <summary>
    /// Created lazily on first access and reused afterwards; the other commands below follow the
    /// same pattern.
    /// </summary>
    public AsyncRelayCommand NavigateNextCommand => _navigateNextCommand ??= new(NavigateNextAsync);
    protected Task NavigateNextAsync()
    {
        return ExecuteMethodAsync(nameof(NavigateNextAsync), async () =>
        {
            // Both error flags are cleared first, so an earlier error disappears even if
            // validation fails again and sets one anew.
            HasPhoneNumberError = false;
            HasCodeError = false;

            // Page one runs at position 0 or when no code has been sent yet. If that test fails,
            // the position is nonzero and a code was sent, so the second condition is always true
            // and the code branch runs.
            if (CurrentPosition == 0 || !IsVerificationStarted)
            {
                if (ValidatePageOne())
                {
                    PhoneNumberErrorMessage = string.Empty;
                    HasPhoneNumberError = false;
                    await AttemptSmsVerificationStartAsync(false);
                }
                else
                {
                    // An empty number marks the field as touched and shows the localized
                    // empty-number message without calling the server.
                    HasPhoneBeenTouched = true;
                    PhoneNumberErrorMessage = Text_EmptyPhoneNumber_ErrorMessage;
                    HasPhoneNumberError = true;
                }
            }
            else if (CurrentPosition == 1 || IsVerificationStarted)
            {
                if (ValidatePageTwo())
                {
                    CodeErrorMessage = string.Empty;
                    HasCodeError = false;
                    await AttemptSmsVerificationCompleteAsync();
                }
                else
                {
                    // An empty code likewise sets the localized message and the touched and error
                    // flags without any request.
                    CodeErrorMessage = Text_EmptyCode_ErrorMessage;
                    HasCodeBeenTouched = true;
                    HasCodeError = true;
                }
            }
        });
    }

    public Command NavigateBackCommand => _navigateBackCommand ?? (_navigateBackCommand = new(NavigateBack));
    public void NavigateBack()
    {
        ExecuteMethod(nameof(NavigateBack), () =>
        {
            // The position never goes below 0. After the decrement, back and the bottom button
            // stay available only while still past page one; IsVerificationStarted stays true.
            if (CurrentPosition > 0)
            {
                CurrentPosition--;
            }
            
            // If position is one or great, allow back navigation
            IsBackAllowed = CurrentPosition > 0;

            // If position is one or great show bottom button
            HasBottomButton = CurrentPosition > 0;
        });
    }

    public AsyncRelayCommand ResendCodeCommand => _resendCodeCommand ?? (_resendCodeCommand = new(ResendCodeAsync));
    protected Task ResendCodeAsync()
    {
         return ExecuteMethodAsync(nameof(ResendCodeAsync), async () =>
        {
            // CanResendCode is cleared before sending so the link cannot be tapped again
            // mid-request; a successful send restarts the timer, which sets it true once the
            // threshold passes.
            CanResendCode = false;
            await AttemptSmsVerificationStartAsync(true);
        });
    }
    
    public Command OnSmsOptInTappedCommand => _onSmsOptInTappedCommand ?? (_onSmsOptInTappedCommand = new(OnSmsOptInTapped));
    protected void OnSmsOptInTapped()
    {
        ExecuteMethod(nameof(OnSmsOptInTapped), () =>
        {
            // Flips the flag and derives the checkbox state from it, so the two agree after every
            // tap.
            ShouldAttemptSmsOptIn = !ShouldAttemptSmsOptIn;
            SmsOptInCheckboxState = ShouldAttemptSmsOptIn ? CheckBoxState.on_enabled : CheckBoxState.off_enabled;
        });
    }

    public AsyncRelayCommand NavigateToSmsPrivacyPolicyCommand => _navigateToPrivacyPolicyCommand ?? (_navigateToPrivacyPolicyCommand = new(NavigateToSmsPrivacyPolicyAsync));
    protected Task NavigateToSmsPrivacyPolicyAsync()
    {
        return ExecuteMethodAsync(nameof(NavigateToSmsPrivacyPolicyAsync), async () =>
        {
            // Reached from the tappable span in PrivacyStatement built in OnInit; opens the SMS
            // privacy policy address from AppAssumptions titled "Privacy Policy".
            await NavigateToWebAsync(AppAssumptions.WEB_SMS_PRIVACY_POLICY_LINK, "Privacy Policy");
        });
    }

    #endregion
}
