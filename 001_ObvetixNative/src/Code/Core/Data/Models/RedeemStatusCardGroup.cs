/*
 * A year-keyed observable collection of redeem status cards. The constructor copies the given
 * list, and AddRangeOfItems appends more cards through the UI-thread helper.
 */
using Obvetix.Native.Core;
using Obvetix.Native.Core.Utilities;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Obvetix.Native.Data.Models.UI
{
    public class RedeemStatusCardGroup : ObservableCollection<RedeemStatusCard>
    {
        /// <summary>
        /// The ObservableCollection constructor copies the list's items, and a null list makes it
        /// throw ArgumentNullException. A null year is allowed.
        /// </summary>
        public RedeemStatusCardGroup(int? year, List<RedeemStatusCard> redeemCards)
            : base(redeemCards)
        {
            Year = year;
        }

        public int? Year { get; private set; }

        public void AddRangeOfItems(List<RedeemStatusCard> rangeItems)
        {
            // Adds items one at a time, so each card raises its own collection change. A null list
            // adds nothing.
            CoreUtility.ExecuteBeginMethodOnUI(nameof(RedeemStatusCardGroup) + "." + nameof(AddRangeOfItems), () =>
            {
                if (rangeItems != null)
                {
                    foreach (var item in rangeItems)
                    {
                        Add(item);
                    }   
                }
            });
        }
    }
}
