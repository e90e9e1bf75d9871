/*
 * Code-behind for an employment profile fragment that loads its XAML layout and exposes its
 * binding context as the fragment's view model.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels.Interfaces;
using Obvetix.Native.ViewModels.Profile;

namespace Obvetix.Native.Pages.Profile.Fragments;

public partial class EmploymentFragment : BaseContentView, IProfileFragment
{
    public EmploymentFragment() : base(nameof(EmploymentFragment))
    {
        InitializeComponent();
    }

    /// <summary>
    /// The cast throws if BindingContext holds any other type, and returns null while no context is
    /// set.
    /// </summary>
    public IProfileContentViewModel ViewModel => (ProfileEmploymentViewModel)BindingContext;
}
