/*
 * Declares async account verification and reverification calls for a view model.
 */
namespace Obvetix.Native.ViewModels.Interfaces;

public interface IVerifyViewModel
{
	Task VerifyAccountAsync();

	Task ReverifyAccountAsync();
}
