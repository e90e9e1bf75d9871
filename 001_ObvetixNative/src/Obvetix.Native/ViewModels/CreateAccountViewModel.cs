/*
 * Drives the sign-up form: it holds the first name, last name, email, password and the two consent
 * checkboxes as bindable state, validates them, registers the user, and then moves on to email
 * verification or SMS verification. OnPropertyChanged reacts to changes of the focus and password
 * properties, telling the login visual when a field is focused and rechecking the password once it
 * has been touched. CreateAccountCommand runs AttemptCreateAccountAsync, which checks
 * connectivity, validates, fills RegisterInput and moves ButtonLoadingState through Loading to
 * Success, or back to NotLoading. Unsuccessful backend results go through
 * ProcessAccountCreationFailureAsync, and thrown exceptions are handled in the create method's own
 * catch. OnInit sets the title, button text, return key and TermsAgreeString; these stay unset
 * until it runs.
 */
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Core.AppPreferences;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.Parameters;
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Pages;
using Obvetix.Native.Shared;
using Obvetix.Native.UITests.Data;
using Obvetix.Native.ViewModels.Interfaces;
using Suzy.SDK;
using Suzy.SDK.Models.Requests;
using System.Runtime.CompilerServices;

namespace Obvetix.Native.ViewModels
{
    public class CreateAccountViewModel : BaseViewModel
    {
        protected override string AnalyticsPageName => "Sign Up";

        private string _pageTitle;

        private string _loginButtonText;

        private string _email;

        private bool _isEmailValid;

        private bool _hasEmailError;

        private string _password;

        private bool _isPasswordValid;

        private bool _hasPasswordError;

        private string _passwordErrorMessage;

        private bool _isEmailFocused;

        private bool _isPasswordFocused;

        /// <summary>
        /// Gates live password checking: OnPropertyChanged rechecks Password on each change only
        /// while this is true, so an untouched field shows no complexity error while the user types
        /// elsewhere.
        /// </summary>
        private bool _wasPasswordTouched;

        /// <summary>
        /// Set to Done in OnInit and exposed through PasswordReturnType for the password entry's
        /// return key.
        /// </summary>
        private ReturnType _passwordReturnType;

        /// <summary>
        /// Drives the primary button's visual state; AttemptCreateAccountAsync sets Loading before
        /// the request, Success before navigating, and NotLoading on any failure or exception.
        /// </summary>
        private ButtonLoadingState _buttonLoadingState;

        private string _firstName;

        private string _lastName;

        private bool _hasAcceptedAgeConsent;

        /// <summary>
        /// Kept in step with _hasAcceptedAgeConsent by OnAgeConsentAcceptedTapped: on_enabled when
        /// accepted, off_enabled when not.
        /// </summary>
        private CheckBoxState _ageConsentCheckboxState;

        private bool _hasAgeConsentError;

        private bool _hasAcceptedTerms;

        private CheckBoxState _termsCheckboxState;

        private bool _hasTermsError;

        // First Name
        private bool _hasFirstNameError;

        private bool _isFirstNameFocused;

        /// <summary>
        /// Raised together with _hasFirstNameError by ValidateData when the first name is blank on
        /// submit.
        /// </summary>
        private bool _hasFirstNameBeenTouched;

        private bool _isFirstNameValid;

        // Last Name
        private bool _hasLastNameError;

        private bool _isLastNameFocused;

        private bool _hasLastNameBeenTouched;

        private bool _isLastNameValid;

        /// <summary>
        /// Each command field below is created on the first read of its property through ??=, so
        /// every later read returns the same instance.
        /// </summary>
        private Command? _onTermsAcceptedTappedCommand;

        private Command? _onAgeConsentAcceptedTappedCommand;

        private AsyncRelayCommand? _createAccountCommand;

        private Command? _forceFullScreenCommand;

        private AsyncRelayCommand? _closeCreateAccountCommand;

        private Microsoft.Maui.Controls.FormattedString? _termsAgreeString;

