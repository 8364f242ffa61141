/*
 * Keeps one transaction entirely as strings and lays it out as ordered string lists in three
 * column orders: trading, income and spending. The constructor calls Clear, so every field starts
 * as an empty string rather than null. Clear can also reset an instance so it can be reused. No
 * parsing or formatting happens here, so callers must turn each value into text before they read a
 * row.
 */
using System.Collections.Generic;

namespace CryptoTracker.Entities
{
    public class BitcoinTax
    {
        public string Date { get; set; }
        public string Source { get; set; }
        public string Action { get; set; }
        public string Symbol { get; set; }
        public string Volume { get; set; }
        public string Currency { get; set; }
        public string Price { get; set; }
        public string Fee { get; set; }
        public string FeeCurrency { get; set; }
        public string Memo { get; set; }
        public string Total { get; set; }

        public enum From
        {
            NA = 0,
            Debit = 1,
            Credit = 2
        }

        public BitcoinTax()
        {
            Clear();
        }

        /// <summary>
        /// Returns eleven values with Memo second, right after Date. Changing this order changes
        /// which column each value lands in.
        /// </summary>
        public List<string> GetTradingRow()
        {
            return new List<string>
            {
                Date,
                Memo,
                Source,
                Action,
                Symbol,
                Volume,
                Currency,
                Price,
                Fee,
                FeeCurrency,
                Total
            };
        }

        /// <summary>
        /// Returns eight values. Price, Fee and FeeCurrency are left out, and Total comes before
        /// Currency.
        /// </summary>
        public List<string> GetIncomeRow()
        {
            return new List<string>
            {
                Date,
                Action,
                Memo,
                Source,
                Symbol,
                Volume,
                Total,
                Currency
            };
        }

        /// <summary>
        /// Uses the same eight-value order as GetIncomeRow.
        /// </summary>
        public List<string> GetSpendingRow()
        {
            return new List<string>
            {
                Date,
                Action,
                Memo,
                Source,
                Symbol,
                Volume,
                Total,
                Currency
            };
        }

        public void Clear()
        {
            Date = "";
            Source = "";
            Action = "";
            Symbol = "";
            Volume = "";
            Currency = "";
            Price = "";
            Fee = "";
            FeeCurrency = "";
            Memo = "";
            Total = "";
        }
    }
}
