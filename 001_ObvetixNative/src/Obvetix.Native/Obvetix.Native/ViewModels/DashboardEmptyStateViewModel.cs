/*
 * Picks the text, button, command and artwork the dashboard shows when it has nothing else to
 * display, based on a DashboardEmptyState value. DashboardViewModel hands in the state through
 * ApplyVisualsForEmptyStateAsync, which fills the bindable label, command, visibility and media
 * properties and then stores the state. Each button command does one thing: it switches a
 * dashboard tab, opens the profile fragment, starts verification, or records the push prompt. Most
 * commands also send an analytics event built from ButtonLabel and EmptyDashboardMessage. The push
 * commands then ask DashboardViewModel to re-apply the empty state and replay the gameboard's
 * empty-state animation when the board is still empty.
 */
using Obvetix.Native.Core;
using Obvetix.Native.Core.AppPreferences;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.MessageData;
using Obvetix.Native.Core.Parameters;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Pages.Fragments.Dashboard.Settings;
using Obvetix.Native.Pages.Verify;
using Obvetix.Native.ViewModels.Fragments;
using CommunityToolkit.Mvvm.Input;
using SkiaSharp.Extended.UI.Controls;
using System.Windows.Input;

namespace Obvetix.Native.ViewModels
{
	/// <summary>
	/// Holds no data of its own beyond what the last ApplyVisualsForEmptyStateAsync call wrote, so
	/// each property reflects the most recent state applied.
	/// </summary>
	public class DashboardEmptyStateViewModel : BaseViewModel
	{
		/// <summary>
		/// Lottie animation files, one per empty state that shows an animation. They are wrapped in
		/// a new SKFileLottieImageSource each time a state is applied.
		/// </summary>
		private const string _animationAccountVerification = "Animations/dashboard_empty_verify.json";
		private const string _animationUpdateProfile = "Animations/dashboard_empty_profile.json";
		private const string _animationReferAFriend = "Animations/dashboard_empty_raf.json";
		private const string _animationRewards = "Animations/dashboard_empty_rewards.json";
		private const string _animationGenericState = "Animations/dashboard_empty_all_set.json";
		/// <summary>
		/// A plain image name rather than an animation; only the in-progress missions state uses
		/// it, through ImageSource instead of AnimationSource.
		/// </summary>
		private const string _inProgressMissionImage = "dashboard_empty_inprogress_missions.png";

		private DashboardEmptyState _emptyState;
		private string _titleLabel;
		private string _messageLabel;
		private string _buttonLabel;
		private ICommand _buttonCommand;
		private bool _isButtonVisible;
		private string _pushSkipLabel;
		private bool _canSkipPushNotificationPrompt;
		private string _imageSource;
		private SKFileLottieImageSource _animationSource;
		private bool _requiresSMSVerification;
		/// <summary>
		/// Backing fields for the command properties below, which create each command on first read
		/// and return the same instance afterwards, so bindings always see one command object.
		/// </summary>
		private IAsyncRelayCommand _showProfileCommand;
		private IAsyncRelayCommand _showReferralsCommand;
		private IAsyncRelayCommand _skipPushPermissionCommand;
		private IAsyncRelayCommand _promptForPushPermissionsCommand;
		private IAsyncRelayCommand _verifyAccountCommand;
		private Command _showRedeemCommand;
		private Command _showInProgressCommand;

		public DashboardEmptyStateViewModel(Microsoft.Maui.Controls.INavigation navigation, DashboardViewModel dashboardViewModel)
		: base(nameof(DashboardEmptyStateViewModel), navigation)
		{
			DashboardViewModel = dashboardViewModel;
			// Reads the gameboard reference once here; if DashboardViewModel later swaps its
			// GameboardViewModel, this view model keeps pointing at the old one.
			GameboardViewModel = DashboardViewModel.GameboardViewModel;
			// A fresh SMS verification view model owned by this instance, loaded only when the
			// verify state needs phone verification.
			SmsVerificationViewModel = new SMSVerificationViewModel();
			// Starts in not_set so bindings have a defined state before DashboardViewModel applies
			// a real one.
			EmptyState = DashboardEmptyState.not_set;
		}