        /// <summary>
        /// Each Text_ property calls Localize again on every read, with a section, a token and the
        /// English text as the third argument; GetLanguageSections lists login and register, the
        /// two sections these properties read from.
        /// </summary>
        public string Text_Email_Label => API.Language.Localize(I18NTokenSection.login, I18NToken.LoginPage_Email_Label, "Email");

        public string Text_Email_Placeholder => API.Language.Localize(I18NTokenSection.login, I18NToken.LoginPage_Email_Placeholder, "Email");

        public string Text_Password_Label => API.Language.Localize(I18NTokenSection.login, I18NToken.LoginPage_Password_Label, "Password");

        public string Text_Password_Placeholder => API.Language.Localize(I18NTokenSection.login, I18NToken.LoginPage_Password_Placeholder, "Password");

        public string Text_Title_NewUser => API.Language.Localize(I18NTokenSection.login, I18NToken.LoginPage_PageTitle_NewUser, "Create your account");

        public string Text_Button_NewUser => API.Language.Localize(I18NTokenSection.login, I18NToken.LoginPage_Primary_Button_NewUser, "Continue with email");

        public string Text_FirstName_Editor_Title => API.Language.Localize(I18NTokenSection.register, I18NToken.Register_FirstName_Title, "First Name");

        public string Text_FirstName_Editor_Placeholder => API.Language.Localize(I18NTokenSection.register, I18NToken.Registration_FirstName_Placeholder, "Your first name");

        public string Text_FirstName_ErrorMessage => API.Language.Localize(I18NTokenSection.register, I18NToken.Registration_FirstName_ErrorMessage, "Please enter your first name");

        public string Text_LastName_Editor_Title => API.Language.Localize(I18NTokenSection.register, I18NToken.Register_LastName_Title, "Last Name");

        public string Text_LastName_Editor_Placeholder => API.Language.Localize(I18NTokenSection.register, I18NToken.Registration_LastName_Placeholder, "Your last name");

        public string Text_LastName_ErrorMessage => API.Language.Localize(I18NTokenSection.register, I18NToken.Registration_LastName_ErrorMessage, "Please enter your last name");

        public string Text_Terms_ErrorMessage => API.Language.Localize(I18NTokenSection.register, I18NToken.Registration_Terms_ErrorMessage, "Please agree to terms");

        public string Text_Registration_Agree_Summary_TermsOfService => API.Language.Localize(I18NTokenSection.register, I18NToken.Registration_Agree_Summary_TermsOfService, "Terms Of Service");

        public string Text_Registration_Agree_Summary_PrivacyPolicy => API.Language.Localize(I18NTokenSection.register, I18NToken.Registration_Agree_Summary_PrivacyPolicy, "Privacy Policy");

        public string Text_Registration_Agree_Summary_Start => API.Language.Localize(I18NTokenSection.register, I18NToken.Registration_Agree_Summary_Start, "By signing up for Obvetix I agree to Obvetix's ");

        public string Text_Registration_Agree_Summary_And => API.Language.Localize(I18NTokenSection.register, I18NToken.Registration_Agree_SummaryAnd, " and ");

        public string Text_Registration_Age_Consent_Text => API.Language.Localize(I18NTokenSection.register, I18NToken.Registration_CreateAccount_Age_Consent_Text, "By signing up, you confirm you are 16 or older, or have parent/guardian consent if under 16");

        public string Text_Registration_Age_Consent_Error_Text => API.Language.Localize(I18NTokenSection.register, I18NToken.Registration_Age_Consent_Error, "You must agree to continue");

        public string Text_Magic_Link_Text => API.Language.Localize(I18NTokenSection.register, I18NToken.Registration_MagicLinkText, "We'll email you a magic code for a password-free sign in.");

        public string Text_Magic_Link_Request_Success_Text => API.Language.Localize(I18NTokenSection.register, I18NToken.Registration_MagicLink_RequestSuccessText, "We have sent a magic link to your email.");

        /// <summary>
        /// Optional hook into the view; both calls on it use ?., so nothing happens when it has not
        /// been assigned.
        /// </summary>
        public ILoginVisual? LoginVisual { get; set; }

