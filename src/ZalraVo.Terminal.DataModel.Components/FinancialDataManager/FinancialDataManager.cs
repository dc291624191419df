/*
 * Connects the terminal to a financial data service client and turns its replies into client
 * business objects for subscribers. The public Get methods only forward requests, and results come
 * back later through this class's events, not as return values. The batch requests send the unique
 * names of every Symbol held in the symbols storage. Each handler drops null records, converts the
 * rest with FinancialDataConverter using both storages, usually adjusts times to the configured
 * trade time kind, and raises the matching event with a fresh list. The industries handler instead
 * writes exchange and industry values onto stored Symbol objects and reports which kinds changed.
 */
using System.Collections.Generic;
using System.Linq;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Storages;
using ZalraVo.Terminal.FinancialDataService;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.DataModel.Components.FinancialDataManager
{
    /// <summary>
    /// Each instance owns its service client and keeps all fifteen handlers attached to it for the
    /// life of the instance.
    /// </summary>
    public class FinancialDataManager
    {
        #region Events

        /// <summary>
        /// Every event starts with an empty handler, so the Invoke calls in the handlers never hit
        /// a null delegate even when nobody has subscribed; dropping these initialisers would make
        /// those calls throw NullReferenceException.
        /// </summary>
        public event MergerAndAcquisitionsEventHandler MergerAndAcquisitionsEvent = a => { };
        public event IpoEventHandler UpcomingIpoEvent = a => { };
        public event IpoEventHandler RecentIpoEvent = a => { };
        public event UpcomingEarningEventHandler UpcomingEarningEvent = a => { };
        public event RecentEarningEventHandler RecentEarningEvent = a => { };
        public event UpcomingEarningEventHandler UpcomingEarningBySymbolEvent = a => { };
        public event RecentEarningEventHandler EarningBySymbolEvent = a => { };
        public event BalanceSheetEventHandler BalanceSheetBySymbolEvent = a => { };
        public event CashFlowEventHandler CashFlowBySymbolEvent = a => { };
        public event FundOwnershipEventHandler FundOwnershipBySymbolEvent = a => { };
        public event InsiderRosterEventHandler InsiderRosterBySymbolEvent = a => { };
        public event InstitutionalOwnershipEventHandler InstitutionalOwnershipBySymbolEvent = a => { };
        public event InsiderTransactionEventHandler InsiderTransactionBySymbolEvent = a => { };
        public event InsiderSummaryEventHandler InsiderSummaryBySymbolEvent = a => { };
        /// <summary>
        /// The two flags tell subscribers whether any symbol got a new exchange value and whether
        /// any got a new industry value.
        /// </summary>
        public event SymbolIndustriesEventHandler SymbolIndustriesEvent = (a, b) => { };
        #endregion

        #region Private fields

        /// <summary>
        /// Created by the constructor and used by every request method. Being public, it also lets
        /// callers reach the raw service events, which carry unconverted data.
        /// </summary>
        public readonly FinancialDataServiceClient _financialDataService;
        /// <summary>
        /// Read when building symbol lists for batch requests, passed to every converter call, and
        /// changed in place by the industries handler.
        /// </summary>
        private readonly SymbolsDataStorage _symbolsDs;
        private readonly CurrenciesDataStorage _currenciesDS;
        #endregion

        #region Ctor

        public FinancialDataManager(SymbolsDataStorage symbolsDs, CurrenciesDataStorage currenciesDS)
        {
            // The service address comes from the application info singleton, and the client must
            // exist before the subscriptions below can be attached.
            _financialDataService = new FinancialDataServiceClient(AppInfoLoader.Instance.EconomicDataServiceAddress);

            _symbolsDs = symbolsDs;
            _currenciesDS = currenciesDS;

            // One handler per client event, fifteen in all, each paired with exactly one public
            // event of this class; the upcoming and recent variants keep separate handlers even
            // where their conversion is identical.
            _financialDataService.MergerAndAcquisitionEvent += FinancialDataServiceOnMergerAndAcquisitionEvent;
            _financialDataService.UpcomingIpoEvent += FinancialDataServiceOnUpcomingIpoEvent;
            _financialDataService.RecentIpoEvent += FinancialDataServiceOnRecentIpoEvent;
            _financialDataService.UpcomingEarningEvent += FinancialDataServiceOnUpcomingEarningEvent;
            _financialDataService.RecentEarningEvent += FinancialDataServiceOnRecentEarningEvent;
            _financialDataService.UpcomingEarningBySymbolEvent += FinancialDataServiceOnUpcomingEarningBySymbolEvent;
            _financialDataService.EarningBySymbolEvent += FinancialDataServiceOnEarningBySymbolEvent;
            _financialDataService.BalanceSheetBySymbolEvent += FinancialDataServiceOnBalanceSheetBySymbolEvent;
            _financialDataService.CashFlowBySymbolEvent += FinancialDataServiceOnCashFlowBySymbolEvent;
            _financialDataService.FundOwnershipBySymbolEvent += FinancialDataServiceOnFundOwnershipBySymbolEvent;
            _financialDataService.InsiderRosterBySymbolEvent += FinancialDataServiceOnInsiderRosterBySymbolEvent;
            _financialDataService.InstitutionalOwnershipBySymbolEvent += FinancialDataServiceOnInstitutionalOwnershipBySymbolEvent;
            _financialDataService.InsiderTransactionBySymbolEvent += FinancialDataServiceOnInsiderTransactionBySymbolEvent;
            _financialDataService.InsiderSummaryBySymbolEvent += FinancialDataServiceOnInsiderSummaryBySymbolEvent;
            _financialDataService.SymbolIndustriesEvent += FinancialDataServiceOnSymbolIndustriesEvent;
        }

        #endregion


        #region Methods

        /// <summary>
        /// Starts the request and returns at once; the converted data reaches subscribers later
        /// through MergerAndAcquisitionsEvent.
        /// </summary>
        public void GetMergerAndAcquisitions() => _financialDataService.GetMergerAndAcquisitions();

        public void GetUpcomingIpos() => _financialDataService.GetUpcomingIpos();

        public void GetRecentIpos() => _financialDataService.GetRecentIpos();

        public void GetUpcomingEarnings()
        {
            // OfType keeps only Symbol instances and skips nulls; with an empty storage an empty
            // name list is still sent to the service.
            var symbols = _symbolsDs.Values.OfType<Symbol>().Select(s => s.UniqueName).ToList();
            _financialDataService.GetUpcomingEarningsBySymbols(symbols);
        }

        public void GetRecentEarnings()
        {
            var symbols = _symbolsDs.Values.OfType<Symbol>().Select(s => s.UniqueName).ToList();
            // Takes the same snapshot of symbol names as the upcoming earnings request, taken at
            // call time, so symbols added afterwards are not included.
            _financialDataService.GetRecentEarningsBySymbols(symbols);
        }

        /// <summary>
        /// The name is forwarded unchanged, with no check against the symbols storage.
        /// </summary>
        public void GetUpcomingEarningsBySymbol(string symbolName) => _financialDataService.GetUpcomingEarningsBySymbol(symbolName);

        public void GetEarningsBySymbol(string symbolName) => _financialDataService.GetEarningsBySymbol(symbolName);

        public void GetBalanceSheetsBySymbol(string symbolName) => _financialDataService.GetBalanceSheetsBySymbol(symbolName);

        public void GetCashFlowsBySymbol(string symbolName) => _financialDataService.GetCashFlowsBySymbol(symbolName);

        public void GetFundOwnershipsBySymbol(string symbolName) => _financialDataService.GetFundOwnershipsBySymbol(symbolName);

        public void GetInsiderRostersBySymbol(string symbolName) => _financialDataService.GetInsiderRostersBySymbol(symbolName);

        public void GetInstitutionalOwnershipsBySymbol(string symbolName) => _financialDataService.GetInstitutionalOwnershipsBySymbol(symbolName);

        public void GetInsiderTransactionsBySymbol(string symbolName) => _financialDataService.GetInsiderTransactionsBySymbol(symbolName);

        public void GetInsiderSummariesBySymbol(string symbolName) => _financialDataService.GetInsiderSummariesBySymbol(symbolName);

        public void GetSymbolIndustries()
        {
            // Reply handling for this request is done by the industries handler, which writes the
            // results back onto these same stored symbols.
            var symbols = _symbolsDs.Values.OfType<Symbol>().Select(s => s.UniqueName).ToList();
            _financialDataService.GetSymbolIndustries(symbols);
        }

        private void FinancialDataServiceOnMergerAndAcquisitionEvent(object sender, FdsMergerAndAcquisitionsEventArgs e)
        {
            // Read once per reply, so every record in one batch is corrected with the same setting
            // even if the configuration changes during conversion.
            var timeKind = Config.Instance.Trading.TradeTimeKind;

            // A record is kept only if it is not null and has some identity: a non-empty EventId
            // or a non-zero acquirer or target company id. For example EventId "",
            // AcquirerCompanyId 0, TargetCompanyId 5 is kept, while "", 0, 0 is dropped. Only this
            // conversion also receives the currencies storage alongside the symbols.
            var result = e.FdsMergerAndAcquisitions == null
                ? new List<MergerAndAcquisition>()
                : e.FdsMergerAndAcquisitions.Where(d => d != null && (!string.IsNullOrEmpty(d.EventId) || d.AcquirerCompanyId != 0 || d.TargetCompanyId != 0)).
                    Select(d => FinancialDataConverter.CorrectTimes(FinancialDataConverter.ToClientMergerAndAcquisition(d, _symbolsDs, _currenciesDS), timeKind)).
                    ToList();

            // A null payload still produces an empty list, so subscribers always get a list and
            // can treat an empty one as no data.
            MergerAndAcquisitionsEvent.Invoke(result);
        }

        private void FinancialDataServiceOnUpcomingIpoEvent(object sender, FdsIposEventArgs e)
        {
            var timeKind = Config.Instance.Trading.TradeTimeKind;

            var result = e.FdsIpos == null
                ? new List<IpoV2>()
                : e.FdsIpos.Where(i => i != null).
                    Select(i => FinancialDataConverter.CorrectTimes(FinancialDataConverter.ToClientUpcomingIpo(i, _symbolsDs), timeKind)).
                    ToList();

            UpcomingIpoEvent.Invoke(result);
        }

        private void FinancialDataServiceOnRecentIpoEvent(object sender, FdsIposEventArgs e)
        {
            var timeKind = Config.Instance.Trading.TradeTimeKind;

            // Recent IPOs go through the same converter as upcoming ones, so the event raised is
            // the only difference between the two handlers.
            var result = e.FdsIpos == null
                ? new List<IpoV2>()
                : e.FdsIpos.Where(i => i != null).
                    Select(i => FinancialDataConverter.CorrectTimes(FinancialDataConverter.ToClientUpcomingIpo(i, _symbolsDs), timeKind)).
                    ToList();

            RecentIpoEvent.Invoke(result);
        }

        private void FinancialDataServiceOnUpcomingEarningEvent(object sender, FdsUpcomingEarningsEventArgs e)
        {
            var timeKind = Config.Instance.Trading.TradeTimeKind;

            // The symbol data carried in the reply (FdsSymbols) goes to the converter with both
            // storages, so it can draw on the reply's own symbols as well as the stored ones.
            var result = e.FdsUpcomingEarnings == null
                ? new List<UpcomingEarning>()
                : e.FdsUpcomingEarnings.Where(i => i != null).
                    Select(i => FinancialDataConverter.CorrectTimes(FinancialDataConverter.ToClientUpcomingEarning(i, _symbolsDs, e.FdsSymbols, _currenciesDS), timeKind)).
                    ToList();

            UpcomingEarningEvent.Invoke(result);
        }

        private void FinancialDataServiceOnRecentEarningEvent(object sender, FdsEarningsEventArgs e)
        {
            var timeKind = Config.Instance.Trading.TradeTimeKind;

            // Recent earnings and earnings by symbol use identical conversion to RecentEarning;
            // only the event raised tells them apart.
            var result = e.FdsEarnings == null
                ? new List<RecentEarning>()
                : e.FdsEarnings.Where(i => i != null).
                    Select(i => FinancialDataConverter.CorrectTimes(FinancialDataConverter.ToClientEarning(i, _symbolsDs), timeKind)).
                    ToList();

            RecentEarningEvent.Invoke(result);
        }

        private void FinancialDataServiceOnUpcomingEarningBySymbolEvent(object sender, FdsUpcomingEarningsEventArgs e)
        {
            var timeKind = Config.Instance.Trading.TradeTimeKind;

            // Same conversion as the batch upcoming earnings handler, but the result goes to
            // UpcomingEarningBySymbolEvent, so subscribers of one never see replies meant for the
            // other.
            var result = e.FdsUpcomingEarnings == null
                ? new List<UpcomingEarning>()
                : e.FdsUpcomingEarnings.Where(i => i != null).
                    Select(i => FinancialDataConverter.CorrectTimes(FinancialDataConverter.ToClientUpcomingEarning(i, _symbolsDs, e.FdsSymbols, _currenciesDS), timeKind)).
                    ToList();

            UpcomingEarningBySymbolEvent.Invoke(result);

        }

        private void FinancialDataServiceOnEarningBySymbolEvent(object sender, FdsEarningsEventArgs e)
        {
            var timeKind = Config.Instance.Trading.TradeTimeKind;

            var result = e.FdsEarnings == null
                ? new List<RecentEarning>()
                : e.FdsEarnings.Where(i => i != null).
                    Select(i => FinancialDataConverter.CorrectTimes(FinancialDataConverter.ToClientEarning(i, _symbolsDs), timeKind)).
                    ToList();

            EarningBySymbolEvent.Invoke(result);
        }

        private void FinancialDataServiceOnBalanceSheetBySymbolEvent(object sender, FdsBalanceSheetsEventArgs e)
        {
            var timeKind = Config.Instance.Trading.TradeTimeKind;

            // Each per-symbol handler from here to the insider transaction one follows the same
            // steps: drop nulls, convert with the symbols storage, correct times, raise the event.
            var result = e.FdsBalanceSheets == null
                ? new List<BalanceSheet>()
                : e.FdsBalanceSheets.Where(i => i != null).
                    Select(i => FinancialDataConverter.CorrectTimes(FinancialDataConverter.ToClientBalanceSheet(i, _symbolsDs), timeKind)).
                    ToList();

            BalanceSheetBySymbolEvent.Invoke(result);
        }

        private void FinancialDataServiceOnCashFlowBySymbolEvent(object sender, FdsCashFlowsEventArgs e)
        {
            var timeKind = Config.Instance.Trading.TradeTimeKind;

            var result = e.FdsCashFlows == null
                ? new List<CashFlow>()
                : e.FdsCashFlows.Where(i => i != null).
                    Select(i => FinancialDataConverter.CorrectTimes(FinancialDataConverter.ToClientCashFlow(i, _symbolsDs), timeKind)).
                    ToList();

            CashFlowBySymbolEvent.Invoke(result);
        }

        private void FinancialDataServiceOnFundOwnershipBySymbolEvent(object sender, FdsFundOwnershipsEventArgs e)
        {
            var timeKind = Config.Instance.Trading.TradeTimeKind;

            var result = e.FdsFundOwnerships == null
                ? new List<FundOwnership>()
                : e.FdsFundOwnerships.Where(i => i != null).
                    Select(i => FinancialDataConverter.CorrectTimes(FinancialDataConverter.ToClientFundOwnership(i, _symbolsDs), timeKind)).
                    ToList();

            FundOwnershipBySymbolEvent.Invoke(result);
        }

        private void FinancialDataServiceOnInsiderRosterBySymbolEvent(object sender, FdsInsiderRostersEventArgs e)
        {
            var timeKind = Config.Instance.Trading.TradeTimeKind;

            var result = e.FdsInsiderRosters == null
                ? new List<InsiderRoster>()
                : e.FdsInsiderRosters.Where(i => i != null).
                    Select(i => FinancialDataConverter.CorrectTimes(FinancialDataConverter.ToClientInsiderRoster(i, _symbolsDs), timeKind)).
                    ToList();

            InsiderRosterBySymbolEvent.Invoke(result);
        }

        private void FinancialDataServiceOnInstitutionalOwnershipBySymbolEvent(object sender, FdsInstitutionalOwnershipsEventArgs e)
        {
            var timeKind = Config.Instance.Trading.TradeTimeKind;

            var result = e.FdsInstitutionalOwnerships == null
                ? new List<InstitutionalOwnership>()
                : e.FdsInstitutionalOwnerships.Where(i => i != null).
                    Select(i => FinancialDataConverter.CorrectTimes(FinancialDataConverter.ToClientInstitutionalOwnership(i, _symbolsDs), timeKind)).
                    ToList();

            InstitutionalOwnershipBySymbolEvent.Invoke(result);
        }

        private void FinancialDataServiceOnInsiderTransactionBySymbolEvent(object sender, FdsInsiderTransactionsEventArgs e)
        {
            var timeKind = Config.Instance.Trading.TradeTimeKind;

            var result = e.FdsInsiderTransactions == null
                ? new List<InsiderTransaction>()
                : e.FdsInsiderTransactions.Where(i => i != null).
                    Select(i => FinancialDataConverter.CorrectTimes(FinancialDataConverter.ToClientInsiderTransaction(i, _symbolsDs), timeKind)).
                    ToList();

            InsiderTransactionBySymbolEvent.Invoke(result);
        }

        private void FinancialDataServiceOnInsiderSummaryBySymbolEvent(object sender, FdsInsiderSummariesEventArgs e)
        {
            // Unlike the other handlers, no trade time kind is read and no time correction is
            // applied, so summaries arrive exactly as the converter produced them.
            var result = e.FdsInsiderSummaries == null
                ? new List<InsiderSummary>()
                : e.FdsInsiderSummaries.Where(i => i != null).
                    Select(i => FinancialDataConverter.ToClientInsiderSummary(i, _symbolsDs)).
                    ToList();

            InsiderSummaryBySymbolEvent.Invoke(result);
        }

        private void FinancialDataServiceOnSymbolIndustriesEvent(object sender, FdsCompaniesEventArgs e)
        {
            // The flags collect results across the whole reply, so each becomes true if any single
            // company supplied that field.
            var exchange = false;
            var industry = false;
            // The null-conditional guards both a missing argument and a missing company list.
            // Either case, or a null storage, skips the loop, and the flags stay false.
            if (e?.FdsCompanies != null && _symbolsDs != null)
            {
                foreach (var fds in e.FdsCompanies)
                {
                    // Entries without a symbol name cannot be matched to storage and are skipped.
                    if (string.IsNullOrEmpty(fds.Symbol))
                        continue;

                    // A lookup result that is missing or is not a Symbol becomes null through the
                    // as cast and is skipped, so only stored Symbol objects are changed.
                    var symbol = _symbolsDs.Get(fds.Symbol, false) as Symbol;
                    if (symbol == null)
                        continue;

                    // Only non-empty values overwrite, so an empty exchange from the service
                    // leaves the stored value untouched.
                    if (!string.IsNullOrEmpty(fds.Exchange))
                    {
                        symbol.CompanyExchange = fds.Exchange;
                        exchange = true;
                    }

                    // Exchange and industry are handled on their own, so one company can set
                    // either field, both, or neither.
                    if (!string.IsNullOrEmpty(fds.Industry))
                    {
                        symbol.CompanyIndustry = fds.Industry;
                        industry = true;
                    }
                }
            }

            // No event is raised when nothing changed. For example, a reply of three companies
            // where only one has a non-empty industry raises the event with exchange false and
            // industry true.
            if (exchange || industry)
                SymbolIndustriesEvent(exchange, industry);

        }

        #endregion
    }
}
