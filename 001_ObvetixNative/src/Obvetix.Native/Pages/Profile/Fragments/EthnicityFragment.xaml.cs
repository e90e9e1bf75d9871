/*
 * Profile fragment view that builds its XAML layout and exposes its binding context as the
 * ethnicity view model.
 */
using Obvetix.Native.UITests.Data;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels.Interfaces;
using Obvetix.Native.ViewModels.Profile;

namespace Obvetix.Native.Pages.Profile.Fragments;

public partial class EthnicityFragment : BaseContentView, IProfileFragment
{
	public EthnicityFragment() : base(nameof(EthnicityFragment))
	{
		InitializeComponent();
	}

	/// <summary>
	/// The explicit cast throws when BindingContext holds another type.
	/// </summary>
	public IProfileContentViewModel ViewModel => (ProfileEthnicityViewModel)BindingContext;
}