        /// <summary>
        /// Public so a caller can supply it ahead of time; AttemptCreateAccountAsync only creates a
        /// new one when this is null, and otherwise keeps its existing fields and overwrites name,
        /// email, password and, when present, the tokens.
        /// </summary>
        public RegisterInput RegisterInput { get; set; }

        /// <summary>
        /// Awaited after the button enters Loading and again after it enters Success; when null
        /// both waits are skipped, and a task that has already completed returns at once.
        /// </summary>
        public Task? ButtonAnimationCompletionTask { get; set; }

        public string PageTitle
        {
            get => _pageTitle;
            set => SetProperty(ref _pageTitle, value);
        }

        public string PrimaryButtonText
        {
            get => _loginButtonText;
            set => SetProperty(ref _loginButtonText, value);
        }

        public string Email
        {
            get => _email;
            set => SetProperty(ref _email, value);
        }

        public bool IsEmailValid
        {
            get => _isEmailValid;
            set => SetProperty(ref _isEmailValid, value);
        }

        public bool HasEmailError
        {
            get => _hasEmailError;
            set => SetProperty(ref _hasEmailError, value);
        }

        public string Password
        {
            get => _password;
            set => SetProperty(ref _password, value);
        }

        public bool IsPasswordValid
        {
            get => _isPasswordValid;
            set => SetProperty(ref _isPasswordValid, value);
        }

        public bool HasPasswordError
        {
            get => _hasPasswordError;
            set => SetProperty(ref _hasPasswordError, value);
        }

        public string PasswordErrorMessage
        {
            get => _passwordErrorMessage;
            set => SetProperty(ref _passwordErrorMessage, value);
        }

        public bool IsEmailFocused
        {
            get => _isEmailFocused;
            set => SetProperty(ref _isEmailFocused, value);
        }

        public bool IsPasswordFocused
        {
            get => _isPasswordFocused;
            set => SetProperty(ref _isPasswordFocused, value);
        }

        public bool WasPasswordTouched
        {
            get => _wasPasswordTouched;
            set => SetProperty(ref _wasPasswordTouched, value);
        }

        public ReturnType PasswordReturnType
        {
            get => _passwordReturnType;
            set => SetProperty(ref _passwordReturnType, value);
        }

        public ButtonLoadingState ButtonLoadingState
        {
            get => _buttonLoadingState;
            set => SetProperty(ref _buttonLoadingState, value);
        }

        public string FirstName
        {
            get => _firstName;
            set => SetProperty(ref _firstName, value);
        }

        public string LastName
        {
            get => _lastName;
            set => SetProperty(ref _lastName, value);
        }

        public bool HasAcceptedAgeConsent
        {
            get => _hasAcceptedAgeConsent;
            set => SetProperty(ref _hasAcceptedAgeConsent, value);
        }

        public CheckBoxState AgeConsentCheckboxState
        {
            get => _ageConsentCheckboxState;
            set => SetProperty(ref _ageConsentCheckboxState, value);
        }

        public bool HasAgeConsentError
        {
            get => _hasAgeConsentError;
            set => SetProperty(ref _hasAgeConsentError, value);
        }

        public bool HasAcceptedTerms
        {
            get => _hasAcceptedTerms;
            set => SetProperty(ref _hasAcceptedTerms, value);
        }

        public CheckBoxState TermsCheckboxState
        {
            get => _termsCheckboxState;
            set => SetProperty(ref _termsCheckboxState, value);
        }

        public bool HasTermsError
        {
            get => _hasTermsError;
            set => SetProperty(ref _hasTermsError, value);
        }

        // First Name
        public bool HasFirstNameError
        {
            get => _hasFirstNameError;
            set => SetProperty(ref _hasFirstNameError, value);
        }

        public bool IsFirstNameFocused
        {
            get => _isFirstNameFocused;
            set => SetProperty(ref _isFirstNameFocused, value);
        }

        public bool HasFirstNameBeenTouched
        {
            get => _hasFirstNameBeenTouched;
            set => SetProperty(ref _hasFirstNameBeenTouched, value);
        }

