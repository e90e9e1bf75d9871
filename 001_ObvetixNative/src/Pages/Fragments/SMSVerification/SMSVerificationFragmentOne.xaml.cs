/*
 * XAML code-behind whose constructor hands its class name to the base view, then loads its markup.
 */
namespace Obvetix.Native.Pages.Fragments.SMSVerification;

using Obvetix.Native.Core.Elements;

public partial class SMSVerificationFragmentOne : BaseContentView
{
	public SMSVerificationFragmentOne() : base(nameof(SMSVerificationFragmentOne))
	{
        InitializeComponent();
	}
}
