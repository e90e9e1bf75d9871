using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Pages.Fragments.Dashboard.Settings;
using Obvetix.Native.UITests.Data;
using Obvetix.Native.ViewModels.Fragments;
using Microsoft.Maui.Controls;

namespace Obvetix.Native.ViewModels.Menu;

public class AboutViewModel : MenuViewModel
{
    #region "Fields and Properties"
    /// <summary>
    /// Each field stays null until its command property is first read. Initialize reads all three,
    /// so they are set by the end of construction.
    /// </summary>
    private IAsyncRelayCommand? _privacyPageCommand;
    private IAsyncRelayCommand? _termsPageCommand;
    private IAsyncRelayCommand? _openCreditsPageCommand;
    #endregion

    #region "Text Properties"

    public string Text_AboutTitle => API.Language.Localize(
        I18NTokenSection.about,
        I18NToken.MenuPage_MenuSubhead_About, "About");

    public string Text_PrivacyPolicyTitle => API.Language.Localize(
        I18NTokenSection.menu,
        I18NToken.MenuPage_PrivacyPolicy, "Privacy Policy");

    public string Text_TermsOfServiceTitle => API.Language.Localize(
        I18NTokenSection.menu,
        I18NToken.MenuPage_TermsOfService, "Terms Of Service");

    public string Text_CreditsTitle => API.Language.Localize(
        I18NTokenSection.menu,
        I18NToken.MenuPage_Credits, "Credits");

    public string Text_Version => API.Language.Localize(
        I18NTokenSection.about,
        I18NToken.AboutPage_Subhead_Version, "Version");

    /// <summary>
    /// This is a format string whose {0} placeholder Initialize fills with the current year.
    /// </summary>
    public string Text_Copyright => API.Language.Localize(
        I18NTokenSection.about,
        I18NToken.AboutPage_Copyright_Format,
        "© 2015-{0} Norrotec, Inc. All Rights Reserved");
    #endregion

    #region "Constructors and Destructors"
    public AboutViewModel(
        INavigation navigation,
        SettingsDashboardViewModel settingsDashboardViewModel) :
        base("AboutViewModel", navigation, settingsDashboardViewModel)
    {
        // Initialize runs after the base constructor, so the rows exist as soon as the object is
        // created.
        Initialize();
    }
    #endregion

    #region "Command Properties"
    /// <summary>
    /// The ??= operator creates the command once and reuses it on later reads.
    /// </summary>
    public IAsyncRelayCommand PrivacyPageCommand => _privacyPageCommand ??= new AsyncRelayCommand(NavigateToPrivacyPageAsync);
    #endregion

    #region "Methods"

    private Task NavigateToPrivacyPageAsync()
    {
        return
            ExecuteMethodAsync(
                nameof(NavigateToPrivacyPageAsync),
                async () =>
                {
                    // The URL is read from API.Application.AppConfig each time the row is tapped,
                    // not cached when the view model is built. The page title is localized, but
                    // the analytics name is a fixed English string.
                    SettingsMenuWebFragment settingsMenuWebFragment = new(
                        new MenuHead
                        {
                            PageTitle = Text_PrivacyPolicyTitle,
                            CloseColor = CloseIconColor.white,
                            CloseIcon = CloseIconKind.arrow,
                            AnalyticsScreenName = "Privacy Policy",
                            BackCommand = BackCommand
                        },
                        API.Application.AppConfig.privacy_url,
                        SettingsDashboardViewModel);
                    await SettingsDashboardViewModel.SetFragmentAsync(settingsMenuWebFragment, true);
                });
    }

    public IAsyncRelayCommand TermsPageCommand => _termsPageCommand ??= new AsyncRelayCommand(NavigateToTermsPageAsync);