        public bool IsFirstNameValid
        {
            get => _isFirstNameValid;
            set => SetProperty(ref _isFirstNameValid, value);
        }

        // Last Name
        public bool HasLastNameError
        {
            get => _hasLastNameError;
            set => SetProperty(ref _hasLastNameError, value);
        }

        public bool IsLastNameFocused
        {
            get => _isLastNameFocused;
            set => SetProperty(ref _isLastNameFocused, value);
        }

        public bool HasLastNameBeenTouched
        {
            get => _hasLastNameBeenTouched;
            set => SetProperty(ref _hasLastNameBeenTouched, value);
        }

        public bool IsLastNameValid
        {
            get => _isLastNameValid;
            set => SetProperty(ref _isLastNameValid, value);
        }

        public Microsoft.Maui.Controls.FormattedString? TermsAgreeString
        {
            get => _termsAgreeString;
            set => SetProperty(ref _termsAgreeString, value);
        }

        /// <summary>
        /// Bound to the terms checkbox; each tap flips HasAcceptedTerms through
        /// OnTermsAcceptedTapped.
        /// </summary>
        public Command OnTermsAcceptedTappedCommand => _onTermsAcceptedTappedCommand ??= new Command(OnTermsAcceptedTapped);

        /// <summary>
        /// Toggles acceptance and mirrors it in TermsCheckboxState. The error flag is cleared only
        /// on accepting; unchecking leaves HasTermsError as it is, and ValidateData raises it again
        /// on the next submit.
        /// </summary>
        protected void OnTermsAcceptedTapped()
        {
            ExecuteMethod(nameof(OnTermsAcceptedTapped), () =>
            {
                HasAcceptedTerms = !HasAcceptedTerms;
                if (HasAcceptedTerms)
                {
                    TermsCheckboxState = CheckBoxState.on_enabled;
                    HasTermsError = false;
                }
                else
                {
                    TermsCheckboxState = CheckBoxState.off_enabled;
                }
            });
        }

        public Command OnAgeConsentAcceptedTappedCommand => _onAgeConsentAcceptedTappedCommand ??= new Command(OnAgeConsentAcceptedTapped);

        /// <summary>
        /// Same toggle as OnTermsAcceptedTapped, applied to the age consent checkbox and its error
        /// flag.
        /// </summary>
        protected void OnAgeConsentAcceptedTapped()
        {
            ExecuteMethod(nameof(OnAgeConsentAcceptedTapped), () =>
            {
                HasAcceptedAgeConsent = !HasAcceptedAgeConsent;
                if (HasAcceptedAgeConsent)
                {
                    AgeConsentCheckboxState = CheckBoxState.on_enabled;
                    HasAgeConsentError = false;
                }
                else
                {
                    AgeConsentCheckboxState = CheckBoxState.off_enabled;
                }
            });
        }

        /// <summary>
        /// Bound to the primary button; runs AttemptCreateAccountAsync.
        /// </summary>
        public AsyncRelayCommand CreateAccountCommand => _createAccountCommand ??= new AsyncRelayCommand(AttemptCreateAccountAsync);

