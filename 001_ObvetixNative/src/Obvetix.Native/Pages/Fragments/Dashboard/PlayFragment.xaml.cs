using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels.Interfaces;
using Microsoft.Maui.Controls;

namespace Obvetix.Native.Pages.Fragments.Dashboard
{
    public partial class PlayFragment : BaseContentView, IGameboardVisual
    {
        private void InitPropertyHandlers()
        {
            PropertyChanged += (sender, e) =>
            {
                HandlePropertyChange(e.PropertyName);
                if (e.PropertyName == DashboardItemProperty.PropertyName)
                {
                    if (DashboardItem?.GameboardViewModel != null)
                        DashboardItem.GameboardViewModel.Visual = this;

                    InitializeTilesReferences();
                }
            };
        }
    }
}
