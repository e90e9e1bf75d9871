/*
 * Drives a screen that shows where a user's email verification stands (unverified, expired or
 * verified) and lets them resend the link, finish verification with a token, or move on. OnInit
 * loads the status stored in the navigation parameter, and ApplyVerificationStatusUpdate turns it
 * into bound formatted text. OnAppearing and VerifyTokenAsync may change the status and reapply
 * it. Resends are limited by LastSent plus a fixed wait: inside that window the resend link is
 * greyed and a 15-second timer refreshes the text until the window closes. Once verified, a
 * delayed timer or the "click here" link moves on to SMS verification, the push permission page or
 * home.
 */
using Microsoft.Maui.Graphics;
using CommunityToolkit.Mvvm.Input;
using Suzy.SDK;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Interfaces;
using Obvetix.Native.Core.Parameters;
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.Core.AppPreferences;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Shared;
using Suzy.SDK.Models;
using Mopups.Pages;
using Obvetix.Native.Modals;
using Obvetix.Native.Pages;
using Microsoft.Maui.Controls;

namespace Obvetix.Native.ViewModels;

public class EmailVerificationStatusViewModel : BaseViewModel<EmailVerificationStatusParameters>
{
	/// <summary>
	/// Colour for active links and greyed colour used while resend is blocked; both are resolved in
	/// OnInit before any spans are built.
	/// </summary>
	private Color _linkTextColor;
	private Color _disabledLinkTextColor;

	/// <summary>
	/// Cleared as soon as navigation onward starts, so the delayed auto-redirect in StartTimerAsync
	/// does not navigate a second time.
	/// </summary>
	private bool _allowAutomaticNavigation = true;
	/// <summary>
	/// Keeps at most one resend countdown alive; set when a countdown starts, cleared when its
	/// handler sees the wait has passed.
	/// </summary>
	private bool _isResendTimerRunning;