        /// <summary>
        /// Runs the whole sign-up sequence inside ExecuteMethodOrSkipAsync. It stops early, without
        /// touching the button state, when offline or when validation fails, so both early exits
        /// leave the button as it was.
        /// </summary>
        public Task AttemptCreateAccountAsync()
        {
            return ExecuteMethodOrSkipAsync(nameof(AttemptCreateAccountAsync), async () =>
            {
                if (!API.Application.NetworkProtocol.IsConnectedToInternet())
                {
                    await DisplaySnackbarAsync(Text_Connection_Error_Snackbar);
                    return;
                }

                // Runs before ValidateData because ValidateData reads IsPasswordValid and does not
                // compute it; without this call a password never edited after being touched could
                // be judged on a stale flag.
                CheckPasswordValidity();
                if (!ValidateData())
                {
                    API.Dialogs.Alert(Text_Form_Error_Body, Text_Form_Error_Title);
                    return;
                }

                // device_os is built from the platform and OS version, for example "iOS 17.2";
                // age_consent_given is set to true only here, when this method creates the object,
                // which is valid because ValidateData has just required HasAcceptedAgeConsent.
                RegisterInput ??= new RegisterInput
                {
                    device_os = $"{DeviceInfo.Platform} {DeviceInfo.VersionString}",
                    age_consent_given = true,
                };

                RegisterInput.first_name = FirstName;
                RegisterInput.last_name = LastName;
                RegisterInput.email = Email;
                RegisterInput.password = Password;

                // The referral and promotion tokens are copied only when they are non-blank, so a
                // blank stored token leaves whatever value RegisterInput already holds; both are
                // cleared from preferences only after a successful registration.
                string referralToken = AppPreferencesUtility.GetReferralToken();
                if (!string.IsNullOrWhiteSpace(referralToken))
                {
                    RegisterInput.referral_token = referralToken;
                }

                string promoToken = AppPreferencesUtility.GetPromotionToken();
                if (!string.IsNullOrWhiteSpace(promoToken))
                {
                    RegisterInput.promotion_token = promoToken;
                }

                try
                {
                    // After switching to Loading the method pauses 200 ms and then waits on
                    // ButtonAnimationCompletionTask if one is set, so the register call starts
                    // only after both.
                    ButtonLoadingState = ButtonLoadingState.Loading;
                    await Task.Delay(200);

                    if (ButtonAnimationCompletionTask != null)
                    {
                        await ButtonAnimationCompletionTask;
                    }

                    var user = await API.Application.UserProtocol.RegisterAsync(RegisterInput);
                    // On success the session is started before any analytics call, and the user id
                    // from the returned item feeds the signed-up, signup-initiated and identify
                    // events.
                    if (user.IsSuccessResult())
                    {
                        API.Application.StartSession(user.item);

                        string user_id = user.item.user_id.ToString();
                        API.SegmentAnalytics.TrackSignedUp(user_id);
                        API.SegmentAnalytics.TrackSignupInitiated(AuthProvider.email, RegisterInput.email);
                        API.SegmentAnalytics.Identify(user_id, new Dictionary<string, object>
                        {
                            { "first_name", user.item.first_name },
                            { "last_name", user.item.last_name },
                        });

                        AppPreferencesUtility.ClearReferralToken();
                        AppPreferencesUtility.ClearPromotionToken();
                        // Clears the password held in RegisterInput once the account exists; the
                        // same object is later passed to the SMS verification page.
                        RegisterInput.password = string.Empty;

                        EmailVerification? magicLink = null;
                        // The account and session already exist at this point, so a failed
                        // verification start goes to the failure handler, which sets the button
                        // back to NotLoading, and the method returns without navigating.
                        if (IsEmailVerificationEnabled)
                        {
                            var emailVerificationResult = await API.Application.UserProtocol.VerifyEmailStartAsync(RegisterInput.email);
                            if(emailVerificationResult.IsSuccessResult())
                            {
                                // Records the address and the local send time and stores them in
                                // preferences; the same object is passed to the email verification
                                // page below.
                                magicLink = new EmailVerification()
                                {
                                    Email = Email,
                                    LastSent = DateTime.Now
                                };

                                AppPreferencesUtility.SetEmailVerificationData(magicLink);
                            }
                            else
                            {
                                await ProcessAccountCreationFailureAsync(emailVerificationResult);
                                return;
                            }
                        }

                        // After Success the method pauses 300 ms and waits on the animation task
                        // again before navigating, mirroring the Loading step.
                        ButtonLoadingState = ButtonLoadingState.Success;
                        await Task.Delay(300);
                        if (ButtonAnimationCompletionTask != null)
                        {
                            await ButtonAnimationCompletionTask;
                        }

                        // IsEmailVerificationEnabled is read again here; as long as it gives the
                        // same answer as before, magicLink is non-null in this branch, because the
                        // only path that leaves it null returned early.
                        if (IsEmailVerificationEnabled)
                        {
                            await ((MainApp)Microsoft.Maui.Controls.Application.Current!).NavigateToEmailVerificationStatusAsync(magicLink);
                        }
                        else
                        {
                            // Without email verification the filled RegisterInput, password
                            // already cleared, is handed to the SMS verification page.
                            var nextPageParameters = new SMSVerificationPageParameters
                            {
                                RegisterInput = RegisterInput,
                            };

                            await Navigation.GoToAsync<SMSVerificationPage, SMSVerificationPageParameters>(nextPageParameters);
                        }
                    }
                    else
                    {
                        // Unsuccessful results that are not exceptions, such as a rejected
                        // registration, end here rather than in the catch below.
                        await ProcessAccountCreationFailureAsync(user);
                    }
                }
                catch (Exception ex)
                {
                    // Only thrown exceptions reach this block: the button is reset, a generic
                    // snackbar is shown, and the unwrapped exception is logged and checked by
                    // CoreUtility.IsOutdated, which may switch the app into its outdated state.
                    ButtonLoadingState = ButtonLoadingState.NotLoading;
                    await DisplaySnackbarAsync(Text_Generic_Error);
                    ex = ex.FirstNonAggregateOrInnerException();
                    LogError(ex);

                    var (isOutdated, _) = CoreUtility.IsOutdated(ex);
                    if (isOutdated)
                    {
                        API.Application.Outdated();
                    }
                }
            });
        }

