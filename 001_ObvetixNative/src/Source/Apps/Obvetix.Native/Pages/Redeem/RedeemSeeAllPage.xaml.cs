/*
 * Page that takes its view model through the constructor and hands it to the base.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels;

namespace Obvetix.Native.Pages.Redeem;

public partial class RedeemSeeAllPage : BaseContentPage<RedeemSeeAllViewModel>
{
    public RedeemSeeAllPage(RedeemSeeAllViewModel viewModel) : base(viewModel)
    {
        // Builds the controls declared in this page's XAML markup.
        InitializeComponent();
    }
}
