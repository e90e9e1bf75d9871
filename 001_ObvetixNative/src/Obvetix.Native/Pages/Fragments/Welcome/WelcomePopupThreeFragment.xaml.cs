/*
 * Code-behind view that hands its class name to BaseContentView, then loads its XAML-defined
 * content.
 */
using Obvetix.Native.Core.Elements;

namespace Obvetix.Native.Pages.Fragments.Welcome;

public partial class WelcomePopupThreeFragment : BaseContentView
{
    public WelcomePopupThreeFragment() : base(nameof(WelcomePopupThreeFragment))
    {
        this.InitializeComponent();
    }
}
