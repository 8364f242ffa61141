/*
 * Holds one dated average value as a timestamp and decimal pair.
 */
namespace CryptoTracker.Entities.BitcoinAverage
{
    public class DailyAverage
    {
        public System.DateTime time { get; set; }

        public decimal average { get; set; }

        public DailyAverage()
        { }
    }
}
