/*
 * Declares one call that makes a view scroll back to its top.
 */
namespace Obvetix.Native.ViewModels.Interfaces;

public interface IScrollVisual
{
	void EnsureScrolledToTop();
}
