/*
 * XAML page whose view model arrives through the constructor and goes straight to the generic base
 * page.
 */
using Obvetix.Native.ViewModels.Menu;
using Microsoft.Maui.Controls;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Pages.Fragments.Dashboard.Settings;

namespace Obvetix.Native.Pages.Referrals;

public partial class FriendReferralsPage : BaseContentPage<FriendReferralsViewModel>
{
    public FriendReferralsPage(FriendReferralsViewModel viewModel) : base(viewModel)
    {
        // Builds the controls declared in the page's XAML markup.
        InitializeComponent();
    }
}
