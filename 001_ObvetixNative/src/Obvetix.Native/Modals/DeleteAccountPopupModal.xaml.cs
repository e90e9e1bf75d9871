using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels.Menu;

namespace Obvetix.Native.Modals;

public partial class DeleteAccountPopupModal : BasePopupPage<DeleteAccountViewModel>
{
    public DeleteAccountPopupModal(DeleteAccountViewModel deleteAccountViewModel) : base(deleteAccountViewModel)
    {
        InitializeComponent();
    }
}
