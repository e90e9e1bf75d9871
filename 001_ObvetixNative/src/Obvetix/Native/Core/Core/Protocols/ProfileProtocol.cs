/*
 * Exposes profile reference data and profile upload as thin pass-throughs. Each one wraps a single
 * call on an inherited Database, Cache or SDK member inside the base ExecuteFunction or
 * ExecuteFunctionAsync, keyed by its own method name. The lookup lists come from Cache, with
 * allowStale forwarded unchanged. The state record is read synchronously from Database, and the
 * upload goes to SDK. The type aliases make the short names in the signatures refer to the UI
 * model types.
 */
using Obvetix.Native.Core.Interfaces;
using Obvetix.Native.Data.Models.Database;
using Obvetix.Native.Data.Models.UI;
using Suzy.SDK;
using Suzy.SDK.Models;
using System.Collections.Generic;
using System.Threading.Tasks;
using Country = Obvetix.Native.Data.Models.UI.Country;
using Relationship = Obvetix.Native.Data.Models.UI.Relationship;
using Ethnicity = Obvetix.Native.Data.Models.UI.Ethnicity;
using Parenting = Obvetix.Native.Data.Models.UI.Parenting;
using Education = Obvetix.Native.Data.Models.UI.Education;
using Household = Obvetix.Native.Data.Models.UI.Household;
using IncomeLevel = Obvetix.Native.Data.Models.UI.IncomeLevel;
using Employment = Obvetix.Native.Data.Models.UI.Employment;
using CountryCode = Obvetix.Native.Data.Models.UI.CountryCode;

namespace Obvetix.Native.Core.Protocols
{
    public class ProfileProtocol : BaseProtocol, IProfileProtocol
    {
        #region Constructor
        public ProfileProtocol() : base("ProfileProtocol")
        {
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// This returns the Database-namespace StateProvience, while FetchStatesAsync returns the
        /// UI-namespace type of the same name. Both are fully qualified to tell them apart.
        /// </summary>
        public Obvetix.Native.Data.Models.Database.StateProvience GetStateProvinceByStateID(string stateID)
        {
            return ExecuteFunction(nameof(GetStateProvinceByStateID), () =>
            {
                return Database.GetStateProvinceByStateId(stateID);
            });
        }

        /// <summary>
        /// This is wrapped with ExecuteFunction, so the async lambda is passed as a function whose
        /// result is the Task itself. FetchStatesAsync and UploadUserProfileAsync use
        /// ExecuteFunctionAsync instead.
        /// </summary>
        public Task<List<Country>> FetchCountriesAsync(bool allowStale) =>
                ExecuteFunction(nameof(FetchCountriesAsync), async () =>
                {
                    // allowStale goes straight to the cache, and the cache decides what staleness
                    // means.
                    return await Cache.FetchCountriesAsync(allowStale);
                });

        public Task<List<Obvetix.Native.Data.Models.UI.StateProvience>> FetchStatesAsync(bool allowStale) =>
            ExecuteFunctionAsync(nameof(FetchStatesAsync), async () =>
            {
                return await Cache.FetchStatesAsync(allowStale);
            });

        public Task<List<Relationship>> FetchRelationshipsAsync(bool allowStale) =>
            ExecuteFunction(nameof(FetchRelationshipsAsync), async () =>
            {
                return await Cache.FetchRelationshipsAsync(allowStale);
            });

        public Task<List<Ethnicity>> FetchEthnicitiesAsync(bool allowStale) =>
            ExecuteFunction(nameof(FetchEthnicitiesAsync), () =>
            {
                // Unlike its neighbours, this lambda returns the cache's Task without async and
                // await. The caller still receives the same Task type.
                return Cache.FetchEthnicitiesAsync(allowStale);
            });

        public Task<List<Parenting>> FetchParentingAsync(bool allowStale) =>
            ExecuteFunction(nameof(FetchParentingAsync), async () =>
            {
                return await Cache.FetchParentingAsync(allowStale);
            });

        public Task<List<Education>> FetchEducationLevelsAsync(bool allowStale) =>
            ExecuteFunction(nameof(FetchEducationLevelsAsync), async () =>
            {
                return await Cache.FetchEducationLevelsAsync(allowStale);
            });

        public Task<List<Household>> FetchHouseholdsAsync(bool allowStale) =>
            ExecuteFunction(nameof(FetchHouseholdsAsync), async () =>
            {
                return await Cache.FetchHouseholdsAsync(allowStale);
            });
        
        public Task<List<IncomeLevel>> FetchIncomeLevelsAsync(bool allowStale) =>
            ExecuteFunction(nameof(FetchIncomeLevelsAsync), async () =>
            {
                return await Cache.FetchIncomeLevelsAsync(allowStale);
            });

        public Task<List<Employment>> FetchEmploymentsAsync(bool allowStale) =>
            ExecuteFunction(nameof(FetchEmploymentsAsync), async () =>
            {
                return await Cache.FetchEmploymentsAsync(allowStale);
            });

        public Task<List<CountryCode>> FetchCountryCodesAsync(bool allowStale) =>
             ExecuteFunction(nameof(FetchCountryCodesAsync), async () =>
             {
                 return await Cache.FetchCountryCodesAsync(allowStale);
             });

        /// <summary>
        /// Forwards the profile to SDK and returns its ItemResult, which is typed over
        /// UserProfileInfo and a list of UserOperationOfferSlim.
        /// </summary>
        public Task<ItemResult<UserProfileInfo, List<UserOperationOfferSlim>>> UploadUserProfileAsync(UserProfile userProfile) =>
            ExecuteFunctionAsync(nameof(UploadUserProfileAsync), async () =>
            {
                return await SDK.UploadUserProfileAsync(userProfile);
            });
        #endregion
    }
}
