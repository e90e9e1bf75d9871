using Obvetix.Native.ViewModels.Actions;
using Obvetix.Native.Core.Elements;
using Microsoft.Maui.Controls.Shapes;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Interfaces;
using Obvetix.Native.Resources.Strings;
using Obvetix.Native.ViewModels.Interfaces;
using Obvetix.Native.Data.Models.UI;

namespace Obvetix.Native.Pages.Actions;

public partial class ActionMultipleChoicePage : BaseContentPage<ActionMultipleChoiceViewModel>, IImageChoiceVisual
{
}
