/*
 * A plain list of redeem cards with a category kind, header text and sort value. The List
 * constructor copies the given items.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obvetix.Native.Data.Models.UI
{
    public class RedeemCardItemGroup : List<RedeemCardItem>
    {
        public RedeemCardItemGroup(RedeemCardCategory kind, string headerText, decimal headerValue, List<RedeemCardItem> items)
            : base(items)
        {
            Kind = kind;
            HeaderText = headerText;
            SortValue = headerValue;
        }

        /// <summary>
        /// Uses a SortValue of 0 when no header value is given.
        /// </summary>
        public RedeemCardItemGroup(RedeemCardCategory kind, string headerText, List<RedeemCardItem> items)
            : this(kind, headerText, 0, items)
        { }

        public RedeemCardCategory Kind { get; private set; }

        public string HeaderText { get; private set; }

        public string DetailText { get; private set; }

        public decimal SortValue { get; private set; }

        /// <summary>
        /// Receives the group's category, so one handler can serve many groups.
        /// </summary>
        public Func<RedeemCardCategory, Task> OnSeeAllTapped { get; set; }
    }
}
