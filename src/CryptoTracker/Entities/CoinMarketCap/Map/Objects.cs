/*
 * Classes shaped like a CoinMarketCap map response. The lower-case and underscored property names
 * line up with JSON keys, so a name-matching deserializer can fill them. A Result pairs a Status
 * with the list of Coin entries. Each Coin carries a numeric id, a name and a symbol.
 */
namespace CryptoTracker.Entities.CoinMarketCap.Map
{
    public class Coin
    {
        public long id { get; set; }

        public string name { get; set; }

        public string symbol { get; set; }

        public Coin()
        { }
    }

    public class Result
    {
        public Status status { get; set; }

        public System.Collections.Generic.List<Coin> data { get; set; }

        public Result()
        { }
    }

    public class Status
    {
        public System.DateTime timestamp { get; set; }

        public long error_code { get; set; }

        public string error_message { get; set; }

        public long elapsed { get; set; }

        public long credit_count { get; set; }

        public Status()
        { }
    }
}