		#region Properties

		public DashboardViewModel DashboardViewModel { get; set; }
		
		public GameboardViewModel GameboardViewModel { get; set; }

		public SMSVerificationViewModel SmsVerificationViewModel { get; set; }

		public DashboardEmptyState EmptyState
		{
			get => _emptyState;
			set => SetProperty(ref _emptyState, value);
		}

		/// <summary>
		/// Each text property re-runs the localization lookup on every read, passing a token
		/// section, a token and the English text to use alongside it.
		/// </summary>
		public string Text_Dashboard_Empty_Push_Notification_Title => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Dashboard_PushNotification_Title, "Don't miss out!");
		public string Text_Dashboard_Empty_Push_Notification_Message => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Dashboard_PushNotification_Message, "Enable push notifications for first dibs on new ways to earn points. Go to your phone Settings to change this at any time.");
		public string Text_Dashboard_Empty_Push_Notification_Button => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Dashboard_PushNotification_Button, "Turn on Notifications");
		public string Text_Dashboard_Empty_Push_Notification_Skip => API.Language.Localize(I18NTokenSection.permissions, I18NToken.PushNotification_Skip, "Maybe later");

		public string Text_Dashboard_Empty_Title_Unverified => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Dashboard_Empty_Title_Unverified, "Get verified");
		public string Text_Dashboard_Empty_Message_Unverified => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Dashboard_Empty_Message_Unverified, "Unlock more questions and earn more points when you get verified.");
		public string Text_Dashboard_Empty_Button_Unverified => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Dashboard_Empty_Button_Unverified, "Verify me");

		public string Text_Dashboard_Empty_Title_Profile => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Dashboard_Empty_Title_Profile, "Want more questions?");
		public string Text_Dashboard_Empty_Message_Profile => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Dashboard_Empty_Message_Profile, "Get 4x more questions when you complete your profile!");
		public string Text_Dashboard_Empty_Button_Profile => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Dashboard_Empty_Button_Profile, "Complete profile");

		public string Text_Dashboard_Empty_Title_Referral => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Dashboard_Empty_Title_Referral, "All clear!");
		public string Text_Dashboard_Empty_Message_Referral => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Dashboard_Empty_Message_Referral, "Earn more points by referring your friends and family!");
		public string Text_Dashboard_Empty_Button_Referral => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Dashboard_Empty_Button_Referral, "Invite friends");

		public string Text_Dashboard_Empty_Title_Rewards => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Dashboard_Empty_Title_Rewards, "You're all set!");
		public string Text_Dashboard_Empty_Message_Rewards => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Dashboard_Empty_Message_Rewards, "Check to see how much more you need to redeem your next gift card.");
		public string Text_Dashboard_Empty_Button_Rewards => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Dashboard_Empty_Button_Rewards, "Explore rewards");

		public string Text_Dashboard_Empty_Title_Generic => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Dashboard_Empty_Title_Generic, "You're all set!");
		public string Text_Dashboard_Empty_Message_Generic => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Dashboard_Empty_Message_Generic, "You have answered all available surveys. Check back soon for more!");
		/// <summary>
		/// Joins the current title and message with one space, for example "Get verified" and
		/// "Unlock more questions…" give "Get verified Unlock more questions…". C# concatenation
		/// treats a null label as empty, so before any state is applied this yields " ". It is the
		/// message text sent with every analytics event here.
		/// </summary>
		public string EmptyDashboardMessage { get => this.TitleLabel + " " + this.MessageLabel; }

		public string Text_Dashboard_Empty_Title_InProgress_Missions => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Dashboard_Empty_Title_InProgress_Missions, "One more thing...");
		public string Text_Dashboard_Empty_Message_InProgress_Missions => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Dashboard_Empty_Message_InProgress_Missions, "You still have one or more actions In Progress. Complete them now.");
		public string Text_Dashboard_Empty_Button_InProgress_Missions => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Dashboard_Empty_Button_InProgress_Missions, "Complete Actions");

		public string TitleLabel
		{
			get => _titleLabel;
			set => SetProperty(ref _titleLabel, value);
		}

		public string MessageLabel
		{
			get => _messageLabel;
			set => SetProperty(ref _messageLabel, value);
		}

		public string ButtonLabel
		{
			get => _buttonLabel;
			set => SetProperty(ref _buttonLabel, value);
		}

		/// <summary>
		/// Typed as ICommand so both the async relay commands and the synchronous MAUI Commands can
		/// be swapped into the single visible button.
		/// </summary>
		public ICommand ButtonCommand
		{
			get => _buttonCommand;
			set => SetProperty(ref _buttonCommand, value);
		}

		public bool IsButtonVisible
		{
			get => _isButtonVisible;
			set => SetProperty(ref _isButtonVisible, value);
		}

		public string PushSkipLabel
		{
			get => _pushSkipLabel;
			set => SetProperty(ref _pushSkipLabel, value);
		}

		/// <summary>
		/// True only in the push_notifications state; every other branch that sets it turns it off
		/// so the skip link does not linger.
		/// </summary>
		public bool CanSkipPushNotificationPrompt
		{
			get => _canSkipPushNotificationPrompt;
			set => SetProperty(ref _canSkipPushNotificationPrompt, value);
		}

		/// <summary>
		/// ImageSource and AnimationSource are set independently; a state that sets one leaves the
		/// other at whatever an earlier state assigned.
		/// </summary>
		public string ImageSource
		{
			get => _imageSource;
			set => SetProperty(ref _imageSource, value);
		}

		public SKFileLottieImageSource AnimationSource
		{
			get => _animationSource;
			set => SetProperty(ref _animationSource, value);
		}

		public bool RequiresSMSVerification
		{
			get => _requiresSMSVerification;
			set => SetProperty(ref _requiresSMSVerification, value);
		}

		#endregion

		#region Commands

		public IAsyncRelayCommand ShowProfileCommand => _showProfileCommand ?? (_showProfileCommand = new AsyncRelayCommand(ShowProfileAsync));
		protected Task ShowProfileAsync() => ExecuteMethodAsync(async () =>
		{
			// Switches to the Settings tab first, so the profile intro fragment is pushed into the
			// settings view that is now showing.
			DashboardViewModel.SwitchTab(DashboardItemKind.Settings);
			var profile = new SettingsProfileIntroFragment(DashboardViewModel.SettingsDashboardViewModel);
			await DashboardViewModel.SettingsDashboardViewModel.SetFragmentAsync(profile, true);

			API.SegmentAnalytics.TrackEmptyDashboardButtonTapped(this.ButtonLabel, this.EmptyDashboardMessage);
		});

		public IAsyncRelayCommand ShowReferralsCommand => _showReferralsCommand ?? (_showReferralsCommand = new AsyncRelayCommand(ShowReferralsAsync));
		protected Task ShowReferralsAsync() => ExecuteMethodAsync(async () =>
		{
		});

		public IAsyncRelayCommand SkipPushPermissionCommand => _skipPushPermissionCommand ?? (_skipPushPermissionCommand = new AsyncRelayCommand(SkipPushPermissionAsync));
		private Task SkipPushPermissionAsync() => ExecuteMethodAsync(async () =>
		{
			// The prompt is recorded before the dashboard re-applies its empty state, so the
			// refreshed state is chosen after the skip has been saved.
			AppPreferencesUtility.SetHasPromptedForPushNotifications();
			await DashboardViewModel.ApplyEmptyStateAsync();
			// The animation is replayed only while the gameboard still has nothing on it.
			if (GameboardViewModel.IsEmpty)
			{
				await GameboardViewModel.Visual.AnimateDashboardEmptyStateAsync();
			}
		});

		public IAsyncRelayCommand PromptForPushPermissionsCommand => _promptForPushPermissionsCommand ?? (_promptForPushPermissionsCommand = new AsyncRelayCommand(PromptForPushPermissionsAsync));
		protected Task PromptForPushPermissionsAsync() => ExecuteMethodAsync(async () =>
		{
			// Registers with the platform first, then records that the prompt happened, then logs
			// the tap. The same refresh and animate steps as the skip command run afterwards.
			API.ViewPlatform.RegisterForPushNotifications();
			AppPreferencesUtility.SetHasPromptedForPushNotifications();

			API.SegmentAnalytics.TrackEmptyDashboardButtonTapped(this.ButtonLabel, this.EmptyDashboardMessage);

			await DashboardViewModel.ApplyEmptyStateAsync();
			if (GameboardViewModel.IsEmpty)
			{
				await GameboardViewModel.Visual.AnimateDashboardEmptyStateAsync();
			}
		});

		public IAsyncRelayCommand VerifyAccountCommand => _verifyAccountCommand ?? (_verifyAccountCommand = new AsyncRelayCommand(VerifyAccountAsync));
		public Task VerifyAccountAsync() => ExecuteMethodAsync(async () =>
		{
			// Subscribes the dashboard's completion handler before navigating away, so a
			// VerificationCompletedMessage sent from the verification flow reaches
			// DashboardViewModel.
			Messaging.Register<VerificationCompletedMessage>(this, DashboardViewModel.OnVerificationComplete);

			API.SegmentAnalytics.TrackEmptyDashboardButtonTapped(this.ButtonLabel, this.EmptyDashboardMessage);

			var parameters = new ReCaptchaParameters()
			{
				DashboardViewModel = DashboardViewModel,
				Origination = VerificationOrigination.Dashboard
			};
			// Verification begins on the ReCaptcha page. It gets the dashboard view model and a
			// Dashboard origination so that flow knows where it was started from.
			await Navigation.GoToAsync<ReCaptchaPage, ReCaptchaParameters>(parameters);
		});

		public Command ShowRedeemCommand => _showRedeemCommand ?? (_showRedeemCommand = new Command(ShowRedeem));
		/// <summary>
		/// Synchronous, unlike the profile and verification commands, because it only switches tab
		/// and logs the tap.
		/// </summary>
		protected void ShowRedeem() => ExecuteMethod(() =>
		{
			DashboardViewModel.SwitchTab(DashboardItemKind.Rewards);

			API.SegmentAnalytics.TrackEmptyDashboardButtonTapped(this.ButtonLabel, this.EmptyDashboardMessage);
		});

		public Command ShowInProgressCommand => _showInProgressCommand ?? (_showInProgressCommand = new Command(ShowInProgress));
		protected void ShowInProgress() => ExecuteMethod(() =>
		{
			DashboardViewModel.SwitchTab(DashboardItemKind.ToDo);

			API.SegmentAnalytics.TrackEmptyDashboardButtonTapped(this.ButtonLabel, this.EmptyDashboardMessage);
		});

		#endregion

		#region Methods

		/// <summary>
		/// Sets every property the empty-state view binds to for the given state, then stores the
		/// state. Callers should await it, because the verify branch may load SMS verification data
		/// first.
		/// </summary>
		public Task ApplyVisualsForEmptyStateAsync(DashboardEmptyState emptyState) => ExecuteMethodAsync(async () =>
		{
			// Cleared only for in-progress missions, which show a still image rather than an
			// animation.
			bool shouldAnimateDashboard = true;

			switch (emptyState)
			{
				case DashboardEmptyState.push_notifications:

					// The push prompt sets no AnimationSource or ImageSource, so the media from
					// the previously applied state stays in place.
					PushSkipLabel = Text_Dashboard_Empty_Push_Notification_Skip;
					CanSkipPushNotificationPrompt = true;
					TitleLabel = Text_Dashboard_Empty_Push_Notification_Title;
					MessageLabel = Text_Dashboard_Empty_Push_Notification_Message;
					ButtonLabel = Text_Dashboard_Empty_Push_Notification_Button;
					ButtonCommand = PromptForPushPermissionsCommand;

					IsButtonVisible = true;

					break;

				case DashboardEmptyState.verify:

					// Asks the current user whether phone verification is needed; the view can
					// bind to RequiresSMSVerification to show the SMS flow instead of the generic
					// verify card.
					RequiresSMSVerification = CurrentUser.RequiresPhoneVerification();
					if (RequiresSMSVerification)
					{
						// In this branch only the verification data is loaded. Titles, button
						// command, media and CanSkipPushNotificationPrompt keep the values from
						// the previously applied state.
						await SmsVerificationViewModel.InitializeVerificationDataAsync();
					}
					else
					{
						TitleLabel = Text_Dashboard_Empty_Title_Unverified;
						MessageLabel = Text_Dashboard_Empty_Message_Unverified;
						ButtonLabel = Text_Dashboard_Empty_Button_Unverified;
						ButtonCommand = VerifyAccountCommand;

						AnimationSource = new SKFileLottieImageSource()
						{
							File = _animationAccountVerification
						};

						IsButtonVisible = true;
						CanSkipPushNotificationPrompt = false;
					}

					break;

				case DashboardEmptyState.profile:

					TitleLabel = Text_Dashboard_Empty_Title_Profile;
					MessageLabel = Text_Dashboard_Empty_Message_Profile;
					ButtonLabel = Text_Dashboard_Empty_Button_Profile;
					ButtonCommand = ShowProfileCommand;

					AnimationSource = new SKFileLottieImageSource()
					{
						File = _animationUpdateProfile
					};

					IsButtonVisible = true;
					CanSkipPushNotificationPrompt = false;

					break;

				case DashboardEmptyState.referrals:

					TitleLabel = Text_Dashboard_Empty_Title_Referral;
					MessageLabel = Text_Dashboard_Empty_Message_Referral;
					ButtonLabel = Text_Dashboard_Empty_Button_Referral;
					ButtonCommand = ShowReferralsCommand;
					
					AnimationSource = new SKFileLottieImageSource()
					{
						File = _animationReferAFriend
					};

					IsButtonVisible = true;
					CanSkipPushNotificationPrompt = false;

					break;

				case DashboardEmptyState.rewards:

					TitleLabel = Text_Dashboard_Empty_Title_Rewards;
					MessageLabel = Text_Dashboard_Empty_Message_Rewards;
					ButtonLabel = Text_Dashboard_Empty_Button_Rewards;
					ButtonCommand = ShowRedeemCommand;

					AnimationSource = new SKFileLottieImageSource()
					{
						File = _animationRewards
					};

					IsButtonVisible = true;
					CanSkipPushNotificationPrompt = false;

					break;

				case DashboardEmptyState.inprogress_missions:
					// In-progress missions is the only branch that clears shouldAnimateDashboard,
					// which gates the gameboard animation further down.
					shouldAnimateDashboard = false;

					TitleLabel = Text_Dashboard_Empty_Title_InProgress_Missions;
					MessageLabel = Text_Dashboard_Empty_Message_InProgress_Missions;
					ButtonLabel = Text_Dashboard_Empty_Button_InProgress_Missions;
					ButtonCommand = ShowInProgressCommand;

					ImageSource = _inProgressMissionImage;

					IsButtonVisible = true;
					CanSkipPushNotificationPrompt = false;

					break;

				// not_set and any unlisted enum value share this generic "all set" card.
				case DashboardEmptyState.not_set:
				default:

					TitleLabel = Text_Dashboard_Empty_Title_Generic;
					MessageLabel = Text_Dashboard_Empty_Message_Generic;

					AnimationSource = new SKFileLottieImageSource()
					{
						File = _animationGenericState
					};

					// The button is hidden, but ButtonLabel and ButtonCommand keep their previous
					// values because this branch does not overwrite them.
					IsButtonVisible = false;
					CanSkipPushNotificationPrompt = false;

					break;
			}

			// The state is stored only after all visual properties are set, so anything reacting
			// to an EmptyState change sees labels, command and media already matching it.
			EmptyState = emptyState;
			if (EmptyState != DashboardEmptyState.not_set && EmptyState != emptyState && GameboardViewModel.IsEmpty)
			{
				if (shouldAnimateDashboard)
				{
					await GameboardViewModel.Visual.AnimateDashboardEmptyStateAsync();
				}
				long inProgressMissionCount = await API.Application.MissionProtocol.GetAvailableApiMissionsCountAsync();

				API.SegmentAnalytics.TrackDashboardViewed(0, this.EmptyDashboardMessage, inProgressMissionCount);
			}
		});

		#endregion
	}
}