	private EmailVerificationStatus _verificationStatus;
	/// <summary>
	/// Localized strings from the login section, the one GetLanguageSections requests, each with an
	/// English fallback; the Format variants take the email and a minute count through
	/// string.Format.
	/// </summary>
	public string Text_UnverifiedTitle => API.Language.Localize(I18NTokenSection.login, I18NToken.EmailVerification_TitleText, "Check your email");
	public string Text_LinkAlreadySentFormat => API.Language.Localize(I18NTokenSection.login, I18NToken.EmailVerification_LinkAlreadySentFormatText, "A link will be sent to {0} - click it to verify your account before it expires in {1} minutes.");
	public string Text_ExpiredCheckLinkFormat => API.Language.Localize(I18NTokenSection.login, I18NToken.EmailVerification_ExpiredCheckLinkFormat, "Click the link we sent to {0} to log in.");
	public string Text_ResendEmailNotAvailableFormat => API.Language.Localize(I18NTokenSection.login, I18NToken.EmailVerification_ResendEmailNotAvailableFormat, "Resending email verification will be available in {0} minutes");
	public string Text_FooterBeginning => API.Language.Localize(I18NTokenSection.login, I18NToken.EmailVerification_FooterBeginningText, "Didn't get an email? Check your spam mail or ");
	public string Text_ResendLink => API.Language.Localize(I18NTokenSection.login, I18NToken.EmailVerification_ResendLinkText, "Resend link");
	public string Text_SuccessMessageBeginning => API.Language.Localize(I18NTokenSection.login, I18NToken.EmailVerification_SuccessMessageBeginning, "You will be automatically redirected in a moment, or ");
	public string Text_SuccessMessageClickHere => API.Language.Localize(I18NTokenSection.login, I18NToken.EmailVerification_SuccessClickHere, "click here");
	public string Text_SuccessMessageEnd => API.Language.Localize(I18NTokenSection.login, I18NToken.EmailVerification_SuccessEnd, " to continue.");
	public string Text_WaitForResendMessageFormat => API.Language.Localize(I18NTokenSection.login, I18NToken.EmailVerification_WaitForResendMessageFormat, "Please wait {0} minute(s) before resending link email.");
	public string Text_SuccessTitle => API.Language.Localize(I18NTokenSection.login, I18NToken.EmailVerification_SuccessTitle, "Email verified");
	public string Text_ExpiredTitle => API.Language.Localize(I18NTokenSection.login, I18NToken.EmailVerification_ExpiredTitle, "Link expired");
	public string Text_ExpiredNotVerifiedResendLink => API.Language.Localize(I18NTokenSection.login, I18NToken.EmailVerification_ExpiredButtonText, "Resend link");
	public string Text_ContactSupport => API.Language.Localize(I18NTokenSection.login, I18NToken.EmailVerification_ContactSupport, "Contact support");
	public string Text_SectionOneHeader => API.Language.Localize(I18NTokenSection.login, I18NToken.EmailVerification_SectionOneHeader, "Didn't get an email?");
	public string Text_SectionTwoHeader => API.Language.Localize(I18NTokenSection.login, I18NToken.EmailVerification_SectionTwoHeader, "What can I do?");
	public string Text_CheckSpamMail => API.Language.Localize(I18NTokenSection.login, I18NToken.EmailVerification_CheckSpamMail, "Check your spam mail");
	public string Text_NotVerifiedEmailResentMessage => API.Language.Localize(I18NTokenSection.login, I18NToken.EmailVerification_NotVerifiedEmailResentMessage, "Email has been resent");
	protected override string AnalyticsPageName => "Email Verification Status";
	protected IUserProtocol UserProtocol => API.Application.UserProtocol;
	public EmailVerificationStatus VerificationStatus { get => _verificationStatus; set => SetProperty(ref _verificationStatus, value); }
	private FormattedString _subtitleMessage;
	public FormattedString SubtitleMessage { get => _subtitleMessage; set => SetProperty(ref _subtitleMessage, value); }
	private FormattedString _resendEmailLinkDisplay;
	public FormattedString ResendEmailLinkDisplay { get => _resendEmailLinkDisplay; set => SetProperty(ref _resendEmailLinkDisplay, value); }
	private FormattedString _successRedirectMessage;
	public FormattedString SuccessRedirectMessage { get => _successRedirectMessage; set => SetProperty(ref _successRedirectMessage, value); }
	private ButtonLoadingState _buttonLoadingState;
	public ButtonLoadingState ButtonLoadingState { get => _buttonLoadingState; set => SetProperty(ref _buttonLoadingState, value); }
	/// <summary>
	/// Set from outside; when present, ResendLinkAsync awaits it after changing ButtonLoadingState
	/// so the button animation finishes before the next step runs.
	/// </summary>
	public Task AnimationCompletionTask { get; set; }
	private bool _canResendEmailVerification;
	public bool CanResendEmailVerification { get => _canResendEmailVerification; set => SetProperty(ref _canResendEmailVerification, value); }
	private IAsyncRelayCommand _resendLinkCommand;
	/// <summary>
	/// Created on first access and then reused, so every span built later binds the same command
	/// instance.
	/// </summary>
	public IAsyncRelayCommand ResendLinkCommand => _resendLinkCommand ??= new AsyncRelayCommand(ResendLinkAsync);
	public Task ResendLinkAsync() => ExecuteMethodAsync(nameof(ResendLinkAsync), async () =>
	{
		// Resend is allowed only after LastSent plus the configured wait; inside that window the
		// call only makes sure the countdown runs and returns without contacting the server.
		DateTime timeWhenResendAvailable = Parameter.EmailVerification.LastSent.AddMinutes(AppAssumptions.EMAIL_VERIFICATION_LINK_SEND_WAIT_MINUTES);
		if (DateTime.Now < timeWhenResendAvailable)
		{
			StartResendEmailTimerIfNecessary(timeWhenResendAvailable);
			return;
		}

		// Expired shows progress on the button itself, while Unverified uses a modal loading
		// popup; each branch undoes its own indicator below on both success and failure.
		if (VerificationStatus == EmailVerificationStatus.Expired)
		{
			ButtonLoadingState = ButtonLoadingState.Loading;
			await Task.Delay(300);

			if (AnimationCompletionTask is not null)
				await AnimationCompletionTask;
		}
		else if (VerificationStatus == EmailVerificationStatus.Unverified)
		{
			await Navigation.ShowModalAsync(new LoadingPopup());
		}

		ActionResult result = await UserProtocol.VerifyEmailStartAsync(Parameter.EmailVerification.Email);
		if (result.IsSuccessResult())
		{
			// Recording and persisting the new send time restarts the wait window, and it also
			// survives an app restart.
			Parameter.EmailVerification.LastSent = DateTime.Now;
			AppPreferencesUtility.SetEmailVerificationData(Parameter.EmailVerification);

			// This branch tests the status stored in Parameter.EmailVerification, while the next
			// one tests the bound VerificationStatus. The success state stays visible for about
			// two seconds before the button resets, and resend then stays disabled until the new
			// window closes.
			if (Parameter.EmailVerification.VerificationStatus == EmailVerificationStatus.Expired)
			{
				ButtonLoadingState = ButtonLoadingState.Success;
				await Task.Delay(300);

				if (AnimationCompletionTask is not null)
					await AnimationCompletionTask;

				await Task.Delay(2000);
				ButtonLoadingState = ButtonLoadingState.NotLoading;
				CanResendEmailVerification = false;
				timeWhenResendAvailable = Parameter.EmailVerification.LastSent.AddMinutes(AppAssumptions.EMAIL_VERIFICATION_LINK_SEND_WAIT_MINUTES);
				StartResendEmailTimerIfNecessary(timeWhenResendAvailable);
			}
			else if (VerificationStatus == EmailVerificationStatus.Unverified)
			{
				// Closes the loading popup, shows a snackbar without awaiting it, and rebuilds the
				// subtitle and link so they reflect the new LastSent.
				await API.PopupNavigation.PopAllIfNecessaryAsync();
				DisplaySnackbarAsync(Text_NotVerifiedEmailResentMessage).SafeFireAndForget();
				ApplySubtitleMessage();
				ApplyResendLinkForNotVerified();
				timeWhenResendAvailable = Parameter.EmailVerification.LastSent.AddMinutes(AppAssumptions.EMAIL_VERIFICATION_LINK_SEND_WAIT_MINUTES);
				StartResendEmailTimerIfNecessary(timeWhenResendAvailable);
			}
		}
		else
		{
			if (VerificationStatus == EmailVerificationStatus.Expired)
			{
				ButtonLoadingState = ButtonLoadingState.NotLoading;
			}
			else if (VerificationStatus == EmailVerificationStatus.Unverified)
			{
				await API.PopupNavigation.PopAllIfNecessaryAsync();
			}

			// Field errors are joined as "key: value" with two spaces between them, e.g. {email:
			// invalid} gives "email: invalid"; with no errors the result's message or the generic
			// error text is used. When error_code is null, this text is replaced by
			// GetErrorTextFromResult.
			var errorMessage = result.errors != null && result.errors.Count > 0
				? string.Join("  ", result.errors.Select(x => $"{x.Key}: {x.Value}"))
				: result.GetMessage(Text_Generic_Error);

			if(result.error_code == null)
			{
				errorMessage = GetErrorTextFromResult(result);
			}

			API.Dialogs.Alert(errorMessage, Text_Generic_Error, Text_Generic_OK);
		}
	});

