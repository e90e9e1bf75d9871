/*
 * Builds a centered, 75-unit-high loading animation template, and picks a separate template for
 * the last item of a CollectionView.
 */
using Obvetix.Native.Controls;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.ViewModels.Interfaces;
using System.Linq;

namespace Obvetix.Native.Pages.Fragments.Dashboard.Settings;

public partial class SettingsRewardRedemptionListFragment : SettingsDashboardFragment, IRewardRedemptionListPageVisual, ILoadingVisual
{
    private static Microsoft.Maui.Controls.DataTemplate CreateLoadingTemplate()
    {
        // The factory runs each time the template creates content, so each use gets a new
        // LoadingAnimation.
        return new Microsoft.Maui.Controls.DataTemplate(() => new LoadingAnimation
        {
            HeightRequest = 75d,
            VerticalOptions = Microsoft.Maui.Controls.LayoutOptions.Center
        });
    }
}

public class TrackReferralsTableTemplateSelector : Microsoft.Maui.Controls.DataTemplateSelector
{
    public Microsoft.Maui.Controls.DataTemplate Row { get; set; }
    public Microsoft.Maui.Controls.DataTemplate LastRow { get; set; }

    protected override Microsoft.Maui.Controls.DataTemplate OnSelectTemplate(object item, Microsoft.Maui.Controls.BindableObject container)
    {
        return CoreUtility.ExecuteFunction(nameof(TrackReferralsTableTemplateSelector) + "." + nameof(OnSelectTemplate), () =>
        {
            // If the container isn't a CollectionView or has no ItemsSource, lastItem is null and
            // non-null items get Row.
            var lastItem = (container as Microsoft.Maui.Controls.CollectionView)?.ItemsSource?.GetList().LastOrDefault();
            // This is reference equality, so any item that is the same object as the last element
            // gets LastRow.
            return item == lastItem ? LastRow : Row;
        });
    }
}
