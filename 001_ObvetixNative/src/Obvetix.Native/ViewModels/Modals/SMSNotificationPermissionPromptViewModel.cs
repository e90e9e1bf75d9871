using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Data.Models.UI;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obvetix.Native.ViewModels;

/// <summary>
/// The popup that asks a member with a phone number to opt in to SMS notifications.
/// </summary>
public class SMSNotificationPermissionPromptViewModel : BaseViewModel
{
    private IAsyncRelayCommand _closeCommand;
    private IAsyncRelayCommand _optInCommand;
    private ButtonLoadingState _buttonLoadingState;
    private Task _buttonAnimationCompletionTask;

    public string Text_Title => API.Language.Localize(I18NTokenSection.permissions, I18NToken.SMSNotificationPrompt_Title, "Get texts about new ways to earn");
    public string Text_Subtitle => API.Language.Localize(I18NTokenSection.permissions, I18NToken.SMSNotificationPrompt_Subtitle, "Opt in to SMS notifications for first dibs on new missions. You can change this at any time in Settings.");
    public string Text_ButtonText => API.Language.Localize(I18NTokenSection.permissions, I18NToken.SMSNotificationPrompt_ButtonText, "Opt in");

    protected override string AnalyticsPageName => "SMS Notification Permission";

    public ButtonLoadingState ButtonLoadingState
    {
        get => _buttonLoadingState;
        set => SetProperty(ref _buttonLoadingState, value);
    }

    public Task ButtonAnimationCompletionTask
    {
        get => _buttonAnimationCompletionTask;
        set => SetProperty(ref _buttonAnimationCompletionTask, value);
    }

    /// <summary>
    /// Provides language sections for this page.
    /// </summary>
    protected override List<I18NTokenSection> GetLanguageSections()
    {
        return ExecuteFunction<List<I18NTokenSection>>(nameof(GetLanguageSections), () => new(){
            I18NTokenSection.permissions
        });
    }

    /// <summary>
    /// Closes the popup without opting in.
    /// </summary>
    public IAsyncRelayCommand CloseCommand => _closeCommand ??= new AsyncRelayCommand(CloseAsync);

    protected Task CloseAsync()
    {
        return ExecuteMethodAsync(nameof(CloseAsync), async () =>
        {
            await API.PopupNavigation.PopIfNecessaryAsync();
        });
    }

    /// <summary>
    /// Opts the member in to SMS notifications, then closes the popup.
    /// </summary>
    public IAsyncRelayCommand OptInCommand => _optInCommand ??= new AsyncRelayCommand(OptInAsync);

    protected Task OptInAsync()
    {
        return ExecuteMethodAsync(nameof(OptInAsync), async () =>
        {
            ButtonLoadingState = ButtonLoadingState.Loading;
            bool success = await API.Application.UserProtocol.SMSOptInAsync();
            ButtonLoadingState = success ? ButtonLoadingState.Success : ButtonLoadingState.NotLoading;
            if (ButtonAnimationCompletionTask != null)
            {
                await ButtonAnimationCompletionTask;
            }

            if (success)
            {
                API.SegmentAnalytics.TrackPermissionToggled("sms", true);
                await API.PopupNavigation.PopIfNecessaryAsync();
            }
        });
    }
}
