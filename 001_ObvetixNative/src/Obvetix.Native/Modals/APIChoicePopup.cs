using Obvetix.Native.Core;
using Obvetix.Native.Core.AppPreferences;
using Obvetix.Native.Core.Elements;

namespace Obvetix.Native.Modals;

/// <summary>
/// Picks the backend environment (seven taps on the login screen).
/// </summary>
public class APIChoicePopup : BasePopupPage
{
    public APIChoicePopup()
    {
        var current = new Label { Text = AppAssumptions.API_URL, AutomationId = nameof(AppAssumptions.API_URL) };
        var production = new Button { Text = "Production" };
        var staging = new Button { Text = "Staging" };
        production.Clicked += async (sender, args) => await UseAsync(true);
        staging.Clicked += async (sender, args) => await UseAsync(false);
        Content = new VerticalStackLayout { Children = { new Label { Text = "API environment" }, current, production, staging } };
    }

    private Task UseAsync(bool isProduction) => ExecuteMethodAsync(nameof(UseAsync), async () =>
    {
        AppPreferencesUtility.SetEnvironment(isProduction);
        AppAssumptions.IsProduction = isProduction;
        await API.PopupNavigation.PopAsync();
    });
}
