/*
 * Declares an in-memory holder for redeem status cards, which can be appended to, replaced or read
 * back, and eleven asynchronous fetchers for reference lists such as countries, states and income
 * levels.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Obvetix.Native.Data.Models.UI;

namespace Obvetix.Native.Data.Interfaces
{
    public interface IObvetixCache
    {
        /// <summary>
        /// Appends to the held cards, unlike ReplaceRedeemStatusCards, which swaps in the whole
        /// list.
        /// </summary>
        void AddToRedeemStatusCards(List<RedeemStatusCard> uiRedeemStatusCardList);

        /// <summary>
        /// Gets all the in memory cached redeem status cards data.
        /// </summary>
        List<RedeemStatusCard> GetCachedRedeemStatusCards();
        void ReplaceRedeemStatusCards(List<RedeemStatusCard> uiRedeemStatusCardList);

        /// <summary>
        /// Every fetch takes allowStale, letting the caller say whether an out-of-date cached list
        /// is acceptable.
        /// </summary>
        Task<List<Country>> FetchCountriesAsync(bool allowStale);
        Task<List<StateProvience>> FetchStatesAsync(bool allowStale);
        Task<List<Parenting>> FetchParentingAsync(bool allowStale);
        Task<List<Ethnicity>> FetchEthnicitiesAsync(bool allowStale);
        Task<List<Relationship>> FetchRelationshipsAsync(bool allowStale);
        Task<List<Education>> FetchEducationLevelsAsync(bool allowStale);
        Task<List<Household>> FetchHouseholdsAsync(bool allowStale);
        Task<List<IncomeLevel>> FetchIncomeLevelsAsync(bool allowStale);
        Task<List<Employment>> FetchEmploymentsAsync(bool allowStale);
        Task<List<CountryCode>> FetchCountryCodesAsync(bool allowStale);
        Task<List<SpecialTileInfo>> FetchSpecialTilesAsync(bool allowStale);
    }
}
