using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.ViewModels;
using Obvetix.Native.ViewModels.Interfaces;
using Microsoft.Maui.Controls.Xaml;
using Switch = Microsoft.Maui.Controls.Switch;

namespace Obvetix.Native.Pages.Fragments.Dashboard;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class PlayFragment : BaseContentView, IGameboardVisual
{
}
