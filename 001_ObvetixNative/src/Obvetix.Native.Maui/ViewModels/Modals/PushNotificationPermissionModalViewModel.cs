/*
 * Backs the push-notification permission prompt, which has two exits that both end in CloseAsync
 * and go to the home page. Skip goes home at once. Turn on first subscribes to
 * PushNotificationStatusMessage and then asks the platform to register for push, and the
 * subscription goes home when a status message arrives. The requested language sections are
 * dashboard and permissions, which match the sections the four text properties use.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;

using CommunityToolkit.Mvvm.Input;

using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core;
using Obvetix.Native.Core.MessageData;

namespace Obvetix.Native.ViewModels;

public class PushNotificationPermissionModalViewModel : BaseViewModel
{
	#region Fields

	private IAsyncRelayCommand _skipCommand;

	private Command _turnOnButtonTappedCommand;

	#endregion

	#region Constants

	public string Text_Title => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Dashboard_PushNotification_Title, "Don't miss out!");

	public string Text_Message => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Dashboard_PushNotification_Message, "Enable push notifications for first dibs on new ways to earn points. Go to your phone Settings to change this at any time.");

	public string Text_TurnOn => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Dashboard_PushNotification_Button, "Turn on Notifications");

	public string Text_Skip => API.Language.Localize(I18NTokenSection.permissions, I18NToken.PushNotification_Skip, "Maybe later");

	#endregion

	#region Overload

	/// <summary>
	/// The analytics name reported for this prompt.
	/// </summary>
	protected override string AnalyticsPageName => "Push Notifcation Permission";

	public Task CloseAsync() => ExecuteMethodOnUIAsync(nameof(CloseAsync), async () =>
	{
		// Navigates home through the app object without asking for the current page to be popped.
		await (Application.Current as MainApp).NavigateToHomeAsync(animated: true, popCurrent: false);
	});

	/// <summary>
	/// Lists both sections because the title, message and button text are in dashboard, while the
	/// skip text is in permissions.
	/// </summary>
	protected override List<I18NTokenSection> GetLanguageSections() => ExecuteFunction(nameof(GetLanguageSections), () =>
	{
		return new List<I18NTokenSection>() { I18NTokenSection.dashboard, I18NTokenSection.permissions };
	});

	#endregion

	#region Commands

	public IAsyncRelayCommand SkipCommand => _skipCommand ?? (_skipCommand = new AsyncRelayCommand(SkipAsync));
	public Task SkipAsync() => ExecuteMethodAsync(nameof(SkipAsync), async () =>
	{
		await CloseAsync();
	});

	public Command TurnOnButtonTappedCommand => _turnOnButtonTappedCommand ?? (_turnOnButtonTappedCommand = new Command(TurnOnButtonTapped));
	public void TurnOnButtonTapped() => ExecuteBeginMethodOnUI(nameof(TurnOnButtonTapped), () =>
	{
		// The subscription is made before the registration call so that a status message sent
		// right after registration is not missed.
		Messaging.Register<PushNotificationStatusMessage>(this, async (m) =>
		{
			await CloseAsync();
		}, shouldAutoUnregister: true);

		API.ViewPlatform.RegisterForPushNotifications();
	});

	#endregion
}