	private IAsyncRelayCommand _navigateToSmsVerificationCommand;
	public IAsyncRelayCommand NavigateToSmsVerificationCommand => _navigateToSmsVerificationCommand ??= new AsyncRelayCommand(NavigateToSmsVerificationIfNecessaryAsync);
	public Task NavigateToSmsVerificationIfNecessaryAsync() => ExecuteMethodAsync(nameof(NavigateToSmsVerificationIfNecessaryAsync), async () =>
	{
		// Cleared first so a pending StartTimerAsync does not navigate again after this call.
		_allowAutomaticNavigation = false;

		// A verified phone skips SMS verification: iOS goes to the push notification permission
		// page, and other platforms go straight home through MainApp.
		if (UserProtocol.CurrentUser.phone_verified_utc != null)
		{
			if (IsIOS)
			{
				await Navigation.GoToAsync<PushNotificationPermissionPage>(true);
			}
			else
			{
				await (Microsoft.Maui.Controls.Application.Current as MainApp).NavigateToHomeAsync(true);
			}
		}
		else
		{
			var parameters = new SMSVerificationPageParameters();

			await Navigation.GoToAsync<SMSVerificationPage, SMSVerificationPageParameters>(parameters, true, true);
		}
	});

	private IAsyncRelayCommand _contactSupportCommand;
	public IAsyncRelayCommand ContactSupportCommand => _contactSupportCommand ??= new AsyncRelayCommand(ContactSupportAsync);
	public Task ContactSupportAsync() => ExecuteMethodAsync(nameof(ContactSupportAsync), async () =>
	{
		await NavigateToWebAsync(AppAssumptions.URL_SUPPORT_LANDING, "Support Page");
	});

