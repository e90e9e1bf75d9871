/*
 * A content view whose layout comes from its paired XAML markup, loaded on construction.
 */
using Obvetix.Native.Core.Elements;

namespace Obvetix.Native.Pages.Fragments.Welcome
{
    public partial class WelcomePopupOneFragment : BaseContentView
    {
        public WelcomePopupOneFragment() : base("WelcomePopupOneFragment")
        {
            // Builds the XAML-declared children; named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
