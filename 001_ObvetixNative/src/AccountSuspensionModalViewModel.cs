/*
 * Backs a popup that tells the user their account is suspended. It serves localized text from the
 * account language section and picks one of two explanation pairs from the user status passed in.
 * It offers commands that close the popup, or open the guidelines or support web page and then
 * close it. OnInit must run before the view reads SectionOneSecondDetail and
 * SectionOneThirdDetail, since only OnInit fills them. Each command body runs through
 * ExecuteMethodAsync under its own method name.
 */
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.Interfaces;
using Obvetix.Native.Core.Parameters;
using Suzy.SDK.Models;

namespace Obvetix.Native.ViewModels;

public class AccountSuspensionModalViewModel : BaseViewModel<AccountSuspensionParameters>
{
    #region TEXTS
    /// <summary>
    /// Each text getter calls Localize on every read rather than caching, and passes the English
    /// string as the fallback value. All of them read the account section, which
    /// GetLanguageSections declares.
    /// </summary>
    public string Text_Title { get => API.Language.Localize(I18NTokenSection.account, I18NToken.AccountSuspension_Title, "Account suspended"); }

    public string Text_SectionOne_Title { get => API.Language.Localize(I18NTokenSection.account, I18NToken.AccountSuspension_SectionOne_Title, "What does this mean?"); }
    /// <summary>
    /// The first detail sentence is kept as two strings, a plain start and the guidelines phrase,
    /// so the phrase can be shown apart from the rest of the sentence.
    /// </summary>
    public string Text_SectionOne_FirstDetailBeginning { get => API.Language.Localize(I18NTokenSection.account, I18NToken.AccountSuspension_SectionOne_FirstDetail_Beginning, "Your account does not follow "); }
    public string Text_SectionOne_FirstDetailGuidelines { get => API.Language.Localize(I18NTokenSection.account, I18NToken.AccountSuspension_SectionOne_FirstDetail_Guidelines, "Obvetix Guidelines"); }
    public string Text_SectionOne_SecondDetail_Banned { get => API.Language.Localize(I18NTokenSection.account, I18NToken.AccountSuspension_SectionOne_SecondDetail_Banned, "Your responses are low-quality."); }
    public string Text_SectionOne_ThirdDetail_Banned { get => API.Language.Localize(I18NTokenSection.account, I18NToken.AccountSuspension_SectionOne_ThirdDetail_Banned, "You cannot access your account until you resolve the issue."); }
    public string Text_SectionOne_SecondDetail_Disabled { get => API.Language.Localize(I18NTokenSection.account, I18NToken.AccountSuspension_SectionOne_SecondDetail_Disabled, "Your account has been flagged for security reasons."); }
    public string Text_SectionOne_ThirdDetail_Disabled { get => API.Language.Localize(I18NTokenSection.account, I18NToken.AccountSuspension_SectionOne_ThirdDetail_Disabled, "This issue must be resolved to restore your account."); }
    public string Text_SectionTwo_Title { get => API.Language.Localize(I18NTokenSection.account, I18NToken.AccountSuspension_SectionTwo_Title, "What can I do?"); }
    public string Text_SectionTwo_FirstDetail { get => API.Language.Localize(I18NTokenSection.account, I18NToken.AccountSuspension_SectionTwo_FirstDetail, "Report Issue"); }
    #endregion

    #region PROPERTIES
    /// <summary>
    /// These two fields hold whichever explanation pair OnInit selects. SetProperty notifies bound
    /// views only when the stored value actually changes.
    /// </summary>
    private string _sectionOneSecondDetail;
    public string SectionOneSecondDetail
    {
        get { return _sectionOneSecondDetail; }
        set { SetProperty(ref _sectionOneSecondDetail, value); }
    }

    private string _sectionOneThirdDetail;
    public string SectionOneThirdDetail
    {
        get { return _sectionOneThirdDetail; }
        set { SetProperty(ref _sectionOneThirdDetail, value); }
    }
    #endregion

    #region COMMANDS
    private IAsyncRelayCommand _closeCommand;
    public IAsyncRelayCommand CloseCommand
    {
        get
        {
            // The command is created on first read and then cached, so every binding gets the same
            // command instance.
            return _closeCommand ??= new AsyncRelayCommand(CloseAsync);
        }
    }

    public Task CloseAsync()
    {
        return ExecuteMethodAsync(nameof(CloseAsync), async () =>
        {
            await API.PopupNavigation.PopIfNecessaryAsync();
        });
    }

    private IAsyncRelayCommand _navigateToGuidelinesCommand;
    public IAsyncRelayCommand NavigateToGuidelinesCommand
    {
        get
        {
            return _navigateToGuidelinesCommand ??= new AsyncRelayCommand(NavigateToGuidelinesAsync);
        }
    }

    public Task NavigateToGuidelinesAsync()
    {
        return ExecuteMethodAsync(nameof(NavigateToGuidelinesAsync), async () =>
        {
            // The page opens first and the popup is dismissed only afterwards, so if navigation
            // throws, the pop line is never reached and the popup stays open.
            await NavigateToWebAsync(AppAssumptions.WEB_QUALITY_GUIDELINES_LINK, "Quality And Guidelines Support Page");

            await API.PopupNavigation.PopIfNecessaryAsync();
        });
    }

    private IAsyncRelayCommand _reportIssueCommand;
    public IAsyncRelayCommand ReportIssueCommand
    {
        get
        {
            return _reportIssueCommand ??= new AsyncRelayCommand(ReportIssueAsync);
        }
    }

    public Task ReportIssueAsync()
    {
        return ExecuteMethodAsync(nameof(ReportIssueAsync), async () =>
        {
            // This uses the same navigate-then-pop order as the guidelines command, but targets
            // the support landing page.
            await NavigateToWebAsync(AppAssumptions.URL_SUPPORT_LANDING, "Support Page");

            await API.PopupNavigation.PopIfNecessaryAsync();
        });
    }
    #endregion

    #region Overrides
    public override void OnInit()
    {
        ExecuteMethod(nameof(OnInit), () =>
        {
            base.OnInit();

            // The banned wording is the default, and only UserStatus.Disabled swaps in the
            // security wording, so any other status keeps the low-quality-responses text.
            SectionOneSecondDetail = Text_SectionOne_SecondDetail_Banned;
            SectionOneThirdDetail = Text_SectionOne_ThirdDetail_Banned;
            if (Parameter.UserStatus == UserStatus.Disabled)
            {
                SectionOneSecondDetail = Text_SectionOne_SecondDetail_Disabled;
                SectionOneThirdDetail = Text_SectionOne_ThirdDetail_Disabled;
            }
        });
    }
    /// <summary>
    /// Only the account section is listed, because it is the one every Text_ property reads from.
    /// </summary>
    protected override List<I18NTokenSection> GetLanguageSections()
    {
        return ExecuteFunction(nameof(GetLanguageSections), () =>
        {
            return new List<I18NTokenSection>
                            {
                                I18NTokenSection.account
                            };
        });
    }
    #endregion
}
