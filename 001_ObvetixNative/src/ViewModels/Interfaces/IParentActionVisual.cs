/*
 * Declares a single Initialize call for a parent action view.
 */
namespace Obvetix.Native.ViewModels.Interfaces;

public interface IParentActionVisual
{
	void Initialize();
}
