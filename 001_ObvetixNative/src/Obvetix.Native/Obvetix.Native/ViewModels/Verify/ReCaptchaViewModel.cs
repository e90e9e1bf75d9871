/*
 * Backs the reCAPTCHA verification page. It exposes the verification domain and takes a token
 * through VerifyReCaptchaTokenAsync, which sends the token to the user protocol while a loading
 * popup is shown. A verified result broadcasts a VerificationCompletedMessage with the origin
 * taken from the parameter, then moves to the completion page and removes reCAPTCHA pages from the
 * stack. Any other outcome is tracked in analytics and shown in an error popup whose two buttons
 * both clear popups and return to the root page. An error result that carries an error code is
 * shown as a snackbar instead.
 */
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.MessageData;
using Obvetix.Native.Core.Parameters;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Modals;
using Obvetix.Native.Pages.Verify;
using Microsoft.Maui.ApplicationModel;
using Suzy.SDK.Exceptions;
using Suzy.SDK.Models;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Obvetix.Native.ViewModels;

/// <summary>
/// ViewModel for the ReCaptccha view page.
/// </summary>
public class ReCaptchaViewModel : BaseViewModel<ReCaptchaParameters>
{
    /// <summary>
    /// Backing field for DomainUrl, filled in OnInit from AppAssumptions.RECAPTCHA_DOMAIN.
    /// </summary>
    private string _domainUrl;

    #region Localized

    public string Text_Heading_Pending => API.Language.Localize(I18NTokenSection.verification, I18NToken.Verification_ReCaptcha_H1, "Unlock the full experience");
    public string Text_Body_Pending1 => API.Language.Localize(I18NTokenSection.verification, I18NToken.Verification_ReCaptcha_Body1, "To unlock the full Obvetix experience we need to ensure you’re not a robot. Verify that you’re not a robot by clicking the button below.");
    public string Text_Body_Pending2 => API.Language.Localize(I18NTokenSection.verification, I18NToken.Verification_ReCaptcha_Body2, "Once verified you can redeem points for rewards!");

    public string Text_ErrorTitle => API.Language.Localize(I18NTokenSection.general, I18NToken.Generic_Error_UhOh, "Uh oh...");
    public string Text_ErrorBody => API.Language.Localize(I18NTokenSection.general, I18NToken.Generic_Server_Error_Body, "There was a server error. Please try again later.");
    public string Text_ErrorPrimaryButton => API.Language.Localize(I18NTokenSection.general, I18NToken.Generic_TryAgain, "Try again");
    public string Text_ErrorSecondaryButton => API.Language.Localize(I18NTokenSection.general, I18NToken.Generic_MaybeLater, "Maybe Later");

    protected override string AnalyticsPageName => "ReCaptcha";
    #endregion

    #region Properties

    public string DomainUrl
    {
        get => _domainUrl;
        set => SetProperty(ref _domainUrl, value);
    }
    #endregion

    #region Commands
    private IAsyncRelayCommand _navigateBackCommand;
    /// <summary>
    /// Provides an action to cancel the verification process and goback to previous page.
    /// </summary>
    public IAsyncRelayCommand NavigateBackCommand => _navigateBackCommand ??= new AsyncRelayCommand(NavigateBackAsync);
    public Task NavigateBackAsync()
    {
        return ExecuteMethodAsync(nameof(NavigateBackAsync), async () =>
        {
            // Pops only this page and leaves the verification unfinished.
            await Navigation.PopAsync();
        });
    }

    /// <summary>
    /// Provides an action to retry verification or cancel the verification process.
    /// </summary>
    private IAsyncRelayCommand _primaryButtonCommand;
    /// <summary>
    /// Bound to the same method as the secondary button, so "Try again" and "Maybe Later" both
    /// leave the verification flow and return to the root page.
    /// </summary>
    public IAsyncRelayCommand PrimaryButtonCommand => _primaryButtonCommand ??= new AsyncRelayCommand(GoToRootPageAsync);

