/*
 * Code-behind view that passes its own type name to the base view, then loads its XAML layout.
 */
namespace Obvetix.Native.Pages.Fragments.SMSVerification;

using Obvetix.Native.Core.Elements;

public partial class SMSVerificationFragmentTwo : BaseContentView
{
    public SMSVerificationFragmentTwo() : base(nameof(SMSVerificationFragmentTwo))
    {
        InitializeComponent();
    }
}
