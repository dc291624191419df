/*
 * Converts feed records (the Fds-prefixed types) into client business objects and then shifts
 * their dates for display. Each ToClient method copies fields one to one. Symbol and currency
 * names are resolved against the storages, and a placeholder object is built when a lookup fails.
 * Long millisecond counts since the Unix epoch become nullable DateTime values, with zero meaning
 * absent. Each CorrectTimes overload passes the converted object's dates through
 * TimeCommon.UtcToTimeKind, mutating it in place and returning the same reference so it can chain
 * after the conversion. The two public helpers at the end index feed symbols by name and pick the
 * storage symbols that appear in that index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Storages;

namespace ZalraVo.Terminal.DataModel.Components.FinancialDataManager
{
    public static class FinancialDataConverter
    {
        /// <summary>
        /// Only Updated and Date arrive as epoch milliseconds and go through GetDateTimeByLong;
        /// AnnounceDate and CloseDate are copied as they are. The acquirer and target symbols are
        /// resolved independently, so either can end up as a placeholder while the other is a real
        /// storage symbol. Dates stay as received until CorrectTimes is applied.
        /// </summary>
        public static MergerAndAcquisition ToClientMergerAndAcquisition(this FdsMergerAndAcquisition fdsMa, SymbolsDataStorage symbolsDs, CurrenciesDataStorage currenciesDS)
        {
            var clientMa = new MergerAndAcquisition
            {
                EventId = fdsMa.EventId,
                ActionType = fdsMa.ActionType,
                ActionStatus = fdsMa.ActionStatus,
                AcquirerCompanyId = fdsMa.AcquirerCompanyId,
                AcquirerSymbol = GetSymbolByName(fdsMa.AcquirerSymbol, symbolsDs),
                AcquirerName = fdsMa.AcquirerName,
                TargetCompanyId = fdsMa.TargetCompanyId,
                TargetSymbol = GetSymbolByName(fdsMa.TargetSymbol, symbolsDs),
                TargetName = fdsMa.TargetName,
                AnnounceDate = fdsMa.AnnounceDate,
                EtFlag = fdsMa.EtFlag,
                SrFlag = fdsMa.SrFlag,
                NewsReferences = fdsMa.NewsReferences,
                ActionNotes = fdsMa.ActionNotes,
                Updated = GetDateTimeByLong(fdsMa.Updated),
                Source = fdsMa.Source,
                Key = fdsMa.Key,
                Subkey = fdsMa.Subkey,
                Date = GetDateTimeByLong(fdsMa.Date),
                CloseDate = fdsMa.CloseDate,
                PricePerShareCurrency = GetCurrencyByName(fdsMa.PricePerShareCurrency, currenciesDS),
                PurchasePricePerShare = fdsMa.PurchasePricePerShare,
                Id = fdsMa.Id
            };
            return clientMa;
        }

        /// <summary>
        /// Each nullable date is converted only when it has a value, so a record with no close date
        /// keeps CloseDate null instead of failing on .Value. The argument object itself is
        /// modified; the return value is that same instance.
        /// </summary>
        public static MergerAndAcquisition CorrectTimes(this MergerAndAcquisition mergerAndAcquisition, TradeTimeKind tradeTimeKind)
        {
            if (mergerAndAcquisition.AnnounceDate != null)
                mergerAndAcquisition.AnnounceDate = TimeCommon.UtcToTimeKind(mergerAndAcquisition.AnnounceDate.Value, tradeTimeKind);
            if (mergerAndAcquisition.Updated != null)
                mergerAndAcquisition.Updated = TimeCommon.UtcToTimeKind(mergerAndAcquisition.Updated.Value, tradeTimeKind);
            if (mergerAndAcquisition.Date != null)
                mergerAndAcquisition.Date = TimeCommon.UtcToTimeKind(mergerAndAcquisition.Date.Value, tradeTimeKind);
            if (mergerAndAcquisition.CloseDate != null)
                mergerAndAcquisition.CloseDate = TimeCommon.UtcToTimeKind(mergerAndAcquisition.CloseDate.Value, tradeTimeKind);
            return mergerAndAcquisition;
        }

        /// <summary>
        /// No epoch conversion happens here: every date-like field is copied straight from the feed
        /// object, and only the symbol goes through a lookup.
        /// </summary>
        public static IpoV2 ToClientUpcomingIpo(this FdsIpoV2 fdsIpo, SymbolsDataStorage symbolsDs)
        {
            var clientIpo = new IpoV2
            {
                Id = fdsIpo.Id,
                Symbol = GetSymbolByName(fdsIpo.Symbol, symbolsDs),
                CompanyName = fdsIpo.CompanyName,
                Exchange = fdsIpo.Exchange,
                Status = fdsIpo.Status,
                Industry = fdsIpo.Industry,
                OfferPrice = fdsIpo.OfferPrice,
                PriceRangeHigh = fdsIpo.PriceRangeHigh,
                PriceRangeLow = fdsIpo.PriceRangeLow,
                FirstDayClose = fdsIpo.FirstDayClose,
                CurrentPrice = fdsIpo.CurrentPrice,
                Return = fdsIpo.Return,
                Shares = fdsIpo.Shares,
                Volume = fdsIpo.Volume,
                DealType = fdsIpo.DealType,
                FiledDate = fdsIpo.FiledDate,
                OfferingDate = fdsIpo.OfferingDate,
                LockupPeriod = fdsIpo.LockupPeriod,
                QuietPeriod = fdsIpo.QuietPeriod,
                Modified = fdsIpo.Modified,
                Managers = fdsIpo.Managers,
                Rating = fdsIpo.Rating,
                DataSource = fdsIpo.DataSource,
                FdsUpdateDate = fdsIpo.FdsUpdateDate
            };
            return clientIpo;
        }

        /// <summary>
        /// Converts five nullable dates with the same null guard as the other overloads; any of
        /// them left null by the feed stays null.
        /// </summary>
        public static IpoV2 CorrectTimes(this IpoV2 ipo, TradeTimeKind tradeTimeKind)
        {
            if (ipo.FiledDate != null)
                ipo.FiledDate = TimeCommon.UtcToTimeKind(ipo.FiledDate.Value, tradeTimeKind);
            if (ipo.OfferingDate != null)
                ipo.OfferingDate = TimeCommon.UtcToTimeKind(ipo.OfferingDate.Value, tradeTimeKind);
            if (ipo.LockupPeriod != null)
                ipo.LockupPeriod = TimeCommon.UtcToTimeKind(ipo.LockupPeriod.Value, tradeTimeKind);
            if (ipo.QuietPeriod != null)
                ipo.QuietPeriod = TimeCommon.UtcToTimeKind(ipo.QuietPeriod.Value, tradeTimeKind);
            if (ipo.Modified != null)
                ipo.Modified = TimeCommon.UtcToTimeKind(ipo.Modified.Value, tradeTimeKind);
            return ipo;
        }

        /// <summary>
        /// The feed symbol list supplies the name, region and currency that the earning record
        /// lacks. If no entry matches, Name and SymbolRegion are null, and the null currency name
        /// reaches GetCurrencyByName, which returns a placeholder with an empty Name and Precision
        /// 2.
        /// </summary>
        public static UpcomingEarning ToClientUpcomingEarning(this FdsUpcomingEarning fdsEarning, SymbolsDataStorage symbolsDs, List<FdsSymbol> fdsSymbols, CurrenciesDataStorage currenciesDS)
        {
            // Linear search on each call, so converting m earnings against n feed symbols costs
            // about m times n comparisons. With duplicate symbols the first entry wins, the same
            // rule ConvertFdsSymbolListToDictionary applies.
            var fdsSymbol = fdsSymbols.FirstOrDefault(s => s.Symbol == fdsEarning.Symbol);

            var clientEarning = new UpcomingEarning
            {
                Symbol = GetSymbolByName(fdsEarning.Symbol, symbolsDs),
                Name = fdsSymbol?.Name,
                SymbolRegion = fdsSymbol?.Region,
                SymbolCurrency = GetCurrencyByName(fdsSymbol?.Currency, currenciesDS),
                ReportDate = fdsEarning.ReportDate,
                Id = fdsEarning.Id
            };
            return clientEarning;
        }

        public static UpcomingEarning CorrectTimes(this UpcomingEarning earning, TradeTimeKind tradeTimeKind)
        {
            if (earning.ReportDate != null)
                earning.ReportDate = TimeCommon.UtcToTimeKind(earning.ReportDate.Value, tradeTimeKind);
            return earning;
        }

        /// <summary>
        /// EpsReportDate and FiscalEndDate are copied directly rather than decoded from
        /// milliseconds; CorrectTimes adjusts those two afterwards.
        /// </summary>
        public static RecentEarning ToClientEarning(this FdsEarning fdsEarning, SymbolsDataStorage symbolsDs)
        {
            var clientEarning = new RecentEarning
            {
                Symbol = GetSymbolByName(fdsEarning.Symbol, symbolsDs),
                Period = fdsEarning.Period,
                ActualEps = fdsEarning.ActualEps,
                ConsensusEps = fdsEarning.ConsensusEps,
                AnnounceTime = fdsEarning.AnnounceTime,
                NumberOfEstimates = fdsEarning.NumberOfEstimates,
                EpsSurpriseDollar = fdsEarning.EpsSurpriseDollar,
                EpsReportDate = fdsEarning.EpsReportDate,
                FiscalPeriod = fdsEarning.FiscalPeriod,
                FiscalEndDate = fdsEarning.FiscalEndDate,
                YearAgo = fdsEarning.YearAgo,
                YearAgoChangePercent = fdsEarning.YearAgoChangePercent,
                Id = fdsEarning.Id
            };
            return clientEarning;
        }

        public static RecentEarning CorrectTimes(this RecentEarning earning, TradeTimeKind tradeTimeKind)
        {
            if (earning.EpsReportDate != null)
                earning.EpsReportDate = TimeCommon.UtcToTimeKind(earning.EpsReportDate.Value, tradeTimeKind);
            if (earning.FiscalEndDate != null)
                earning.FiscalEndDate = TimeCommon.UtcToTimeKind(earning.FiscalEndDate.Value, tradeTimeKind);
            return earning;
        }

        /// <summary>
        /// A straight field-by-field copy; the only lookup is the symbol, and no totals are
        /// recomputed or checked against their components.
        /// </summary>
        public static BalanceSheet ToClientBalanceSheet(this FdsBalanceSheet fdsBalanceShee, SymbolsDataStorage symbolsDs)
        {
            var clientBalanceSheet = new BalanceSheet
            {
                Symbol = GetSymbolByName(fdsBalanceShee.Symbol, symbolsDs),
                Period = fdsBalanceShee.Period,
                ReportDate = fdsBalanceShee.ReportDate,
                CurrentCash = fdsBalanceShee.CurrentCash,
                ShortTermInvestments = fdsBalanceShee.ShortTermInvestments,
                Receivables = fdsBalanceShee.Receivables,
                Inventory = fdsBalanceShee.Inventory,
                OtherCurrentAssets = fdsBalanceShee.OtherCurrentAssets,
                CurrentAssets = fdsBalanceShee.CurrentAssets,
                LongTermInvestments = fdsBalanceShee.LongTermInvestments,
                PropertyPlantEquipment = fdsBalanceShee.PropertyPlantEquipment,
                Goodwill = fdsBalanceShee.Goodwill,
                IntangibleAssets = fdsBalanceShee.IntangibleAssets,
                OtherAssets = fdsBalanceShee.OtherAssets,
                TotalAssets = fdsBalanceShee.TotalAssets,
                AccountsPayable = fdsBalanceShee.AccountsPayable,
                CurrentLongTermDebt = fdsBalanceShee.CurrentLongTermDebt,
                OtherCurrentLiabilities = fdsBalanceShee.OtherCurrentLiabilities,
                TotalCurrentLiabilities = fdsBalanceShee.TotalCurrentLiabilities,
                LongTermDebt = fdsBalanceShee.LongTermDebt,
                OtherLiabilities = fdsBalanceShee.OtherLiabilities,
                MinorityInterest = fdsBalanceShee.MinorityInterest,
                TotalLiabilities = fdsBalanceShee.TotalLiabilities,
                CommonStock = fdsBalanceShee.CommonStock,
                RetainedEarnings = fdsBalanceShee.RetainedEarnings,
                TreasuryStock = fdsBalanceShee.TreasuryStock,
                CapitalSurplus = fdsBalanceShee.CapitalSurplus,
                ShareholderEquity = fdsBalanceShee.ShareholderEquity,
                NetTangibleAssets = fdsBalanceShee.NetTangibleAssets,
                Id = fdsBalanceShee.Id
            };
            return clientBalanceSheet;
        }

        public static BalanceSheet CorrectTimes(this BalanceSheet balanceSheet, TradeTimeKind tradeTimeKind)
        {
            // ReportDate is converted without a null check, unlike the nullable dates in the other
            // overloads, so whatever value the feed supplied, default included, goes through the
            // shift.
            balanceSheet.ReportDate = TimeCommon.UtcToTimeKind(balanceSheet.ReportDate, tradeTimeKind);
            return balanceSheet;
        }

        public static CashFlow ToClientCashFlow(this FdsCashFlow fdsCashFlow, SymbolsDataStorage symbolsDs)
        {
            // The feed's CashFlow value lands in CashFlowField because C# does not allow a member
            // of the class CashFlow to be named CashFlow.
            var clientCashFlow = new CashFlow
            {
                Symbol = GetSymbolByName(fdsCashFlow.Symbol, symbolsDs),
                Period = fdsCashFlow.Period,
                ReportDate = fdsCashFlow.ReportDate,
                NetIncome = fdsCashFlow.NetIncome,
                Depreciation = fdsCashFlow.Depreciation,
                ChangesInReceivables = fdsCashFlow.ChangesInReceivables,
                ChangesInInventories = fdsCashFlow.ChangesInInventories,
                CashChange = fdsCashFlow.CashChange,
                CashFlowField = fdsCashFlow.CashFlow,
                CapitalExpenditures = fdsCashFlow.CapitalExpenditures,
                Investments = fdsCashFlow.Investments,
                InvestingActivityOther = fdsCashFlow.InvestingActivityOther,
                TotalInvestingCashFlows = fdsCashFlow.TotalInvestingCashFlows,
                DividendsPaid = fdsCashFlow.DividendsPaid,
                NetBorrowings = fdsCashFlow.NetBorrowings,
                OtherFinancingCashFlows = fdsCashFlow.OtherFinancingCashFlows,
                CashFlowFinancing = fdsCashFlow.CashFlowFinancing,
                ExchangeRateEffect = fdsCashFlow.ExchangeRateEffect,
                Id = fdsCashFlow.Id
            };
            return clientCashFlow;
        }

        public static CashFlow CorrectTimes(this CashFlow cashFlow, TradeTimeKind tradeTimeKind)
        {
            cashFlow.ReportDate = TimeCommon.UtcToTimeKind(cashFlow.ReportDate, tradeTimeKind);
            return cashFlow;
        }

        /// <summary>
        /// ReportDate is decoded from epoch milliseconds, so a zero in the feed becomes null, while
        /// Date is copied as a DateTime from the feed object.
        /// </summary>
        public static FundOwnership ToClientFundOwnership(this FdsFundOwnership fdsFundOwnership, SymbolsDataStorage symbolsDs)
        {
            var clientFundOwnership = new FundOwnership
            {
                AdjHolding = fdsFundOwnership.AdjHolding,
                AdjMv = fdsFundOwnership.AdjMv,
                EntityProperName = fdsFundOwnership.EntityProperName,
                ReportDate = GetDateTimeByLong(fdsFundOwnership.ReportDate),
                ReportedHolding = fdsFundOwnership.ReportedHolding,
                ReportedMv = fdsFundOwnership.ReportedMv,
                Symbol = GetSymbolByName(fdsFundOwnership.Symbol, symbolsDs),
                Date = fdsFundOwnership.Date,
                Id = fdsFundOwnership.Id
            };
            return clientFundOwnership;
        }

        public static FundOwnership CorrectTimes(this FundOwnership fundOwnership, TradeTimeKind tradeTimeKind)
        {
            if (fundOwnership.ReportDate != null)
                fundOwnership.ReportDate = TimeCommon.UtcToTimeKind(fundOwnership.ReportDate.Value, tradeTimeKind);
            // Date is converted unconditionally while ReportDate is guarded, matching the way one
            // is nullable after conversion and the other is copied directly.
            fundOwnership.Date = TimeCommon.UtcToTimeKind(fundOwnership.Date, tradeTimeKind);
            return fundOwnership;
        }

        /// <summary>
        /// ReportDate is decoded from epoch milliseconds; a zero value yields a roster entry with a
        /// null ReportDate.
        /// </summary>
        public static InsiderRoster ToClientInsiderRoster(this FdsInsiderRoster fdsInsiderRoster, SymbolsDataStorage symbolsDs)
        {
            var clientInsiderRoster = new InsiderRoster
            {
                EntityName = fdsInsiderRoster.EntityName,
                Position = fdsInsiderRoster.Position,
                ReportDate = GetDateTimeByLong(fdsInsiderRoster.ReportDate),
                Symbol = GetSymbolByName(fdsInsiderRoster.Symbol, symbolsDs),
                Id = fdsInsiderRoster.Id
            };
            return clientInsiderRoster;
        }

        public static InsiderRoster CorrectTimes(this InsiderRoster insiderRoster, TradeTimeKind tradeTimeKind)
        {
            if (insiderRoster.ReportDate != null)
                insiderRoster.ReportDate = TimeCommon.UtcToTimeKind(insiderRoster.ReportDate.Value, tradeTimeKind);
            return insiderRoster;
        }

        /// <summary>
        /// Same pattern as fund ownership but without Date or ReportedMv; ReportDate is decoded
        /// from milliseconds and may be null.
        /// </summary>
        public static InstitutionalOwnership ToClientInstitutionalOwnership(this FdsInstitutionalOwnership fdsInstitutionalOwnership, SymbolsDataStorage symbolsDs)
        {
            var clientInstitutionalOwnership = new InstitutionalOwnership
            {
                AdjHolding = fdsInstitutionalOwnership.AdjHolding,
                AdjMv = fdsInstitutionalOwnership.AdjMv,
                EntityProperName = fdsInstitutionalOwnership.EntityProperName,
                ReportDate = GetDateTimeByLong(fdsInstitutionalOwnership.ReportDate),
                ReportedHolding = fdsInstitutionalOwnership.ReportedHolding,
                Symbol = GetSymbolByName(fdsInstitutionalOwnership.Symbol, symbolsDs),
                Id = fdsInstitutionalOwnership.Id
            };
            return clientInstitutionalOwnership;
        }

        public static InstitutionalOwnership CorrectTimes(this InstitutionalOwnership institutionalOwnership, TradeTimeKind tradeTimeKind)
        {
            if (institutionalOwnership.ReportDate != null)
                institutionalOwnership.ReportDate = TimeCommon.UtcToTimeKind(institutionalOwnership.ReportDate.Value, tradeTimeKind);
            return institutionalOwnership;
        }

        /// <summary>
        /// EffectiveDate is decoded from epoch milliseconds, so a transaction with zero there has a
        /// null EffectiveDate that CorrectTimes leaves alone.
        /// </summary>
        public static InsiderTransaction ToClientInsiderTransaction(this FdsInsiderTransaction fdsInsiderTransaction, SymbolsDataStorage symbolsDs)
        {
            var clientInsiderTransaction = new InsiderTransaction
            {
                FullName = fdsInsiderTransaction.FullName,
                ReportedTitle = fdsInsiderTransaction.ReportedTitle,
                TranPrice = fdsInsiderTransaction.TranPrice,
                TranShares = fdsInsiderTransaction.TranShares,
                TranValue = fdsInsiderTransaction.TranValue,
                EffectiveDate = GetDateTimeByLong(fdsInsiderTransaction.EffectiveDate),
                Symbol = GetSymbolByName(fdsInsiderTransaction.Symbol, symbolsDs),
                Id = fdsInsiderTransaction.Id
            };
            return clientInsiderTransaction;
        }

        public static InsiderTransaction CorrectTimes(this InsiderTransaction insiderTransaction, TradeTimeKind tradeTimeKind)
        {
            if (insiderTransaction.EffectiveDate != null)
                insiderTransaction.EffectiveDate = TimeCommon.UtcToTimeKind(insiderTransaction.EffectiveDate.Value, tradeTimeKind);
            return insiderTransaction;
        }

        /// <summary>
        /// The summary carries no dates, so conversion is a plain copy plus the symbol lookup.
        /// </summary>
        public static InsiderSummary ToClientInsiderSummary(this FdsInsiderSummary fdsInsiderSummary, SymbolsDataStorage symbolsDs)
        {
            var clientInsiderSummary = new InsiderSummary
            {
                FullName = fdsInsiderSummary.FullName,
                ReportedTitle = fdsInsiderSummary.ReportedTitle,
                NetTransacted = fdsInsiderSummary.NetTransacted,
                TotalBought = fdsInsiderSummary.TotalBought,
                TotalSold = fdsInsiderSummary.TotalSold,
                Symbol = GetSymbolByName(fdsInsiderSummary.Symbol, symbolsDs),
                Id = fdsInsiderSummary.Id
            };
            return clientInsiderSummary;
        }

        /// <summary>
        /// Any exception from the storage lookup is swallowed, and a null result is treated the
        /// same way. Both fall through to a fresh Symbol whose UniqueName and DisplayName equal the
        /// name, or the empty string when the name is null. For example, an unknown "ABC" yields
        /// Symbol { UniqueName = "ABC", DisplayName = "ABC" }. The placeholder is not added to the
        /// storage, so two records with the same unknown name get two separate Symbol objects.
        /// </summary>
        private static Symbol GetSymbolByName(string name, SymbolsDataStorage symbolsDs)
        {
            try
            {
                var symbol = symbolsDs.Get(name, false);
                if (symbol != null)
                    return symbol;
            }
            catch { }

            return new Symbol 
            {
                UniqueName = name ?? string.Empty,
                DisplayName = name ?? string.Empty
            };
        }

        /// <summary>
        /// A null or empty name skips the lookup entirely. A failed lookup, an exception or a null
        /// result returns a new Currency carrying the given name, or an empty string for null, with
        /// Precision fixed at 2. For example, null gives Currency { Name = "", Precision = 2 }.
        /// </summary>
        private static Currency GetCurrencyByName(string name, CurrenciesDataStorage currenciesDS)
        {
            try
            {
                if (!string.IsNullOrEmpty(name))
                {
                    var currency = currenciesDS.Get(name, false);
                    if (currency != null)
                        return currency;
                }
            }
            catch { }

            return new Currency
            {
                Name = name ?? string.Empty,
                Precision = 2
            };
        }


        /// <summary>
        /// The Unix epoch with DateTimeKind.Utc, so every DateTime built from it by
        /// GetDateTimeByLong is marked as UTC.
        /// </summary>
        private static readonly DateTime _startTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        private static readonly string _htmlNewLine = " &#10;";

        /// <summary>
        /// Zero means the feed had no value and maps to null; any other count is milliseconds after
        /// the epoch. For example, 86400000 gives 1970-01-02 00:00 UTC, and negative values give
        /// dates before 1970. A count outside DateTime's range makes AddMilliseconds throw
        /// ArgumentOutOfRangeException, which is not caught here and propagates through the
        /// ToClient method.
        /// </summary>
        private static DateTime? GetDateTimeByLong(long l)
        {
            return l == 0 ? null : _startTime.AddMilliseconds(l);
        }

        /// <summary>
        /// Keeps the first record for each symbol string and drops later duplicates. For example,
        /// [A1, B, A2] becomes { A: A1, B: B }. Keys use the default case-sensitive string
        /// comparison, and a record with a null Symbol makes ContainsKey throw
        /// ArgumentNullException.
        /// </summary>
        public static Dictionary<string, FdsSymbol> ConvertFdsSymbolListToDictionary(List<FdsSymbol> list)
        {
            var dict = new Dictionary<string, FdsSymbol>();
            foreach (var l in list)
            {
                if (!dict.ContainsKey(l.Symbol))
                {
                    dict.Add(l.Symbol, l);
                }
            }

            return dict;
        }

        /// <summary>
        /// Walks every value in the storage, and OfType&lt;Symbol&gt; keeps only Symbol instances,
        /// skipping nulls and other types. It keeps the UniqueName of each one that is a key in the
        /// feed dictionary, so matching uses the dictionary's default case-sensitive comparison.
        /// The result follows the storage's enumeration order and is empty when nothing matches.
        /// </summary>
        public static List<string> SelectIntersectSymbolNames(SymbolsDataStorage symbolsDs, Dictionary<string, FdsSymbol> fdsSymbols)
        {
            var intersectSymbols = symbolsDs.Values.OfType<Symbol>()
                .Where(s => fdsSymbols.ContainsKey(s.UniqueName))
                .Select(s => s.UniqueName)
                .ToList();
            return intersectSymbols;
        }
    }
}
