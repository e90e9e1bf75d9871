using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels;

namespace Obvetix.Native.Pages;

public partial class WebViewPage : BaseContentPage<WebViewModalViewModel>
{
    public WebViewPage(WebViewModalViewModel viewModel) : base(viewModel)
    {
        InitializeComponent();
    }
}
