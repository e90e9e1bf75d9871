/*
 * Describes a challenge as shown in the UI. It carries its type and backing UserTrackChallenge,
 * read-only progress numbers and display strings, completion and award checks, ApplyChanges, and
 * an async start call.
 */
using Suzy.SDK;
using Suzy.SDK.Models;

namespace Obvetix.Native.Data.Models.UI.Interfaces;
public interface IChallenge
{
	public ChallengeType Type { get; set; }

	public UserTrackChallenge UserTrackChallenge { get; set; }
	public int AwardPoints { get; }
	public int CurrentProgress { get; }
	public int ChallengeTotal { get; }
	public bool HasCompletedChallenge { get; }

	public string Title { get; }
	public string SubTitle { get; }
	public string AwardPointsDisplay { get; }
	public string ProgressDisplay { get; }
	public string BonusPointsDisplay { get; }

	public bool IsCompleted();

	public bool IsAwarded();
	public void ApplyChanges();
	/// <summary>
	/// Returns the result wrapper that carries the started UserTrackChallenge.
	/// </summary>
	public Task<ItemResult<UserTrackChallenge>> StartAsync();
}
