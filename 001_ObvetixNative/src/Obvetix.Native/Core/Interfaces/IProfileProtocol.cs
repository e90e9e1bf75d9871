/*
 * Declares profile reference-data fetches and the profile upload. Each of the ten Fetch methods is
 * async and takes allowStale. The using aliases fix eight of their element types, Country through
 * Employment, to Data.Models.UI types. StateProvience and CountryCode come from the plain imports.
 * UploadUserProfileAsync returns UserProfileInfo together with a list of UserOperationOfferSlim in
 * one ItemResult.
 */
using System.Collections.Generic;
using Obvetix.Native.Data.Models.UI;
using Suzy.SDK;
using Suzy.SDK.Models;
using Country = Obvetix.Native.Data.Models.UI.Country;
using Relationship = Obvetix.Native.Data.Models.UI.Relationship;
using Ethnicity = Obvetix.Native.Data.Models.UI.Ethnicity;
using Parenting = Obvetix.Native.Data.Models.UI.Parenting;
using Education = Obvetix.Native.Data.Models.UI.Education;
using Household = Obvetix.Native.Data.Models.UI.Household;
using IncomeLevel = Obvetix.Native.Data.Models.UI.IncomeLevel;
using Employment = Obvetix.Native.Data.Models.UI.Employment;

namespace Obvetix.Native.Core.Interfaces;

public interface IProfileProtocol
{
    /// <summary>
    /// The only synchronous member, keyed by a string state ID; its return type is written as the
    /// fully qualified Database StateProvience.
    /// </summary>
    Obvetix.Native.Data.Models.Database.StateProvience GetStateProvinceByStateID(string stateID);

    Task<List<Country>> FetchCountriesAsync(bool allowStale);

    Task<List<StateProvience>> FetchStatesAsync(bool allowStale);

    Task<List<Relationship>> FetchRelationshipsAsync(bool allowStale);

    Task<List<Ethnicity>> FetchEthnicitiesAsync(bool allowStale);

    Task<List<Parenting>> FetchParentingAsync(bool allowStale);

    Task<List<Education>> FetchEducationLevelsAsync(bool allowStale);

    Task<List<Household>> FetchHouseholdsAsync(bool allowStale);

    Task<List<IncomeLevel>> FetchIncomeLevelsAsync(bool allowStale);

    Task<List<Employment>> FetchEmploymentsAsync(bool allowStale);
    
    Task<List<CountryCode>> FetchCountryCodesAsync(bool allowStale);

    Task<ItemResult<UserProfileInfo, List<UserOperationOfferSlim>>> UploadUserProfileAsync(UserProfile userProfile);
}
