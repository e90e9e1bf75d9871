/*
 * Declares the gameboard view's tile animations, the verify banner and empty-state animations,
 * stopping animation, and tile tooltips. It also exposes the X and Y translation distances.
 */
using Obvetix.Native.Data.Models.UI;

namespace Obvetix.Native.ViewModels.Interfaces;

public interface IGameboardVisual
{
	double TranslationDistanceY { get; }

	double TranslationDistanceX { get; }

	/// <summary>
	/// Unlike the other animations, whose callbacks take no arguments, this one passes an Action
	/// into its onComplete callback.
	/// </summary>
	void AnimateCompleteAll(Action<Action> onComplete);
	void AnimateTileMotion(uint durationMS, Tile[] fadingTiles, Tile[] fallingTiles, Tile[] scalingTiles, Action onComplete);
	void AnimateInitialAppear(uint durationEachMS, uint intervalStartMS, Tile[] phase1Tiles, Tile[] phase2Tiles, Tile[] phase3Tiles, Action onComplete);
	Task AnimateVerifyBannerAppearAsync();
	Task AnimateVerifyBannerDisappearAsync();
	Task AnimateDashboardEmptyStateAsync();
	void StopAnimation();
	void ShowTileTooltip(Tile tile);
	void CloseTileTooltip();
}
