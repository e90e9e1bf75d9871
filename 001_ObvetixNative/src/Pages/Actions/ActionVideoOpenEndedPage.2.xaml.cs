namespace Obvetix.Native.Pages.Actions;

using Core.Elements;
using Mopups.Interfaces;
using ViewModels.Actions;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ActionVideoOpenEndedPage : BaseContentPage<ActionVideoOpenEndedViewModel>
{

}
