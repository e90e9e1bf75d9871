/*
 * Builds the account management menu: a header and two tappable rows, one for the privacy request
 * form and one for deleting the account. The constructor calls Initialize, which copies the
 * localized strings into a MenuHead and two MenuItem entries. Each row's tap command is created on
 * first use. When run, it builds a settings fragment and passes it to the shared
 * SettingsDashboardViewModel through SetFragmentAsync. GetLanguageSections reports the single
 * localization section that the texts draw from.
 */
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

public class AccountManagementViewModel : MenuViewModel
{
    #region Properties/Fields

    /// <summary>
    /// These fields stay null until the matching command property is first read. Initialize reads
    /// both properties while it builds the rows, so both are set once construction finishes.
    /// </summary>
    private IAsyncRelayCommand? _navigateToPrivacyChoicesCommand;
    private IAsyncRelayCommand? _navigateToDeleteAccountCommand;

    #endregion

    #region Constructor/Destructor

    public AccountManagementViewModel(
        INavigation navigation,
        SettingsDashboardViewModel settingsDashboardViewModel)
        : base("AccountManagementViewModel", navigation, settingsDashboardViewModel)
    {
        // Runs after the base constructor has received the name, navigation and dashboard, so the
        // header and rows exist as soon as the object is created.
        Initialize();
    }
    #endregion

    #region Text Properties
    /// <summary>
    /// Every read calls Localize with a section, a token and English default text, so the value
    /// follows the language in use at that moment. The copies placed in MenuHead and the rows keep
    /// the text they had when Initialize ran.
    /// </summary>
    public string Text_Title => API.Language.Localize(
        I18NTokenSection.account,
        I18NToken.AccountManagementPage_Header, "Account Management");

    public string Text_Subtitle => API.Language.Localize(
        I18NTokenSection.account,
        I18NToken.AccountManagementPage_SubHeader, "Manage your personal information and privacy choices.");

    public string Text_Privacy_Item_Title => API.Language.Localize(
        I18NTokenSection.account,
        I18NToken.AccountManagePage_PrivacyRequestForm, "Privacy Request Form");

    public string Text_Delete_Account_Item_Title => API.Language.Localize(
        I18NTokenSection.account,
        I18NToken.DeleteAccountPage_Header, "Delete Account");
    #endregion

    #region Command Properties
    /// <summary>
    /// The ??= operator creates the command on the first read and returns that same instance
    /// afterwards, so the row and any binding share one command.
    /// </summary>
    public IAsyncRelayCommand NavigateToPrivacyChoicesCommand => _navigateToPrivacyChoicesCommand ??= new AsyncRelayCommand(NavigateToPrivacyChoicesAsync);

    private Task NavigateToPrivacyChoicesAsync()
    {
        return
            ExecuteMethodAsync(
                nameof(NavigateToPrivacyChoicesAsync),
                async () =>
                {
                    // The web fragment gets its own header that reuses this menu's BackCommand. It
                    // also gets the fixed privacy request link and the dashboard. The analytics
                    // screen name is plain English and is not localized.
                    SettingsMenuWebFragment settingsMenuWebFragment = new(
                        new MenuHead { PageTitle = Text_Privacy_Item_Title, CloseColor = CloseIconColor.white, CloseIcon = CloseIconKind.arrow, AnalyticsScreenName = "Privacy Choices", AutomationID = Automation.PrivacyChoicesPage, BackCommand = BackCommand },
                        AppAssumptions.WEB_PRIVACY_REQUEST_LINK,
                        SettingsDashboardViewModel);
                    // The true argument is the flag that the About screen passes by name as
                    // addCurrentToBackStack.
                    await SettingsDashboardViewModel.SetFragmentAsync(settingsMenuWebFragment, true);
                });
    }

    public IAsyncRelayCommand NavigateToDeleteAccountCommand => _navigateToDeleteAccountCommand ??= new AsyncRelayCommand(NavigateToDeleteAccountAsync);

    private Task NavigateToDeleteAccountAsync()
    {
        return
            ExecuteMethodAsync(
                nameof(NavigateToDeleteAccountAsync),
                async () =>
                {
                    // Unlike the privacy row, this opens a generic settings menu fragment chosen
                    // by MenuViewModelKind.DeleteAccount instead of a web page.
                    SettingsMenuFragment settingsMenuFragment =
                        new(MenuViewModelKind.DeleteAccount, SettingsDashboardViewModel);
                    await SettingsDashboardViewModel.SetFragmentAsync(settingsMenuFragment, true);
                });
    }
    #endregion

    #region Methods
    private void Initialize()
    {
        ExecuteMethod(
            nameof(Initialize),
            () =>
            {
                MenuHead = new MenuHead
                {
                    PageTitle = Text_Title,
                    PageSubtitle = Text_Subtitle,
                    CloseIcon = CloseIconKind.arrow,
                    CloseColor = CloseIconColor.white,
                    BackCommand = BackCommand,
                    AutomationID = Automation.AccountManagementFragment
                };

                // Both rows are MenuListHeadItem entries with a caret. Each one binds its lazily
                // created command, and each carries an AutomationId from the UI test constants.
                List<MenuItem> menuItems = new()
                {
                    new()
                    {
                        Title = Text_Privacy_Item_Title,
                        Kind = MenuItemKind.MenuListHeadItem,
                        HasCaret = true,
                        OnTappedCommand = NavigateToPrivacyChoicesCommand,
                        AutomationId = Automation.SettingsFragment_PrivacyChoicesMenu
                    },
                    new()
                    {
                        Title = Text_Delete_Account_Item_Title,
                        Kind = MenuItemKind.MenuListHeadItem,
                        HasCaret = true,
                        OnTappedCommand = NavigateToDeleteAccountCommand,
                        AutomationId = Automation.SettingsFragment_DeleteAccountMenu
                    }
                };

                // A new ObservableCollection replaces the whole list instead of adding to an
                // existing one.
                MenuItems = new ObservableCollection<MenuItem>(menuItems);
            });
    }
    /// <summary>
    /// Returns only the account section, the one section that all four text properties use.
    /// </summary>
    protected override List<I18NTokenSection> GetLanguageSections()
    {
        return
            ExecuteFunction(
                nameof(GetLanguageSections),
                () =>
                    new List<I18NTokenSection>
                    {
                        I18NTokenSection.account
                    });
    }
    #endregion
}
