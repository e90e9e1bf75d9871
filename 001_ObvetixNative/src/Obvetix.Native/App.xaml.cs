using Obvetix.Native.Core;
using Obvetix.Native.Core.AppColors;
using Obvetix.Native.Core.AppPreferences;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.Interfaces;
using Obvetix.Native.Core.Parameters;
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.Modals;
using Obvetix.Native.Pages;
using Obvetix.Native.Pages.Onboarding;
using Obvetix.Native.Shared;
using Obvetix.Native.ViewModels;
using Suzy.SDK.Models;
using Suzy.SDK.Models.Requests;

namespace Obvetix.Native;

/// <summary>
/// The application: starts the app and shows its first page.
/// </summary>
public partial class MainApp : Application
{
    public MainApp()
    {
        InitializeComponent();
        MainPage = new AppShell();
    }

    public IObvetixAPI API => Core.API.Current;

    public INavigation Navigation => MainPage.Navigation;

    public string Text_Update => API.Language.Localize(I18NTokenSection.general, I18NToken.General_Update, "Update");
    public string Text_Update_Title_Required => API.Language.Localize(I18NTokenSection.general, I18NToken.App_Update_Title_Required, "Update required");
    public string Text_Update_Body_Required => API.Language.Localize(I18NTokenSection.general, I18NToken.App_Update_Body_Required, "This version of the app is no longer supported. Update the app to continue.");
    public string Text_Update_Title_Recommended => API.Language.Localize(I18NTokenSection.general, I18NToken.App_Update_Title_Recommended, "Update available");
    public string Text_Update_Body_Recommended => API.Language.Localize(I18NTokenSection.general, I18NToken.App_Update_Body_Recommended, "A new version of the app is available.");

    protected override void OnStart()
    {
        CoreUtility.ExecuteMethod("MainApp.OnStart", () =>
        {
            AppAssumptions.IsProduction = AppPreferencesUtility.GetIsProduction();
            API.CrashReporting.Initialize();
            API.SegmentAnalytics.Initialize();
            if (AppAssumptions.IsUITestMode)
                ServiceHelper.GetService<Core.Mock.BackdoorService>().StartAsync().SafeFireAndForget();
            API.DeepLinkManager.RegisterAllRoutes();
            API.DeepLinkManager.SetDeferredRouteDataIfNecessary();
            ObvetixApplication.OnStart();
            ShowFirstPageAsync().SafeFireAndForget();
        });
    }

    protected override void OnResume()
    {
        CoreUtility.ExecuteMethod("MainApp.OnResume", () => ObvetixApplication.OnResume());
    }

    protected override void OnSleep()
    {
        CoreUtility.ExecuteMethod("MainApp.OnSleep", () => ObvetixApplication.OnSleep());
    }

    /// <summary>
    /// Shows onboarding, e-mail verification, registration or home, as far as the member got.
    /// </summary>
    private Task ShowFirstPageAsync()
    {
        return CoreUtility.ExecuteMethodAsync("MainApp.ShowFirstPageAsync", async () =>
        {
            var user = ObvetixApplication.UserProtocol.CurrentUser;
            var emailVerification = AppPreferencesUtility.GetEmailVerificationData();
            if (user is null)
                await NavigateToOnboardingAsync();
            else if (emailVerification is not null && emailVerification.VerificationStatus != EmailVerificationStatus.Verified && API.AppFeatureFlagService.IsFeatureEnabled(AppFeature.EmailVerification, false))
                await NavigateToEmailVerificationStatusAsync(emailVerification);
            else if (user.IsProfileIncomplete())
                await NavigateToRegistrationAsync(true);
            else
                await Navigation.GoToAsync<DashboardPage, DashboardPageParameters>(new DashboardPageParameters { IsAlreadyLoggedIn = true }, animated: false, clearNavStack: true);
        });
    }

    public Task NavigateToOnboardingAsync()
    {
        return CoreUtility.ExecuteMethodAsync("MainApp.NavigateToOnboardingAsync", async () =>
        {
            await API.PopupNavigation.PopAllIfNecessaryAsync();
            await Navigation.GoToAsync<OnboardingPage>(animated: false, clearNavStack: true);
        });
    }

    public Task NavigateToHomeAsync(bool animated = false, bool replace = false, bool clearParents = true, bool popCurrent = false, bool isNewUserFromRegistration = false)
    {
        return CoreUtility.ExecuteMethodAsync("MainApp.NavigateToHomeAsync", async () =>
        {
            await API.PopupNavigation.PopAllIfNecessaryAsync();
            await Navigation.GoToAsync<DashboardPage, DashboardPageParameters>(new DashboardPageParameters { IsNewUserFromRegistration = isNewUserFromRegistration }, animated, popCurrent: popCurrent, clearParents: clearParents, replace: replace);
        });
    }

