/*
 * Backs a popup that asks the user to enable push notifications, exposing localized texts and
 * three commands. Close and skip both only pop the popup. Turning on first subscribes to a
 * push-notification status message and then asks the platform to register, so the popup is
 * dismissed only when that message arrives rather than right after the request. Each command is
 * built on first access and cached in its backing field.
 */
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using System.Collections.Generic;
using System.Threading.Tasks;
using Obvetix.Native.Core.MessageData;
using Mopups.Pages;

namespace Obvetix.Native.ViewModels;
public class PushNotificationPermissionPopupViewModel : BaseViewModel
{
    private IAsyncRelayCommand _closeCommand;
    /// <summary>
    /// A plain synchronous Command, unlike the two async relay commands, because
    /// TurnOnNotifications returns void.
    /// </summary>
    private Command _turnOnNotificationsCommand;
    private IAsyncRelayCommand _skipCommand;

    /// <summary>
    /// Each text is looked up in the permissions section, with the English literal passed as the
    /// default text.
    /// </summary>
    public string Text_Title => API.Language.Localize(I18NTokenSection.permissions, I18NToken.PushNotification_Popup_Title, "Don't miss out!");
    public string Text_Subtitle_Top => API.Language.Localize(I18NTokenSection.permissions, I18NToken.PushNotification_Popup_Message, "Enable push notifications for first dibs on new ways to earn points.");
    public string Text_Subtitle => API.Language.Localize(I18NTokenSection.permissions, I18NToken.PushNotificationPrompt_SubtitleText, "Enable push notifications for first dibs on new ways to earn points. You can change this at any time.");
    public string Text_Subtitle_Bottom => API.Language.Localize(I18NTokenSection.permissions, I18NToken.PushNotification_Popup_SubMessage, "Go to your phone Settings to change this at any time.");
    public string Text_TurnOn => API.Language.Localize(I18NTokenSection.permissions, I18NToken.PushNotification_Popup_Button, "Turn on Notifications");
    public string Text_GetNotified => API.Language.Localize(I18NTokenSection.permissions, I18NToken.PushNotificationPrompt_ButtonText, "Get Notified");
    public string Text_Later => API.Language.Localize(I18NTokenSection.permissions, I18NToken.PushNotification_Skip, "Maybe later");

    protected override string AnalyticsPageName => "Push Notifcation Permission";

    /// <summary>
    /// Provides language sections for this page.
    /// </summary>
    protected override List<I18NTokenSection> GetLanguageSections()
    {
        // Only the permissions section is requested, which is the section every text property on
        // this popup reads from.
        return ExecuteFunction<List<I18NTokenSection>>(nameof(GetLanguageSections), () => new(){
            I18NTokenSection.permissions
        });
    }
    /// <summary>
    /// Provides actions for the primary button on the popup.
    /// </summary>
    public IAsyncRelayCommand CloseCommand => _closeCommand ??= new AsyncRelayCommand(CloseAsync);
    /// <summary>
    /// Closes
    /// </summary>
    public Task CloseAsync()
    {
        return ExecuteMethodAsync(nameof(CloseAsync), async () =>
        {
            await API.PopupNavigation.PopIfNecessaryAsync();
        });
    }
    /// <summary>
    /// Turns on notifications and closes the popup.
    /// </summary>
    public Command TurnOnNotificationsCommand => _turnOnNotificationsCommand ??= new Command(TurnOnNotifications);

    /// <summary>
    /// Turn on notifications and close the popup.
    /// </summary>
    protected void TurnOnNotifications()
    {
        ExecuteBeginMethodOnUI(nameof(TurnOnNotifications), () =>
        {
            // The subscription is made before the registration request so that a status message
            // sent in response to it is not missed. The handler ignores the message contents, so
            // the popup closes whatever status is reported.
            Messaging.Register<PushNotificationStatusMessage>(this, _ =>
            {
                // The handler is synchronous, so the pop is started without being awaited.
                API.PopupNavigation.PopIfNecessaryAsync().SafeFireAndForget();
            });

            API.ViewPlatform.RegisterForPushNotifications();
        });
    }

    /// <summary>
    /// Provides an action to skip the popup.
    /// </summary>
    public IAsyncRelayCommand SkipCommand => _skipCommand ??= new AsyncRelayCommand(SkipAsync);
    /// <summary>
    /// Closes
    /// </summary>
    protected Task SkipAsync()
    {
        // Does the same as CloseAsync; the separate method and command let the view bind the skip
        // button on its own.
        return ExecuteMethodAsync(nameof(SkipAsync), async () =>
        {
            await API.PopupNavigation.PopIfNecessaryAsync();
        });
    }
}
