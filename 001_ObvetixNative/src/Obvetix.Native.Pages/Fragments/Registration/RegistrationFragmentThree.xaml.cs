/*
 * Registration view fragment that gives the base view its class name, then builds its XAML layout.
 */
using Obvetix.Native.Core.Elements;

namespace Obvetix.Native.Pages.Fragments.Registration;

public partial class RegistrationFragmentThree : BaseContentView
{
    public RegistrationFragmentThree() : base(nameof(RegistrationFragmentThree))
    {
       // Creates the controls declared in the matching XAML, so without this call the view stays
       // empty.
       InitializeComponent();
    }
}
