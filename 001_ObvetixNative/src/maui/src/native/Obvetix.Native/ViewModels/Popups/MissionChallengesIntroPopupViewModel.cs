/*
 * Drives the popup that invites the user to join a mission challenge. OnInit takes the
 * TrackChallenge from the navigation parameter and builds the localized title and subtitle, and
 * OnAppearing records an analytics view. Continuing starts the challenge through the challenge
 * protocol, tracks the tap, broadcasts ChallengeStartedMessage, animates the button and closes the
 * popup. Closing also tries to start the challenge, but silently and without waiting, while the
 * popup is dismissed at once.
 */
using AsyncAwaitBestPractices;
using Obvetix.Native.Core;

namespace Obvetix.Native.ViewModels;

public class MissionChallengesIntroPopupViewModel : BaseViewModel<Core.Parameters.MissionChallengesIntroPopupParameters>
{
    #region Public Properties

    public string Text_Title_Format => API.Language.Localize(Core.Enums.I18NTokenSection.dashboard, Core.Enums.I18NToken.Challenges_Modal_TitleFormat, "Earn {0} bonus points today!");

    public string Text_Subtitle_Format => API.Language.Localize(Core.Enums.I18NTokenSection.dashboard, Core.Enums.I18NToken.Challenges_Modal_SubtitleFormat, "Complete {0} surveys and get {1} extra points.");

    public string Text_ButtonText => API.Language.Localize(Core.Enums.I18NTokenSection.dashboard, Core.Enums.I18NToken.Challenges_Modal_ButtonText, "Join challenge");

    #endregion

    #region Private Variables

    /// <summary>
    /// Set in OnInit from the parameter and used for analytics and for the start request.
    /// </summary>
    Suzy.SDK.Models.TrackChallenge _trackChallenge;

    string _title;
    public string Title
    {
        get => _title;
        set => SetProperty(ref _title, value);
    }

    string _subTitle;
    public string Subtitle
    {
        get => _subTitle;
        set => SetProperty(ref _subTitle, value);
    }

    Data.Models.UI.ButtonLoadingState _buttonLoadingState;
    public Data.Models.UI.ButtonLoadingState ButtonLoadingState
    {
        get => _buttonLoadingState;
        set => SetProperty(ref _buttonLoadingState, value);
    }

    /// <summary>
    /// When it is set, it is awaited after entering the loading state and again after the success
    /// state, so the flow waits for the assigned task.
    /// </summary>
    public System.Threading.Tasks.Task ButtonAnimationCompletionTask { get; set; }
    #endregion

    #region Public Methods
    public override void OnInit()
    {
        ExecuteMethod(nameof(OnInit), () =>
        {
            base.OnInit();

            // With 50 award points and 5 required missions, the defaults read "Earn 50 bonus
            // points today!" and "Complete 5 surveys and get 50 extra points.".
            _trackChallenge = Parameter.TrackChallenge;
            Title = string.Format(Text_Title_Format, _trackChallenge.award_points);
            Subtitle = string.Format(Text_Subtitle_Format, _trackChallenge.track_challenge_config.mission.required_mission_count, _trackChallenge.award_points);
        });
    }

    public override void OnAppearing()
    {
        ExecuteMethod(nameof(OnAppearing), () =>
        {
            base.OnAppearing();

            API.SegmentAnalytics.TrackChallengeIntroModalViewed(_trackChallenge);
        });
    }


    #endregion

    #region Private Methods
    /// <summary>
    /// Starts the challenge; when showLoadingStateAndErrors is false, the button state, the delay,
    /// the popup dismissal and every error message are skipped, which leaves only the start
    /// request, analytics and the message.
    /// </summary>
    public System.Threading.Tasks.Task ContinueAsync(bool showLoadingStateAndErrors)
    {
        return ExecuteMethodAsync(nameof(ContinueAsync), async () =>
        {
            // Without a connection no start request is sent; the user is told only in the visible
            // path.
            if (!API.Application.NetworkProtocol.IsConnectedToInternet())
            {
                if (showLoadingStateAndErrors)
                {
                    await DisplaySnackbarAsync(Text_Connection_Error_Snackbar).ConfigureAwait(false);
                }
                return;
            }

            if (showLoadingStateAndErrors)
            {
                ButtonLoadingState = Data.Models.UI.ButtonLoadingState.Loading;

                if (ButtonAnimationCompletionTask != null)
                {
                    await ButtonAnimationCompletionTask.ConfigureAwait(false);
                }
            }

            var startResult = await API.Application.ChallengeProtocol.StartMissionChallengeAsync(_trackChallenge).ConfigureAwait(false);
            if (startResult.IsSuccessResult())
            {
                API.SegmentAnalytics.TrackChallengeButtonTapped(startResult.item);
                // Other parts of the app can react to a started challenge through this message.
                Core.Messaging.Send<Core.MessageData.ChallengeStartedMessage>();

                if (showLoadingStateAndErrors)
                {
                    ButtonLoadingState = Data.Models.UI.ButtonLoadingState.Success;

                    // Holds the success state briefly before dismissal.
                    await System.Threading.Tasks.Task.Delay(300).ConfigureAwait(false);

                    if (ButtonAnimationCompletionTask != null)
                    {
                        await ButtonAnimationCompletionTask.ConfigureAwait(false);
                    }

                    // Only the visible path pops here; the silent path comes from CloseAsync,
                    // which pops on its own.
                    await API.PopupNavigation.PopIfNecessaryAsync().ConfigureAwait(false);
                }
            }
            else
            {
                if (showLoadingStateAndErrors)
                {
                    ButtonLoadingState = Data.Models.UI.ButtonLoadingState.NotLoading;

                    // A result with an error code gets a snackbar built from it; otherwise the
                    // result's message is shown in an alert.
                    if (startResult.error_code != null)
                    {
                        var errorMessageFormat = GetErrorTextFromResult(startResult);
                        await DisplaySnackbarAsync(errorMessageFormat).ConfigureAwait(false);
                    }
                    else
                    {
                        await API.Dialogs.AlertAsync(startResult.message).ConfigureAwait(false);
                    }
                }
            }
        });
    }

    #endregion

    #region Commands
    CommunityToolkit.Mvvm.Input.IAsyncRelayCommand _closeCommand;
    public CommunityToolkit.Mvvm.Input.IAsyncRelayCommand CloseCommand => _closeCommand ?? (_closeCommand = new CommunityToolkit.Mvvm.Input.AsyncRelayCommand(CloseAsync));

    public System.Threading.Tasks.Task CloseAsync()
    {
        return ExecuteMethodAsync(nameof(CloseAsync), async () =>
        {
            // Closing still tries to join the challenge, without waiting and with errors
            // suppressed, so the pop that follows is not delayed by the network call.
            ContinueAsync(false).SafeFireAndForget();

            await API.PopupNavigation.PopIfNecessaryAsync().ConfigureAwait(false);
        });
    }

    CommunityToolkit.Mvvm.Input.IAsyncRelayCommand _continueCommand;
    public CommunityToolkit.Mvvm.Input.IAsyncRelayCommand ContinueCommand => _continueCommand ?? (_continueCommand = new CommunityToolkit.Mvvm.Input.AsyncRelayCommand(ContinueAsync));

    /// <summary>
    /// The bound command takes the visible path, with loading states and error messages.
    /// </summary>
    public System.Threading.Tasks.Task ContinueAsync()
    {
        return ExecuteMethodAsync(nameof(ContinueAsync), async () =>
        {
            await ContinueAsync(true).ConfigureAwait(false);
        });
    }
    #endregion
}
