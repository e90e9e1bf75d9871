/*
 * Welcome page code-behind: passes its view model to the base class, then loads its compiled XAML
 * layout.
 */
namespace Obvetix.Native.Pages.Onboarding;

using Core.Elements;
using ViewModels;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class WelcomePage
{
    public WelcomePage(WelcomeViewModel viewModel) : base(viewModel)
    {
        InitializeComponent();
    }
}
