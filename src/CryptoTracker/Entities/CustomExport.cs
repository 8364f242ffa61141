/*
 * Keeps one transaction entirely as strings and returns it as a single ordered list of eleven
 * values, starting with Date and then Memo. The constructor calls Clear, so no property starts as
 * null. Clear can also reset an instance so it can be reused.
 */
using System.Collections.Generic;

namespace CryptoTracker.Entities
{
    public class CustomExport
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

        public CustomExport()
        {
            Clear();
        }

        /// <summary>
        /// The column order matches BitcoinTax.GetTradingRow. Each property appears exactly once,
        /// so reordering the list moves values between columns.
        /// </summary>
        public List<string> GetRow()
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
