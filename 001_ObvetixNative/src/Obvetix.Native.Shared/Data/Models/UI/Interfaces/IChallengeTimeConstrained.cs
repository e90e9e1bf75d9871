/*
 * Extends IChallenge with settable countdown texts and calls to start and stop a countdown timer.
 */
namespace Obvetix.Native.Data.Models.UI.Interfaces;
public interface IChallengeTimeConstrained : IChallenge
{
	public string CountdownSummaryText { get; set; }
	public string CountdownText { get; set; }
	public void StartCountdownTimer();
	public void StopCountdownTimer();
}
