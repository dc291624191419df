/*
 * Carries the trade server's description of itself as plain settable properties with no logic:
 * company identity and contacts, server names, and the addresses and ports of its connection
 * endpoints, with nullable ints for the ports.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    /// <summary>
    /// What the trade server tells about itself and its company; a port is null when the server
    /// does not name it.
    /// </summary>
    public class TradeServerInfo
    {
        public string CompanyName { get; set; }

        public string CompanyFullName { get; set; }

        public string CompanyDescription { get; set; }

        public string CompanyAddress { get; set; }

        public string CompanyEmail { get; set; }

        public string CompanyPhone { get; set; }

        public string CompanyWebSite { get; set; }

        public string ServerName { get; set; }

        public string ServerFullName { get; set; }

        public string ServerDescription { get; set; }

        public string ServerAddress { get; set; }

        /// <summary>
        /// Fix gets a feed port and a trade port, both named as SSL; Sfx gets four ports, one per
        /// service.
        /// </summary>
        public int? ServerFixFeedSslPort { get; set; }

        public int? ServerFixTradeSslPort { get; set; }

        public int? ServerSfxQuoteFeedPort { get; set; }

        public int? ServerSfxQuoteStorePort { get; set; }

        public int? ServerSfxOrderEntryPort { get; set; }

        public int? ServerSfxTradeCapturePort { get; set; }

        /// <summary>
        /// REST and WebSocket keep their own address next to their ports, unlike the Fix and Sfx
        /// ports, which have no address here.
        /// </summary>
        public string ServerRestAddress { get; set; }

        public int? ServerRestPort { get; set; }

        public string ServerWebSocketAddress { get; set; }

        /// <summary>
        /// One WebSocket address goes with two ports, one for the feed and one for trading.
        /// </summary>
        public int? ServerWebSocketFeedPort { get; set; }

        public int? ServerWebSocketTradePort { get; set; }

        public string WebTerminalAddress { get; set; }

        public string WebCabinetAddress { get; set; }

        public string SupportCrmAddress { get; set; }

        public string MobileHubApiAddress { get; set; }

        public string SecondaryQuoteHistoryStorageAddress { get; set; }
    }
}
