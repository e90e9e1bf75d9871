/*
 * Drives a MAUI login and sign-up screen: one view model serves both modes, and
 * `Parameter.IsNewUser` picks the page title, button text, analytics page name, validation and
 * where the primary and Apple sign-in actions lead. New users go on to `RegistrationPage` with a
 * `RegisterInput` built from the form or from a server-exchanged Apple token. Existing users call
 * the login endpoint, start a session and are routed to email verification, profile completion,
 * account suspension or home. A lock-out reply stores a UTC expiry in `_loginLockedExpiration`,
 * and a one-second timer rebuilds a formatted countdown message from it until the lock passes.
 * Property-change hooks tie field focus to the keyboard visual and run live password checks for
 * new users.
 */
using Microsoft.Maui.Controls.Internals;
using System;
using System.Collections.Generic;
using System.Reflection.Metadata;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Interfaces;
using Suzy.SDK;
using Suzy.SDK.Models.Requests;
using Button = Microsoft.Maui.Controls.Button;
using Colors = Microsoft.Maui.Graphics.Colors;
using Application = Microsoft.Maui.Controls.Application;
using Timer = System.Timers.Timer;
using Suzy.SDK.Models;
using Obvetix.Native.ViewModels.Interfaces;
using Obvetix.Native.ViewModels;
using Obvetix.Native.Data.Models;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Pages;
using Microsoft.Maui.Platform;
using Image = Microsoft.Maui.Controls.Image;
using Obvetix.Native.Core.Parameters;
using Obvetix.Native.Modals;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Shared;
using Obvetix.Native.Core.AppPreferences;
using Suzy.SDK.Models.Responses;
using Suzy.SDK.Exceptions;
using Obvetix.Native.Core.Utilities;
using SkiaSharp;
using Input = CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;
using Microsoft.Maui.Graphics.Text;
using Color = Microsoft.Maui.Graphics.Color;
using CommunityToolkit.Mvvm.Input;

namespace Obvetix.Native.ViewModels;

public class LoginViewModel : BaseViewModel<LoginPageParameters>
{
	#region constructor and fields

	/// <summary>
	/// Counts header taps for `TapHeaderAsync`; it resets to zero each time the popup opens, so the
	/// count restarts after every reveal.
	/// </summary>
	private int _tapCount = 0;
	
	#endregion

	#region constructor

	public LoginViewModel()
    {
        // The setter below replaces true with false when the Apple sign-in service reports it is
        // unavailable, so this assignment only sticks on platforms that support it.
        IsAppleSignInAvailable = true;
    }

    #endregion

    #region text

    /// <summary>
    /// Feeds the analytics page name from the same `IsNewUser` flag that picks the page texts, so
    /// tracked views line up with the mode the page was opened in.
    /// </summary>
    protected override string AnalyticsPageName
    {
        get
        {
            if(Parameter.IsNewUser)
            {
                return "Sign Up";
            }
            else
            {
                return "Login";
            }
        }
    }
    
    public string Text_Or => API.Language.Localize(I18NTokenSection.login, I18NToken.LoginPage_Or_Label, "or");
   
    
    public string Text_AppleSignInButtonText => API.Language.Localize(I18NTokenSection.login, I18NToken.LoginPage_AppleSignInButton_Text, "Sign in with Apple");
    public string Text_Email_Label => API.Language.Localize(I18NTokenSection.login, I18NToken.LoginPage_Email_Label, "Email");
    public string Text_Email_Placeholder => API.Language.Localize(I18NTokenSection.login, I18NToken.LoginPage_Email_Placeholder, "Email");
    public string Text_Password_Label => API.Language.Localize(I18NTokenSection.login, I18NToken.LoginPage_Password_Label, "Password");
    public string Text_Password_Placeholder => API.Language.Localize(I18NTokenSection.login, I18NToken.LoginPage_Password_Placeholder, "Password");
    public string Text_Forgot_Password => API.Language.Localize(I18NTokenSection.login, I18NToken.LoginPage_Forgot_Password_Text, "Forgot your password?");
    public string Text_Reset_Password => API.Language.Localize(I18NTokenSection.login, I18NToken.LoginPage_Forgot_Password_Reset, "Reset");
    
