/*
 * Popup page code-behind that hands its view model to the generic base popup page.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels;
using System.Runtime.CompilerServices;

namespace Obvetix.Native.Modals;
public partial class ReviewPopup : BasePopupPage<ReviewPopupViewModel>
{
    public ReviewPopup(ReviewPopupViewModel viewModel) : base(viewModel)
    {
        // Builds the controls declared in the page's XAML markup.
        InitializeComponent();
    }
}
