/*
 * Builds a content view from its markup, passing the view's own type name to the base constructor.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Obvetix.Native.Pages.Fragments.Welcome;

public partial class WelcomePopupTwoFragment : BaseContentView
{
    public WelcomePopupTwoFragment() : base(nameof(WelcomePopupTwoFragment))
    {
        // Loads the markup-defined controls, which stay unset until this runs.
        InitializeComponent();
    }
}