    public string Text_Title_NewUser => API.Language.Localize(I18NTokenSection.login, I18NToken.LoginPage_PageTitle_NewUser, "Create your account");
    public string Text_Button_NewUser => API.Language.Localize(I18NTokenSection.login, I18NToken.LoginPage_Primary_Button_NewUser, "Continue with email");

    public string Text_Title_ExistingUser => API.Language.Localize(I18NTokenSection.login, I18NToken.LoginPage_PageTitle_ExistingUser, "Welcome back");
    public string Text_Button_ExistingUser => API.Language.Localize(I18NTokenSection.login, I18NToken.LoginPage_Primary_Button_ExistingUser, "Log in with email");
    public string LoginPage_Apple_Error_Generic => API.Language.Localize(I18NTokenSection.login, I18NToken.LoginPage_Apple_Error_Generic, "Account information invalid. Try again later.");

	public string Text_Redeem_Rate_Limit_Message_Beginning => API.Language.Localize(I18NTokenSection.login, I18NToken.Login_Rate_Limiting_Message_Beginning, "Please wait");
	/// <summary>
	/// The default format pads the time with a space on each side, because its span sits between
	/// the beginning and ending spans with no other separator.
	/// </summary>
	public string Text_Redeem_Rate_Limit_Message_Timespan_Format => API.Language.Localize(I18NTokenSection.login, I18NToken.Login_Rate_Limiting_Message_Time_Format, " {0} ");
	public string Text_Redeem_Rate_Limit_Message_Ending => API.Language.Localize(I18NTokenSection.login, I18NToken.Login_Rate_Limiting_Message_Ending, "before attempting to login again or reset your password. If you are still having trouble, please reach out to support.");

	#endregion

	#region members

	/// <summary>
	/// UTC instant when the server-side login lock ends; it is set only from a failed login reply
	/// that carries an item, and it is compared against `DateTime.UtcNow` by the countdown timer.
	/// </summary>
	private DateTime? _loginLockedExpiration;
	
	#endregion

	#region properties

	public ILoginVisual LoginVisual { get; set; }

    public RegisterInput RegisterInput { get; set; }

    /// <summary>
    /// Assigned from outside this class; when it is set, the login flow awaits it after each button
    /// state change, so the loading and success animations finish before the next step runs.
    /// </summary>
    public Task ButtonAnimationCompletionTask { get; set; }

    private bool _isAppleSignInAvailable;
    public bool IsAppleSignInAvailable
    {
        get => _isAppleSignInAvailable;
        // Any value passed in is overridden to false while `AppleSignInService.IsAvailable` is
        // false, so bindings can never show the Apple button where it cannot work.
        set
        {
            if (API.AppleSignInService.IsAvailable)
            {
                SetProperty(ref _isAppleSignInAvailable, value);
            }
            else
            {
                SetProperty(ref _isAppleSignInAvailable, false);
            }
        }
    }

    private string _pageTitle;
    public string PageTitle
    {
        get => _pageTitle;
        set => SetProperty(ref _pageTitle, value);
    }

    private string _loginButtonText;
    public string PrimaryButtonText
    {
        get => _loginButtonText;
        set => SetProperty(ref _loginButtonText, value);
    }

    private string _email;
    public string Email
    {
        get => _email;
        set => SetProperty(ref _email, value);
    }

    private bool _isEmailValid;
    public bool IsEmailValid
    {
        get => _isEmailValid;
        set => SetProperty(ref _isEmailValid, value);
    }

    private string _password;
    public string Password
    {
        get => _password;
        set => SetProperty(ref _password, value);
    }

    private bool _isPasswordValid;
    public bool IsPasswordValid
    {
        get => _isPasswordValid;
        set => SetProperty(ref _isPasswordValid, value);
    }

    private bool _isShowingPasswordError;
    public bool IsShowingPasswordError
    {
        get => _isShowingPasswordError;
        set => SetProperty(ref _isShowingPasswordError, value);
    }

    private string _passwordErrorMessage;
    public string PasswordErrorMessage
    {
        get => _passwordErrorMessage;
        set => SetProperty(ref _passwordErrorMessage, value);
    }

    private bool _isEmailFocused;
    public bool IsEmailFocused
    {
        get => _isEmailFocused;
        set => SetProperty(ref _isEmailFocused, value);
    }

