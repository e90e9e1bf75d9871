/*
 * A profile address view that exposes its binding context as the profile content view model.
 */
using Obvetix.Native.ViewModels.Interfaces;
using Obvetix.Native.ViewModels.Profile;

namespace Obvetix.Native.Pages.Profile.Fragments;

public partial class AddressFragment : Core.Elements.BaseContentView, IProfileFragment
{
    public AddressFragment() : base(nameof(AddressFragment)) => InitializeComponent();
    /// <summary>
    /// The cast throws if BindingContext is any other type, and a null context is returned as null.
    /// </summary>
    public IProfileContentViewModel ViewModel => (ProfileAddressViewModel)BindingContext;
}
