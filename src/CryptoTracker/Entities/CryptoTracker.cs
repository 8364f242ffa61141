/*
 * Entities for tracking crypto events and the repositories that hold coins. An Event records one
 * transaction with four parallel sides: debit, debit fee, credit and credit fee. Each side carries
 * a flag, repository id, coin id, wallet address, amount and USD spot price. The summaries and
 * error text are kept out of JSON. ExportEvent flattens an event into display strings. Repository
 * ids and Event ids are GUID strings, so events can point at repositories through their repository
 * id fields.
 */
namespace CryptoTracker.Entities
{
    public class Event
    {
        public string Id { get; set; }

        public EventType EventType { get; set; }

        /// <summary>
        /// Newtonsoft.Json skips this backing value, so JSON reads and writes the time only through
        /// Timestamp, which fixes its Kind.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public System.DateTime _Timestamp { get; set; }

        /// <summary>
        /// Both accessors set DateTimeKind.Local without shifting ticks, so a time read as UTC
        /// keeps its clock digits. For example, 10:00 UTC comes back as 10:00 local.
        /// </summary>
        public System.DateTime Timestamp
        {
            get { return System.DateTime.SpecifyKind(_Timestamp, System.DateTimeKind.Local); }
            set { _Timestamp = System.DateTime.SpecifyKind(value, System.DateTimeKind.Local); }
        }

        public System.DateTime Timestamp2 { get; set; }

        public string Description { get; set; }

        public bool Debit { get; set; }

        public bool DebitFee { get; set; }

        public bool Credit { get; set; }

        public bool CreditFee { get; set; }

        public string DebitRepositoryId { get; set; }

        public string DebitFeeRepositoryId { get; set; }

        public string CreditRepositoryId { get; set; }

        public string CreditFeeRepositoryId { get; set; }

        public long DebitCoinId { get; set; }

        public long DebitFeeCoinId { get; set; }

        public long CreditCoinId { get; set; }

        public long CreditFeeCoinId { get; set; }

        public string DebitWalletAddress { get; set; }

        public string DebitFeeWalletAddress { get; set; }

        public string CreditWalletAddress { get; set; }

        public string CreditFeeWalletAddress { get; set; }

        public decimal DebitAmount { get; set; }

        public decimal DebitFeeAmount { get; set; }

        public decimal CreditAmount { get; set; }

        public decimal CreditFeeAmount { get; set; }

        public TaxableEvent TaxableEvent { get; set; }

        public decimal DebitUsdSpotPrice { get; set; }

        public decimal DebitFeeUsdSpotPrice { get; set; }

        public decimal CreditUsdSpotPrice { get; set; }

        public decimal CreditFeeUsdSpotPrice { get; set; }

        public bool DebitFeeDecreasesStack { get; set; }

        public bool CreditFeeDecreasesStack { get; set; }

        public string DebitPublicLedgerTxId { get; set; }

        public string CreditPublicLedgerTxId { get; set; }

        public string Notes { get; set; }

        /// <summary>
        /// These three strings are not serialized and are not set by the constructor, so they are
        /// empty after loading unless code fills them.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string DebitSummary { get; set; }

        [Newtonsoft.Json.JsonIgnore]
        public string CreditSummary { get; set; }

        [Newtonsoft.Json.JsonIgnore]
        public string Error { get; set; }

        public Event()
        {
            // Each new event gets a fresh GUID string, which deserialization can then overwrite
            // with a stored id.
            Id = System.Guid.NewGuid().ToString();

            Description = "";

            // DateTime.Parse uses the current culture, so this default depends on the machine's
            // date format. Assigning through Timestamp tags it Local.
            Timestamp = System.DateTime.Parse("1/1/2020");

            DebitPublicLedgerTxId = "";
            CreditPublicLedgerTxId = "";

            // All four coin ids start at the same negative value rather than zero.
            DebitCoinId = -9999;
            DebitFeeCoinId = -9999;
            CreditCoinId = -9999;
            CreditFeeCoinId = -9999;
        }
    }

    public class ExportEvent
    {
        public string Timestamp { get; set; }

        public string EventType { get; set; }

        public string Description { get; set; }

        public string DebitSummary { get; set; }

        public string CreditSummary { get; set; }
    }

    public class Repository
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public bool FiatCoins { get; set; }

        public bool CryptoCoins { get; set; }

        public Repository()
        {
            // A new repository gets its own GUID id and accepts both fiat and crypto coins by
            // default.
            Id = System.Guid.NewGuid().ToString();
            FiatCoins = true;
            CryptoCoins = true;
        }
    }
}