    private bool _isPasswordFocused;
    public bool IsPasswordFocused
    {
        get => _isPasswordFocused;
        set => SetProperty(ref _isPasswordFocused, value);
    }

    private bool _wasPasswordTouched;
    public bool WasPasswordTouched
    {
        get => _wasPasswordTouched;
        set => SetProperty(ref _wasPasswordTouched, value);
    }

    private Color _loginButtonBackgroundColor;
    public Color LoginButtonBackgroundColor
    {
        get => _loginButtonBackgroundColor;
        set => SetProperty(ref _loginButtonBackgroundColor, value);
    }

    private ReturnType _passwordReturnType;
    public ReturnType PasswordReturnType
    {
        get => _passwordReturnType;
        set => SetProperty(ref _passwordReturnType, value);
    }

    private ButtonLoadingState _buttonLoadingState;
    public ButtonLoadingState ButtonLoadingState
    {
        get => _buttonLoadingState;
        set => SetProperty(ref _buttonLoadingState, value);
    }

    private bool _hasRateLimitingError;
    public bool HasRateLimitingError
    {
        get => _hasRateLimitingError;
        set => SetProperty(ref _hasRateLimitingError, value);
    }

    private FormattedString _rateLimitingErrorMessage;
    public FormattedString RateLimitingErrorMessage
    {
        get => _rateLimitingErrorMessage;
        set => SetProperty(ref _rateLimitingErrorMessage, value);
    }

	#endregion

	#region commands

	private Command _forgotPasswordCommand;
    public Command ForgotPasswordCommand
    {
        get
        {
            // Created lazily on first access and then reused, so every binding shares a single
            // command instance. The other command properties follow the same pattern.
            return _forgotPasswordCommand ?? (_forgotPasswordCommand = new Command(ForgotPassword));
        }
    }

    public void ForgotPassword()
    {
        ExecuteMethod(nameof(ForgotPassword), () =>
        {
            // The launcher task is discarded rather than awaited, so the command returns at once
            // and a failure to open the browser is not seen here.
            _ = Microsoft.Maui.ApplicationModel.Launcher.OpenAsync(new Uri(AppAssumptions.WEB_FORGOT_PASSWORD_LINK));
        });
    }

    private AsyncRelayCommand _attemptStandardLoginOrRegisterCommand;
    public AsyncRelayCommand AttemptStandardLoginOrRegisterCommand
    {
        get
        {
            return _attemptStandardLoginOrRegisterCommand ?? (_attemptStandardLoginOrRegisterCommand = new AsyncRelayCommand(AttemptStandardLoginOrRegisterAsync));
        }
    }

