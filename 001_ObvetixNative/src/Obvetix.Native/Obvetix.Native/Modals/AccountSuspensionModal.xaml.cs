/*
 * Code-behind for a full-screen popup page that hands its injected view model to the generic base
 * class.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels;

namespace Obvetix.Native.Modals;

public partial class AccountSuspensionModal : BaseFullPopupPage<AccountSuspensionModalViewModel>
{
    public AccountSuspensionModal(AccountSuspensionModalViewModel viewModel) : base(viewModel)
    {
        // Builds the page's XAML-declared controls.
        InitializeComponent();
    }
}
