/*
 * Builds the XAML-defined view and passes the supplied view model to its base class.
 */
using Obvetix.Native.ViewModels;

namespace Obvetix.Native.Modals;

public partial class WebViewModal
{
    public WebViewModal(WebViewModalViewModel viewModel) : base(viewModel)
    {
        InitializeComponent();
    }
}
