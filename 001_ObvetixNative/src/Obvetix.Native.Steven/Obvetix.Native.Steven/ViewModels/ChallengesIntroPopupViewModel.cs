/*
 * Drives an intro popup for the challenges passed in its parameter, and starts all of them when
 * the user continues or closes. OnInit copies the challenges for binding. When there is a single
 * challenge, it fills the title, subtitle, badge image and, for instant redemption, a progress
 * line from that challenge's type and track data; several challenges get only a shared title.
 * OnAppearing sends one analytics event per challenge. Both commands end in ContinueAsync(bool):
 * the Continue button runs it with loading states and error display, while Close fires it silently
 * and pops the popup at once.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.MessageData;
using Obvetix.Native.Core.Parameters;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Data.Models.UI.Interfaces;
using Suzy.SDK;
using Suzy.SDK.Models;
using ChallengeType = Obvetix.Native.Data.Models.UI.ChallengeType;

namespace Obvetix.Native.ViewModels;

public class ChallengesIntroPopupViewModel : BaseViewModel<ChallengesIntroPopupParameters>
{
	private bool _isInstantRedemption;
	private bool _hasMultipleChallenges;
	private string _title;
	private string _subTitle;
	private ButtonLoadingState _buttonLoadingState;
	private string _imageSource;
	private ObservableCollection<IChallenge> _challenges;
	private IChallenge _challenge;
	private string _progressText;

	#region Text

	/// <summary>
	/// The placeholders in these format strings are filled in OnInit, and each call passes its
	/// English default as the last argument; for example, award_points 50 turns the title format
	/// into "Earn 50 bonus points today!".
	/// </summary>
	public string Text_Title_Format
		=> API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Challenges_Modal_TitleFormat,
			"Earn {0} bonus points today!");

	public string Text_Special_Tile_Title_Format
		=> API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Challenges_Modal_SpecialTileTitleFormat,
			"Earn {0} bonus points!");

	public string Text_Mission_Subtitle_Format
		=> API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Challenges_Modal_SubtitleFormat,
			"Complete {0} surveys and get {1} extra points.");

	public string Text_Special_Tile_Subtitle_Format
		=> API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Challenges_Modal_SpecialTileSubtitleFormat,
			"Complete {0} Special Tile surveys (marked with a special icon) and get {1} extra points.");

	public string Text_Streak_Subtitle_Format
		=> API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Challenges_Modal_Streak_Subtitle_Format,
			"Answer a survey {0} days in a row and get {1} extra points.");

	public string Text_ButtonText
		=> API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Challenges_Modal_ButtonText,
			// Fallback: "Let's go"
			"Let's go");

	public string Text_Multiple_Challenges_Title
		=> API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Challenges_Modal_Multiple_Challenges_Title,
			// Fallback: "More ways to earn points!"
			"More ways to earn points!");

	public string Text_InstantRedemption_Subtitle_Format
		=> API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Challenges_Modal_InstantRedemption_SubtitleFormat,
			// Fallback: "Answer {0} questions, unlock instant redemptions."
			"Answer {0} questions, unlock instant redemptions.");

	public string Text_InstantRedemption_PermanentUnlock
		=> API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Challenges_Modal_InstantRedemption_PermanentUnlock,
			// Fallback: "Permanent Unlock"
			"Permanent Unlock");

	public string Text_InstantRedemption_Introducing
		=> API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Challenges_Modal_InstantRedemption_Introducing,
			// Fallback: "Introducing"
			"Introducing");

	public string Text_InstantRedemption_RapidRewards
		=> API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Challenges_Modal_InstantRedemption_RapidRewards,
			// Fallback: "Rapid Rewards"
			"Rapid Rewards");

	public string Text_InstantRedemption_PatienceOverrated
		=> API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Challenges_Modal_InstantRedemption_PatienceOverrated,
			// Fallback: "Because patience is overrated."
			"Because patience is overrated.");

	public string Text_CurrentAndTotalMissionCountFormat
		=> API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Challenges_Modal_MilestoneCurrentAndTotalMissionsCountFormat,
			// Fallback: "{0}/{1}"
			"{0}/{1}");

	#endregion

	#region Properties

	public bool IsInstantRedemption
	{
		get { return _isInstantRedemption; }
		set { SetProperty(ref _isInstantRedemption, value); }
	}
	
	public bool HasMultipleChallenges
	{
		get { return _hasMultipleChallenges; }
		set { SetProperty(ref _hasMultipleChallenges, value); }
	}

	public string Title
	{
		get { return _title; }
		set { SetProperty(ref _title, value); }
	}

	public string Subtitle
	{
		get { return _subTitle; }
		set { SetProperty(ref _subTitle, value); }
	}

	public ButtonLoadingState ButtonLoadingState
	{
		get => _buttonLoadingState;
		set => SetProperty(ref _buttonLoadingState, value);
	}

	/// <summary>
	/// Awaited after each button state change, so the flow waits for the button animation before
	/// moving on; when it is null, the wait is skipped.
	/// </summary>
	public Task ButtonAnimationCompletionTask
	{
		get; set;
	}

	public string ImageSource
	{
		get => _imageSource;
		set => SetProperty(ref _imageSource, value);
	}
	
	public ObservableCollection<IChallenge> Challenges
	{
		get => _challenges;
		set => SetProperty(ref _challenges, value);
	}
	
	public IChallenge Challenge
	{
		get => _challenge;
		set => SetProperty(ref _challenge, value);
	}

	public string ProgressText
	{
		get => _progressText;
		set => SetProperty(ref _progressText, value);
	}

	#endregion

	public override void OnInit() =>
		ExecuteMethod(nameof(OnInit), () =>
		{
			base.OnInit();

			// Only this copy is bound to the view, while OnAppearing and ContinueAsync loop over
			// Parameter.Challenges directly.
			Challenges = new ObservableCollection<IChallenge>(Parameter.Challenges);
			
			// A count above one switches to the generic title; otherwise the popup is built from
			// the first challenge.
			HasMultipleChallenges = Challenges.Count > 1;

			if (HasMultipleChallenges == false)
			{
				Challenge = Parameter.Challenges.FirstOrDefault();
				
				TrackChallenge trackChallenge = Challenge.UserTrackChallenge.track_challenge;
				
				// Streak, Survey and the default case keep this title, while SpecialTile and
				// InstantRedemption overwrite it below.
				Title = string.Format(Text_Title_Format, trackChallenge.award_points);

				switch (Challenge.Type)
				{
					case ChallengeType.Streak:
					{
						// The duration fills {0} and the points fill {1}, so 7 and 100 read
						// "Answer a survey 7 days in a row and get 100 extra points."
						Subtitle = string.Format(Text_Streak_Subtitle_Format, trackChallenge.challenge_duration, trackChallenge.award_points);
						ImageSource = "streak_challenge_badge.png";
						break;
					}
					case ChallengeType.SpecialTile:
					{
						Title = string.Format(Text_Special_Tile_Title_Format, trackChallenge.award_points);
						Subtitle = string.Format(
							Text_Special_Tile_Subtitle_Format,
							trackChallenge.track_challenge_config.mission.required_mission_count,
							trackChallenge.award_points);
						ImageSource = "survey_challenge_badge.png";
						break;
					}
					case ChallengeType.InstantRedemption:
					{
						// This branch uses no award points; CurrentProgress 3 with ChallengeTotal
						// 10 gives the subtitle "Answer 10 questions..." and the progress text
						// "3/10".
						IsInstantRedemption = true;
						Title = Text_InstantRedemption_RapidRewards;
						Subtitle = string.Format(Text_InstantRedemption_Subtitle_Format, Challenge.ChallengeTotal);
						ImageSource = "instant_redemption_badge.png";
						ProgressText = string.Format(Text_CurrentAndTotalMissionCountFormat, Challenge.CurrentProgress, Challenge.ChallengeTotal);
						break;
					}
					// Any type without its own case shares the survey text; required_mission_count
					// 5 and award_points 100 give "Complete 5 surveys and get 100 extra points."
					case ChallengeType.Survey:
					default:
					{
						Subtitle = string.Format(
							Text_Mission_Subtitle_Format,
							trackChallenge.track_challenge_config.mission.required_mission_count,
							trackChallenge.award_points);
						ImageSource = "survey_challenge_badge.png";
						break;
					}
				}
			}
			else
			{
				// In the multi-challenge case only the title is set, and Subtitle, ImageSource and
				// ProgressText stay unset.
				Title = Text_Multiple_Challenges_Title;
			}
		});

	#region Event Handlers

	public override void OnAppearing() =>
		ExecuteMethod(nameof(OnAppearing), () =>
		{
			base.OnAppearing();
			
			// This runs once per challenge in the parameter, so three challenges send three
			// events.
			foreach (IChallenge challenge in Parameter.Challenges)
			{
				API.SegmentAnalytics.TrackChallengeIntroModalViewed(challenge.UserTrackChallenge.track_challenge);
			}
		});

	#endregion

	#region Commands

	#region Close

	public IAsyncRelayCommand CloseCommand
	{
		// The command is created on first access and the same instance is reused afterwards.
		get => _closeCommand ??= new AsyncRelayCommand(CloseAsync);
	}
	private IAsyncRelayCommand _closeCommand;

	public Task CloseAsync() =>
		ExecuteMethodAsync(nameof(CloseAsync), async () =>
		{
			// The challenges are still started here, but without a loading state or error messages
			// and without awaiting, so the pop below happens right away.
			ContinueAsync(false).SafeFireAndForget();
			await API.PopupNavigation.PopIfNecessaryAsync();
		});

	#endregion

	#region Continue

	public IAsyncRelayCommand ContinueCommand
	{
		get => _continueCommand ??= new AsyncRelayCommand(ContinueAsync);
	}
	private IAsyncRelayCommand _continueCommand;

	/// <summary>
	/// ContinueCommand binds to this parameterless overload, which always shows the loading state
	/// and errors.
	/// </summary>
	public Task ContinueAsync() =>
		ExecuteMethodAsync(nameof(ContinueAsync), async () =>
		{
			await ContinueAsync(true);
		});

	public Task ContinueAsync(bool showLoadingStateAndErrors) =>
		ExecuteMethodAsync(nameof(ContinueAsync), async () =>
		{
			// When offline, no challenge is started, and only the visible path tells the user why.
			if (API.Application.NetworkProtocol.IsConnectedToInternet() == false)
			{
				if (showLoadingStateAndErrors)
				{
					await DisplaySnackbarAsync(Text_Connection_Error_Snackbar);
				}
				return;
			}

			if (showLoadingStateAndErrors)
			{
				// The button is set to Loading before waiting on the animation, so the spinner
				// shows while the challenges start.
				ButtonLoadingState = ButtonLoadingState.Loading;
				if (ButtonAnimationCompletionTask != null)
				{
					await ButtonAnimationCompletionTask;
				}
			}

			// Both faulted starts and non-success results are collected here, and the later
			// branches rely on this list alone.
			List<ItemResult<UserTrackChallenge>> failedResults = new List<ItemResult<UserTrackChallenge>>();
			List<Task> tasks = new List<Task>();

			// start and accept all challenges
			foreach (var challenge in Parameter.Challenges)
			{
				// Every StartAsync is begun before any is awaited. The continuation records each
				// failure and sends the tap analytics event only for a successful result.
				var task = challenge.StartAsync()
					.ContinueWith(t =>
					{
						if (t.IsFaulted == true ||
					        t.Result?.IsSuccessResult() != true)
						{
							// A null entry marks a start that threw, so no result exists to read
							// an error from.
							failedResults.Add(t.IsFaulted ? null : t.Result);
							return;
						}

						API.SegmentAnalytics.TrackChallengeButtonTapped(t.Result.item);
					});
				
				tasks.Add(task);
			}
			
			// The continuation tasks complete even when StartAsync faults, so this waits for every
			// challenge.
			await Task.WhenAll(tasks);

			// The started message is sent only when every challenge succeeded; a single failure
			// suppresses it for all of them.
			if (failedResults.Count == 0)
			{
				Messaging.Send(new ChallengeStartedMessage());
				if (showLoadingStateAndErrors)
				{
					ButtonLoadingState = ButtonLoadingState.Success;
					// The 300 ms pause lets the success state show before the popup closes.
					await Task.Delay(300);
					if (ButtonAnimationCompletionTask != null)
					{
						await ButtonAnimationCompletionTask;
					}
					// The silent path does not pop here, because CloseAsync already pops the popup
					// itself.
					await API.PopupNavigation.PopIfNecessaryAsync();
				}
			}
			else
			{
				if (showLoadingStateAndErrors)
				{
					// Resetting the button to NotLoading lets the user tap Continue again to
					// retry.
					ButtonLoadingState = ButtonLoadingState.NotLoading;
					
					// just display the first error
					ItemResult<UserTrackChallenge> result = failedResults.FirstOrDefault();
					
					// A result with an error code is mapped to text and shown in a snackbar. A
					// null entry from a faulted start, or a result with no code, goes to an alert
					// that uses the result's message or the generic error text.
					if (result?.error_code.HasValue == true)
					{
						string errorMessage = GetErrorTextFromResult(result);
						await DisplaySnackbarAsync(errorMessage);
					}
					else
					{
						string messageText = result?.message;
						if (string.IsNullOrWhiteSpace(messageText))
						{
							messageText = Text_Generic_ErrorProcessing;
						}
						await API.Dialogs
							.AlertAsync(messageText);
					}
				}
			}
	

		});

	#endregion

	#endregion
}
