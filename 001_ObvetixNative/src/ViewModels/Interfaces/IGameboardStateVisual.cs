/*
 * Declares an awaitable enter animation and a non-awaited exit animation for a gameboard state.
 */
namespace Obvetix.Native.ViewModels.Interfaces;

public interface IGameboardStateVisual
{
	Task AnimateStateEnterAsync();
	void AnimateStateExit();
}