    /// <summary>
    /// Provides an action to cancel the verification process.
    /// </summary>
    private IAsyncRelayCommand _secondaryButtonCommand;
    public IAsyncRelayCommand SecondaryButtonCommand => _secondaryButtonCommand ??= new AsyncRelayCommand(GoToRootPageAsync);

    /// <summary>
    /// Pops this and all the pages before it.
    /// </summary>
    private Task GoToRootPageAsync()
    {
        // The error popup sits above the page stack, so popups are cleared before the stack is
        // unwound.
        return ExecuteMethodOnUIAsync(nameof(GoToRootPageAsync), async () =>
        {
            // Pop any modals first
            await API.PopupNavigation.PopAllIfNecessaryAsync();

            // Pop to root page
            await Navigation.PopToRootPageAsync();
        });
    }
    #endregion

    #region Overrides

    /// <summary>
    /// Called when the ViewModel is initializing.
    /// </summary>
    public override void OnInit()
    {
        ExecuteMethod(nameof(OnInit), () =>
        {
            base.OnInit();

            // Set after base.OnInit so the view receives the domain once initialization is done.
            DomainUrl = AppAssumptions.RECAPTCHA_DOMAIN;
        });
    }
    #endregion

    /// <summary>
    /// Checks connectivity, verifies the token with a loading popup shown, then either broadcasts
    /// success and opens the completion page or shows an error popup. An error result with an error
    /// code ends early with a snackbar.
    /// </summary>
    public Task VerifyReCaptchaTokenAsync(string tokenString)
    {
        return ExecuteMethodAsync(nameof(VerifyReCaptchaTokenAsync), async () =>
        {
            #region Check internet connection
            // When offline, only a snackbar is shown; no loading popup, server call or analytics
            // event happens.
            if (!API.Application.NetworkProtocol.IsConnectedToInternet())
            {
                await DisplaySnackbarAsync(Text_Connection_Error_Snackbar);
                return;
            }
            #endregion

            #region Call Verify Action

            // Starts as false, so every path that does not explicitly confirm verification,
            // including exceptions and null results, ends in the failure branch.
            var isVerified = false;
            var verificationUIErrorMessage = string.Empty;
            var verificationServerMessageWithCode = string.Empty; // message + http error code

            try
            {
                // Show Modal
                await Navigation.ShowModalAsync(new LoadingPopup(), true, false);

                // Call the action
                var verificationResult = await API.Application.UserProtocol.RequestVerificationCaptchaAsync(tokenString);
                // Tracked once the call returns, whatever the result; a thrown exception skips it.
                API.SegmentAnalytics.TrackVerificationSubmitted(VerificationKind.headless_recaptcha);
                if (verificationResult != null &&
                    verificationResult.item != null)
                {
                    // Only the verified status counts; a null result or null item leaves
                    // isVerified false.
                    isVerified = verificationResult.item.verification_status == VerificationStatus.verified;
                }

                // The first call, with true, builds the message with the code for analytics; the
                // second builds the text shown to the user.
                if (verificationResult != null &&
                    verificationResult.IsSuccessResult() == false)
                {
                    // obviously we have an error
                    verificationServerMessageWithCode = GetErrorTextFromResult(verificationResult, true);
                    verificationUIErrorMessage = GetErrorTextFromResult(verificationResult);

                    // With an error code, the snackbar is shown and the method returns. The
                    // finally block still pops the loading popup, and the error popup and error
                    // analytics are skipped.
                    if (verificationResult.error_code.HasValue)
                    {
                        await DisplaySnackbarAsync(verificationUIErrorMessage);
                        return;
                    }
                }
            }
            catch (EndpointException e)
            {
                // The exception is wrapped in an ActionResult so GetErrorTextFromResult can format
                // it. For example, status 500 becomes error_code 500. The UI message stays empty
                // and later falls back to Text_ErrorBody.
                LogError(e, nameof(VerifyReCaptchaTokenAsync));

                // Got unhandled endpoint error - usually can be ignored unless its 401 unauthorized (i.e. the access token is expired)
                var actionResult = new Suzy.SDK.ActionResult
                {
                    error_code = (int?)e.StatusCode,
                    message = e.Message
                };
                var endpointErrorString = GetErrorTextFromResult(actionResult, true);
                verificationServerMessageWithCode = $"Exception: {e.Message} :: {endpointErrorString}";
            }
            catch (System.Exception e)
            {
                // Any other exception supplies only its raw message for analytics; the user sees
                // the generic error body.
                LogError(e, nameof(VerifyReCaptchaTokenAsync));

                verificationServerMessageWithCode = e.Message;
            }
            finally
            {
                // Clears the loading popup on every path, including the early return and both
                // catch blocks.
                await API.PopupNavigation.PopAllIfNecessaryAsync();
            }
            #endregion

            #region Evaluate Result
            // The outcome depends only on isVerified, not on whether an error message was
            // collected.
            if (isVerified)
            {
                #region Verification Success

                // Send message to origination view-model to notify success
                Messaging.Send(new VerificationCompletedMessage
                {
                    Origination = Parameter.Origination,
                    VerificationType = VerificationType.recaptcha
                });

                // Sent before navigating, so the originating view model is notified even if the
                // navigation later fails.
                await GoToSuccessPageAsync();

                #endregion
            }
            else
            {
                #region Verification Failed

                // Clean and save error message
                if (string.IsNullOrWhiteSpace(verificationUIErrorMessage))
                {
                    // Used when no UI text was produced, such as after an exception or an empty
                    // result message.
                    verificationUIErrorMessage = Text_ErrorBody;
                }

                // Every failure is reported with ErrorSource.backend, including the exception
                // paths.
                API.SegmentAnalytics.TrackVerificationError(VerificationKind.headless_recaptcha, verificationServerMessageWithCode, ErrorSource.backend, verificationUIErrorMessage);

                #region Show ErrorPopup

                // Both buttons use commands that clear popups and return to the root page.
                var errorPopupParameters = new ErrorPopupParameters
                {
                    Text_Title = Text_ErrorTitle,
                    Text_Body = verificationUIErrorMessage,
                    Text_PrimaryButton = Text_ErrorPrimaryButton,
                    Text_SecondaryButton = Text_ErrorSecondaryButton,
                    PrimaryButtonCommand = PrimaryButtonCommand,
                    SecondaryButtonCommand = SecondaryButtonCommand
                };

                await Navigation.ShowModalAsync<GenericErrorPopup, ErrorPopupParameters>(errorPopupParameters, true, false);
                #endregion

                #endregion
            }
            #endregion
        });
    }