    public Task AttemptStandardLoginOrRegisterAsync()
    {
        // Flow: the network check comes first, then the work splits on `IsNewUser`. New users are
        // validated locally and sent to registration with no server call. Existing users are
        // validated, then logged in, and the reply selects the next screen or error path.
        return ExecuteMethodOrSkipAsync(nameof(AttemptStandardLoginOrRegisterAsync), async () =>
        {
            if (!API.Application.NetworkProtocol.IsConnectedToInternet())
            {
                await DisplaySnackbarAsync(Text_Connection_Error_Snackbar);

                return;
            }
            
            if (Parameter.IsNewUser)
            {
                // Re-runs complexity validation at submit time, so `IsPasswordValid` is current
                // even if the password field was never touched and the live check never ran.
                CheckPasswordValidity();
            
                if (IsEmailValid == false || IsPasswordValid == false)
                {
                    API.Dialogs.Alert(Text_Form_Error_Body, Text_Form_Error_Title);

                    return; 
                }

                var registerInput = new RegisterInput()
                {
	                email = Email,
	                password = Password
                };

                // Only email and password are passed on here. Any remaining registration fields
                // are left for `RegistrationPage` to collect.
                var parameter = new RegistrationPageParameters()
                {
	                RegisterInput = registerInput
                };

                API.SegmentAnalytics.TrackSignupInitiated(AuthProvider.email, Email);
                await Navigation.GoToAsync<RegistrationPage, RegistrationPageParameters>(parameter);
            }
            else
            {
                try
                {
					// In the existing-user path the validity flags are read as they are and are
					// not recomputed here, so whatever last set `IsEmailValid` and
					// `IsPasswordValid` decides whether the request is sent.
					if (IsEmailValid == false || IsPasswordValid == false)
					{
						API.SegmentAnalytics.TrackSignInError(AuthProvider.email, ErrorSource.frontend, null, Text_Form_Error_Body);

						API.Dialogs.Alert(Text_Form_Error_Body, Text_Form_Error_Title);

						return;
					}

					// Switches the button to its loading state before the network call. Every exit
					// path below resets it to `NotLoading`, except success, which sets `Success`
					// and then navigates away.
					ButtonLoadingState = ButtonLoadingState.Loading;
					if(ButtonAnimationCompletionTask != null)
					{
						await ButtonAnimationCompletionTask;
					}
					
					var result = await API.Application.AuthorizeProtocol.LoginAsync(Email, Password, "");

					// A reply counts as a login only when it succeeds and the account is not
					// locked out. A successful reply flagged `is_locked_out` falls into the error
					// branch and starts the countdown.
					if (result.IsSuccessResult() && !result.item.is_locked_out)
                    {
	                    ButtonLoadingState = ButtonLoadingState.Success;
	                    if(ButtonAnimationCompletionTask != null)
	                    {
		                    await ButtonAnimationCompletionTask;
	                    }
	                    
	                    var id = result.item.user_id;
	                    string userId = id.ToString();
	                    
						API.SegmentAnalytics.TrackSignInAndIdentify(userId, AuthProvider.email, result.item.email);

						// The session is started before the cache refresh and before any
						// navigation, so the screens reached next run with an authenticated
						// session.
						API.Application.StartSession(result.item);
                        API.Application.EnsureCacheDataIsUpdated();

                        // Routing order matters. Incomplete email verification (when the feature
                        // is enabled) wins over an incomplete profile, and home is reached only
                        // when neither applies.
                        if (IsEmailVerificationEnabled && result.item.IsEmailVerificationIncomplete())
                        {
                            var emailVerificationData = new EmailVerification
                            {
	                            Email = Email,
	                            LastSent = result.item.email_confirm_utc.Value.ToLocalTime(),
	                            VerificationStatus = EmailVerificationStatus.Unverified
                            };
							
	                        // The verification data, with the confirm time converted from UTC to
	                        // local time, is saved to preferences before navigating, so the
	                        // verification screen can read it back.
	                        AppPreferencesUtility.SetEmailVerificationData(emailVerificationData);
							
	                        await ((MainApp)Application.Current)!.NavigateToEmailVerificationStatusAsync(emailVerificationData);
                        }
                        else if (result.item.IsProfileIncomplete())
                        {
	                        await ((MainApp)Application.Current)!.NavigateToRegistrationAsync(true);
                        }
                        else
                        {
	                        // Go Home
	                        await ((MainApp)Application.Current)!.NavigateToHomeAsync();
                        }
                    }
					else
					{
						var isLockedOut = false;
						// A failed reply may carry no item. In that case the lock-out flag stays
						// false and the stored expiry is left unchanged.
						if(result.item != null)
						{
							isLockedOut = result.item.is_locked_out;
							_loginLockedExpiration = result.item.locked_out_expire_utc;
						}
						
						ButtonLoadingState = ButtonLoadingState.NotLoading;
						

						string snackbarText = GetErrorTextFromResult(result);

						if (isLockedOut == false)
						{
							// Error codes 7002 and 7001 go to the account-suspension screen
							// instead of a snackbar. 7002 maps to `Suspended_TOS` and 7001 to
							// `Suspended_AUP`. Any other code shows the error text.
							if (result.error_code.HasValue && (result.error_code.Value == 7002 || result.error_code.Value == 7001))
							{
								var userStatus = UserStatus.Suspended_TOS;
								if (result.error_code.Value == 7001)
								{
									userStatus = UserStatus.Suspended_AUP;
								}
								
								await ((MainApp)Application.Current)!.NavigateToAccountSuspensionAsync(userStatus);
							}
							else
							{
								await DisplaySnackbarAsync(snackbarText);
							}
						}
						else
						{
							// A locked-out reply shows the countdown banner and no snackbar. The
							// banner uses the `_loginLockedExpiration` value stored just above.
							StartRateLimitingLoginTimer();
						}
						
						// The second call, with the flag set to true, produces the text for
						// analytics. The event records the server message together with that text,
						// alongside what the user saw.
						string analyticSnackbarText = GetErrorTextFromResult(result, true);
						API.SegmentAnalytics.TrackSignInError(AuthProvider.email, ErrorSource.backend, $"{result.message ?? String.Empty} :: {analyticSnackbarText}", snackbarText);
					}
                }
                catch(EndpointException eEx)
                {
	                // The endpoint failure is wrapped in an `ActionResult`, with the status code
	                // as `error_code`, so the same error-text helper used for normal replies can
	                // describe it for analytics. The user only sees the generic message.
	                var actionResult = new ActionResult()
	                {
		                message = eEx.Message,
		                error_code = (int?)eEx.StatusCode,
	                };
					
	                string snackbarText = Text_Generic_ErrorProcessing;
					var analyticSnackbarText = GetErrorTextFromResult(actionResult, true);
					
	                ButtonLoadingState = ButtonLoadingState.NotLoading;
	                // The snackbar is fired without awaiting, so the analytics event is sent right
	                // away instead of after the snackbar finishes.
	                DisplaySnackbarAsync(snackbarText).SafeFireAndForget();

					API.SegmentAnalytics.TrackSignInError(AuthProvider.email, ErrorSource.backend, $"{eEx.Message} :: {analyticSnackbarText}", snackbarText);
                }
                catch (Exception ex)
                {
                    // Unwraps aggregate or wrapper exceptions first, so that both the log entry
                    // and the out-of-date check look at the underlying error.
                    ex = ex.FirstNonAggregateOrInnerException();

                    LogError(ex, "AttemptLogin");

                    // If the exception shows the app is out of date, the outdated handling is
                    // triggered in addition to the generic error snackbar below.
                    if (ex.IsOutdated().IsAppOutOfDate)
                    {
                        API.Application.Outdated(string.Empty);
                    }

                    ButtonLoadingState = ButtonLoadingState.NotLoading;

                    string snackbarText = Text_Generic_ErrorProcessing;
					API.SegmentAnalytics.TrackSignInError(AuthProvider.email, ErrorSource.backend, $"Exception :: {ex.Message}", snackbarText);
					
                    DisplaySnackbarAsync(snackbarText).SafeFireAndForget();
                }
            }
        });
    }

