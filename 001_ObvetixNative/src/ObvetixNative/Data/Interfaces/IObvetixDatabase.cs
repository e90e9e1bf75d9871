/*
 * Declares the local Realm-backed store: creating the database, reading and replacing the user,
 * app state and config, generic get-all, add and replace-all for any RealmObject type, and keyed
 * operations on data caches, reward groups, track rewards, missions, monadic variants and tiles.
 * The using aliases make Tile, TrackReward, RewardGroupInfo and State mean the Database models
 * here, so SDK or UI types with those names must be written out in full.
 */
using System;
using System.Collections.Generic;
using Obvetix.Native.Data.Models.Database;
using Realms;
using Suzy.SDK;
using Suzy.SDK.Models;
using Tile = Obvetix.Native.Data.Models.Database.Tile;
using TrackReward = Obvetix.Native.Data.Models.Database.TrackReward;
using RewardGroupInfo = Obvetix.Native.Data.Models.Database.RewardGroupInfo;
using State = Obvetix.Native.Data.Models.Database.State;

namespace Obvetix.Native.Data.Interfaces
{
    public interface IObvetixDatabase
    {
        /// <summary>
        /// Returns the Realm instance; destroyFirst is optional and stays false unless a caller
        /// passes it.
        /// </summary>
        Realm CreateDatabaseIfNecessary(bool destroyFirst = false);

        /// <summary>
        /// Clears the Cache DB table and the Monadic table
        /// We need this for regulatory in Korea, since
        /// people can request to be forgotten
        /// </summary>
        void ResetAllDataCache();

        User GetUser();
        User ReplaceUser(UserSlim user, bool shouldReplaceApiKeyAndSecret);
        State UpdateAppStateSwatchOffset(int uiConfigSwatchLength);
        State SetAppStateMissionRetrievedDate(DateTimeOffset? utcDate);
        /// <summary>
        /// The RealmObject constraint limits this method, the generic ReplaceAll and Add to types
        /// Realm can store.
        /// </summary>
        List<TModel> GetAll<TModel>() where TModel : RealmObject;
        DataCache GetDataCache(string cacheType);
        void ReplaceAll<TModel>(List<TModel> models) where TModel : RealmObject;
        void ReplaceDataCache(DataCache dataCache);
        DataCache UpdateDataCacheDate(string cacheType, DateTimeOffset dateTime);
        void Add<TModel>(TModel model) where TModel : RealmObject;
        Config EnsureAppConfig();
        void EnsureDefaultData(bool force = false);
        void SetAppConfigDate(DateTimeOffset checked_utc);
        Config ReplaceAppConfig(AppConfig config);

        /// <summary>
        /// Returns all reward groups in the database. If rewardCategory is omitted, results will show all reward caegories.
        /// </summary>
        /// <param name="rewardCategory"></param>
        List<RewardGroupInfo> GetRewardGroupsByCategory(RewardCategory? rewardCategory=null);
        List<RewardGroupInfo> UpdateRewardGroups(List<RewardGroupInfo> rewardGroups);
        List<TrackReward> GetAllTrackRewards();
        List<TrackReward> GetTrackRewardsByRewardGroup(Guid rewardGroupID);
        List<TrackReward> UpdateTrackRewards(List<TrackReward> trackRewards);
        /// <summary>
        /// Takes unstarted and started missions as two separate lists, matching the two getters
        /// that follow.
        /// </summary>
        void ReplaceMissions(List<Mission> not_started_missions, List<Mission> have_started_missions);
        List<Mission> GetUnstartedMissions();
        List<Mission> GetMissionsInProgress();
        void MarkMissionInUse(string mission_id, DateTimeOffset? date_time_mark);
        void MarkMissionHasStarted(string mission_id, bool has_started);
        void DeleteMission(string mission_id);
        Mission UpsertMission(Mission mission);
        Mission GetMissionById(string mission_id);
        int GetMissionsCount();
        void ReplaceMonadicVariant(string mission_id, string variant_id);
        Monadic GetMonadic(string mission_id);
        List<Tile> GetAllTiles();
        /// <summary>
        /// Accepts UI tiles, written out in full because Tile is aliased to the Database model, and
        /// returns Database tiles.
        /// </summary>
        List<Tile> ReplaceAllTiles(List<Obvetix.Native.Data.Models.UI.Tile> tiles);
        /// <summary>
        /// Tiles are keyed by integer position here and in GetTile.
        /// </summary>
        Tile ReplaceTile(int position, Tile updatedTile);
        Tile GetTile(int position);
        StateProvience GetStateProvinceByStateId(string state_id);
        State EnsureAppState();
    }
}
