/*
 * Education section of the profile page, built from XAML, that hands its binding context to
 * callers as the profile view model.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels.Interfaces;
using Obvetix.Native.ViewModels.Profile;

namespace Obvetix.Native.Pages.Profile.Fragments;

public partial class EducationFragment : BaseContentView, IProfileFragment
{
	public EducationFragment() : base(nameof(EducationFragment))
	{
		InitializeComponent();
	}

	/// <summary>
	/// The cast throws if BindingContext is set to anything other than a ProfileEducationViewModel,
	/// and returns null if it is unset.
	/// </summary>
	public IProfileContentViewModel ViewModel => (ProfileEducationViewModel)BindingContext;
}