    private Command _forceFullScreenCommand;
    public Command ForceFullScreenCommand
    {
        get
        {
            return _forceFullScreenCommand ?? (_forceFullScreenCommand = new Command(ForceFullScreen));
        }
    }

    public void ForceFullScreen()
    {
        ExecuteMethod(nameof(ForceFullScreen), () =>
        {
            // Reports the keyboard as hidden to the visual. The focus handler in
            // `OnPropertyChanged` only ever reports it as shown, so this command is the way back
            // to the full-screen layout.
            LoginVisual?.OnKeyboardVisibilityChanged(false);
        });
    }
    
    private AsyncRelayCommand _closeLoginCommand;
    public AsyncRelayCommand CloseLoginCommand
    {
        get
        {
            return _closeLoginCommand ?? (_closeLoginCommand = new AsyncRelayCommand(CloseLoginAsync));
        }
    }
    
    public Task CloseLoginAsync()
    {
        return ExecuteMethodAsync(nameof(CloseLoginAsync), async () =>
        {
            await Navigation.PopAsync();
        });
    }
    
	#endregion

	#region IAsyncRelayCommands

	private IAsyncRelayCommand _tapHeaderCommand;
	public IAsyncRelayCommand TapHeaderCommand
	{
		get
		{
			return _tapHeaderCommand ?? (_tapHeaderCommand = new AsyncRelayCommand(TapHeaderAsync));
		}
	}

	public Task TapHeaderAsync()
	{
		return ExecuteMethodAsync(nameof(TapHeaderAsync), async () =>
		{
			// Hidden gesture: the count must pass 6, so taps one to six do nothing and the seventh
			// opens the API choice popup and resets the count to 0.
			_tapCount++;

			if(_tapCount > 6)
			{
				_tapCount = 0;
				var modal = new APIChoicePopup();
				await Navigation.ShowModalAsync(modal, true, false);
			}
		});
	}

	#endregion
	
	#region apple sign

