/*
 * Holds the CoinMarketCap API key as a plain, settable string.
 */
namespace CryptoTracker.Entities
{
    public class AppSettings
    {
        public string CoinMarketCapApiKey { get; set; }       
    }
}
