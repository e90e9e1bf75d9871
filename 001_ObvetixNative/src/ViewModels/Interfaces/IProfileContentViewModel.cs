/*
 * Defines profile form content: an initialized flag, async initialization, bool form validation,
 * and a hook for when its fragment appears.
 */
using System.Threading.Tasks;

namespace Obvetix.Native.ViewModels.Interfaces;

public interface IProfileContentViewModel
{
	bool HasInitialized { get; }
	bool ValidateForm();
	Task InitializeAsync();
	void OnFragmentAppear();
}