	private AsyncRelayCommand _appleSignInCommand;
	public AsyncRelayCommand AppleSignInCommand
    {
	    get
	    {
		    return _appleSignInCommand ?? (_appleSignInCommand = new AsyncRelayCommand(AppleSignInAsync));
	    }
    }

	public Task AppleSignInAsync()
	{
		// Flow: check the network, then run the native Apple sign-in. A null account ends with an
		// error toast. New users exchange the Apple token for profile data and go to registration.
		// Existing users log in directly with the token and go home.
		return ExecuteFunction(nameof(AppleSignInAsync), async () =>
		{
			if (!API.Application.NetworkProtocol.IsConnectedToInternet())
			{
				await DisplaySnackbarAsync(Text_Connection_Error_Snackbar);

				return;
			}
			
			AppleAccount appleAccount = await API.AppleSignInService.SignInAsync();

            if (appleAccount == null)
            {
                API.Dialogs.ErrorToast(string.Empty, LoginPage_Apple_Error_Generic, TimeSpan.FromSeconds(3));
                return;
            }

            if (Parameter.IsNewUser)
            {
                RegisterInput = new RegisterInput();

                // The Apple name and email are serialized to JSON and sent with the identity
                // token. The server replies with the profile fields that fill `RegisterInput`
                // below.
                var user = new AppleAuthUser
                {
                    email = appleAccount.Email,
                    name = new AppleAuthName
                    {
                        firstName = appleAccount.FirstName,
                        lastName = appleAccount.LastName
                    }
                };

                var appleAuthData = new AppleAuthData
                {
                    id_token = appleAccount.Token,
                    user = Newtonsoft.Json.JsonConvert.SerializeObject(user)
                };

                ItemResult<AppleAuthInfo> response = await API.Application.AuthorizeProtocol.LoginAppleExchangeAuthAsync(appleAuthData);

                if (!response.IsSuccessResult())
                {
                    string snackbarText = GetErrorTextFromResult(response);
	                await DisplaySnackbarAsync(snackbarText);

					string analyticSnackbarText = GetErrorTextFromResult(response, true);
					API.SegmentAnalytics.TrackSignInError(AuthProvider.apple, ErrorSource.backend, $"{response.message ?? String.Empty} :: {analyticSnackbarText}", snackbarText);

					return;
                }

                // The registration input takes its name and email from the server response, not
                // from `appleAccount`. It also keeps `appleAuthData` so that registration can
                // finish the Apple link.
                RegisterInput.first_name = response.item.first_name;
                RegisterInput.last_name = response.item.last_name;
                RegisterInput.email = response.item.email;
                RegisterInput.apple_sign_in = appleAuthData;
                // Records the device platform name and its version string, joined by a space.
                RegisterInput.device_os = $"{DeviceInfo.Platform} {DeviceInfo.VersionString}";

                var parameter = new RegistrationPageParameters()
                {
                    RegisterInput = RegisterInput
                };
                
                API.SegmentAnalytics.TrackSignupInitiated(AuthProvider.apple, RegisterInput.email);
                await Navigation.GoToAsync<RegistrationPage, RegistrationPageParameters>(parameter);
            }
            else
            {
	            try
	            {
		            // With a null or empty token this branch does nothing further: no navigation,
		            // no message and no analytics event.
		            if (!string.IsNullOrEmpty(appleAccount.Token))
		            {
			            var user = new AppleAuthUser
			            {
				            email = appleAccount.Email,
				            name = new AppleAuthName
				            {
					            firstName = appleAccount.FirstName,
					            lastName = appleAccount.LastName
				            }
			            };

			            var appleAuthData = new AppleAuthData
			            {
				            id_token = appleAccount.Token,
				            user = Newtonsoft.Json.JsonConvert.SerializeObject(user)
			            };

			            ItemResult<UserSlim, AppleAuthInfo, InteractionResultDetail> result = await API.Application.AuthorizeProtocol.LoginAppleAuthAsync(appleAuthData);

			            if (result.IsSuccessResult())
			            {
				            // On success the session starts, and then the flow goes straight to
				            // home. Unlike the email login, no email verification or profile check
				            // is made here.
				            API.SegmentAnalytics.TrackSignInAndIdentify(result.item.user_id.ToString(), AuthProvider.apple, Email);

				            API.Application.StartSession(result.item);
				            await ((MainApp)Application.Current)!.NavigateToHomeAsync();
			            }
			            else
			            {
				            string snackbarText = GetErrorTextFromResult(result);
				            await DisplaySnackbarAsync(snackbarText);

				            string analyticSnackbarText = GetErrorTextFromResult(result, true);
				            API.SegmentAnalytics.TrackSignInError(AuthProvider.apple, ErrorSource.backend, $"{result.message ?? String.Empty} :: {analyticSnackbarText}", snackbarText);
			            }
		            }
	            }
	            catch (EndpointException eEx)
	            {
		            var actionResult = new ActionResult()
		            {
			            message = eEx.Message,
			            error_code = (int?)eEx.StatusCode,
		            };
					
		            // As in the email flow, endpoint failures show the generic message, and the
		            // status code only feeds the analytics text.
		            string snackbarText = Text_Generic_ErrorProcessing;
		            DisplaySnackbarAsync(snackbarText).SafeFireAndForget();
		            
					string analyticSnackbarText = GetErrorTextFromResult(actionResult, true);
					API.SegmentAnalytics.TrackSignInError(AuthProvider.apple, ErrorSource.backend, $"{eEx.Message} :: {analyticSnackbarText}", snackbarText);
	            }
	            catch (Exception ex)
	            {
		            // Unwraps the exception, logs it and checks for an outdated app, the same way
		            // the email login catch does.
		            ex = ex.FirstNonAggregateOrInnerException();
		            
		            LogError(ex, "AppleSignInAsync");

		            if (ex.IsOutdated().IsAppOutOfDate)
		            {
			            API.Application.Outdated(string.Empty);
		            }

		            var snackbarText = Text_Generic_ErrorProcessing;
		            API.SegmentAnalytics.TrackSignInError(AuthProvider.apple, ErrorSource.backend, $"Exception :: {ex.Message}", snackbarText);
		            DisplaySnackbarAsync(snackbarText).SafeFireAndForget();
	            }
            }
        });
	}

