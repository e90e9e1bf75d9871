/*
 * Exposes the profile content view model that a profile fragment uses.
 */
using Obvetix.Native.ViewModels.Interfaces;

namespace Obvetix.Native.Pages.Profile.Fragments;

public interface IProfileFragment
{
	IProfileContentViewModel ViewModel { get; }
}
