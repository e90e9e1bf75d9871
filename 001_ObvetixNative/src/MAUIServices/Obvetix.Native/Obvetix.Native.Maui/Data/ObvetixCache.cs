/*
 * Caches lists of reference data, such as countries, states and ethnicities, in the local Realm
 * database and serves them as UI models. Each Fetch method hands FetchAsync a cache key, an
 * expiration and an SDK call. FetchAsync uses a per-key DataCache timestamp to decide whether to
 * return stored rows, call the remote source, or both. The caller then converts the database
 * models to UI models. Redeem status cards skip that timestamp logic and are stored or read
 * directly. ObvetixCacheAssumptions supplies the keys and lifetimes the Fetch methods pass in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Obvetix.Native.Core;
using Obvetix.Native.Data.Interfaces;
using Obvetix.Native.Data.Models.UI;
using Realms;

namespace Obvetix.Native.Data
{
    /// <summary>
    /// Every public method wraps its body in a local function and runs it through the base class's
    /// ExecuteMethod or ExecuteFunction helpers, passing its own name.
    /// </summary>
    public class ObvetixCache: BaseClass, IObvetixCache
    {
        public ObvetixCache(): base(nameof(ObvetixCache))
        {
        }

        #region RedeemStatusCard
        /// <summary>
        /// Converts the UI cards to database models and adds them one at a time, leaving existing
        /// cards in place, unlike ReplaceRedeemStatusCards, which swaps the whole set.
        /// </summary>
        public void AddToRedeemStatusCards(List<RedeemStatusCard> uiRedeemStatusCardList)
        {
            void action()
            {
                List<Models.Database.RedeemStatusCard> appRedeemStatusCardList = uiRedeemStatusCardList.ToAppModels();
                foreach (Models.Database.RedeemStatusCard appRedeemStatusCard in appRedeemStatusCardList)
                {
                    API.Application.Data.Database.Add(appRedeemStatusCard);
                }
            }
            ExecuteMethod(nameof(AddToRedeemStatusCards), action);
        }
        /// <summary>
        /// Reads every stored card and converts it to the UI model; no DataCache timestamp or
        /// remote call is involved.
        /// </summary>
        public List<RedeemStatusCard> GetCachedRedeemStatusCards()
        {
            List<RedeemStatusCard> function() => API.Application.Data.Database.GetAll<Models.Database.RedeemStatusCard>().ToUIModels();
            return ExecuteFunction(nameof(GetCachedRedeemStatusCards), function);
        }
        public void ReplaceRedeemStatusCards(List<RedeemStatusCard> uiRedeemStatusCardList)
        {
            void action()
            {
                List<Models.Database.RedeemStatusCard>? appRedeemStatusCardList = uiRedeemStatusCardList.ToAppModels();
                // A null conversion result leaves the stored cards untouched instead of replacing
                // them.
                if (appRedeemStatusCardList != null)
                {
                    API.Application.Data.Database.ReplaceAll(appRedeemStatusCardList);
                }
            }
            ExecuteMethod(nameof(ReplaceRedeemStatusCards), action);
        }
        #endregion

        #region Country
        /// <summary>
        /// Countries follow the shared FetchAsync rules with a 30-day lifetime and keep the order
        /// FetchAsync returns.
        /// </summary>
        public Task<List<Country>> FetchCountriesAsync(bool allowStale)
        {
            async Task<List<Country>> function()
            {
                List<Models.Database.Country> appCountryList = await FetchAsync<Models.Database.Country>(allowStale, ObvetixCacheAssumptions.CountryKey, ObvetixCacheAssumptions.CountryExpiration, API.Application.Data.SDK.GetCountriesAsync);
                List<Country> uiCounteryList = appCountryList.ToUIModels();
                return uiCounteryList;
            }
            return ExecuteFunctionAsync(nameof(FetchCountriesAsync), function);
        }
        #endregion

        #region StateProvience
        public Task<List<Models.UI.StateProvience>> FetchStatesAsync(bool allowStale)
        {
            async Task<List<Models.UI.StateProvience>> function()
            {
                List<Models.Database.StateProvience> appArray = await FetchAsync<Models.Database.StateProvience>(allowStale, ObvetixCacheAssumptions.StateProvienceKey, ObvetixCacheAssumptions.StateProvienceExpiration, API.Application.Data.SDK.GetStatesAsync);
                // States are sorted by state_long after conversion, so callers get that order
                // whether the rows came from the remote call or the database.
                List<Models.UI.StateProvience> uiArray = appArray.ToUIModels().OrderBy(st => st.state_long).ToList();
                return uiArray;
            }
            return ExecuteFunctionAsync(nameof(FetchStatesAsync), function);
        }
        #endregion

        #region Parenting
        public Task<List<Parenting>> FetchParentingAsync(bool allowStale)
        {
            async Task<List<Parenting>> function()
            {
                List<Models.Database.Parenting> appArray = await FetchAsync<Models.Database.Parenting>(allowStale, ObvetixCacheAssumptions.ParentingKey, ObvetixCacheAssumptions.ParentingExpiration, API.Application.Data.SDK.GetParentingsAsync);
                List<Parenting> uiArray = appArray.ToUIModels();
                return uiArray;
            }
            return ExecuteFunctionAsync(nameof(FetchParentingAsync), function);
        }
        #endregion

        #region Ethnicity
        public Task<List<Ethnicity>> FetchEthnicitiesAsync(bool allowStale)
        {
            async Task<List<Ethnicity>> function()
            {
                List<Models.Database.Ethnicity> appArray = await FetchAsync<Models.Database.Ethnicity>(allowStale, ObvetixCacheAssumptions.EthnicityKey, ObvetixCacheAssumptions.EthnicityExpiration, API.Application.Data.SDK.GetEthnicitiesAsync);
                // Ethnicities are ordered by priority rather than by the order stored or fetched.
                List<Ethnicity> uiArray = appArray.ToUIModels().OrderBy(eth => eth.priority).ToList();
                return uiArray;
            }
            return ExecuteFunctionAsync(nameof(FetchEthnicitiesAsync), function);
        }
        #endregion

        #region Relationship
        public Task<List<Relationship>> FetchRelationshipsAsync(bool allowStale)
        {
            async Task<List<Relationship>> function()
            {
                List<Models.Database.Relationship> appArray = await FetchAsync<Models.Database.Relationship>(allowStale, ObvetixCacheAssumptions.RelationshipKey, ObvetixCacheAssumptions.RelationshipExpiration, API.Application.Data.SDK.GetRelationshipsAsync);
                List<Relationship> uiArray = appArray.ToUIModels();
                return uiArray;
            }
            return ExecuteFunctionAsync(nameof(FetchRelationshipsAsync), function);
        }
        #endregion

        #region Education
        public Task<List<Education>> FetchEducationLevelsAsync(bool allowStale)
        {
            async Task<List<Education>> function()
            {
                List<Models.Database.Education> appArray = await FetchAsync<Models.Database.Education>(allowStale, ObvetixCacheAssumptions.EducationKey, ObvetixCacheAssumptions.EducationExpiration, API.Application.Data.SDK.GetEducationLevelsAsync);
                List<Education> uiArray = appArray.ToUIModels();
                return uiArray;
            }
            return ExecuteFunctionAsync(nameof(FetchEducationLevelsAsync), function);
        }
        #endregion

        #region Household
        public Task<List<Household>> FetchHouseholdsAsync(bool allowStale)
        {
            async Task<List<Household>> function()
            {
                List<Models.Database.Household> appArray = await FetchAsync<Models.Database.Household>(allowStale, ObvetixCacheAssumptions.HouseholdKey, ObvetixCacheAssumptions.HouseholdExpiration, API.Application.Data.SDK.GetHouseholdsAsync);
                List<Household> uiArray = appArray.ToUIModels();
                return uiArray;
            }
            return ExecuteFunctionAsync(nameof(FetchHouseholdsAsync), function);
        }
        #endregion

        #region IncomeLevel
        public Task<List<IncomeLevel>> FetchIncomeLevelsAsync(bool allowStale)
        {
            async Task<List<IncomeLevel>> function()
            {
                List<Models.Database.IncomeLevel> appArray = await FetchAsync<Models.Database.IncomeLevel>(allowStale, ObvetixCacheAssumptions.IncomeLevelKey, ObvetixCacheAssumptions.IncomeLevelExpiration, API.Application.Data.SDK.GetIncomeLevelsAsync);
                List<IncomeLevel> uiArray = appArray.ToUIModels();
                return uiArray;
            }
            return ExecuteFunctionAsync(nameof(FetchIncomeLevelsAsync), function);
        }
        #endregion

        #region Employment
        public Task<List<Employment>> FetchEmploymentsAsync(bool allowStale)
        {
            async Task<List<Employment>> function()
            {
                List<Models.Database.Employment> appArray = await FetchAsync<Models.Database.Employment>(allowStale, ObvetixCacheAssumptions.EmploymentKey, ObvetixCacheAssumptions.EmploymentExpiration, API.Application.Data.SDK.GetEmploymentAsync);
                List<Employment> uiArray = appArray.ToUIModels();
                return uiArray;
            }
            return ExecuteFunctionAsync(nameof(FetchEmploymentsAsync), function);
        }
        #endregion

        #region CountryCode
        public Task<List<CountryCode>> FetchCountryCodesAsync(bool allowStale)
        {
            async Task<List<CountryCode>> function()
            {
                List<Models.Database.CountryCode> appArray = await FetchAsync<Models.Database.CountryCode>(allowStale, ObvetixCacheAssumptions.CountryCodeKey, ObvetixCacheAssumptions.CountryCodeExpiration, API.Application.Data.SDK.GetCountryCodesAsync);
                List<CountryCode> uiArray = appArray.ToUIModels();
                return uiArray;
            }
            return ExecuteFunctionAsync(nameof(FetchCountryCodesAsync), function);
        }
        #endregion

        #region SpecialTiles
        /// <summary>
        /// Special tiles have the shortest lifetime, 24 hours, so they go stale far sooner than the
        /// 7- and 30-day lists.
        /// </summary>
        public Task<List<SpecialTileInfo>> FetchSpecialTilesAsync(bool allowStale)
        {
            async Task<List<SpecialTileInfo>> function()
            {
                List<Models.Database.SpecialTileInfo> appArray = await FetchAsync<Models.Database.SpecialTileInfo>(allowStale, ObvetixCacheAssumptions.SpecialTilesKey, ObvetixCacheAssumptions.SpecialTilesExpiration, API.Application.Data.SDK.GetSpecialTilesAsync);
                List<SpecialTileInfo> uiArray = appArray.ToUIModels();
                return uiArray;
            }
            return ExecuteFunctionAsync(nameof(FetchSpecialTilesAsync), function);
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Calls fetch only when force is set, no DataCache row exists for key, or the row is older
        /// than expiration and allowStale is false. Otherwise it serves the database copy and, if
        /// that copy is stale, refreshes it in the background. Example: with a 24-hour expiration
        /// and a cache_date 30 hours ago the data is stale, so allowStale true returns the old rows
        /// at once, while allowStale false waits for the remote call.
        /// </summary>
        protected Task<List<TAppModel>> FetchAsync<TAppModel>(bool allowStale, string key, TimeSpan expiration, Func<Task<List<TAppModel>>> fetch, bool force=false) where TAppModel : RealmObject
        {
            async Task<List<TAppModel>> function()
            {
                // Set up Return
                List<TAppModel> disconnectedData = [];

                // Check Stale Status
                bool isStaleCacheData = false;
                // The DataCache row for key records when the list was last stored; no row means it
                // was never cached, which forces a remote fetch.
                Models.Database.DataCache? modelCache = API.Application.Data.Database.GetDataCache(key);
                if (modelCache != null)
                {
                    // Age is measured in UTC and must be strictly greater than expiration, so data
                    // exactly expiration old still counts as fresh.
                    TimeSpan timeSpan = DateTimeOffset.UtcNow - modelCache.cache_date;
                    isStaleCacheData = timeSpan > expiration;
                }

                // Fetch From Remote
                if (force || modelCache == null || (isStaleCacheData && !allowStale))
                {
                    // Fetch Task
                    List<TAppModel> appArray = await fetch.Invoke();

                    // Return Cache
                    if (appArray == null || appArray.Count == 0)
                    {
                        // A null or empty remote result never overwrites stored rows. Stored rows
                        // are returned only when allowStale is set and the data is not stale,
                        // which in this branch means force on fresh data or no DataCache row.
                        // Every other case returns an empty list.
                        if (allowStale && !isStaleCacheData)
                        {
                            disconnectedData = GetCachedData<TAppModel>();
                        }
                        return disconnectedData;
                    }

                    // Cache
                    if (modelCache == null)
                    {
                        // The first successful fetch for a key creates its DataCache row with a
                        // new GUID id; later fetches only move cache_date forward.
                        modelCache = new Models.Database.DataCache
                        {
                            cache_type = key,
                            cache_id = Guid.NewGuid().ToString(),
                            cache_date = DateTimeOffset.UtcNow
                        };
                    }
                    else
                    {
                        modelCache.cache_date = DateTimeOffset.UtcNow;
                    }
                    // The returned list is built from appArray before it is written, and the
                    // DataCache row is saved after ReplaceAll, so the timestamp only advances once
                    // the data has been replaced.
                    disconnectedData = appArray.ToDisconnectedRealmObjects();
                    API.Application.Data.Database.ReplaceAll(appArray);
                    API.Application.Data.Database.ReplaceDataCache(modelCache);
                    return disconnectedData;
                }
                else
                {
                    // Cache Fetch
                    if (isStaleCacheData)
                    {
                        // Fetch in background so we finish returning stale data
                        CacheAsync(key, fetch).SafeFireAndForget();
                    }

                    // Return from cache regardless of stale
                    disconnectedData = GetCachedData<TAppModel>();
                    // This call does not wait for the background refresh, so a stale read can
                    // return the old rows and the refreshed rows appear on a later call.
                    return disconnectedData;
                }
            }

            return ExecuteFunctionAsync(nameof(FetchAsync), function);
        }
        /// <summary>
        /// Refreshes in the background for stale reads. It fetches again and, only on a non-empty
        /// result, moves the key's DataCache date to now, replaces the stored rows and saves that
        /// DataCache row. It takes the row from UpdateDataCacheDate rather than creating one.
        /// </summary>
        protected Task CacheAsync<TAppModel>(string key, Func<Task<List<TAppModel>>> fetch) where TAppModel : RealmObject
        {
            async Task action()
            {
                List<TAppModel> appArray = await fetch.Invoke();
                // The old rows and old date are kept, so the data stays stale and a later
                // allowStale read starts another refresh.
                if (appArray == null || appArray.Count == 0)
                {
                    // No Changes
                    return;
                }

                Models.Database.DataCache cache = API.Application.Data.Database.UpdateDataCacheDate(key, DateTimeOffset.UtcNow);
                API.Application.Data.Database.ReplaceAll(appArray);
                API.Application.Data.Database.ReplaceDataCache(cache);
            }
            return ExecuteMethodAsync(nameof(CacheAsync), action);
        }
        /// <summary>
        /// Reads every stored row of TAppModel; no key is involved, so each list is found by its
        /// type alone.
        /// </summary>
        protected List<TAppModel> GetCachedData<TAppModel>() where TAppModel : RealmObject
        {
            List<TAppModel> function() => API.Application.Data.Database.GetAll<TAppModel>().ToDisconnectedRealmObjects();
            return ExecuteFunction(nameof(GetCachedData), function);
        }
        #endregion
    }

    /// <summary>
    /// Holds the key naming each list's DataCache row and how long each list stays fresh before
    /// FetchAsync treats it as stale. The fields are static and writable, and the Fetch methods
    /// read them on every call, so changing one affects later fetches.
    /// </summary>
    public static class ObvetixCacheAssumptions
    {
        public static string EthnicityKey = "ethnicity";
        public static string RelationshipKey = "relationship";
        public static string HouseholdKey = "household";
        public static string IncomeLevelKey = "income_level";
        public static string EducationKey = "education";
        public static string EmploymentKey = "employment";
        public static string ParentingKey = "parenting";
        public static string StateProvienceKey = "state_provience";
        public static string CountryKey = "country";
        public static string CountryCodeKey = "country_code";
        public static string SpecialTilesKey = "special_tiles";

        /// <summary>
        /// Seven lists expire after 7 days, the state, country and country-code lists after 30
        /// days, and special tiles after 24 hours.
        /// </summary>
        public static TimeSpan EthnicityExpiration = TimeSpan.FromDays(7);
        public static TimeSpan RelationshipExpiration = TimeSpan.FromDays(7);
        public static TimeSpan HouseholdExpiration = TimeSpan.FromDays(7);
        public static TimeSpan IncomeLevelExpiration = TimeSpan.FromDays(7);
        public static TimeSpan EducationExpiration = TimeSpan.FromDays(7);
        public static TimeSpan EmploymentExpiration = TimeSpan.FromDays(7);
        public static TimeSpan ParentingExpiration = TimeSpan.FromDays(7);
        public static TimeSpan StateProvienceExpiration = TimeSpan.FromDays(30);
        public static TimeSpan CountryExpiration = TimeSpan.FromDays(30);
        public static TimeSpan CountryCodeExpiration = TimeSpan.FromDays(30);
        public static TimeSpan SpecialTilesExpiration = TimeSpan.FromHours(24);
    }
}