    #endregion

	#region ContentPage

	public override void OnInit()
    {
        // Runs after the base initialization, once `Parameter` is available. The chosen texts are
        // copied into bindable properties, so they are set once per init and do not follow later
        // language changes.
        ExecuteMethod(nameof(OnInit), () =>
        {
            base.OnInit();

            LoginButtonBackgroundColor = Colors.Transparent;

            if (Parameter.IsNewUser)
            {
                PageTitle = Text_Title_NewUser;
                PrimaryButtonText = Text_Button_NewUser;
                // New users get a Next return key, since registration follows. Existing users get
                // Go, because this screen is their last step.
                PasswordReturnType = ReturnType.Next;
            }
            else
            {
                PageTitle = Text_Title_ExistingUser;
                PrimaryButtonText = Text_Button_ExistingUser;
                PasswordReturnType = ReturnType.Go;
            }

		});
    }

    /// <summary>
    /// Records the sign-up methods view event only in new-user mode. The login mode sends no event
    /// here.
    /// </summary>
    public override void OnAppearing()
    {
        ExecuteMethod(nameof(OnAppearing), () =>
        {
            base.OnAppearing();

            if (Parameter.IsNewUser)
            {
                API.SegmentAnalytics.TrackEvent("Sign Up Methods Viewed");
            }

        });
    }
	
    #endregion

    #region OnPropertyChange

    protected override void OnPropertyChanged([CallerMemberName] string propertyName = "")
    {
        ExecuteMethod(nameof(OnPropertyChanged), () =>
        {
            // The base handler runs first, so bindings are notified before the extra reactions
            // below.
            base.OnPropertyChanged(propertyName);

            if(propertyName ==nameof(IsEmailFocused) ||
               propertyName == nameof(IsPasswordFocused))
            {
	            // Either field gaining focus tells the visual that the keyboard is showing. A
	            // field losing focus sends nothing from here.
	            if  (IsEmailFocused || IsPasswordFocused)
	            {
		            this.LoginVisual?.OnKeyboardVisibilityChanged(true);
	            }
            }

            // Live validation runs only for new users, and only after the password field was
            // touched, so the error does not appear while the user is still typing for the first
            // time.
            if (propertyName == nameof(Password) && WasPasswordTouched && Parameter.IsNewUser)
            {
                CheckPasswordValidity();
            }

        });

    }

