/*
 * Serves the app's rewards features: a single reward goal with progress and milestone checks, a
 * catalog of reward groups that is searched and cached, and pass-through calls for redeeming
 * rewards and reading redeem status. The reward goal is held in memory in _rewardGoal, and a
 * preference timestamp keeps it fresh. GetRewardGoalAsync shares one fetch task so that concurrent
 * callers make a single SDK call. The progress, milestone and max-points methods all build on that
 * goal. Catalog searches map SDK models to database models and then to UI models. Unfiltered
 * searches are also written to the local database, and the refresh date is recorded so later calls
 * can be served locally. Every public member runs inside ExecuteMethod or ExecuteFunction(Async)
 * from the base class.
 */
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Linq;
using System.Collections.Concurrent;
using System.Collections.Generic;

using IOPath = System.IO.Path;

using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.Interfaces;
using Obvetix.Native.Core.MessageData;
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Core.AppPreferences;
using Obvetix.Native.Data.Models.UI.Rewards;

using Suzy.SDK;
using Suzy.SDK.Models;
using Suzy.SDK.Models.Requests;
using Suzy.SDK.Models.Responses;

using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

using Task = System.Threading.Tasks.Task;
using CancellationToken = System.Threading.CancellationToken;
using RewardGroupInfo = Obvetix.Native.Data.Models.UI.Rewards.RewardGroupInfo;

namespace Obvetix.Native.Core.Protocols;

public class RewardProtocol : BaseProtocol, IRewardProtocol
{
	// MARK: Properties

	private UserTrackRewardGoalEx _rewardGoal;
	/// <summary>
	/// The shared in-flight fetch of the reward goal. It is replaced only once it has completed, so
	/// overlapping callers await the same task.
	/// </summary>
	private Task<UserTrackRewardGoalEx> _rewardGoalTask;

	// Text

