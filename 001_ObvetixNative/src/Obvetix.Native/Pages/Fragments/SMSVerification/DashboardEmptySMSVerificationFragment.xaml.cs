/*
 * XAML-backed view whose code only builds its markup and passes its class name to BaseContentView.
 */
using Obvetix.Native.Core.Elements;
using Microsoft.Maui.Controls;

namespace Obvetix.Native.Pages.Fragments.SMSVerification;


public partial class DashboardEmptySMSVerificationFragment : BaseContentView
{
	public DashboardEmptySMSVerificationFragment() : base(nameof(DashboardEmptySMSVerificationFragment))
    {
		// Builds the controls declared in the paired XAML file.
		InitializeComponent();
    }
}
