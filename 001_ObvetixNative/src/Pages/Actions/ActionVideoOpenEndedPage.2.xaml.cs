namespace Obvetix.Native.Pages.Actions;

using Core.Elements;
using Mopups.Interfaces;
using Routing;
using Utilities;
using ViewModels.Actions;
using ViewModels.Page;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ActionVideoOpenEndedPage : BaseContentPage<ActionVideoOpenEndedViewModel>
{

}
