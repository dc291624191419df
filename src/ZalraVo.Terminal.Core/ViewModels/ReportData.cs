/*
 * Builds the header values shown at the top of exported account reports: account, broker, server,
 * generation time and, in subclasses, the reporting period and balance figures. The base class
 * gets its strings lazily from the account, login and trade-server objects on each read. The
 * history subclasses compute their period and money values once in the constructor. The export
 * target decides the format: XlsxValue uses the system region culture's general date pattern, and
 * other targets use the application's fixed output format.
 */
using System;
using System.Globalization;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Misc.Reports;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.Core.ViewModels
{
    public class ReportHeaderData
    {
        /// <summary>
        /// Protected so subclasses can pick culture-specific or fixed formats by export target.
        /// </summary>
        protected readonly ExportTo _exportTo;
        private readonly AccountInfo _accountInfo;
        private readonly LoginInfo _loginInfo;
        private readonly TradeServerInfo _tradeServerInfo;

        public ReportHeaderData(ExportTo exportTo, AccountInfo accountInfo, LoginInfo loginInfo, TradeServerInfo tradeServerInfo)
        {
            _exportTo = exportTo;
            _accountInfo = accountInfo;
            _loginInfo = loginInfo;
            _tradeServerInfo = tradeServerInfo;
            // Defaults to true; callers must clear it themselves when there are no positions.
            this.IsPositionsExist = true;
        }

        public string ReportTitle { get; set; }
        public string RowCount { get; set; }
        public string AllRowCount { get; set; }
        public bool IsPositionsExist { get; set; }
        public string NameStr { get { return _accountInfo.Name; } }
        /// <summary>
        /// Maps the accounting type to a localized label; any other type falls through the switch
        /// and passes an empty label. _accountInfo is dereferenced without a null check, so the
        /// constructor needs a non-null account.
        /// </summary>
        public string AccountStr
        {
            get
            {
                string accountTypeStr = string.Empty;

                switch (_accountInfo.AccountingType)
                {
                    case AccountingType.Gross:
                    {
                        accountTypeStr = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "gross");
                        break;
                    }
                    case AccountingType.Net:
                    {
                        accountTypeStr = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "net");
                        break;
                    }
                    case AccountingType.Cash:
                    {
                        accountTypeStr = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "cash");
                        break;
                    }
                }

                return AppInfo.GetAccountInfo(_accountInfo, _accountInfo.AccountId.ToString(), accountTypeStr, _accountInfo.BalanceCurrency, _accountInfo.Leverage.ToString());
            }
        }
        /// <summary>
        /// Fallback chain: CompanyFullName, then CompanyName, then the application-wide company
        /// info. The last step also runs when _tradeServerInfo is null or both names are empty.
        /// </summary>
        public string BrokerStr
        {
            get
            {
                string result = String.Empty;
                if (_tradeServerInfo != null)
                {
                    if (!String.IsNullOrEmpty(_tradeServerInfo.CompanyFullName))
                        result = _tradeServerInfo.CompanyFullName;
                    else if (!String.IsNullOrEmpty(_tradeServerInfo.CompanyName))
                        result = _tradeServerInfo.CompanyName;
                }

                if (String.IsNullOrEmpty(result))
                    result = AppInfo.GetCompanyInfo();

                return result;
            }
        }
        /// <summary>
        /// With both name and address set the result is "Name (Address)"; with only one, that one
        /// alone. If both are missing or there is no server info, the login info decides the text.
        /// </summary>
        public string ServerStr
        {
            get
            {
                string result = String.Empty;
                if (_tradeServerInfo != null)
                {
                    if (!String.IsNullOrEmpty(_tradeServerInfo.ServerName) && !String.IsNullOrEmpty(_tradeServerInfo.ServerAddress))
                        result = String.Format("{0} ({1})", _tradeServerInfo.ServerName, _tradeServerInfo.ServerAddress);
                    else if (!String.IsNullOrEmpty(_tradeServerInfo.ServerName))
                        result = _tradeServerInfo.ServerName;
                    else if (!String.IsNullOrEmpty(_tradeServerInfo.ServerAddress))
                        result = _tradeServerInfo.ServerAddress;
                }

                if (String.IsNullOrEmpty(result))
                    result = AppInfo.GetServerInfo(_loginInfo);

                return result;
            }
        }
        /// <summary>
        /// Returns the current time at each read, so two reads can differ. It is typed object, but
        /// both branches return a string; XlsxValue uses the region culture's "G" pattern.
        /// </summary>
        public object DateStr
        {
            get
            {
                if (_exportTo == ExportTo.XlsxValue)
                {
                    return DateTime.Now.ToString("G", TimeCommon.GetSystemRegionCulture());
                }
                else
                {
                    return DateTime.Now.ToString(TimeCommon.DateTimeOutputFormat);
                }
            }
        }
    }

    /// <summary>
    /// Adds a period line taken from the daily snapshot filter. The region-culture form is used for
    /// XlsxValue exports, and a null filter gives a null PeriodStr.
    /// </summary>
    public class DailySnapshotsReportHeaderData : ReportHeaderData
    {
        private readonly ToolboxDailyAccountSnapshotFilter _filter;

        public DailySnapshotsReportHeaderData(ExportTo exportTo, AccountInfo accountInfo, LoginInfo loginInfo, TradeServerInfo tradeServerInfo, ToolboxDailyAccountSnapshotFilter filter)
            : base(exportTo, accountInfo, loginInfo, tradeServerInfo)
        {
            this._filter = filter;
        }

        public string PeriodStr
        {
            get
            {
                if (_exportTo == ExportTo.XlsxValue)
                {
                    return _filter?.ToRegionCultureString();
                }
                else
                {
                    return _filter?.ToString();
                }
            }
        }
    }

    public class HistoryReportHeaderData : ReportHeaderData
    {
        /// <summary>
        /// Period rules: AllHistory wins regardless of dates. A missing From gives the localized
        /// "to" format, and a missing To gives the "from" format. With From and To both set the
        /// result is "from - to". A null filter leaves PeriodStr null. accountState must be
        /// non-null because it is read unconditionally.
        /// </summary>
        public HistoryReportHeaderData(ExportTo exportTo, AccountInfo accountInfo, LoginInfo loginInfo, AccountState accountState, TradeServerInfo tradeServerInfo, ToolboxHistoryFilter hstFilter)
            : base(exportTo, accountInfo, loginInfo, tradeServerInfo)
        {
            if (hstFilter != null)
            {
                string fromStr = hstFilter.From.HasValue ? hstFilter.From.Value.ToString(TimeCommon.DateTimeOutputFormat) : string.Empty;
                string toStr = hstFilter.To.HasValue ? hstFilter.To.Value.ToString(TimeCommon.DateTimeOutputFormat) : string.Empty;

                if (hstFilter.Period == HistoryPeriod.AllHistory)
                    PeriodStr = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "allHistory");
                else if (!hstFilter.From.HasValue)
                    PeriodStr = string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrHitoryRangeTo"), toStr);
                else if (!hstFilter.To.HasValue)
                    PeriodStr = string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrHitoryRangeFrom"), fromStr);
                else
                    PeriodStr = string.Format("{0} - {1}", fromStr, toStr);
            }

            // Fixed two decimals with the invariant culture, so a balance of 1234.5 becomes
            // "1234.50" with a dot separator whatever the UI culture.
            BalanceStr = accountState.Balance.ToString("0.00", CultureInfo.InvariantCulture);
            EquityStr = accountState.Equity.ToString("0.00", CultureInfo.InvariantCulture);
            FreeMarginStr = accountState.FreeMargin.ToString("0.00", CultureInfo.InvariantCulture);
        }

        public string PeriodStr { get; private set; }
        public string BalanceStr { get; private set; }
        public string EquityStr { get; private set; }
        public string FreeMarginStr { get; private set; }
    }

    /// <summary>
    /// Same period rules as HistoryReportHeaderData, but dates use the region culture's "G" pattern
    /// and the money values stay numeric decimals.
    /// </summary>
    public class HistoryReportHeaderDataAsDecimal : ReportHeaderData
    {
        public HistoryReportHeaderDataAsDecimal(ExportTo exportTo, AccountInfo accountInfo, LoginInfo loginInfo, AccountState accountState, TradeServerInfo tradeServerInfo, ToolboxHistoryFilter hstFilter)
            : base(exportTo, accountInfo, loginInfo, tradeServerInfo)
        {
            if (hstFilter != null)
            {
                // A missing date becomes a single space, not an empty string. If From is set while
                // To is missing, the "from" branch takes fromStr and toStr is never used.
                string fromStr = !hstFilter.From.HasValue ? " " : hstFilter.From.Value.ToString("G", TimeCommon.GetSystemRegionCulture());
                string toStr = !hstFilter.To.HasValue ? " " : hstFilter.To.Value.ToString("G", TimeCommon.GetSystemRegionCulture());

                if (hstFilter.Period == HistoryPeriod.AllHistory)
                    PeriodStr = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "allHistory");
                else if (!hstFilter.From.HasValue)
                    PeriodStr = string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrHitoryRangeTo"), toStr);
                else if (!hstFilter.To.HasValue)
                    PeriodStr = string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrHitoryRangeFrom"), fromStr);
                else
                    PeriodStr = string.Format( "{0} - {1}",fromStr, toStr);
            }

            // Converted via the ToDecimalWithTrailingZeros extension with 2 and true.
            BalanceStr = accountState.Balance.ToDecimalWithTrailingZeros(2, true);
            EquityStr = accountState.Equity.ToDecimalWithTrailingZeros(2, true);
            FreeMarginStr = accountState.FreeMargin.ToDecimalWithTrailingZeros(2, true);
        }

        public string PeriodStr { get; private set; }
        public decimal BalanceStr { get; private set; }
        public decimal EquityStr { get; private set; }
        public decimal FreeMarginStr { get; private set; }
    }
}
