/*
 * Declares the dashboard view's animations for a view model to drive: points, opening and closing
 * tiles, cancellation and message notices, logo visibility, and the initial loading sequence.
 */
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Data.Models.UI.Interfaces;

namespace Obvetix.Native.ViewModels.Interfaces;

public interface IDashboardVisual
{
	Task AnimateDashboardPointsAsync(int to);

	void EnsurePointsSet(int points);

	/// <summary>
	/// Durations are uint milliseconds, so they cannot be negative.
	/// </summary>
	void AnimateOpenTile(uint durationMS);

	void AnimateCloseTile(uint durationMS);

	Task AnimateTileCancelledNotificationAsync(Color cancelTileColor, string message);

	Task AnimateNotifyMessageAsync(string message, MessageViewIconKind iconKind);

	void UpdateMainLogoVisibility();

	Task FinishInitialAnimationAsync();

	void InitializePageForLoadingAnimation();

	Task StartBottomBarAndLogoAnimationIfNecessaryAsync();
}
