/*
 * Runs a web-content preroll view through loading, error and success states by toggling the label,
 * spinner, error icon, browser and continue button, with all UI work routed through the
 * main-thread helpers. A failed navigation shows the error state and enables retry. The retry
 * command clears the error, shows the spinner again and reassigns the URL to reload. A successful
 * navigation reveals the browser, recolors the background and animates the continue button.
 * Loading first starts when HasBeenNavigatedTo becomes true before any content has loaded.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.ViewModels.Actions;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Obvetix.Native.Pages.Fragments.Preroll
{
	public partial class WebFragment : BaseContentView
	{
		/// <summary>
		/// Raised by each retry until it reaches AppAssumptions.PREROLL_RETRY_THRESHOLD_FOR_SKIP
		/// and then held there, so every later error also enables skipping.
		/// </summary>
		protected int _retryCount;
		/// <summary>
		/// Set by the error state and cleared by retry; while set, successful navigations and
		/// HasBeenNavigatedTo changes are ignored.
		/// </summary>
		protected bool _hasError;

		public WebFragment() : base("WebFragment")
		{
			InitializeComponent();
		}

		bool _loadSuccess;
		public bool LoadSuccess
		{
			get { return _loadSuccess; }
			set { SetProperty(ref _loadSuccess, value); }
		}

		bool _canRetry;
		public bool CanRetry
		{
			get { return _canRetry; }
			set { SetProperty(ref _canRetry, value); }
		}

		bool _canSkip;
		public bool CanSkip
		{
			get { return _canSkip; }
			set { SetProperty(ref _canSkip, value); }
		}

		public static readonly BindableProperty HasBeenNavigatedToProperty = BindableProperty.Create(
			nameof(HasBeenNavigatedTo),
			typeof(bool),
			typeof(WebFragment),
			false);

		public bool HasBeenNavigatedTo
		{
			get { return (bool)GetValue(HasBeenNavigatedToProperty); }
			set { SetValue(HasBeenNavigatedToProperty, value); }
		}

		public static readonly BindableProperty WebSourceUrlProperty = BindableProperty.Create(
			nameof(WebSourceUrl),
			typeof(string),
			typeof(WebFragment),
			null);

		public string WebSourceUrl
		{
			get { return (string)GetValue(WebSourceUrlProperty); }
			set { SetValue(WebSourceUrlProperty, value); }
		}

		IAsyncRelayCommand _applyRetryStateAsyncCommand;
		public IAsyncRelayCommand ApplyRetryStateAsyncCommand
		{
			get { return _applyRetryStateAsyncCommand ?? (_applyRetryStateAsyncCommand = new AsyncRelayCommand(ApplyRetryStateAsync)); }
		}

		public Task ApplyRetryStateAsync()
		{
			return ExecuteMethodOnMainThreadAsync(nameof(ApplyRetryStateAsync), async () =>
			{
				errorLabel.IsVisible = false;
				CanSkip = false;
				CanRetry = false;

				_hasError = false;

				// The cap keeps the counter from growing without bound once skipping is unlocked.
				if (_retryCount < AppAssumptions.PREROLL_RETRY_THRESHOLD_FOR_SKIP)
				{
					_retryCount++;
				}

				// Hides the error icon before the spinner returns; PlayErrorAnimationAsync scales
				// it back to 1 on the next failure.
				await errorIcon.ScaleTo(0);
				await ApplyLoadingStateAsync();

				// Runs last, so the loading state is already visible when the reload begins.
				RetryLoadMedia();
			});
		}

		protected Task ApplyErrorStateAsync()
		{
			return ExecuteMethodOnMainThreadAsync(nameof(ApplyErrorStateAsync), async () =>
			{
				_hasError = true;

				// Hiding the browser lets a later successful navigation pass the
				// !wvBrowser.IsVisible check in OnWebViewNavigated.
				wvBrowser.IsVisible = false;
				loadingLabel.IsVisible = false;

				await spinningAnimation.ScaleTo(0);

				spinningAnimation.IsVisible = false;
				errorLabel.IsVisible = true;

				await PlayErrorAnimationAsync();

				CanRetry = true;

				// Below the threshold, only retry is offered.
				if (_retryCount >= AppAssumptions.PREROLL_RETRY_THRESHOLD_FOR_SKIP)
				{
					CanSkip = true;
				}
			});
		}

		protected Task ApplyLoadingStateAsync()
		{
			return ExecuteMethodOnMainThreadAsync(nameof(ApplyLoadingStateAsync), async () =>
			{
				loadingLabel.IsVisible = true;
				spinningAnimation.IsVisible = true;

				// Since VisualElement.ScaleTo has an issue with implicit values, it's best to keep this delay
				await Task.Delay(50);
				await spinningAnimation.ScaleTo(1, 250, Easing.SinIn);
			});
		}

		private Task PlayErrorAnimationAsync()
		{
			return ExecuteMethodOnMainThreadAsync(nameof(PlayErrorAnimationAsync), async () =>
			{
				errorIcon.IsVisible = true;
				await errorIcon.ScaleTo(1, 250, Easing.BounceOut);
			});
		}

		protected void RetryLoadMedia()
		{
			ExecuteMethodOnMainThread(nameof(RetryLoadMedia), () =>
			{
				// Setting a bindable property to its current value raises no change, so passing
				// through an empty string forces the bound source to reload the same URL.
				var tempUrl = WebSourceUrl;

				WebSourceUrl = string.Empty;
				WebSourceUrl = tempUrl;
			});
		}

		public async void OnWebViewNavigated(object sender, WebNavigatedEventArgs ev)
		{
			//Ref: https://stackoverflow.com/questions/48235520/xamarin-forms-webview-onnavigated-event-detecting-successful-url-load
			//Ref 2: https://microsoft.github.io/PartnerResources/platforms/xamarin/analyzingCommonMistakes
			await ExecuteMethodOnMainThreadAsync(nameof(OnWebViewNavigated), async () =>
			{
				if (ev.Result == WebNavigationResult.Success)
				{
					// Success UI is applied only while the browser is still hidden and no error is
					// shown, so repeated Success events change nothing.
					if (!wvBrowser.IsVisible && !_hasError)
					{
						// There can be a "Restart" event dispatched where we don't want
						// to mark this fragment as having loaded the content successfully
						LoadSuccess = true;
						CanRetry = false;
						CanSkip = false;

						loadingLabel.IsVisible = false;
						spinningAnimation.IsVisible = false;
						errorIcon.IsVisible = false;

						wvBrowser.IsVisible = true;

						continueButton.IsVisible = true;

						var backgroundColor = ResourcesUtility.GetColorResource("MediumPurple", Color.FromArgb("#312C4A"));

						// The same color goes to the view model's full-page background, when the
						// binding context is a PrerollViewModel, and to the grid.
						if (BindingContext is PrerollViewModel viewModel)
						{
							viewModel.FullPageBackground = backgroundColor;
						}

						gridContainer.BackgroundColor = backgroundColor;

						await continueButton.BeginAnswerAnimationAsync();
					}
				}
				else
				{
					await ApplyErrorStateAsync();
				}
			});
		}

		protected override async void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			await ExecuteMethodOnMainThreadAsync(nameof(OnPropertyChanged), async () =>
			{
				// The base call comes first so that property-change notifications still go out.
				base.OnPropertyChanged(propertyName);

				// Loading starts only on a change of HasBeenNavigatedTo to true, with no content
				// loaded, no error, and the spinner animation not yet complete.
				if (propertyName == HasBeenNavigatedToProperty.PropertyName 
					&& !LoadSuccess 
					&& HasBeenNavigatedTo
					&& !spinningAnimation.IsComplete
					&& !_hasError)
				{
					await ApplyLoadingStateAsync();
				}
			});
		}
	}
}
