/*
 * Backs the entry welcome screen that offers sign-up or log-in. The log-in command opens the login
 * page with default parameters. The sign-up command opens the create-account page when
 * SMS-before-profile or email verification is enabled, and otherwise the login page marked as a
 * new user. Back pops the navigation stack, and only the onboarding localization section is
 * requested.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.Parameters;
using Obvetix.Native.Pages;

namespace Obvetix.Native.ViewModels;

public class WelcomeViewModel : BaseViewModel
{
    #region Bindable Properties
    public string Text_Title => API.Language.Localize(I18NTokenSection.onboarding, I18NToken.Welcome_Title, "Welcome to Obvetix");
    public string Text_Body => API.Language.Localize(I18NTokenSection.onboarding, I18NToken.Welcome_Body, "Put your opinions to work for free.");
    public string Text_Button_Signup => API.Language.Localize(I18NTokenSection.onboarding, I18NToken.Welcome_Button_Signup, "Sign up");
    public string Text_Have_Account => API.Language.Localize(I18NTokenSection.onboarding, I18NToken.Welcome_Have_Account, "Have an account?");
    public string Text_Button_Login => API.Language.Localize(I18NTokenSection.onboarding, I18NToken.Welcome_Button_Login, "Log in");
    #endregion

    #region Properties
    protected override string AnalyticsPageName => "Authentication";
    #endregion

    #region Methods
    protected override List<I18NTokenSection> GetLanguageSections()
    {
        return base.ExecuteFunction(nameof(GetLanguageSections), () =>
        {
            return new List<I18NTokenSection>() { I18NTokenSection.onboarding };
        });
    }
    #endregion

    #region Commands
    private IAsyncRelayCommand _navigateBackCommand;
    public IAsyncRelayCommand NavigateBackCommand => _navigateBackCommand ?? (_navigateBackCommand = new AsyncRelayCommand(NavigateBackAsync));

    public Task NavigateBackAsync()
    {
        return ExecuteMethodAsync(nameof(NavigateBackAsync), async () =>
        {
            // Pops the navigation stack this screen was pushed onto, returning to the page that
            // came before it.
            await Navigation.PopAsync();
        });
    }

    private IAsyncRelayCommand _navigateToLoginCommand;
    public IAsyncRelayCommand NavigateToLoginCommand => _navigateToLoginCommand ?? (_navigateToLoginCommand = new AsyncRelayCommand(NavigateToLoginAsync));

    public Task NavigateToLoginAsync()
    {
        return ExecuteMethodAsync(nameof(NavigateToLoginAsync), async () =>
        {
            // A fresh parameter object leaves IsNewUser unset, unlike the new-user path of the
            // sign-up command.
            await Navigation.GoToAsync<LoginPage, LoginPageParameters>(new LoginPageParameters(), true);
        });
    }

    private IAsyncRelayCommand _navigateToRegisterCommand;
    public IAsyncRelayCommand NavigateToRegisterCommand => _navigateToRegisterCommand ?? (_navigateToRegisterCommand = new AsyncRelayCommand(NavigateToRegisterAsync));

    public Task NavigateToRegisterAsync()
    {
        return ExecuteMethodAsync(nameof(NavigateToRegisterAsync), async () =>
        {
            // Both flags come from the base class. Example: with both off, sign-up opens the same
            // login page as log-in, told through IsNewUser that the user is new; with either one
            // on, it goes to account creation first.
            if (IsSmsPriorToProfileEnabled || IsEmailVerificationEnabled)
            {
                await Navigation.GoToAsync<CreateAccountPage>(true);
            }
            else
            {
                var loginParams = new LoginPageParameters { IsNewUser = true };
                await Navigation.GoToAsync<LoginPage, LoginPageParameters>(loginParams, true);
            }
        });
    }
    #endregion
}
