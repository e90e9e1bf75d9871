/*
 * Exposes a registration step's data validation and a flag for whether it is the final validation.
 */
namespace Obvetix.Native.ViewModels.Interfaces;

public interface IRegistrationValidationViewModel
{
	bool IsFinalValidation { get; }

	bool ValidateData();
}
