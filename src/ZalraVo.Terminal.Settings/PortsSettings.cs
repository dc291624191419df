/*
 * Holds eight port numbers for feed, trade, quote and order connections, split into non-secure and
 * secure groups. Each port starts from a static default that the constructor copies in. The class
 * has no data-contract attributes, and its setters accept any int without a range check.
 */
namespace ZalraVo.Terminal.Settings
{
    public class PortsSettings
    {
        /// <summary>
        /// Static readonly values are fixed when the type initializes, so they act as the reset
        /// values; instances change only their own properties.
        /// </summary>
        public static readonly int DefNonSecureFeedPort = 5001;
        public static readonly int DefNonSecureTradePort = 5002;

        public static readonly int DefSecureFeedPort = 5003;
        public static readonly int DefSecureTradePort = 5004;

        public static readonly int DefSecureQuoteFeedPort = 5041;
        public static readonly int DefSecureQuoteStorePort = 5042;
        public static readonly int DefSecureOrderEntryPort = 5043;
        public static readonly int DefSecureTradeCapturePort = 5044;

        public int NonSecureFeedPort { get; set; }
        public int SecureFeedPort { get; set; }
        public int NonSecureTradePort { get; set; }
        public int SecureTradePort { get; set; }

        public int SecureQuoteFeedPort { get; set; }
        public int SecureOrderEntryPort { get; set; }
        public int SecureQuoteStorePort { get; set; }
        public int SecureTradeCapturePort { get; set; }

        /// <summary>
        /// Each property is copied on its own, so the order of these assignments does not matter.
        /// </summary>
        public PortsSettings()
        {
            NonSecureFeedPort = DefNonSecureFeedPort;
            SecureFeedPort = DefSecureFeedPort;
            NonSecureTradePort = DefNonSecureTradePort;
            SecureTradePort = DefSecureTradePort;

            SecureQuoteFeedPort = DefSecureQuoteFeedPort;
            SecureOrderEntryPort = DefSecureOrderEntryPort;
            SecureQuoteStorePort = DefSecureQuoteStorePort;
            SecureTradeCapturePort = DefSecureTradeCapturePort;
        }
    }
}
