using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels;
using Obvetix.Native.ViewModels.Actions;
using CommunityToolkit.Maui.Views;
using Suzy.SDK;
using Suzy.SDK.Models;
using Suzy.SDK.Models.Responses;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;

namespace Obvetix.Native.Pages.Actions;

public partial class ActionNumericOpenEndedPage : BaseContentPage<ActionOpenEndedViewModel>
{
    
}
