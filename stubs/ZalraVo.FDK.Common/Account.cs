// Stand-in for the ZalraVo FDK trading-server client, which is not part of this commit: the account, its assets and limits, and the server's own description.
using System.Collections.Generic;

namespace ZalraVo.FDK.Common
{
    public class AccountInfo
    {
        public string AccountId { get; set; }

        public AccountType Type { get; set; }

        public string Name { get; set; }

        public string Currency { get; set; }

        public int? Leverage { get; set; }

        public double? Balance { get; set; }

        public double? Equity { get; set; }

        public double? Margin { get; set; }

        public double? MarginCallLevel { get; set; }

        public double? StopOutLevel { get; set; }

        public MarginLevelStates? MarginLevelState { get; set; }

        public bool IsValid { get; set; }

        public bool IsReadOnly { get; set; }

        public bool IsBlocked { get; set; }

        public AssetInfo[] Assets { get; set; }

        public string ReportCurrency { get; set; }

        public string TokenCommissionCurrency { get; set; }

        public double? TokenCommissionCurrencyDiscount { get; set; }

        public bool IsTokenCommissionEnabled { get; set; }

        public ThrottlingInfo Throttling { get; set; } = new ThrottlingInfo();

        public string OverdraftCurrency { get; set; }

        public double? MaxOverdraftAmount { get; set; }

        public double? UsedOverdraftAmount { get; set; }

        public string FirtName { get; set; }

        public string LastName { get; set; }

        public string Phone { get; set; }

        public string Country { get; set; }

        public string City { get; set; }

        public string Address { get; set; }

        public string ZipCode { get; set; }

        public string Comment { get; set; }

        public string Email { get; set; }
    }

    /// <summary>One currency holding of a cash account.</summary>
    public class AssetInfo
    {
        public string Currency { get; set; }

        public double Balance { get; set; }

        public double TradeAmount { get; set; }

        public double LockedAmount { get; set; }
    }

    public class ThrottlingInfo
    {
        public int? SessionsPerAccount { get; set; }

        public int? RequestsPerSecond { get; set; }

        public List<ThrottlingMethodInfo> ThrottlingMethods { get; set; }
    }

    public class ThrottlingMethodInfo
    {
        public ThrottlingMethod Method { get; set; }

        public int? RequestsPerSecond { get; set; }
    }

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

        public int? ServerFixFeedSslPort { get; set; }

        public int? ServerFixTradeSslPort { get; set; }

        public int? ServerSfxQuoteFeedPort { get; set; }

        public int? ServerSfxQuoteStorePort { get; set; }

        public int? ServerSfxOrderEntryPort { get; set; }

        public int? ServerSfxTradeCapturePort { get; set; }

        public string ServerRestAPIAddress { get; set; }

        public int? ServerRestPort { get; set; }

        public string ServerWebSocketAPIAddress { get; set; }

        public int? ServerWebSocketFeedPort { get; set; }

        public int? ServerWebSocketTradePort { get; set; }

        public string WebTerminalAddress { get; set; }

        public string WebCabinetAddress { get; set; }

        public string SupportCrmAddress { get; set; }

        public string MobileHubApiAddress { get; set; }

        /// <summary>The bar history CDN; empty when the server offers none.</summary>
        public string SecondaryQuoteHistoryStorageAddress { get; set; }
    }

    /// <summary>A deposit or withdrawal the server applied to the balance.</summary>
    public class BalanceOperation
    {
        public double Balance { get; set; }

        public double TransactionAmount { get; set; }

        public string TransactionCurrency { get; set; }

        public BalanceTransactionType TransactionType { get; set; }
    }
}