	public override void OnInit() => ExecuteMethod(nameof(OnInit), () =>
	{
		base.OnInit();

		// Resolved before ApplyVerificationStatusUpdate runs, because it puts these colours on the
		// spans it builds.
		_linkTextColor = ResourcesUtility.GetColorResource("ColorBlue", Color.FromArgb("#3589F9"));
		_disabledLinkTextColor = ResourcesUtility.GetColorResource("ButtonStateDisabled", Color.FromArgb("#B0B5BF"));

		// Starts enabled; StartResendEmailTimerIfNecessary turns it off when the stored LastSent
		// still falls inside the wait window.
		CanResendEmailVerification = true;
		VerificationStatus = Parameter.EmailVerification.VerificationStatus;
		ApplyVerificationStatusUpdate();
	});

	/// <summary>
	/// The returned task is discarded, so the refresh finishes after OnAppearing returns. A loading
	/// popup covers the user refresh, and if the server now reports the email as verified, the
	/// screen switches to Verified and the stored verification data is cleared. The finally block
	/// closes the popups even when the refresh throws.
	/// </summary>
	public override void OnAppearing() => ExecuteMethodAsync(nameof(OnAppearing), async () =>
	{
		base.OnAppearing();

		try
		{
			await Navigation.ShowModalAsync(new PopupPage());
			await UserProtocol.RefreshUserIfRequiredAsync(true);
			if (UserProtocol.CurrentUser.email_verified_utc != null)
			{
				VerificationStatus = EmailVerificationStatus.Verified;
				ApplyVerificationStatusUpdate();
				AppPreferencesUtility.ResetEmailVerificationData();
			}
		}
		finally
		{
			await API.PopupNavigation.PopAllIfNecessaryAsync();
		}
	});
	
	public Task VerifyTokenAsync(string token) => ExecuteMethodAsync(nameof(VerifyTokenAsync), async () => 
	{
		try
		{
			// Taken before the call so the failure path updates and persists this same object.
			EmailVerification emailData = Parameter.EmailVerification;
			await Navigation.ShowModalAsync(new PopupPage());

			var result = await UserProtocol.VerifyEmailCompleteAsync(token);
			if (result.IsSuccessResult())
			{
				// On success, the response meta starts the session and feeds analytics: signed-up
				// and signup-initiated events, then Identify with the first and last name.
				API.Application.StartSession(result.meta);
				var userId = result.meta.user_id.ToString();
				API.SegmentAnalytics.TrackSignedUp(userId);
				// Intentionally separate tracking for email signup initiation and signed up
				API.SegmentAnalytics.TrackSignupInitiated(AuthProvider.email, emailData.Email);
				var IdentityTraits = new Dictionary<string, object>
				{
					{ "first_name", result.meta.first_name },
					{ "last_name", result.meta.last_name }
				};

				API.SegmentAnalytics.Identify(userId, IdentityTraits, true);
				AppPreferencesUtility.ResetEmailVerificationData();
				VerificationStatus = EmailVerificationStatus.Verified;
				ApplyVerificationStatusUpdate();
			}
			else
			{
				// Any failure becomes Unverified unless the message contains "expired" in any
				// letter case, which marks the link as Expired. The status is persisted so the
				// screen reopens in that state.
				emailData.VerificationStatus = EmailVerificationStatus.Unverified;
				var message = result?.GetMessage("Error Processing Request");

				if (!string.IsNullOrWhiteSpace(message) && message.ToLower().Contains("expired"))
				{
					emailData.VerificationStatus = EmailVerificationStatus.Expired;
				}

				AppPreferencesUtility.SetEmailVerificationData(emailData);
				VerificationStatus = emailData.VerificationStatus;
				ApplyVerificationStatusUpdate();
			}
		}
		finally
		{
			await API.PopupNavigation.PopAllIfNecessaryAsync();
		}
	});