    public Task NavigateToRegistrationAsync(bool hasIncompleteProfile)
    {
        return CoreUtility.ExecuteMethodAsync("MainApp.NavigateToRegistrationAsync", async () =>
        {
            var parameters = new RegistrationPageParameters { RegisterInput = new RegisterInput(), HasIncompleteProfile = hasIncompleteProfile };
            await Navigation.GoToAsync<RegistrationPage, RegistrationPageParameters>(parameters, animated: false, clearNavStack: true);
        });
    }

    public Task NavigateToEmailVerificationStatusAsync(EmailVerification emailVerification)
    {
        return CoreUtility.ExecuteMethodAsync("MainApp.NavigateToEmailVerificationStatusAsync", async () =>
        {
            var parameters = new EmailVerificationStatusParameters { EmailVerification = emailVerification };
            await Navigation.GoToAsync<EmailVerificationStatusPage, EmailVerificationStatusParameters>(parameters, animated: false, clearNavStack: true);
        });
    }

    public Task NavigateToAccountSuspensionAsync(UserStatus userStatus)
    {
        return CoreUtility.ExecuteMethodAsync("MainApp.NavigateToAccountSuspensionAsync", async () =>
        {
            await Navigation.ShowModalAsync<AccountSuspensionModal, AccountSuspensionParameters>(new AccountSuspensionParameters { UserStatus = userStatus });
        });
    }

    /// <summary>
    /// Checks the token of an opened e-mail verification link.
    /// </summary>
    public Task ProcessEmailVerificationCompleteAsync(string token)
    {
        return CoreUtility.ExecuteMethodAsync("MainApp.ProcessEmailVerificationCompleteAsync", async () =>
        {
            if (Shell.Current?.CurrentPage?.BindingContext is not EmailVerificationStatusViewModel viewModel)
            {
                var emailVerification = AppPreferencesUtility.GetEmailVerificationData();
                if (emailVerification is null)
                    return;

                await NavigateToEmailVerificationStatusAsync(emailVerification);
                viewModel = (EmailVerificationStatusViewModel)Shell.Current.CurrentPage.BindingContext;
            }

            await viewModel.VerifyTokenAsync(token);
        });
    }

    public Task ShowUpdateRequiredPromptAsync() => ShowUpdatePromptAsync(Text_Update_Title_Required, Text_Update_Body_Required, true);

    public Task ShowUpdateRecommendPromptAsync() => ShowUpdatePromptAsync(Text_Update_Title_Recommended, Text_Update_Body_Recommended, false);

    private Task ShowUpdatePromptAsync(string title, string body, bool required)
    {
        return CoreUtility.ExecuteMethodAsync("MainApp.ShowUpdatePromptAsync", async () =>
        {
            var parameters = new GenericAlertParameters
            {
                Title = title,
                Body = body,
                ButtonText = Text_Update,
                ButtonFunc = async () =>
                {
                    await Browser.OpenAsync($"https://play.google.com/store/apps/details?id={AppInfo.Current.PackageName}");
                    if (!required)
                        await API.PopupNavigation.PopIfNecessaryAsync();
                }
            };
            await Navigation.ShowModalAsync<GenericAlertPopup, GenericAlertParameters>(parameters);
        });
    }

    /// <summary>
    /// Gets the dashboard's view model.
    /// </summary>
    public DashboardViewModel GetDashboardViewModel()
    {
        return CoreUtility.ExecuteFunction("MainApp.GetDashboardViewModel", () =>
            Navigation.NavigationStack.OfType<DashboardPage>().FirstOrDefault()?.ViewModel);
    }

    /// <summary>
    /// Sets the theme colors; None restores the app's theme.
    /// </summary>
    public void SetThemeColors(Themes theme)
    {
        CoreUtility.ExecuteMethod("MainApp.SetThemeColors", () =>
        {
            bool light = (theme == Themes.None ? AppColors.CurrentTheme : theme) == Themes.Light;
            Resources["ThemePrimary"] = Color.FromArgb(light ? AppColorsLightTheme.Primary : AppColorsDarkTheme.Primary);
            Resources["ThemeSecondary"] = Color.FromArgb(light ? AppColorsLightTheme.Secondary : AppColorsDarkTheme.Secondary);
            Resources["ThemeAccent"] = Color.FromArgb(light ? AppColorsLightTheme.Accent : AppColorsDarkTheme.Accent);
            Resources["ThemeAccent2"] = Color.FromArgb(light ? AppColorsLightTheme.Accent2 : AppColorsDarkTheme.Accent2);
            Resources["ThemeText"] = Color.FromArgb(light ? AppColorsLightTheme.Text : AppColorsDarkTheme.Text);
        });
    }
}
