/*
 * Profile fragment view, built from XAML, that exposes its binding context to callers as the
 * profile content view model.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels.Interfaces;
using Obvetix.Native.ViewModels.Profile;

namespace Obvetix.Native.Pages.Profile.Fragments;

public partial class BasicInformationFragment : BaseContentView, IProfileFragment
{
    public BasicInformationFragment()
        : base(nameof(BasicInformationFragment))
    {
        InitializeComponent();
    }

    /// <summary>
    /// A binding context of any other type throws InvalidCastException on access; a null context
    /// returns null.
    /// </summary>
    public IProfileContentViewModel ViewModel => (ProfileBasicInformationViewModel)BindingContext;
}
