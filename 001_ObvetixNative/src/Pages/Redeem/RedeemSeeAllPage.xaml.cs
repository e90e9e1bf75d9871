using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;

namespace Obvetix.Native.Pages.Redeem;

public partial class RedeemSeeAllPage : BaseContentPage<RedeemSeeAllViewModel>
{
}
