using Obvetix.Native.Core.Elements;

namespace Obvetix.Native.Pages.Fragments.Registration;

public partial class RegistrationFragmentTwo : BaseContentView
{
    public RegistrationFragmentTwo() : base(nameof(RegistrationFragmentTwo))
    {
        InitializeComponent();
    }
}
