using Obvetix.Native.Configuration;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Core.Extensions;
using Obvetix.Native.Core.Media;
using Obvetix.Native.Core.Touch;
using Obvetix.Native.Core.Touch.Features.TouchEffect;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.LogUtils;
using Obvetix.Native.Themes;
using Obvetix.Native.ViewModels.Actions;
using Obvetix.Native.ViewModels.Interfaces;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using SkiaSharp.Extended.UI.Controls;

namespace Obvetix.Native.Pages.Actions;

public partial class ActionMultipleChoicePage : BaseContentPage<ActionMultipleChoiceViewModel>, IImageChoiceVisual
{

}
