using Obvetix.Native.ViewModels;
using Microsoft.Maui.Controls.Xaml;

namespace Obvetix.Native.Modals;

[XamlFilePath("Modals/RedeemDetailModal.xaml")]

public partial class RedeemDetailModal : Core.Elements.BaseFullPopupPage<
    RedeemDetailModalViewModel>
{
}
