namespace Obvetix.Native.Pages;

/// <summary>
/// Template selector of the dashboard's tabs.
/// </summary>
public class DashboardDataTemplateSelector : UserControls.DashboardDataTemplateSelector
{
}
