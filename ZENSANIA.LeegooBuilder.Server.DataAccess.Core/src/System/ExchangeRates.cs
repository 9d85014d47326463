/*
 * A collection of exchange-rate items that can copy entries into new ranges and check proposed
 * range bounds. CopyRange clones the chosen entries, starts each copy today with an open end, and
 * shortens the latest existing entry so it ends the day before. The IsValid methods test a new
 * bound against the item's other end and against the ranges of the other entries.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using System.Linq;

#endregion

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
    [IsScriptRelevant]
    public class ExchangeRates : LeegooBuilderContainer<ExchangeRateItem>
    {
        public ExchangeRateItem CopyRange(params int[] args)
        {
            ExchangeRateItem result = null;
            ExchangeRateItem last = null;
            foreach (var i in args)
            {
                // Computed on the first pass only, so the copies added here are never taken as the
                // latest entry. Throws if any entry has no DateTo.
                if (result == null) last = this.OrderByDescending(x => x.DateTo.Value.Date).FirstOrDefault();
                var curItem = this[i];
                var item = this[i].Clone() as ExchangeRateItem;
                result = item;
                if (curItem.ExchangeRates != null)
                {
                    // Assigned before the dates below, so the DateFrom and DateTo setters also
                    // push today and the open end into the cloned nested items.
                    item.ExchangeRates = new ExchangeRates(CommonUtils.Clone<ExchangeRateItem>(curItem.ExchangeRates));
                }

                item.DateFrom_Copy = curItem.DateFrom;
                item.DateTo_Copy = curItem.DateTo;
                item.DateFrom = DateTime.Today;
                item.DateTo = ExchangeRateItem.DateMaxValue;
                if (last != null)
                {
                    // For example, a latest entry that was open to DateMaxValue now ends
                    // yesterday. With several indexes, the same entry is set again to the same
                    // day.
                    last.DateTo = item.DateFromMinusDay;
                }
                this.Add(item);
            }
            return result;
        }


        public bool IsValidDateFrom(ExchangeRateItem currentItem, DateTime newDateFrom)
        {
            return newDateFrom < currentItem.DateTo && !IsAlreadyInRange(currentItem, newDateFrom);
        }

        public bool IsValidDateTo(ExchangeRateItem currentItem, DateTime newDateTo)
        {
            return newDateTo > currentItem.DateFrom && !IsAlreadyInRange(currentItem, newDateTo);
        }

        private bool IsAlreadyInRange(ExchangeRateItem currentItem, DateTime newDate)
        {
            // Entries that match the current item's start date or its end date are left out, and
            // both bounds count as inside a range; every entry needs both dates.
            return this.Where(x => x.DateFrom.Value.Date != currentItem.DateFrom.Value.Date && x.DateTo.Value.Date != currentItem.DateTo.Value.Date).Any((x) => newDate >= x.DateFrom && newDate <= x.DateTo);
        }


        public ExchangeRates() { }
        public ExchangeRates(List<ExchangeRateItem> list) : base(list) { }
        public ExchangeRates(IEnumerable<ExchangeRateItem> collection) : base(collection) { }

    }
}
