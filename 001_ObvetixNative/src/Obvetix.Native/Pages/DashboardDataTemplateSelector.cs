namespace Obvetix.Native.Pages;

/// <summary>
/// The dashboard page names its tab template selector here; it is the one in UserControls.
/// </summary>
public class DashboardDataTemplateSelector : UserControls.DashboardDataTemplateSelector
{
}
