using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels.Actions;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Obvetix.Native.Pages.Actions;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ActionVideoOpenEndedPage : BaseContentPage<ActionVideoOpenEndedViewModel>
{
}