    protected override List<I18NTokenSection> GetLanguageSections()
    {
        return ExecuteFunction(nameof(GetLanguageSections), () =>
        {
            // Only the login language section is requested; all localized texts in this class come
            // from that section.
            return new List<I18NTokenSection>() {I18NTokenSection.login };

        });
    }

    #endregion

    #region methods

    protected void CheckPasswordValidity()
    {
        ExecuteMethod(nameof(CheckPasswordValidity), () =>
        {
            // The utility returns an error message for a password that fails the complexity rules.
            // A null or empty result is treated as valid and clears any shown error.
            string errorMessage = ValidationUtility.IsPasswordValidComplexity(API, Password);

			if (!string.IsNullOrEmpty(errorMessage))
			{
				PasswordErrorMessage = errorMessage;
				IsShowingPasswordError = true;
				IsPasswordValid = false;
			}
			else
			{
				PasswordErrorMessage = string.Empty;
				IsShowingPasswordError = false;
				IsPasswordValid = true;
			}

		});
    }

    public void StartRateLimitingLoginTimer()
    {
	    ExecuteMethod(nameof(StartRateLimitingLoginTimer), () =>
	    {
		    // With no stored expiry, nothing is shown and no timer starts. This happens when the
		    // failed reply had no item.
		    if(_loginLockedExpiration == null) return;

		    var labelText = GetRateLimitingText(_loginLockedExpiration.Value);
			
		    RateLimitingErrorMessage = labelText;
		    HasRateLimitingError = true;

		    // The callback's return value goes back to `StartTimer`. It returns false once there
		    // is no expiry or the expiry has passed, and true otherwise, which drives the
		    // one-second countdown refresh.
		    StartTimer(TimeSpan.FromSeconds(1), () =>
		    {
			    if(_loginLockedExpiration == null) return false;
			    
			    var now = DateTime.UtcNow;

			    // Once the lock has passed, the banner is hidden on the main thread. The message
			    // itself is left as it was, and it is rebuilt on the next lock-out.
			    if (_loginLockedExpiration.Value < now)
			    {
				    MainThread.BeginInvokeOnMainThread(() => HasRateLimitingError = false);
				    return false;
			    }

			    labelText = GetRateLimitingText(_loginLockedExpiration.Value);
			    RateLimitingErrorMessage = labelText;
			    MainThread.BeginInvokeOnMainThread(() => RateLimitingErrorMessage = labelText);
				
				return true;
		    });
	    });
	}

	private FormattedString GetRateLimitingText(DateTime expirationDate)
    {
	    return ExecuteFunction(nameof(GetRateLimitingText), () =>
	    {
		    // Remaining time is computed against `DateTime.UtcNow`, to match the UTC expiry. For
		    // example, an expiry 125 seconds away gives a `TimeSpan` of 2 minutes 5 seconds.
		    var remainingTime = expirationDate - DateTime.UtcNow;

		    // The custom format prints the minutes component, then seconds padded to two digits,
		    // so 2 minutes 5 seconds becomes "2m 05s".
		    string timeString = remainingTime.ToString(@"m\m\ ss\s");

		    var expiredColor = ResourcesUtility.GetColorResource("White", Colors.White); 

		    // The message has three spans in the same size and color, with font auto-scaling
		    // turned off. Only the middle time span uses the bold font, so the countdown stands
		    // out within the sentence.
		    var fs = new FormattedString
		    {
			    Spans =
			    {
				    new Span { Text = Text_Redeem_Rate_Limit_Message_Beginning, FontFamily = "QuicksandRegular", FontSize = 14, TextColor = expiredColor, FontAutoScalingEnabled = false},
				    new Span { Text = string.Format(Text_Redeem_Rate_Limit_Message_Timespan_Format, timeString), FontFamily = "QuicksandBold", FontSize = 14, TextColor = expiredColor, FontAutoScalingEnabled = false},
				    new Span { Text = Text_Redeem_Rate_Limit_Message_Ending, FontFamily = "QuicksandRegular", FontSize = 14, TextColor = expiredColor, FontAutoScalingEnabled = false }
			    }
		    };

		    return fs;
		    
	    });
    }

    #endregion
}