        /// <summary>
        /// Bound from the view; tells LoginVisual the keyboard is hidden, the only place in this
        /// class that passes false.
        /// </summary>
        public Command ForceFullScreenCommand => _forceFullScreenCommand ??= new Command(ForceFullScreen);

        public void ForceFullScreen()
        {
            ExecuteMethod(nameof(ForceFullScreen), () =>
            {
                LoginVisual?.OnKeyboardVisibilityChanged(false);
            });
        }

        public AsyncRelayCommand CloseCreateAccountCommand => _closeCreateAccountCommand ??= new AsyncRelayCommand(CloseCreateAccountAsync);

        /// <summary>
        /// Pops the current page off the navigation stack without saving or clearing any form
        /// state.
        /// </summary>
        public Task CloseCreateAccountAsync()
        {
            return ExecuteMethodAsync(nameof(CloseCreateAccountAsync), async () =>
            {
                await Navigation.PopAsync();
            });
        }

        /// <summary>
        /// Sets the page texts and PasswordReturnType, then builds TermsAgreeString from four spans
        /// in order: the opening sentence, the privacy policy link, the " and " joiner and the
        /// terms of service link.
        /// </summary>
        public override void OnInit()
        {
            ExecuteMethod(nameof(OnInit), () =>
            {
                base.OnInit();

                PageTitle = Text_Title_NewUser;
                PrimaryButtonText = Text_Button_NewUser;

                PasswordReturnType = ReturnType.Done;

                // All spans use the same font family and size 16 with FontAutoScalingEnabled
                // false, so the sentence stays at size 16 rather than scaling with the system text
                // size.
                Microsoft.Maui.Controls.FormattedString termsAgreeString = new();
                // Plain text spans take the ThemeText color resource, with Colors.White passed to
                // GetColorResource as the default.
                termsAgreeString.Spans.Add(new Microsoft.Maui.Controls.Span
                {
                    FontFamily = "QuicksandMedium",
                    FontSize = 16,
                    TextColor = ResourcesUtility.GetColorResource("ThemeText", Colors.White),
                    Text = Text_Registration_Agree_Summary_Start,
                    FontAutoScalingEnabled = false
                });

                //Privacy Policy
                termsAgreeString.Spans.Add(new Microsoft.Maui.Controls.Span
                {
                    FontFamily = "QuicksandMedium",
                    FontSize = 16,
                    TextColor = Color.FromArgb("#ACACAC"),
                    FontAttributes = FontAttributes.Bold,
                    Text = Text_Registration_Agree_Summary_PrivacyPolicy,
                    AutomationId = Automation.CreateAccountPage_PrivacyPolicyLink,
                    GestureRecognizers =
                    {
                        new TapGestureRecognizer
                        {
                            // Only the two link spans carry a tap recognizer and an automation id;
                            // tapping the privacy policy text runs NavigateToPrivacyPolicyCommand.
                            Command = NavigateToPrivacyPolicyCommand
                        }
                    },
                    FontAutoScalingEnabled = false
                });

                //Spacing
                termsAgreeString.Spans.Add(new Microsoft.Maui.Controls.Span
                {
                    FontFamily = "QuicksandMedium",
                    FontSize = 16,
                    TextColor = ResourcesUtility.GetColorResource("ThemeText", Colors.White),
                    Text = Text_Registration_Agree_Summary_And,
                    FontAutoScalingEnabled = false
                });

                //Terms of service
                termsAgreeString.Spans.Add(new Microsoft.Maui.Controls.Span
                {
                    FontFamily = "QuicksandMedium",
                    FontSize = 16,
                    TextColor = Color.FromArgb("#ACACAC"),
                    FontAttributes = FontAttributes.Bold,
                    Text = Text_Registration_Agree_Summary_TermsOfService,
                    AutomationId = Automation.CreateAccountPage_TermsOfServiceLink,
                    GestureRecognizers =
                    {
                        new TapGestureRecognizer
                        {
                            // Tapping the terms text runs ViewTermsOfServiceCommand.
                            Command = ViewTermsOfServiceCommand
                        }
                    },
                    FontAutoScalingEnabled = false
                });

                // Assigned once the whole string is built, so bindings see the finished four spans
                // in a single property change.
                TermsAgreeString = termsAgreeString;
            });
        }