	public string Text_Reward_Goal_Explore_Rewards => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Reward_Goal_Explore_More, "Explore our rewards");
	/// <summary>
	/// The strings below are localized with English fallbacks. CacheLanguageTokens preloads the
	/// dashboard, redeem and general sections they read from.
	/// </summary>
	public string Text_Reward_Goal_Explore_Here => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Reward_Goal_Here, " here");
	public string Text_Reward_Goal_Reached_Text => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Reward_Goal_Reached, "Ready to redeem your reward!");
	/// <summary>
	/// Takes the current points as {0} and the goal points as {1}, so "{0}/{1} points" gives
	/// "1200/2000 points".
	/// </summary>
	public string Text_Reward_Goal_Goal_Points_Format => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Reward_Goal_Goal_Points_Format, "{0}/{1} points");
	public string Text_Currency => API.Language.Localize(I18NTokenSection.general, I18NToken.Currency_Format, "${0}");

	// Feature Flags

	public bool IsVisaRewardEnabled => API.AppFeatureFlagService.IsFeatureEnabled(Shared.AppFeature.VisaRewards);
	/// <summary>
	/// Both flags are read on every call, so FilterDisabledRewardsIfNecessary always reflects the
	/// current flag state.
	/// </summary>
	public bool IsVenmoAndPayPalRewardEnabled => API.AppFeatureFlagService.IsFeatureEnabled(Shared.AppFeature.VenmoAndPayPalRewards);



	// MARK: Constructors

	public RewardProtocol() : base(nameof(RewardProtocol)) { }



	// MARK: Public Methods

	public override void CacheLanguageTokens()
	{
		ExecuteMethod(nameof(CacheLanguageTokens),
			() =>
			{
				API.Language.CacheTokenValuesForSections(I18NTokenSection.dashboard,
													 I18NTokenSection.redeem,
													 I18NTokenSection.general);
			});
	}

	/// <summary>
	/// Builds the dashboard goal card. The target is the user's own goal unless that goal is
	/// fulfilled and verified or absent; otherwise it is the next multiple of the progress
	/// interval. It returns null when no user is signed in.
	/// </summary>
	public Task<RewardGoalProgressData> GetRewardGoalProgressDataAsync(bool shouldForceRefresh)
	{
		return ExecuteFunctionAsync(nameof(GetRewardGoalProgressDataAsync),
			async () =>
			{
				var user = API.Application.UserProtocol.CurrentUser;
				if (user is null)
				{
					return null;
				}

				var currentPoints = user.total_points;
				var rewardGoalData = await API.Application.RewardProtocol.GetRewardGoalAsync(shouldForceRefresh);
				int goalPoints;
				int dollarAmount;

				// The max comes from a reward search, and if none are found it falls back to
				// 6,000. The user can set or edit a goal only while their points are below the
				// most expensive goal-eligible reward.
				var maxRewardGoalPoints = await API.Application.RewardProtocol.GetMaxRewardGoalPointsAsync();
				var canSetOrEditReward = currentPoints < maxRewardGoalPoints;

				// A goal that is FulfilledAndVerified is treated as no goal, so the card moves on
				// to the next interval target.
				if (rewardGoalData is not null && rewardGoalData.user_reward_goal_status != UserRewardGoalStatus.FulfilledAndVerified)
				{
					goalPoints = rewardGoalData.points_required;
					dollarAmount = (int)rewardGoalData.reward_value;
				}
				else
				{
					// With an interval of 1000 and 2350 points, the remainder is 350 and the goal
					// is 1000 - 350 + 2350 = 3000, which gives 3000 / 1000 * 5 = $15. An exact
					// multiple such as 2000 has a remainder of 0, so the goal jumps a full
					// interval to 3000.
					var remainder = currentPoints % AppAssumptions.REWARD_GOAL_PROGRESS_INTERVAL;
					goalPoints = AppAssumptions.REWARD_GOAL_PROGRESS_INTERVAL - remainder + currentPoints;
					dollarAmount = (goalPoints / AppAssumptions.REWARD_GOAL_PROGRESS_INTERVAL) * 5;
				}

				// The bottom line is two spans: white "Explore our rewards" followed by blue "
				// here". Font auto-scaling is off so both spans keep the same size.
				var exploreNotSetGoalFormattedStringBottom = new FormattedString();

				exploreNotSetGoalFormattedStringBottom.Spans.Add(new Span()
				{
					Text = Text_Reward_Goal_Explore_Rewards,
					TextColor = ResourcesUtility.GetColorResource("GreyscaleWhite", Colors.White),
					FontAutoScalingEnabled = false
				});

				var exploreRewardsBlueSpan = new Span()
				{
					TextColor = ResourcesUtility.GetColorResource("ColorBlue", Color.FromArgb("#3589F9")),
					Text = Text_Reward_Goal_Explore_Here,
					FontAutoScalingEnabled = false
				};

				exploreNotSetGoalFormattedStringBottom.Spans.Add(exploreRewardsBlueSpan);

				return new RewardGoalProgressData
				{
					GoalPoints = goalPoints,
					DollarAmountText = string.Format(Text_Currency, dollarAmount.ToString()),
					GoalReachedText = Text_Reward_Goal_Reached_Text,
					ProgressPointsText = string.Format(Text_Reward_Goal_Goal_Points_Format, currentPoints.ToString(), goalPoints.ToString()),
					FormattedBottomText = exploreNotSetGoalFormattedStringBottom,
					UserTrackRewardGoal = rewardGoalData,
					CanSetOrEditReward = canSetOrEditReward
				};
			});
	}

	/// <summary>
	/// Returns the current goal only when progress has moved past a new milestone checkpoint since
	/// the last one shown. It returns null in every other case. Each hit records the highest
	/// checkpoint now passed, so the same milestone is not shown twice.
	/// </summary>
	public Task<UserTrackRewardGoalEx> GetRewardGoalMilestoneIfNecessaryAsync()
	{
		return ExecuteFunctionAsync(nameof(GetRewardGoalMilestoneIfNecessaryAsync),
			async () =>
			{
				var rewardGoal = await API.Application.RewardProtocol.GetRewardGoalAsync();
				if (rewardGoal is null || rewardGoal.user_reward_goal_status == Suzy.SDK.Models.UserRewardGoalStatus.FulfilledAndVerified)
				{
					return null;
				}

				// Once the final checkpoint has been recorded, no further milestones can fire for
				// this goal until ClearRewardGoal resets the stored value.
				var lastPercentCrossed = AppPreferencesUtility.GetRewardGoalMilestoneLastPercentCrossed();
				if (lastPercentCrossed == AppAssumptions.REWARD_GOAL_MILESTONE_PERCENTS_TO_CROSS.Last())
				{
					return null;
				}

				var lastPointsTotalShown = AppPreferencesUtility.GetRewardGoalMilestoneLastPointsTotalShown();
				// A stored points total above the goal's cost belongs to an earlier, larger goal,
				// so both milestone preferences are reset to 0.
				if (lastPointsTotalShown > rewardGoal.points_required)
				{
					AppPreferencesUtility.SetRewardGoalMilestoneLastPointsTotalShown(0);
					AppPreferencesUtility.SetRewardGoalMilestoneLastPercentCrossed(0);
				}

				// This is the percentage complete. For example, 600 points against a 2000-point
				// goal gives 30. Anything over 100 means the goal is already exceeded, so no
				// milestone is shown.
				var percentOfCompletion = (double)API.Application.UserProtocol.CurrentUser.total_points / rewardGoal.points_required * 100;
				if (percentOfCompletion > 100)
				{
					return null;
				}

				int percentToCross = 0;
				// Finds the first checkpoint still ahead. With checkpoints 25, 50, 75, 100 and 60
				// percent complete, percentToCross is 75. If none is ahead, it stays 0.
				foreach (var percentCheckpoint in AppAssumptions.REWARD_GOAL_MILESTONE_PERCENTS_TO_CROSS)
				{
					if (percentOfCompletion < percentCheckpoint)
					{
						percentToCross = percentCheckpoint;
						break;
					}
				}

				var lastPercentCrossedIdx = AppAssumptions.REWARD_GOAL_MILESTONE_PERCENTS_TO_CROSS.IndexOf(lastPercentCrossed);
				int nextPercentCrossedIdx = AppAssumptions.REWARD_GOAL_MILESTONE_PERCENTS_TO_CROSS.IndexOf(percentToCross);
				// Index 0 means not even the first checkpoint has been passed. A last index of
				// next - 1 means the checkpoint just behind has already been shown. Continuing the
				// example, if 50 was already recorded (index 1 = 2 - 1), nothing fires.
				if (nextPercentCrossedIdx == 0 || lastPercentCrossedIdx == nextPercentCrossedIdx - 1)
				{
					return null;
				}

				// When no checkpoint is ahead, IndexOf gives -1 and the last checkpoint is
				// recorded. Otherwise the one just behind the next checkpoint is recorded, for
				// example 50 when 75 is next.
				var finalPercentCrossed = nextPercentCrossedIdx == -1 ? AppAssumptions.REWARD_GOAL_MILESTONE_PERCENTS_TO_CROSS.Last() : AppAssumptions.REWARD_GOAL_MILESTONE_PERCENTS_TO_CROSS[nextPercentCrossedIdx - 1];
				AppPreferencesUtility.SetRewardGoalMilestoneLastPercentCrossed(finalPercentCrossed);

				return rewardGoal;
			});
	}

	/// <summary>
	/// While a fetch is still running, a later call receives that same task. In that case its
	/// shouldForceRefresh argument is not used.
	/// </summary>
	public Task<UserTrackRewardGoalEx> GetRewardGoalAsync(bool shouldForceRefresh = false)
	{
		return ExecuteFunctionAsync(nameof(GetRewardGoalAsync),
			() =>
			{
				// Task caching prevents multiple API calls from being made at the same time
				if (_rewardGoalTask is null || _rewardGoalTask.IsCompleted)
				{
					_rewardGoalTask = GetRewardGoalImplAsync(shouldForceRefresh);
				}

				return _rewardGoalTask;
			});
	}

	/// <summary>
	/// Lists goal-eligible rewards the user could afford with their current points, which is the
	/// less-than-or-equal limit. If there is no current user, it logs an error and returns an empty
	/// list.
	/// </summary>
	public Task<List<RewardGroupInfo>> SearchRewardGoalRewardsAsync(string keyword)
	{
		return ExecuteFunctionAsync(nameof(SearchRewardGoalRewardsAsync),
			async () =>
			{
				var user = UserProtocol.CurrentUser;
				if (user is null)
				{
					this.LogError(new ArgumentException("CurrentUser is null from database"), "RewardProtocol.SearchRewardGoalRewardsAsync");
					return new List<RewardGroupInfo>();
				}

				var uiRewardGroups = new List<RewardGroupInfo>();
				var appRewardGroups = new List<Data.Models.Database.RewardGroupInfo>();
				var appTrackRewards = new List<Data.Models.Database.TrackReward>();

				var allTrackRewards = await GetAvailableRewardsForRewardGoalAsync(keyword, user.total_points, LimitationOperator.LessThanOrEqualTo);

				if (allTrackRewards != null)
				{
					// Skips entries with no reward groups, then groups with no track rewards, so
					// no empty group reaches the UI.
					var eligibleRewards = allTrackRewards.Where(t => t.rewards != null && t.rewards.Count > 0).ToList();

					foreach (var rewardWithMetaData in eligibleRewards)
					{
						var filteredRewardGroups = rewardWithMetaData.rewards.Where(t => t.track_rewards != null && t.track_rewards.Length > 0).ToList();
						FilterDisabledRewardsIfNecessary(filteredRewardGroups);

						foreach (var rewardGroup in filteredRewardGroups)
						{
							foreach (var suzyModel in rewardGroup.track_rewards)
							{
								// Each track reward is tagged with its group ID after mapping.
								// This lets the flat appTrackRewards list be regrouped per group
								// below.
								var trackReward = _AppMapping.ToAppModel(suzyModel, (Obvetix.Native.Data.Models.Database.TrackReward)null);
								trackReward.reward_group_id = rewardGroup.reward_group_id;

								appTrackRewards.Add(trackReward);
							}
						}

						appRewardGroups.AddRange(_AppMapping.ToAppModels(filteredRewardGroups));
					}

					foreach (var rewardGroup in appRewardGroups)
					{
						var uiRewardGroup = _UIMapping.ToUIModel(rewardGroup, null);
						var filteredTrackRewards = appTrackRewards.Where(t => t.reward_group_id == rewardGroup.reward_group_id).ToList();
						uiRewardGroup.TrackRewards = _UIMapping.ToUIModels(filteredTrackRewards);

						uiRewardGroups.Add(uiRewardGroup);
					}
				}

				return uiRewardGroups;
			});
	}

	/// <summary>
	/// Creates the goal on the server. On success it stores the mapped goal and stamps the check
	/// time, so GetRewardGoalImplAsync serves it from memory until REWARD_GOAL_CACHE_SECONDS have
	/// passed. The raw SDK response is returned either way.
	/// </summary>
	public Task<ItemResult<UserTrackRewardGoal, Suzy.SDK.Models.TrackReward>> SetRewardGoalAsync(Data.Models.UI.Rewards.TrackReward reward)
	{
		return ExecuteFunctionAsync(nameof(SetRewardGoalAsync),
			async () =>
			{
				var input = new RewardGoalInput { track_reward_id = reward.TrackRewardID };
				var response = await SDK.CreateRewardGoalAsync(input);

				if (response.IsSuccessResult())
				{
					var rewardGoal = _SDKMapping.ToUIModel(response.item, response.meta);

					_rewardGoal = rewardGoal;
					AppPreferencesUtility.SetLastRewardGoalCheckDateTimeUtc(DateTime.UtcNow);
				}
				return response;
			});
	}

	public Task<ActionResult> DeleteRewardGoalAsync(Guid userTrackRewardGoalID)
	{
		return ExecuteFunctionAsync(nameof(DeleteRewardGoalAsync),
			async () =>
			{
				// Local state is cleared and RewardGoalRemovedMessage is sent only after the
				// server confirms the delete.
				var response = await SDK.DeleteRewardGoalAsync(userTrackRewardGoalID);
				if (response.IsSuccessResult())
				{
					ClearRewardGoal();
					Messaging.Send<RewardGoalRemovedMessage>();
				}
				return response;
			});
	}

	public Task<int> GetMaxRewardGoalPointsAsync()
	{
		return ExecuteFunctionAsync(nameof(GetMaxRewardGoalPointsAsync),
			async () =>
			{
				var rewards = await SearchRewardGoalRewardsAsync(string.Empty);
				if (rewards != null && rewards.Count > 0)
				{
					// Picks the group with the highest MaxPoints among those returned by
					// SearchRewardGoalRewardsAsync. That search is limited to the user's current
					// points.
					var summaryReward = rewards.OrderByDescending(rewardInfo => rewardInfo.MaxPoints).First();
					return summaryReward.MaxPoints;
				}

				return 6_000;
			});
	}

	/// <summary>
	/// Drops the in-memory goal and resets the check time, milestone progress and the goal-reached
	/// flag, so the next goal starts with no cache and no milestones shown.
	/// </summary>
	public void ClearRewardGoal()
	{
		ExecuteMethod(nameof(ClearRewardGoal),
			() =>
			{
				_rewardGoal = null;
				AppPreferencesUtility.SetLastRewardGoalCheckDateTimeUtc(default);
				AppPreferencesUtility.SetRewardGoalMilestoneLastPointsTotalShown(0);
				AppPreferencesUtility.SetRewardGoalMilestoneLastPercentCrossed(0);
				AppPreferencesUtility.SetHasShownRewardGoalReached(false);
			});
	}



	// MARK: Redeem Status Card Methods

	public void CacheRedeemStatusCards(List<RedeemStatusCard> redeemStatusCards)
	{
		ExecuteMethod(nameof(CacheRedeemStatusCards),
			() =>
			{
				// Caching, reading and replacing the redeem status cards all go through the
				// application cache.
				Cache.AddToRedeemStatusCards(redeemStatusCards);
			});
	}

	public List<RedeemStatusCard> GetRedeemStatusCards()
	{
		return ExecuteFunction(nameof(GetRedeemStatusCards),
			() =>
			{
				return Cache.GetCachedRedeemStatusCards();
			});
	}

	/// <summary>
	/// Reads every reward group from the local database without an age check. Disabled groups are
	/// removed and each remaining group gets its track rewards from the database.
	/// </summary>
	public List<RewardGroupInfo> GetAllRewardGroupsFromLocal()
	{
		return ExecuteFunction(nameof(GetAllRewardGroupsFromLocal),
			() =>
			{
				var filteredRewards = Database.GetRewardGroupsByCategory();
				var uiRewardGroups = new List<RewardGroupInfo>();

				FilterDisabledRewardsIfNecessary(filteredRewards);

				foreach (var rewardGroup in filteredRewards)
				{
					var uiRewardGroup = _UIMapping.ToUIModel(rewardGroup, null);
					var filteredTrackRewards = Database.GetTrackRewardsByRewardGroup(rewardGroup.reward_group_id);
					uiRewardGroup.TrackRewards = _UIMapping.ToUIModels(filteredTrackRewards);

					uiRewardGroups.Add(uiRewardGroup);
				}

				return uiRewardGroups;
			});
	}

	/// <summary>
	/// Returns reward groups, using the local database when the catalog was refreshed recently and
	/// the query is not a search; otherwise it calls the SDK. Cancellation at any checkpoint
	/// returns an empty list rather than throwing.
	/// </summary>
	public Task<List<RewardGroupInfo>> SearchRewardsAsync(string keyword, CancellationToken cancellationToken, RewardCategory? rewardCategory = null)
	{
		return ExecuteFunctionAsync(nameof(SearchRewardsAsync),
			async () =>
			{
				var emptyResponse = new List<RewardGroupInfo>();

				if (cancellationToken.IsCancellationRequested)
				{
					return emptyResponse;
				}

				var isSearching = !string.IsNullOrWhiteSpace(keyword);
				var lastRewardsRedeemRefreshDate = AppPreferencesUtility.GetLastRedeemRewardsRefreshDate();
				// int.MaxValue stands for "never refreshed", so the local path below is skipped.
				// The cast truncates, so a refresh 2.9 days ago counts as 2 days.
				var redeemRewardsCacheInDays = int.MaxValue;
				if (lastRewardsRedeemRefreshDate != null)
				{
					var redeemRewardsCacheTimespan = DateTime.UtcNow - lastRewardsRedeemRefreshDate.Value;
					redeemRewardsCacheInDays = (int)redeemRewardsCacheTimespan.TotalDays;
				}

				if (cancellationToken.IsCancellationRequested)
				{
					return emptyResponse;
				}

				var uiRewardGroups = new List<RewardGroupInfo>();

				// Get data from the local database if we're able
				if (!isSearching && redeemRewardsCacheInDays < AppAssumptions.REDEEM_REWARDS_CACHE_DAYS)
				{
					if (cancellationToken.IsCancellationRequested)
					{
						return emptyResponse;
					}

					// The category filter applies to groups only. Track rewards are loaded in full
					// and matched to each group by reward_group_id.
					var filteredRewards = Database.GetRewardGroupsByCategory(rewardCategory);
					var allTrackRewards = Database.GetAllTrackRewards();

					FilterDisabledRewardsIfNecessary(filteredRewards);

					if (cancellationToken.IsCancellationRequested)
					{
						return emptyResponse;
					}

					foreach (var rewardGroup in filteredRewards)
					{
						if (cancellationToken.IsCancellationRequested)
						{
							return emptyResponse;
						}

						var uiRewardGroup = _UIMapping.ToUIModel(rewardGroup, null);
						var filteredTrackRewards = allTrackRewards.Where(t => t.reward_group_id == rewardGroup.reward_group_id).ToList();
						uiRewardGroup.TrackRewards = _UIMapping.ToUIModels(filteredTrackRewards);

						uiRewardGroups.Add(uiRewardGroup);
					}

					// Only use local data if we have it
					if (uiRewardGroups.Count > 0)
					{
						return uiRewardGroups;
					}

					// If we have no UI reward groups then either the cache is expired, was never fetched, or there are no rewards available
					// so we hit our API to get the most up to date data
				}

				// This SDK search is reached for searches, for stale or missing caches, and when
				// the local database returned no groups.
				var response = await SDK.SearchRewardsAsync(keyword, rewardCategory);
				if (!response.IsSuccessResult() || cancellationToken.IsCancellationRequested)
				{
					return emptyResponse;
				}

				// Map Suzy models to Db models
				var appRewardGroups = new List<Data.Models.Database.RewardGroupInfo>();
				var appTrackRewards = new List<Data.Models.Database.TrackReward>();

				// Applies the same flattening as SearchRewardGoalRewardsAsync: empty entries and
				// groups are dropped, and each track reward is tagged with its group ID.
				var eligibleRewards = response.items.Where(t => t.rewards != null && t.rewards.Count > 0).ToList();

				foreach (var rewardWithMetaData in eligibleRewards)
				{
					if (cancellationToken.IsCancellationRequested)
					{
						return emptyResponse;
					}
					var rewards = rewardWithMetaData.rewards.Where(t => t.track_rewards != null && t.track_rewards.Length > 0).ToList();

					FilterDisabledRewardsIfNecessary(rewards);

					// Process track rewards
					foreach (var rewardGroup in rewards)
					{
						if (cancellationToken.IsCancellationRequested)
						{
							return emptyResponse;
						}

						foreach (var track in rewardGroup.track_rewards)
						{
							if (cancellationToken.IsCancellationRequested)
							{
								return emptyResponse;
							}

							var trackReward = _AppMapping.ToAppModel(track, (Obvetix.Native.Data.Models.Database.TrackReward)null);
							trackReward.reward_group_id = rewardGroup.reward_group_id;

							appTrackRewards.Add(trackReward);
						}
					}

					// Process reward groups
					appRewardGroups.AddRange(_AppMapping.ToAppModels(rewards));
				}

				if (cancellationToken.IsCancellationRequested)
				{
					return emptyResponse;
				}

				// Save data locally
				if (!isSearching)
				{
					// Replace all rewards in the db while ignoring searched rewards
					appRewardGroups = Database.UpdateRewardGroups(appRewardGroups);
					// Only unfiltered results replace the local tables. The returned lists are
					// then used in place of the mapped ones for building the UI models.
					appTrackRewards = Database.UpdateTrackRewards(appTrackRewards);
				}

				if (cancellationToken.IsCancellationRequested)
				{
					return emptyResponse;
				}

				foreach (var rewardGroup in appRewardGroups)
				{
					if (cancellationToken.IsCancellationRequested)
					{
						return emptyResponse;
					}

					// Map reward groups for UI
					var uiRewardGroup = _UIMapping.ToUIModel(rewardGroup, null);
					// Here matching is on the UI model's RewardGroupID, which is mapped from the
					// group's reward_group_id.
					var filteredTrackRewards = appTrackRewards.Where(t => t.reward_group_id == uiRewardGroup.RewardGroupID).ToList();
					uiRewardGroup.TrackRewards = _UIMapping.ToUIModels(filteredTrackRewards);

					uiRewardGroups.Add(uiRewardGroup);
				}

				if (cancellationToken.IsCancellationRequested)
				{
					return emptyResponse;
				}

				// Cache our last refresh
				if (!isSearching)
				{
					// The refresh date is stamped only for unfiltered results, so searches never
					// extend the local cache's lifetime.
					AppPreferencesUtility.SetLastRedeemRewardsRefreshDate(DateTime.UtcNow);
				}

				return uiRewardGroups;
			});
	}

	public Task<RewardGroupInfo> GetRewardGroupAsync(Guid rewardGroupID)
	{
		return ExecuteFunctionAsync(nameof(GetRewardGroupAsync),
			async () =>
			{
				// This token source is never cancelled, so the search always runs to completion.
				// An empty keyword lets the result come from the local database.
				var cancellationTokenSource = new CancellationTokenSource();

				var trackRewards = await SearchRewardsAsync(string.Empty, cancellationTokenSource.Token);
				if (trackRewards == null)
				{
					return null;
				}

				return trackRewards.FirstOrDefault(r => r.RewardGroupID == rewardGroupID);
			});
	}

	public Task<RewardGroupInfo> GetRewardGroupAsync(string brandName)
	{
		return ExecuteFunctionAsync(nameof(GetRewardGroupAsync),
			async () =>
			{
				// Strips ".com" so that "brand.com" searches as "brand". The match below is a
				// case-sensitive substring check against the group name.
				brandName = brandName.Replace(".com", "");
				var cancellationTokenSource = new CancellationTokenSource();

				var rewards = await SearchRewardsAsync(brandName, cancellationTokenSource.Token);
				if (rewards == null)
				{
					return null;
				}

				return rewards.FirstOrDefault(r => r.RewardGroupName.Contains(brandName));
			});
	}

	/// <summary>
	/// On a failed SDK call this returns an empty list, so callers can iterate the result without a
	/// null check.
	/// </summary>
	public Task<List<CompositeTrackReward>> GetAvailableRewardsForRewardGoalAsync(string keyword, int points, LimitationOperator limitationOperator)
	{
		return ExecuteFunctionAsync(nameof(GetAvailableRewardsForRewardGoalAsync),
			async () =>
			{
				var response = await SDK.GetAvailableRewardsForRewardGoalAsync(keyword, points, limitationOperator);
				if (response.IsSuccessResult())
				{
					return response.items;
				}

				return new List<CompositeTrackReward>();
			});
	}

	/// <summary>
	/// The request and redeem-verification methods below pass straight through to the SDK with no
	/// local state changes.
	/// </summary>
	public Task<ItemResult<UserSlim, string, InteractionResultDetail>> RequestRewardAsync(Guid rewardID)
	{
		return ExecuteFunctionAsync(nameof(RequestRewardAsync),
			async () =>
			{
				return await SDK.RequestRewardAsync(rewardID);
			});
	}

	public Task<ItemResult<UserTrackRewardSlim>> VerifyRedeemStartAsync(UserTrackRewardSlim userTrackReward)
	{
		return ExecuteFunctionAsync(nameof(VerifyRedeemStartAsync),
			async () =>
			{
				// Only the ID of the track reward is sent. A null userTrackReward throws before
				// the SDK call is made.
				return await SDK.VerifyRedeemStartAsync(userTrackReward.user_track_reward_id);
			});
	}

	public Task<ItemResult<UserSlim, string, InteractionResultDetail>> VerifyRedeemCompleteAsync(UserTrackRewardSlim userTrackReward, string verificationCode)
	{
		return ExecuteFunctionAsync(nameof(VerifyRedeemCompleteAsync),
			async () =>
			{
				return await SDK.VerifyRedeemCompleteAsync(userTrackReward.user_track_reward_id, verificationCode);
			});
	}

	public Task<ItemResult<UserTrackRewardSlim>> GetRedeemCardDetailStatusAsync(Guid id)
	{
		return ExecuteFunctionAsync(nameof(GetRedeemCardDetailStatusAsync),
			async () =>
			{
				return await SDK.GetRedeemCardDetailStatusAsync(id);
			});
	}

	/// <summary>
	/// skipCount is passed to the SDK call.
	/// </summary>
	public Task<ListResult<UserTrackRewardSlim>> GetRedeemCardStatusesAsync(int skipCount = 0)
	{
		return ExecuteFunctionAsync(nameof(GetRedeemCardStatusesAsync),
			async () =>
			{
				return await SDK.GetRedeemCardStatusesAsync(skipCount);
			});
	}

	public void ReplaceRedeemStatusCardsLocally(List<RedeemStatusCard> cards)
	{
		ExecuteMethod(nameof(ReplaceRedeemStatusCardsLocally),
			() =>
			{
				// Same cache as CacheRedeemStatusCards, reached through API.Application.Data
				// instead of the base class's Cache.
				API.Application.Data.Cache.ReplaceRedeemStatusCards(cards);
			});
	}

	public List<RedeemStatusCard> GetRedeemStatusCardsLocally()
	{
		return ExecuteFunction(nameof(GetRedeemStatusCardsLocally),
			() =>
			{
				return API.Application.Data.Cache.GetCachedRedeemStatusCards();
			});
	}



	// MARK: Private Methods

	private void FilterDisabledRewardsIfNecessary(List<RewardGroup> rewardGroups)
	{
		ExecuteMethod(nameof(FilterDisabledRewardsIfNecessary),
			() =>
			{
				if (!IsVisaRewardEnabled)
				{
					rewardGroups.RemoveAll(rewardGroup => rewardGroup.IsVisaRewardGroup());
				}

				if (!IsVenmoAndPayPalRewardEnabled)
				{
					rewardGroups.RemoveAll(rewardGroup => rewardGroup.IsVenmoOrPaypalRewardGroup());
				}
			});
	}

	/// <summary>
	/// The same filtering as the overload above, applied to database models, for the local-database
	/// paths.
	/// </summary>
	private void FilterDisabledRewardsIfNecessary(List<Data.Models.Database.RewardGroupInfo> rewardGroups)
	{
		ExecuteMethod(nameof(FilterDisabledRewardsIfNecessary),
			() =>
			{
				if (!IsVisaRewardEnabled)
				{
					rewardGroups.RemoveAll(rewardGroup => rewardGroup.IsVisaRewardGroup());
				}

				if (!IsVenmoAndPayPalRewardEnabled)
				{
					rewardGroups.RemoveAll(rewardGroup => rewardGroup.IsVenmoOrPaypalRewardGroup());
				}
			});
	}

	/// <summary>
	/// Serves the in-memory goal only when a check time exists, no refresh is forced, a goal is
	/// held, and REWARD_GOAL_CACHE_SECONDS have not passed. Otherwise it fetches from the SDK.
	/// </summary>
	private Task<UserTrackRewardGoalEx> GetRewardGoalImplAsync(bool shouldForceRefresh)
	{
		return ExecuteFunctionAsync(nameof(GetRewardGoalImplAsync),
			async () =>
			{
				var lastRewardGoalCheckTime = AppPreferencesUtility.GetLastRewardGoalCheckDateTimeUtc();
				if (lastRewardGoalCheckTime is not null && !shouldForceRefresh && _rewardGoal is not null)
				{
					var cachedRewardGoalExpirationTime = lastRewardGoalCheckTime.Value.AddSeconds(AppAssumptions.REWARD_GOAL_CACHE_SECONDS);

					// Compare current time (utc) with cached goal's expiration time - return cached goal if cache is not expired
					if (DateTime.UtcNow < cachedRewardGoalExpirationTime)
					{
						return _rewardGoal;
					}
				}

				var result = await SDK.GetRewardGoalAsync();
				if (!result.IsSuccessResult())
				{
					// On failure the previous goal, or null, is returned rather than an error, so
					// the dashboard keeps showing the last known goal.
					return _rewardGoal; // API call failed, return cached goal (may not be up to date)
				}

				_rewardGoal = _SDKMapping.ToUIModel(result.item, result.meta);
				// The check time is stamped only for an active goal. A missing or
				// fulfilled-and-verified goal leaves the stamp as it was.
				if (_rewardGoal is not null && _rewardGoal.user_reward_goal_status != Suzy.SDK.Models.UserRewardGoalStatus.FulfilledAndVerified)
				{
					AppPreferencesUtility.SetLastRewardGoalCheckDateTimeUtc(DateTime.UtcNow);
				}

				// Return new goal
				return _rewardGoal;
			});
	}
}
