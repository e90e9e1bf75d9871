using Android.OS;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Models.Enums;
using Obvetix.Native.ViewModels.Actions;
using Obvetix.Native.ViewModels.Interfaces;
using Obvetix.Native.Pages.Host;

namespace Obvetix.Native.Pages.Actions;

public partial class ActionMultipleChoicePage : BaseContentPage<ActionMultipleChoiceViewModel>, IImageChoiceVisual
{
}
