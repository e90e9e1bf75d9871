/*
 * Content view built from its compiled XAML markup when constructed.
 */
using Obvetix.Native.Core.Elements;

namespace Obvetix.Native.Pages.Fragments.Preroll;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SplashFragment : BaseContentView
{
	public SplashFragment() : base("SplashFragment")
	{
		// Builds the child elements declared in the paired XAML file.
		InitializeComponent();
	}
}