	/// <summary>
	/// Rebuilds the bound text for the current status. Verified also starts the delayed
	/// auto-redirect and builds a three-span message whose middle span is a tappable link to
	/// NavigateToSmsVerificationCommand. Expired only sets the subtitle. Unverified and any other
	/// value build the resend link and the countdown subtitle.
	/// </summary>
	public void ApplyVerificationStatusUpdate() => ExecuteMethod(nameof(ApplyVerificationStatusUpdate), () =>
	{
		switch (VerificationStatus)
		{
			case EmailVerificationStatus.Verified:
				StartTimerAsync().SafeFireAndForget();
				var defaultTextStyle = ResourcesUtility.GetStyleResource("BodyCopy");

				var successRedirectMessage = new FormattedString();
				successRedirectMessage.Spans.Add(new Span { Style = defaultTextStyle, Text = Text_SuccessMessageBeginning, FontAutoScalingEnabled = false, LineHeight = 1 });
				successRedirectMessage.Spans.Add(new Span { Style = defaultTextStyle, Text = Text_SuccessMessageClickHere, GestureRecognizers = { new TapGestureRecognizer { Command = NavigateToSmsVerificationCommand} }, TextColor = _linkTextColor, TextDecorations = TextDecorations.Underline, LineHeight = 1 });

				successRedirectMessage.Spans.Add(new Span { Style = defaultTextStyle, Text = Text_SuccessMessageEnd, FontAutoScalingEnabled = false, LineHeight = 1 });

				SuccessRedirectMessage = successRedirectMessage;
				break;
			case EmailVerificationStatus.Expired:
				// The string is assigned to a FormattedString property through its implicit
				// conversion from string.
				SubtitleMessage = string.Format(Text_ExpiredCheckLinkFormat, Parameter.EmailVerification.Email);
				break;
			case EmailVerificationStatus.Unverified:
			default:
				ApplyResendLinkForNotVerified();
				ApplySubtitleMessage();
				break;
		}
	});

	protected void ApplySubtitleMessage() => ExecuteMethod(nameof(ApplySubtitleMessage), () =>
	{
		// Shows the minutes left before resend: at least 1 while waiting, and 0 once the window
		// has passed. Example: available at 10:05:30 and now 10:03:00 gives ts 2:30, so 2; at
		// 10:05:10, ts is 0:20, so 0, which is raised to 1. ts.Minutes is the minutes component of
		// the span, not its total.
		DateTime timeWhenResendAvailable = Parameter.EmailVerification.LastSent.AddMinutes(AppAssumptions.EMAIL_VERIFICATION_LINK_SEND_WAIT_MINUTES);
		DateTime now = DateTime.Now;
		TimeSpan ts = timeWhenResendAvailable - now;
		int sentSpan = 0;
		if(now < timeWhenResendAvailable) 
		{
			sentSpan = ts.Minutes;
			if(sentSpan == 0)
			{
				sentSpan = 1;
			}
		}

		SubtitleMessage = string.Format(Text_LinkAlreadySentFormat, Parameter.EmailVerification.Email, sentSpan);
		StartResendEmailTimerIfNecessary(timeWhenResendAvailable);
	});