        public override void OnAppearing()
        {
            ExecuteMethod(nameof(OnAppearing), () =>
            {
                base.OnAppearing();

                // Sends the "Sign Up Methods Viewed" event on each appearance, not just the first.
                API.SegmentAnalytics.TrackEvent("Sign Up Methods Viewed");
            });
        }

        /// <summary>
        /// Returns true only when every check passes, in this order: names and email, password
        /// validity, age consent, terms. Each stage returns at once, so only the first failing
        /// stage raises its flags; for example, with a blank first name and terms unticked,
        /// HasFirstNameError is set but HasTermsError is not.
        /// </summary>
        public bool ValidateData()
        {
            return ExecuteFunction(nameof(ValidateData), () =>
            {
                // A name or email counts as failing when it is blank or its validity flag is
                // false; the error flags below are raised only for the blank cases, so a non-blank
                // value whose flag is false still returns false here.
                if (string.IsNullOrWhiteSpace(FirstName) || !IsFirstNameValid ||
                    string.IsNullOrWhiteSpace(LastName) || !IsLastNameValid ||
                    string.IsNullOrWhiteSpace(Email) || !IsEmailValid)
                {
                    if (string.IsNullOrWhiteSpace(FirstName))
                    {
                        // Marks the field as touched as well as in error, for both names, after a
                        // submit with a blank value.
                        HasFirstNameBeenTouched = true;

                        HasFirstNameError = true;
                    }

                    if (string.IsNullOrWhiteSpace(LastName))
                    {
                        HasLastNameError = true;

                        HasLastNameBeenTouched = true;
                    }

                    // These two assignments also clear the flags: a non-blank password or email
                    // sets its error flag to false here.
                    HasPasswordError = string.IsNullOrWhiteSpace(Password);

                    HasEmailError = string.IsNullOrWhiteSpace(Email);

                    return false;
                }

                // No flag is set here; CheckPasswordValidity has already set HasPasswordError and
                // PasswordErrorMessage for this case.
                if (!IsPasswordValid)
                {
                    return false;
                }

                // Consent is checked only after every field passes, so its error does not appear
                // while the form still has field errors.
                if (!HasAcceptedAgeConsent)
                {
                    HasAgeConsentError = true;

                    return false;
                }

                if (!HasAcceptedTerms)
                {
                    HasTermsError = true;

                    return false;
                }

                return true;
            });
        }

