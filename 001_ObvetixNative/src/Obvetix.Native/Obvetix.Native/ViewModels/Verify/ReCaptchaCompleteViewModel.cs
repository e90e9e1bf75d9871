/*
 * Backs the page shown after a successful reCAPTCHA verification. OnInit takes the dashboard view
 * model from the navigation parameter. The profile command uses that view model to switch to the
 * Settings tab and open either the profile overview or the profile intro, depending on the user's
 * profile state. The dashboard command returns to the root page and processes any deferred deep
 * link. On appearing, the page asks once for push notification permission and once for SMS opt-in,
 * recording each prompt in app preferences only when it succeeds, so a failed prompt is tried
 * again on a later visit.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Core.AppPreferences;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.Parameters;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Modals;
using Obvetix.Native.Pages.Fragments.Dashboard.Settings;
using Obvetix.Native.Shared;
using Microsoft.Maui.Controls;
using Mopups.Interfaces;
using Mopups.Pages;
using Suzy.SDK.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obvetix.Native.ViewModels;

/// <summary>
/// ViewModel for the ReCaptccha Complete view page.
/// </summary>
public class ReCaptchaCompleteViewModel : BaseViewModel<ReCaptchaParameters>
{
    /// <summary>
    /// Set in OnInit from the parameter; GoToProfileAsync dereferences it, so OnInit must have run
    /// before that command is used.
    /// </summary>
    private DashboardViewModel _dashboardViewModel;

    #region Localized
    /// <summary>
    /// These texts come from the verification section requested in GetLanguageSections.
    /// </summary>
    public string Text_Heading_Success => API.Language.Localize(I18NTokenSection.verification, I18NToken.Verification_ReCaptcha_Success_H1, "Full experience unlocked!");
    public string Text_Body_Success => API.Language.Localize(I18NTokenSection.verification, I18NToken.Verification_ReCaptcha_Success_Body1, "Complete Profile to receive 4X the amount of survey questions.");
    public string Text_Button_Success_Primary => API.Language.Localize(I18NTokenSection.verification, I18NToken.Verification_ReCaptcha_Success_PrimaryAction, "Continue to Profile");
    public string Text_Button_Success_Secondary => API.Language.Localize(I18NTokenSection.verification, I18NToken.Verification_ReCaptcha_Success_SecondaryAction, "Done");

    protected override string AnalyticsPageName => "ReCaptcha Complete";
    #endregion

    #region Commands

    private IAsyncRelayCommand _goToProfileCommand;
    /// <summary>
    /// Provides an action to view user profile and complete the user profile.
    /// </summary>
    public IAsyncRelayCommand GoToProfileCommand => _goToProfileCommand ??= new AsyncRelayCommand(GoToProfileAsync);
    /// <summary>
    /// Post navigation to SettingsProfileIntroFragment or SettingsProfileOverviewFragment.
    /// </summary>
    public Task GoToProfileAsync()
    {
        return ExecuteMethodAsync(nameof(GoToProfileAsync), async () =>
        {
            try
            {
                // A loading popup covers the navigation work below and is removed in the finally
                // block.
                await Navigation.ShowModalAsync(new LoadingPopup(), true, false);

                // The navigation stack is unwound to its root before the dashboard tab is switched
                // and a settings fragment is set.
                await Navigation.PopToRootPageAsync();

                _dashboardViewModel.SwitchTab(DashboardItemKind.Settings);
                // Only the registered state opens the profile overview; every other profile state
                // opens the profile intro.
                if (CurrentUser.profile.profile_state == ProfileState.registered)
                {
                    var settingsProfileOverviewFragment = new SettingsProfileOverviewFragment(_dashboardViewModel.SettingsDashboardViewModel);
                    await _dashboardViewModel.SettingsDashboardViewModel.SetFragmentAsync(settingsProfileOverviewFragment, true);
                }
                else
                {
                    var settingsProfileIntroFragment = new SettingsProfileIntroFragment(_dashboardViewModel.SettingsDashboardViewModel);
                    await _dashboardViewModel.SettingsDashboardViewModel.SetFragmentAsync(settingsProfileIntroFragment, true);
                }
            }
            finally
            {
                // Runs even if navigation or fragment setup throws, so the loading popup is never
                // left on screen.
                await API.PopupNavigation.PopAllIfNecessaryAsync();
            }

        });
    }

    /// <summary>
    /// Provides an action to goback to application.
    /// </summary>
    private IAsyncRelayCommand _goToDashboardCommand;
    /// <summary>
    /// Returns to the root page and then lets the deep link manager process any deferred deep link
    /// result.
    /// </summary>
    public IAsyncRelayCommand GoToDashboardCommand => _goToDashboardCommand ??= new AsyncRelayCommand(GoToDashboardAsync);
    public Task GoToDashboardAsync()
    {
        return ExecuteMethodOnUIAsync(nameof(GoToDashboardAsync), async () =>
        {
            await Navigation.PopToRootPageAsync();

            // Runs only after the pop to root has completed.
            await API.DeepLinkManager.ProcessDeferredDeeplinkResultIfNecessaryAsync();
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

            // The parameter supplied at navigation carries the dashboard view model that this page
            // drives.
            _dashboardViewModel = Parameter.DashboardViewModel;
        });
    }

    /// <summary>
    /// Called when the view is about to be visible to the user.
    /// </summary>
    public override void OnAppearing()
    {
        // OnAppearing is void, so the prompting work runs as a task started with SafeFireAndForget
        // and the page appears without waiting for the prompts.
        ExecuteMethodAsync(nameof(OnAppearing), async () =>
        {
            base.OnAppearing();

            // call permissions
            if (!AppPreferencesUtility.GetPushNotificationPromptData().HasPromptedForVerification)
            {
                // The flag is set only when this returns true, so a declined or failed prompt
                // leaves it unset.
                var promptSucceeded = await PromptForPushNotificationPermissionIfNecessaryAsync();
                if (promptSucceeded)
                {
                    // The stored prompt data is read again instead of reusing the earlier read, so
                    // only the flag changes and anything stored while the prompt was awaited is
                    // kept.
                    var promptData = AppPreferencesUtility.GetPushNotificationPromptData();
                    promptData.HasPromptedForVerification = true;
                    AppPreferencesUtility.SetPushNotificationPromptData(promptData);
                }
            }

            // SMS opt-in
            if (!AppPreferencesUtility.GetSMSNotificationPromptData().HasPromptedForVerification)
            {
                // Awaited after the push prompt, so the two prompts never overlap.
                var promptSucceeded = await PromptForSMSOptInIfNecessaryAsync();
                if (promptSucceeded)
                {
                    var promptData = AppPreferencesUtility.GetSMSNotificationPromptData();
                    promptData.HasPromptedForVerification = true;
                    AppPreferencesUtility.SetSMSNotificationPromptData(promptData);
                }
            }

        }).SafeFireAndForget();
    }

    /// <summary>
    /// Provides language sections for this page.
    /// </summary>
    protected override List<I18NTokenSection> GetLanguageSections()
    {
        // Only the verification section is requested, matching the tokens used by the text
        // properties.
        return ExecuteFunction<List<I18NTokenSection>>(nameof(GetLanguageSections), () => new()
        {
            I18NTokenSection.verification
        });
    }
    #endregion
}
