/*
 * Declares one awaitable animation for when loading completes. IRedeemVisual extends it.
 */
namespace Obvetix.Native.ViewModels.Interfaces;

public interface ILoadingVisual
{
	Task AnimateLoadingCompleteAsync();
}