        /// <summary>
        /// Runs the base notification first, then applies two reactions keyed on the changed
        /// property's name.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            ExecuteMethod(nameof(OnPropertyChanged), () =>
            {
                base.OnPropertyChanged(propertyName);

                // A change to any of the four focus flags calls OnKeyboardVisibilityChanged(true)
                // when at least one field is still focused; losing focus never reports false here,
                // that is left to ForceFullScreen.
                if (propertyName == nameof(IsEmailFocused) || propertyName == nameof(IsPasswordFocused) || propertyName == nameof(IsFirstNameFocused) || propertyName == nameof(IsLastNameFocused))
                {
                    if (IsEmailFocused || IsPasswordFocused || IsFirstNameFocused || IsLastNameFocused)
                    {
                        LoginVisual?.OnKeyboardVisibilityChanged(true);
                    }
                }

                // Rechecks complexity on every password change, but only after WasPasswordTouched
                // is true.
                if (propertyName == nameof(Password) && WasPasswordTouched)
                {
                    CheckPasswordValidity();
                }
            });
        }

        protected override List<I18NTokenSection> GetLanguageSections()
        {
            return ExecuteFunction(nameof(GetLanguageSections), () => new List<I18NTokenSection> { I18NTokenSection.login, I18NTokenSection.register });
        }

        protected void CheckPasswordValidity()
        {
            ExecuteMethod(nameof(CheckPasswordValidity), () =>
            {
                // ValidationUtility returns an error message for a failing password; a null or
                // empty result means the password passes.
                var passwordErrorMessage = ValidationUtility.IsPasswordValidComplexity(API, Password);
                // Both branches set all three password properties, so the message, the error flag
                // and the validity flag never disagree after this call.
                if (!string.IsNullOrEmpty(passwordErrorMessage))
                {
                    PasswordErrorMessage = passwordErrorMessage;
                    HasPasswordError = true;
                    IsPasswordValid = false;
                }
                else
                {
                    PasswordErrorMessage = string.Empty;
                    HasPasswordError = false;
                    IsPasswordValid = true;
                }
            });
        }

        /// <summary>
        /// Handles a failed registration or a failed verification start: resets the button, builds
        /// one error message, sends a "Sign Up Error" analytics event, and shows the message to the
        /// user.
        /// </summary>
        protected Task ProcessAccountCreationFailureAsync(Suzy.SDK.ActionResult result)
        {
            return ExecuteMethodAsync(nameof(ProcessAccountCreationFailureAsync), async () =>
            {
                ButtonLoadingState = ButtonLoadingState.NotLoading;

                string errorMessage;
                // Field errors win over the general message and are joined as "key: value" pairs
                // separated by two spaces; for example, errors {email: taken, password: short}
                // give "email: taken  password: short".
                if (result.errors != null && result.errors.Count > 0)
                {
                    errorMessage = string.Join("  ", result.errors.Select(x => $"{x.Key}: {x.Value}"));
                }
                else
                {
                    // Without field errors the result's own message is used, with the generic
                    // error text passed as the default.
                    errorMessage = result.GetMessage(Text_Generic_Error);
                }

                // The same text fills both error_message and error_ui_message; error_source is
                // always backend and method always email.
                var parameters = new Dictionary<string, object>
                {
                    { "error_source", ErrorSource.backend.ToString() },
                    { "error_message", errorMessage },
                    { "error_ui_message", errorMessage }
                };
                parameters.Add("method", AuthProvider.email.ToString());
                API.SegmentAnalytics.TrackEvent("Sign Up Error", parameters);

                // With no error_code the composed message is shown in an alert; with a code, the
                // snackbar shows the text GetErrorTextFromResult derives from the result instead,
                // so the composed message then goes only to analytics.
                if (result.error_code == null)
                {
                    API.Dialogs.Alert(errorMessage, Text_Generic_Error, Text_Generic_OK, null);
                }
                else
                {
                    string errorDisplayMessage = GetErrorTextFromResult(result);
                    await DisplaySnackbarAsync(errorDisplayMessage);
                }
            });
        }
    }
}
