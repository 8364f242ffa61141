/*
 * Pins entity layouts and JSON handling: BitcoinTax's trading, income and spending rows and Clear,
 * CustomExport's row, Event's round trip through Newtonsoft.Json, and a CoinMarketCap map answer.
 */
using System;
using CryptoTracker.Entities;
using Newtonsoft.Json;
using Xunit;

namespace CryptoTracker.Tests
{
	public class EntityTests
	{
		[Fact]
		public void BitcoinTaxRowsKeepTheirColumnOrders()
		{
			BitcoinTax tax = new BitcoinTax { Date = "D", Source = "S", Action = "A", Symbol = "BTC", Volume = "V", Currency = "USD", Price = "P", Fee = "F", FeeCurrency = "FC", Memo = "M", Total = "T" };
			// In the trading row Memo comes second, after Date; the income row puts Action second
			// and leaves out Price and the fees.
			Assert.Equal(new[] { "D", "M", "S", "A", "BTC", "V", "USD", "P", "F", "FC", "T" }, tax.GetTradingRow());
			Assert.Equal(new[] { "D", "A", "M", "S", "BTC", "V", "T", "USD" }, tax.GetIncomeRow());
			Assert.Equal(tax.GetIncomeRow(), tax.GetSpendingRow());
			tax.Clear();
			// After Clear every column is an empty text, not null.
			Assert.All(tax.GetTradingRow(), value => Assert.Equal("", value));
		}

		[Fact]
		public void CustomExportRowFollowsTheTradingLayout()
		{
			CustomExport export = new CustomExport { Date = "D", Memo = "M", Total = "T" };
			// Unset members appear as empty texts, and Total stays in the eleventh column as in
			// the trading row.
			Assert.Equal(new[] { "D", "M", "", "", "", "", "", "", "", "", "T" }, export.GetRow());
		}

		[Fact]
		public void EventJsonLeavesOutIgnoredMembersAndReadsLocalTime()
		{
			Event written = new Event { Timestamp = new DateTime(2021, 5, 4, 10, 30, 0, DateTimeKind.Utc), DebitSummary = "summary", Error = "error" };
			string json = JsonConvert.SerializeObject(written);
			Assert.DoesNotContain("_Timestamp", json);
			Assert.DoesNotContain("summary", json);
			Event read = JsonConvert.DeserializeObject<Event>(json);
			Assert.Equal(written.Id, read.Id);
			// The UTC 10:30 comes back as Local 10:30: the clock reading is kept, only the kind
			// changes.
			Assert.Equal(DateTimeKind.Local, read.Timestamp.Kind);
			Assert.Equal(new DateTime(2021, 5, 4, 10, 30, 0), read.Timestamp);
			// Error is set before writing but comes back null, so it is not carried through the
			// JSON.
			Assert.Null(read.Error);
		}

		[Fact]
		public void CoinMarketCapMapAnswerIsReadIntoResult()
		{
			string json = "{\"status\":{\"timestamp\":\"2024-01-02T03:04:05Z\",\"error_code\":0,\"error_message\":null,\"elapsed\":7,\"credit_count\":1},"
				+ "\"data\":[{\"id\":1,\"name\":\"Bitcoin\",\"symbol\":\"BTC\"},{\"id\":1027,\"name\":\"Ethereum\",\"symbol\":\"ETH\"}]}";
			Entities.CoinMarketCap.Map.Result result = JsonConvert.DeserializeObject<Entities.CoinMarketCap.Map.Result>(json);
			Assert.Equal(7, result.status.elapsed);
			Assert.Equal(2, result.data.Count);
			Assert.Equal("ETH", result.data[1].symbol);
			Assert.Equal(1027, result.data[1].id);
		}
	}
}
