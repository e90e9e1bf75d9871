using System.Collections.Generic;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.UITests.Data;
using Obvetix.Native.ViewModels.Fragments;
using Microsoft.Maui.Controls;

namespace Obvetix.Native.ViewModels.Menu;

/// <summary>
/// The credits page of the About menu: a header and the credit paragraphs, all from the credits texts.
/// </summary>
public class CreditsViewModel : MenuViewModel
{
    #region "Text Properties"

    public string Text_CreditsTitle => API.Language.Localize(I18NTokenSection.credits, I18NToken.Credits_Page_Title, "Credits");

    public string Text_Credits_Cydadex_Title => API.Language.Localize(I18NTokenSection.credits, I18NToken.Credits_Humaan_Title, string.Empty);

    public string Text_Credits_Cydadex_P1 => API.Language.Localize(I18NTokenSection.credits, I18NToken.Credits_Humaan_P1, string.Empty);

    public string Text_Credits_Cydadex_P2 => API.Language.Localize(I18NTokenSection.credits, I18NToken.Credits_Humaan_P2, string.Empty);

    public string Text_Credits_Cydadex_P3 => API.Language.Localize(I18NTokenSection.credits, I18NToken.Credits_Humaan_P3, string.Empty);

    public string Text_Credits_Cydadex_P4 => API.Language.Localize(I18NTokenSection.credits, I18NToken.Credits_Humaan_P4, string.Empty);

    public string Text_Credits_Cydadex_P5 => API.Language.Localize(I18NTokenSection.credits, I18NToken.Humaan_P5, string.Empty);

    public string Text_Credits_Cydadex_P6 => API.Language.Localize(I18NTokenSection.credits, I18NToken.Credits_Humaan_P6, string.Empty);

    public string Text_Credits_Cydadex_P7 => API.Language.Localize(I18NTokenSection.credits, I18NToken.Credits_Humaan_P7, string.Empty);

    public string Text_Credits_Cydadex_L1 => API.Language.Localize(I18NTokenSection.credits, I18NToken.Credits_Humaan_L1, string.Empty);

    public string Text_Credits_Cydadex_L2 => API.Language.Localize(I18NTokenSection.credits, I18NToken.Credits_Humaan_L2, string.Empty);
    #endregion

    #region "Constructors and Destructors"
    public CreditsViewModel(
        INavigation navigation,
        SettingsDashboardViewModel settingsDashboardViewModel) :
        base("CreditsViewModel", navigation, settingsDashboardViewModel)
    {
        MenuHead = new MenuHead
        {
            PageTitle = Text_CreditsTitle,
            CloseColor = CloseIconColor.white,
            CloseIcon = CloseIconKind.arrow,
            AnalyticsScreenName = "Credits",
            AutomationID = Automation.CreditsPage,
            BackCommand = BackCommand
        };
    }
    #endregion

    #region "Methods"
    protected override List<I18NTokenSection> GetLanguageSections()
    {
        return
            ExecuteFunction(
                nameof(GetLanguageSections),
                () => new List<I18NTokenSection> { I18NTokenSection.credits });
    }
    #endregion
}
