/*
 * Describes a coin by id, symbol and name, with fiat and enabled flags.
 */
namespace CryptoTracker.Entities
{
    public class Coin
    {
        public long Id { get; set; }
        public string Symbol { get; set; }
        public string Name { get; set; }
        public bool IsFiat { get; set; }
        public bool Enabled { get; set; }
    }
}