	protected void ApplyResendLinkForNotVerified() => ExecuteMethod(nameof(ApplyResendLinkForNotVerified), () =>
	{
		// The link is greyed inside the wait window, but its tap command stays attached;
		// ResendLinkAsync checks the window again itself.
		var linkColor = _linkTextColor;
		DateTime timeWhenResendAvailable = Parameter.EmailVerification.LastSent.AddMinutes(AppAssumptions.EMAIL_VERIFICATION_LINK_SEND_WAIT_MINUTES);
		if (DateTime.Now < timeWhenResendAvailable)
		{
			linkColor = _disabledLinkTextColor;
			StartResendEmailTimerIfNecessary(timeWhenResendAvailable);
		}

		FormattedString resendEmailLinkDisplay = new FormattedString();
		resendEmailLinkDisplay.Spans.Add(new Span
		{
			Style = ResourcesUtility.GetStyleResource("BodyCopy"),
			Text = Text_ResendLink,
			GestureRecognizers = { new TapGestureRecognizer{ Command = ResendLinkCommand } },
			TextColor = linkColor,
			LineHeight = 1
		});

		ResendEmailLinkDisplay = resendEmailLinkDisplay;
	});

	/// <summary>
	/// Waits the configured completion delay and then redirects, unless the user already tapped
	/// "click here", which clears _allowAutomaticNavigation.
	/// </summary>
	protected Task StartTimerAsync() => ExecuteMethodAsync(nameof(StartTimerAsync), async () =>
	{
		await Task.Delay(AppAssumptions.EMAIL_VERIFICATION_COMPLETE_WAIT_SECONDS);

		if (_allowAutomaticNavigation)
		{
			await NavigateToSmsVerificationIfNecessaryAsync();
		}
	});

	/// <summary>
	/// Starts a countdown only if none is running and the window has not yet passed, and disables
	/// resend until the countdown ends.
	/// </summary>
	protected void StartResendEmailTimerIfNecessary(DateTime timeWhenResendAvailable) => ExecuteMethod(nameof(StartResendEmailTimerIfNecessary), () =>
	{
		if (_isResendTimerRunning)
		{
			return;
		}

		if (DateTime.Now > timeWhenResendAvailable)
		{
			return;
		}

		CanResendEmailVerification = false;
		_isResendTimerRunning = true;

		// Every 15 seconds the handler reapplies the status text, so the minute count and link
		// colour stay current. Once the available time has passed, it enables resend, clears the
		// running flag and returns false. While still waiting, it returns true and keeps resend
		// disabled.
		StartTimer(TimeSpan.FromSeconds(15), () => this.ExecuteFunction(nameof(EmailVerificationStatusViewModel) + "." + nameof(StartResendEmailTimerIfNecessary) + ".StartTimerHandler", () =>
		{
			// Held true while the text is rebuilt, so the StartResendEmailTimerIfNecessary calls
			// inside ApplySubtitleMessage and ApplyResendLinkForNotVerified return early instead
			// of starting a second countdown.
			_isResendTimerRunning = true;
			ApplyVerificationStatusUpdate();
			if (VerificationStatus == EmailVerificationStatus.Unverified)
			{
				ApplyResendLinkForNotVerified();
			}

			DateTime now = DateTime.Now;
			if (timeWhenResendAvailable < now)
			{
				CanResendEmailVerification = true;
				_isResendTimerRunning = false;
				return false;
			}
			else
			{
				CanResendEmailVerification = false;
				return true;
			}
		}));
	});

	/// <summary>
	/// Requests only the login section, which is where every Text_ string above is localized from.
	/// </summary>
	protected override List<I18NTokenSection> GetLanguageSections() => ExecuteFunction(nameof(GetLanguageSections), () =>
	{
		return new List<I18NTokenSection> { I18NTokenSection.login };
	});
}
