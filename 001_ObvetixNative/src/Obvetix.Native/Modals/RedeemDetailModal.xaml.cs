/*
 * Code-behind for a popup page that takes its view model from the caller and hands it to the
 * generic base page.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels;

namespace Obvetix.Native.Modals
{
    [Microsoft.Maui.Controls.Xaml.XamlFilePath("Modals/RedeemDetailModal.xaml")]
    public partial class RedeemDetailModal : BaseFullPopupPage<RedeemDetailModalViewModel>
    {
        public RedeemDetailModal(RedeemDetailModalViewModel viewModel) : base(viewModel)
        {
            // Builds the controls declared in the paired XAML file, so they exist only after this
            // call.
            InitializeComponent();
        }
    }
}
