using SkiaSharp;
using SkiaSharp.Extended.UI.Controls;

using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels.Actions;
using Obvetix.Native.ViewModels.Interfaces;

using VCWithStateEnum = Obvetix.Native.Core.Enums.VideoContentWrapper.State;

namespace Obvetix.Native.Pages.Actions
{
	public partial class ActionMultipleChoicePage : BaseContentPage<ActionMultipleChoiceViewModel>, IImageChoiceVisual
	{
	}
}