    /// <summary>
    /// Shows a loading popup, forces a user refresh, pops the popup, and opens the completion page
    /// with the same parameter so it receives the dashboard view model. It then removes every
    /// reCAPTCHA page from the stack so back navigation does not return to it.
    /// </summary>
    public Task GoToSuccessPageAsync()
    {
        return ExecuteMethodAsync(nameof(GoToSuccessPageAsync), async () =>
        {
            await Navigation.ShowModalAsync(new LoadingPopup(), true, false);

            await API.Application.UserProtocol.RefreshUserIfRequiredAsync(true);
            await API.PopupNavigation.PopIfNecessaryAsync();
            await Navigation.GoToAsync<ReCaptchaCompletePage, ReCaptchaParameters>(Parameter);

            // Queued on the main thread after the navigation has been awaited, so the completion
            // page is already on the stack when earlier pages are removed.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                // ToList takes a snapshot so the navigation stack is not enumerated while pages
                // are removed from it.
                foreach (var page in Navigation.NavigationStack.Where(x => x is ReCaptchaPage).ToList())
                {
                    Navigation.RemovePage(page);
                }
            });
        });
    }



    /// <summary>
    /// Provides language sections for this page.
    /// </summary>
    protected override List<I18NTokenSection> GetLanguageSections()
    {
        // Only the verification section is requested; the general-section error texts are not
        // listed here.
        return ExecuteFunction<List<I18NTokenSection>>(nameof(GetLanguageSections), () => new()
        {
            I18NTokenSection.verification
        });
    }
}
