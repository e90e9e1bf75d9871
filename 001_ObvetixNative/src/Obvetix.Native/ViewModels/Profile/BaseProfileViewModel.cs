/*
 * Base class for profile form steps that share one ProfileFormShellViewModel. The constructor
 * stores the shell before calling OnInit, so overrides can already read NewUserProfile, which
 * reads through to the shell's current profile.
 */
using CommunityToolkit.Mvvm.Input;
using Suzy.SDK.Models;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Interfaces;

namespace Obvetix.Native.ViewModels.Profile;

public class BaseProfileViewModel : BaseViewModel
{
	protected BaseProfileViewModel(ProfileFormShellViewModel shellViewModel, string trackPrefix) : base(trackPrefix, shellViewModel.Navigation, false)
	{
		ProfileFormShellViewModel = shellViewModel;
		OnInit();
	}

	#region Properties
	public ProfileFormShellViewModel ProfileFormShellViewModel { get; }
	public UserProfile NewUserProfile => ProfileFormShellViewModel.NewUserProfile;
	protected IProfileProtocol ProfileProtocol => API.Application.ProfileProtocol;
	#endregion
}
