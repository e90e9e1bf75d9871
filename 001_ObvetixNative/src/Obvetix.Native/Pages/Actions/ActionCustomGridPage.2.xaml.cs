using Obvetix.Native.Core.Elements;
using Obvetix.Native.Pages.Actions.Visuals;
using Obvetix.Native.ViewModels.Actions;

namespace Obvetix.Native.Pages.Actions
{
    public partial class ActionCustomGridPage : BaseContentPage<ActionCustomGridViewModel>, ICustomGridVisual
    {
    }
}
