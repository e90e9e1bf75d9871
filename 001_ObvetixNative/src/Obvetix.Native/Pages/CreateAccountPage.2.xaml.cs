using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels;
using Obvetix.Native.ViewModels.Interfaces;

#if OS_IOS
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;
using UIKit;
#endif

#if OS_ANDROID
using Android.Graphics.Drawables.Shapes;
#endif

namespace Obvetix.Native.Pages;

public partial class CreateAccountPage
    : BaseContentPage<CreateAccountViewModel>, ILoginVisual
{
}
