using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Core.AppPreferences;
using Obvetix.Native.Core.Enums;

namespace Obvetix.Native.ViewModels
{
	public class ReviewPopupViewModel : BaseViewModel
	{
		public string ReviewPopup_Title => 
			Language.Localize(I18NTokenSection.review, I18NToken.ReviewPopup_Title, "Do you love Obvetix?");

		public string ReviewPopup_Body =>
			Language.Localize(I18NTokenSection.review, I18NToken.ReviewPopup_Body, "Thanks for using Obvetix! How are you enjoying the app so far?");

		public string ReviewPopup_Button_Dismiss_Forever =>
			Language.Localize(I18NTokenSection.review, I18NToken.ReviewPopup_Button_Dismiss_Forever, "Do not ask me this again");

		public string ReviewPopup_Button_Dismiss =>
			Language.Localize(I18NTokenSection.review, I18NToken.ReviewPopup_Button_Dismiss, "It's alright, I guess");

		public string ReviewPopup_Button_Review =>
			Language.Localize(I18NTokenSection.review, I18NToken.ReviewPopup_Button_Review, "Yes, I love it!");

		// We show the app rating prompt in the personal profile or if the app is coming from background.
		// We have the same popup for both scenarios. When the user navigates somewhere instead of
		// closing the app, we can't show the app rating prompt so we want to show this popup again.
		// We have to check if the app rating prompt was shown for the first time to deduce if
		// we should show the dismiss forever text (if it wasn't, we show the text, so the user can dismiss forever,
		// otherwise we don't show that text, because this is the second time the user sees this popup so we
		// should let him dismiss it, but keep asking him to give a review later).
		private bool _wasFirstPromptSeen;
		public bool WasFirstPromptSeen
		{
			get => _wasFirstPromptSeen;
			set => SetProperty(ref _wasFirstPromptSeen, value);
		}

		private IAsyncRelayCommand _attemptSystemRatingModalCommand;
		/// <summary>
		/// Created on first access and cached, so every binding receives the same command instance.
		/// </summary>
		public IAsyncRelayCommand AttemptSystemRatingModalCommand => _attemptSystemRatingModalCommand ?? (_attemptSystemRatingModalCommand = new AsyncRelayCommand(AttemptSystemRatingModalAsync));
		/// <summary>
		/// Rating stores the prompt date and marks the app as rated, but leaves the
		/// first-prompt-seen flag unchanged.
		/// </summary>
		protected Task AttemptSystemRatingModalAsync()
		{
			return ExecuteMethodAsync(async () =>
			{
				// Each tap reports all popup texts together with the action kind that tells the
				// three buttons apart.
				SegmentAnalytics.TrackReviewPopUpTapped(
					ReviewPopup_Title,
					ReviewPopup_Body,
					ReviewPopup_Button_Review,
					ReviewPopup_Button_Dismiss,
					GetDismissForeverTextIfNotShownFirstTime(),
					PopupActionKind.confirmation.ToString());

				await PopupNavigation.PopIfNecessaryAsync();
				AppRating.RateApp();
				AppPreferencesUtility.SetLastReviewPromptDateNow();
				// This is not guaranteed to be true, but it is done to provide a better UX.
				AppPreferencesUtility.SetUserRatedApp(true);
			});
		}

		private IAsyncRelayCommand _closeCommand;
		public IAsyncRelayCommand CloseCommand => _closeCommand ?? (_closeCommand = new AsyncRelayCommand(CloseAsync));
		/// <summary>
		/// Dismissing marks the first prompt as seen, so a later instance reads WasFirstPromptSeen
		/// as true in OnInit. It also records the prompt date.
		/// </summary>
		public Task CloseAsync()
		{
			return ExecuteMethodAsync(async () =>
			{
				SegmentAnalytics.TrackReviewPopUpTapped(
					ReviewPopup_Title,
					ReviewPopup_Body,
					ReviewPopup_Button_Review,
					ReviewPopup_Button_Dismiss,
					GetDismissForeverTextIfNotShownFirstTime(),
					PopupActionKind.negative.ToString());

				await PopupNavigation.PopIfNecessaryAsync();
				AppPreferencesUtility.SetFirstReviewPromptSeen(true);
				AppPreferencesUtility.SetLastReviewPromptDateNow();
			});
		}

		private IAsyncRelayCommand _closeForeverCommand;
		public IAsyncRelayCommand CloseForeverCommand => _closeForeverCommand ?? (_closeForeverCommand = new AsyncRelayCommand(CloseForeverAsync));
		/// <summary>
		/// Permanent dismissal also turns off future review prompts through
		/// SetUserWantReviewPrompt(false).
		/// </summary>
		protected Task CloseForeverAsync()
		{
			return ExecuteMethodAsync(async () =>
			{
				// The dismiss-forever text is always reported here because that button was tapped,
				// whatever WasFirstPromptSeen holds.
				SegmentAnalytics.TrackReviewPopUpTapped(
					ReviewPopup_Title,
					ReviewPopup_Body,
					ReviewPopup_Button_Review,
					ReviewPopup_Button_Dismiss,
					ReviewPopup_Button_Dismiss_Forever,
					PopupActionKind.permanent_negative.ToString());

				await PopupNavigation.PopIfNecessaryAsync();
				AppPreferencesUtility.SetLastReviewPromptDateNow();
				AppPreferencesUtility.SetFirstReviewPromptSeen(true);
				AppPreferencesUtility.SetUserWantReviewPrompt(false);
			});
		}

		public override void OnInit()
		{
			ExecuteMethod(() =>
			{
				base.OnInit();
				// Read only once at init, so the preference writes made by the commands do not
				// update this instance. OnAppearing's analytics text depends on this value.
				WasFirstPromptSeen = AppPreferencesUtility.HasFirstReviewPromptBeenSeen();
			});
		}

		public override void OnAppearing()
		{
			ExecuteMethod(() =>
			{
				base.OnAppearing();

				SegmentAnalytics.TrackReviewPopUpViewed(
					ReviewPopup_Title,
					ReviewPopup_Body,
					ReviewPopup_Button_Review,
					ReviewPopup_Button_Dismiss,
					GetDismissForeverTextIfNotShownFirstTime());
			});
		}

		protected string GetDismissForeverTextIfNotShownFirstTime()
		{
			return ExecuteFunction(() => !WasFirstPromptSeen ? string.Empty : ReviewPopup_Button_Dismiss_Forever);
		}

		protected override System.Collections.Generic.List<I18NTokenSection> GetLanguageSections() =>
			ExecuteFunction(() => new System.Collections.Generic.List<I18NTokenSection>
			{
				I18NTokenSection.review
			});
	}
}
