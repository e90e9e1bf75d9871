/*
 * Content view that passes its own class name to the base view, then loads its XAML layout.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.UITests.Data;

namespace Obvetix.Native.Pages.Fragments.Registration;

public partial class RegistrationFragmentFour : BaseContentView
{
    public RegistrationFragmentFour() : base(nameof(RegistrationFragmentFour))
    {
        // Runs after the base constructor, so the name is already passed before the layout loads.
        InitializeComponent();
    }
}