    private Task NavigateToTermsPageAsync()
    {
        return
            ExecuteMethodAsync(
                nameof(NavigateToTermsPageAsync),
                async () =>
                {
                    // This follows the same pattern as the privacy page, but uses terms_url and
                    // the terms title.
                    SettingsMenuWebFragment settingsMenuWebFragment = new(
                        new MenuHead
                        {
                            PageTitle = Text_TermsOfServiceTitle,
                            CloseColor = CloseIconColor.white,
                            CloseIcon = CloseIconKind.arrow,
                            AnalyticsScreenName = "Terms Of Service",
                            BackCommand = BackCommand
                        },
                        API.Application.AppConfig.terms_url,
                        SettingsDashboardViewModel);

                    await SettingsDashboardViewModel.SetFragmentAsync(settingsMenuWebFragment, true);
                });
    }

    public IAsyncRelayCommand OpenCreditsPageCommand => _openCreditsPageCommand ??= new AsyncRelayCommand(NavigateToCreditsPageAsync);

    private Task NavigateToCreditsPageAsync()
    {
        return
            ExecuteMethodAsync(
                nameof(NavigateToCreditsPageAsync),
                async () =>
                {
                    // The credits fragment needs only the dashboard. The named argument
                    // addCurrentToBackStack is the same flag the other rows pass positionally as
                    // true.
                    SettingsCreditsFragment settingsCreditsFragment = new(SettingsDashboardViewModel);
                    await SettingsDashboardViewModel.SetFragmentAsync(settingsCreditsFragment, addCurrentToBackStack: true);
                });
    }

    private void Initialize()
    {
        ExecuteMethod(
            nameof(Initialize),
            () =>
            {
                // Users for whom IsTester() returns true also see the build number. For example,
                // VersionNumber 2.4 with BuildNumber 118 gives "2.4 (118)". A null CurrentUser, or
                // one who is not a tester, sees only "2.4".
                string versionString = API.ViewPlatform.VersionNumber;
                if (CurrentUser is not null && CurrentUser.IsTester())
                {
                    versionString = $"{API.ViewPlatform.VersionNumber} ({API.ViewPlatform.BuildNumber})";
                }

                // The header has no subtitle. It reuses the base BackCommand and carries the About
                // automation id.
                MenuHead = new MenuHead
                {
                    PageTitle = Text_AboutTitle,
                    CloseColor = CloseIconColor.white,
                    CloseIcon = CloseIconKind.arrow,
                    AnalyticsScreenName = "About",
                    AutomationID = Automation.AboutPage,
                    BackCommand = BackCommand
                };

                List<MenuItem> menuItems = new()
                {
                    new()
                    {
                        Title = Text_PrivacyPolicyTitle,
                        Kind = MenuItemKind.MenuListHeadItem,
                        HasCaret = true,
                        OnTappedCommand = PrivacyPageCommand
                    },
                    new()
                    {
                        Title = Text_TermsOfServiceTitle,
                        Kind = MenuItemKind.MenuListHeadItem,
                        HasCaret = true,
                        OnTappedCommand = TermsPageCommand
                    },
                    new()
                    {
                        Title = Text_CreditsTitle,
                        Kind = MenuItemKind.MenuListHeadItem,
                        HasCaret = true,
                        OnTappedCommand = OpenCreditsPageCommand
                    },
                    new()
                    {
                        Title = Text_Version,
                        Subtext = versionString,
                        Kind = MenuItemKind.MenuListHeadItem
                    },
                    new()
                    {
                        Title = string.Format(Text_Copyright, DateTime.Now.Year),
                        Kind = MenuItemKind.MenuListLabelItem,
                        AutomationId = Automation.AboutPage_CopyrightLabel
                    }
                };

                // A new collection replaces the whole list in one assignment.
                MenuItems = new ObservableCollection<MenuItem>(menuItems);
            });
    }

    /// <summary>
    /// Lists the about and menu sections, the two sections that the six text properties draw on.
    /// </summary>
    protected override List<I18NTokenSection> GetLanguageSections()
    {
        return
            ExecuteFunction(
                nameof(GetLanguageSections),
                () =>
                    new List<I18NTokenSection>
                    {
                        I18NTokenSection.about,
                        I18NTokenSection.menu
                    });
    }
    #endregion
}
