using Obvetix.Native.Core;
using Obvetix.Native.Core.Elements;

namespace Obvetix.Native.Modals;

/// <summary>
/// The hidden choice of the backend the app talks to (seven taps on the login screen): the API URL setting,
/// used by the SDK clients created from then on.
/// </summary>
public class APIChoicePopup : BasePopupPage
{
    public APIChoicePopup()
    {
        var url = new Entry { Text = AppAssumptions.API_URL, Placeholder = "API URL", AutomationId = nameof(AppAssumptions.API_URL) };
        var use = new Button { Text = "Use" };
        use.Clicked += async (sender, args) => await ExecuteMethodAsync("Use", async () =>
        {
            AppAssumptions.API_URL = url.Text;
            await API.PopupNavigation.PopAsync();
        });
        Content = new VerticalStackLayout { Children = { new Label { Text = "API" }, url, use } };
    }
}
