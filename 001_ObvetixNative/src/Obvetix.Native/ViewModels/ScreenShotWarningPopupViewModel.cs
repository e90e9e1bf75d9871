using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;

namespace Obvetix.Native.ViewModels
{
	public class ScreenShotWarningPopupViewModel : BaseViewModel
	{
		public string Text_Title =>
			API.Language.Localize(I18NTokenSection.general, I18NToken.General_Warning, "Warning");

		public string Text_ScreenshotWarning_Body1 =>
			API.Language.Localize(I18NTokenSection.general, I18NToken.General_ScreenShotWarning_Body1, "Screenshots of protected content are not allowed. Taking them is against our");

		public string Text_ScreenshotWarning_TermsOfService =>
			API.Language.Localize(I18NTokenSection.general, I18NToken.General_ScreenShotWarning_TermsOfService, "Terms of Service");

		public string Text_ScreenshotWarning_Body2 =>
			API.Language.Localize(I18NTokenSection.general, I18NToken.General_ScreenShotWarning_Body2, "Repeated screenshots may lead to the suspension of your account.");

		protected override string AnalyticsPageName => "Screenshot Warning";

		private IAsyncRelayCommand _onTermsOfServiceTappedCommand;
		public IAsyncRelayCommand OnTermsOfServiceTappedCommand => _onTermsOfServiceTappedCommand ??= new AsyncRelayCommand(OnTermsOfServiceTappedAsync);

		protected Task OnTermsOfServiceTappedAsync()
		{
			return ExecuteMethodAsync(nameof(OnTermsOfServiceTappedAsync), async () =>
			{
				await API.PopupNavigation.PopIfNecessaryAsync();
				await NavigateToWebAsync(API.Application.AppConfig.terms_url, "Terms Of Service");
			});
		}

		private IAsyncRelayCommand _okayTappedCommand;
		public IAsyncRelayCommand OkayTappedCommand => _okayTappedCommand ??= new AsyncRelayCommand(OkayTappedAsync);

		protected Task OkayTappedAsync()
		{
			return ExecuteMethodAsync(nameof(OkayTappedAsync), async () =>
			{
				await API.PopupNavigation.PopIfNecessaryAsync();
			});
		}
	}
}
