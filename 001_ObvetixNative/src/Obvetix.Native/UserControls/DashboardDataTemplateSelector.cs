/*
 * Chooses the data template for each dashboard item from its kind, with the four templates set as
 * properties on the selector. The choice runs inside the base class's ExecuteFunction wrapper, and
 * anything it cannot match falls back to the gameboard template.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI;

namespace Obvetix.Native.UserControls;

public class DashboardDataTemplateSelector : BaseDataTemplateSelector
{
    public DataTemplate GameboardItemTemplate { get; set; }

    public DataTemplate ToDoItemTemplate { get; set; }

    public DataTemplate RewardsItemTemplate { get; set; }

    public DataTemplate SettingsItemTemplate { get; set; }

    protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
    {
        return ExecuteFunction(
            nameof(OnSelectTemplate),
            () =>
            {
                // An item that is not a DashboardItem, including null, skips the switch and gets
                // the fallback below.
                if (item is DashboardItem d)
                {
                    switch (d.Kind)
                    {
                        case DashboardItemKind.Gameboard:
                            return GameboardItemTemplate;
                        case DashboardItemKind.ToDo:
                            return ToDoItemTemplate;
                        case DashboardItemKind.Rewards:
                            return RewardsItemTemplate;
                        case DashboardItemKind.Settings:
                            return SettingsItemTemplate;
                    }
                }

                // Also reached by any kind without a case above.
                return GameboardItemTemplate;
            },
            null,
            false
        );
    }
}
