using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels.Actions;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Layouts;

namespace Obvetix.Native.Pages.Actions;

public partial class ActionGridRankPage : BaseContentPage<ActionGridRankViewModel>
{
    
}
