/*
 * Converts values between the FDK trading library's types and the terminal's own business objects,
 * in both directions, as static extension methods. Most methods map one enum or record onto
 * another and use a fixed fallback for values they don't list. Composite converters such as
 * ToClientSymbol, ToClientFeedTick and ToClientBarsUpdateAndAdjustTime call the smaller enum
 * mappers for each field. Times from the server are taken as UTC and shifted into the kind chosen
 * by TradeTimeKind through AdjustTimeFromUTC, with AdjustTimeToUTC as its inverse; the custom kind
 * is handed to the trading configuration singleton. The methods shown keep no state of their own,
 * so they can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalraVo.FDK.Common;
using ZalraVo.FDK.Common.Time;
using ZalraVo.FDK.Extended;
using ZalraVo.Terminal.BarHistory;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Requests;
using ZalraVo.Terminal.Settings.Configs;
using BusinessObjects = ZalraVo.Terminal.Common.BusinessObjects;
using SessionInfo = ZalraVo.Terminal.Common.BusinessObjects.SessionInfo;
using StatusGroupInfo = ZalraVo.Terminal.Common.BusinessObjects.StatusGroupInfo;
using SlippageType = ZalraVo.Terminal.Common.BusinessObjects.SlippageType;
using TradingMode = ZalraVo.Terminal.Common.BusinessObjects.TradingMode;
using SubscriptionInfo = ZalraVo.Terminal.Common.BusinessObjects.SubscriptionInfo;
using CurrencyType = ZalraVo.Terminal.Common.BusinessObjects.CurrencyType;
using HistoryInfo = ZalraVo.Terminal.Common.BusinessObjects.HistoryInfo;
using NotificationType = ZalraVo.Terminal.Common.BusinessObjects.NotificationType;
using NotificationSeverity = ZalraVo.Terminal.Common.BusinessObjects.NotificationSeverity;
using PriceType = ZalraVo.FDK.Common.PriceType;
using BarPeriod = ZalraVo.FDK.Common.BarPeriod;
using BarParameters = ZalraVo.FDK.Common.BarParameters;
using BarUpdate = ZalraVo.FDK.Common.BarUpdate;
using BarSubscriptionMode = ZalraVo.FDK.Common.BarSubscriptionMode;
using TimeInterval = ZalraVo.FDK.Common.Time.TimeInterval;

namespace ZalraVo.Terminal.BusinessAdapter.Fdk2
{
    static partial class Fdk2Converter
    {
        /// <summary>
        /// Adjust DateTime.FromFileTimeUtc
        /// </summary>
        public static DateTime AdjustTimeFromFileTimeUtc(DateTime time)
        {
            // ToFileTime first converts a Local or Unspecified time to UTC as if it were local,
            // while a Utc time keeps its ticks. FromFileTimeUtc then rebuilds the value with Kind
            // Utc. So a Utc input comes back equal but labelled Utc, and an Unspecified input is
            // shifted by the machine's UTC offset. A time that falls before the file-time epoch
            // makes ToFileTime throw ArgumentOutOfRangeException.
            return DateTime.FromFileTimeUtc(time.ToFileTime());
        }

        /// <summary>
        /// Shifts a UTC time into the display kind, and AdjustTimeToUTC undoes each case.
        /// serverTimeOffset counts whole hours and is read only for the Server kind.
        /// </summary>
        public static DateTime AdjustTimeFromUTC(DateTime time, TradeTimeKind timeType, int serverTimeOffset)
        {
            switch (timeType)
            {
                // ToLocalTime treats an Unspecified time as UTC and returns a Local time
                // unchanged, so the input is expected to carry Kind Utc or Unspecified.
                case TradeTimeKind.Local:
                    return time.ToLocalTime();
                case TradeTimeKind.Server:
                    // Adding a TimeSpan keeps the input's Kind. Example: offset 3 turns 12:00 into
                    // 15:00, and a negative offset such as -5 turns it into 07:00.
                    return time + new TimeSpan(serverTimeOffset, 0, 0);
                case TradeTimeKind.custom:
                    return Config.Instance.Trading.ConvertCustomTimeZoneDateFromUtc(time);
                // UTC and any unlisted kind pass the time through with its Kind as given.
                case TradeTimeKind.UTC:
                default:
                    return time;
            }
        }

        /// <summary>
        /// Inverse of AdjustTimeFromUTC when called with the same timeType and offset, so a value
        /// shifted for display can be sent back to the server in UTC.
        /// </summary>
        public static DateTime AdjustTimeToUTC(DateTime time, TradeTimeKind timeType, int serverTimeOffset)
        {
            switch (timeType)
            {
                case TradeTimeKind.Local:
                    // ToUniversalTime treats an Unspecified time as local and returns a Utc time
                    // unchanged.
                    return time.ToUniversalTime();
                case TradeTimeKind.Server:
                    // Example: offset 3 turns 15:00 server time back into 12:00 UTC, matching the
                    // +3 shift in AdjustTimeFromUTC.
                    return time - new TimeSpan(serverTimeOffset, 0, 0);
                case TradeTimeKind.custom:
                    return Config.Instance.Trading.ConvertCustomTimeZoneDateToUtc(time);
                case TradeTimeKind.UTC:
                    // Only this case relabels the same ticks as Utc without moving them, so later
                    // code sees Kind Utc. Unlisted kinds fall through and keep their original
                    // Kind.
                    return new DateTime(time.Ticks, DateTimeKind.Utc);
                default:
                    return time;
            }
        }

        public static SessionInfo ToClientSessionInfo(this ZalraVo.FDK.Common.SessionInfo info)
        {
            // Times are copied as received, with no time-kind shift, unlike ToClientPausePeriod.
            // The status groups go through ToClientStatusGroups, so StatusGroups must be non-null.
            return new SessionInfo
            {
                Status = info.Status,
                CloseTime = info.CloseTime,
                EndTime = info.EndTime,
                OpenTime = info.OpenTime,
                StartTime = info.StartTime,
                ServerTimeZoneOffset = info.ServerTimeZoneOffset,
                StatusGroups = ToClientStatusGroups(info.StatusGroups)
            };
        }

        public static List<StatusGroupInfo> ToClientStatusGroups(this ZalraVo.FDK.Common.StatusGroupInfo[] groups)
        {
            // The result keeps the array's order, and an empty array gives an empty list. The
            // array must not be null, because foreach reads it directly.
            var clientGroups = new List<StatusGroupInfo>();

            foreach (var group in groups)
                clientGroups.Add(group.ToClientStatusGroup());

            return clientGroups;
        }

        public static StatusGroupInfo ToClientStatusGroup(this ZalraVo.FDK.Common.StatusGroupInfo group)
        {
            // The four FDK times become two ranges. Start and end form the current range, and open
            // and close form the open range. No time-kind shift is done here.
            return new StatusGroupInfo()
            {
                Status = group.Status,
                StatusGroupId = group.StatusGroupId,
                CurrDateRange = new DateRange(group.StartTime, group.EndTime),
                OpenDateRange = new DateRange(group.OpenTime, group.CloseTime),
                DisabledFeatures = group.DisabledFeatures
            };
        }

        public static PausePeriod ToClientPausePeriod(this OffTimePeriod period, TradeTimeKind timeType, int serverTimeOffset)
        {
            // Both ends of the period are shifted with the same timeType and offset. Example: in
            // Server kind with offset 2, a period of 08:00 to 09:00 UTC becomes 10:00 to 11:00.
            return new PausePeriod
            {
                StartTime = AdjustTimeFromUTC(period.StartTime, timeType, serverTimeOffset),
                EndTime = AdjustTimeFromUTC(period.EndTime, timeType, serverTimeOffset),
                DisabledFeatures = period.DisabledFeatures
            };
        }

        public static StatusGroupsPausePeriods ToClientPausePeriods(Dictionary<string, List<OffTimePeriod>> dict, TradeTimeKind timeType, int serverTimeOffset)
        {
            // Each dictionary key gets its own list of converted periods in the source order, and
            // an empty dictionary gives an empty result.
            var periods = new StatusGroupsPausePeriods();

            foreach (var kvp in dict)
            {
                // A new list is made for each key, so no two keys in the result share a list.
                var list = new List<PausePeriod>();

                foreach (var item in kvp.Value)
                    list.Add(item.ToClientPausePeriod(timeType, serverTimeOffset));

                periods.Add(kvp.Key, list);
            }

            return periods;
        }

        public static MarginCalculationMode ToClientMarginMode(this MarginCalcMode mode)
        {
            // Forex is both the starting value and the default branch, so any unlisted margin mode
            // is treated as Forex. Only CFDLeverage and CFDIndex change spelling, to CFD_Leverage
            // and CFD_Index.
            MarginCalculationMode marginCalculationMode = MarginCalculationMode.Forex;
            switch (mode)
            {
                case MarginCalcMode.CFD: marginCalculationMode = MarginCalculationMode.CFD; break;
                case MarginCalcMode.Forex: marginCalculationMode = MarginCalculationMode.Forex; break;
                case MarginCalcMode.CFDLeverage: marginCalculationMode = MarginCalculationMode.CFD_Leverage; break;
                case MarginCalcMode.Futures: marginCalculationMode = MarginCalculationMode.Futures; break;
                case MarginCalcMode.CFDIndex: marginCalculationMode = MarginCalculationMode.CFD_Index; break;
                default: marginCalculationMode = MarginCalculationMode.Forex; break;
            }
            return marginCalculationMode;
        }

        public static ProfitCalculationMode ToClientProfitMode(this ProfitCalcMode mode)
        {
            // Unlisted profit modes also fall back to Forex. CFDIndex becomes CFD_Index, and the
            // other listed modes keep their names.
            ProfitCalculationMode profitCalculationMode = ProfitCalculationMode.Forex;
            switch (mode)
            {
                case ProfitCalcMode.CFD: profitCalculationMode = ProfitCalculationMode.CFD; break;
                case ProfitCalcMode.Forex: profitCalculationMode = ProfitCalculationMode.Forex; break;
                case ProfitCalcMode.CFDIndex: profitCalculationMode = ProfitCalculationMode.CFD_Index; break;
                case ProfitCalcMode.Futures: profitCalculationMode = ProfitCalculationMode.Futures; break;
                case ProfitCalcMode.CFDUsStockOption: profitCalculationMode = ProfitCalculationMode.CFDUsStockOption; break;
                default: profitCalculationMode = ProfitCalculationMode.Forex; break;
            }
            return profitCalculationMode;
        }

        public static ClientCommissionType ToClientCommissionType(this CommissionType type)
        {
            // Unknown commission types become Absolute.
            ClientCommissionType clientCommissionType = ClientCommissionType.Absolute;
            // PerLot gives Absolute, the same value as the fallback, and Relative becomes Percent.
            // The other four listed types keep their names.
            switch (type)
            {
                case CommissionType.PerMillion: clientCommissionType = ClientCommissionType.PerMillion; break;
                case CommissionType.PerLot: clientCommissionType = ClientCommissionType.Absolute; break;
                case CommissionType.Relative: clientCommissionType = ClientCommissionType.Percent; break;
                case CommissionType.Markup: clientCommissionType = ClientCommissionType.Markup; break;
                case CommissionType.PerConversion: clientCommissionType = ClientCommissionType.PerConversion; break;
                case CommissionType.PerUsViolationLot: clientCommissionType = ClientCommissionType.PerUsViolationLot; break;
            }
            return clientCommissionType;
        }

        public static ClientCommissionChargeMethod ToClientCommissionChargeMethod(this CommissionChargeMethod method)
        {
            // The two known methods map by name, and anything else stays OneWay.
            ClientCommissionChargeMethod clientCommissionChargeMethod = ClientCommissionChargeMethod.OneWay;
            switch (method)
            {
                case CommissionChargeMethod.OneWay:
                    clientCommissionChargeMethod = ClientCommissionChargeMethod.OneWay; break;
                case CommissionChargeMethod.RoundTurn:
                    clientCommissionChargeMethod = ClientCommissionChargeMethod.RoundTurn; break;
            }
            return clientCommissionChargeMethod;
        }

        public static ClientCommissionChargeType ToClientCommissionChargeType(this CommissionChargeType type)
        {
            // Unknown charge types become PerLot.
            ClientCommissionChargeType clientCommissionChargeType = ClientCommissionChargeType.PerLot;
            // PerDeal is renamed PerTrade, and PerLot keeps its name.
            switch (type)
            {
                case CommissionChargeType.PerLot:
                    clientCommissionChargeType = ClientCommissionChargeType.PerLot; break;
                case CommissionChargeType.PerDeal:
                    clientCommissionChargeType = ClientCommissionChargeType.PerTrade; break;
            }
            return clientCommissionChargeType;
        }

        public static ClientSwapType ToClientSwapType(this SwapType type)
        {
            // Unknown swap types become PercentPerYear.
            ClientSwapType clientSwapType = ClientSwapType.PercentPerYear;
            // Pips become Points. Percentage gives PercentPerYear, the same value as the fallback.
            switch (type)
            {
                case SwapType.Pips: clientSwapType = ClientSwapType.Points; break;
                case SwapType.Percentage: clientSwapType = ClientSwapType.PercentPerYear; break;
            }
            return clientSwapType;
        }

        public static SlippageType ToClientSlippageType(this ZalraVo.FDK.Common.SlippageType type)
        {
            // Only RegularVolumePips is read as pips. Every other FDK slippage type, listed or
            // not, becomes InPercent.
            return type == ZalraVo.FDK.Common.SlippageType.RegularVolumePips ? SlippageType.InPips : SlippageType.InPercent;
        }

        public static TradingMode ToClientTradingMode(this ZalraVo.FDK.Common.TradingMode mode)
        {
            // FullAccess is the one renamed case (it becomes Enabled). Unlisted modes become
            // Disabled.
            switch (mode)
            {
                case ZalraVo.FDK.Common.TradingMode.FullAccess: return TradingMode.Enabled;
                case ZalraVo.FDK.Common.TradingMode.Disabled: return TradingMode.Disabled;
                case ZalraVo.FDK.Common.TradingMode.CloseOnly: return TradingMode.CloseOnly;
                case ZalraVo.FDK.Common.TradingMode.LimitSLTPDisCancelPending: return TradingMode.LimitSLTPDisCancelPending;
                case ZalraVo.FDK.Common.TradingMode.UnableToOpenOCODisabled: return TradingMode.UnableToOpenOCODisabled;
                case ZalraVo.FDK.Common.TradingMode.UnableToOpenDisOpenPostponedOrders: return TradingMode.UnableToOpenDisOpenPostponedOrders;
                case ZalraVo.FDK.Common.TradingMode.CloseOnlyCancelPending: return TradingMode.CloseOnlyCancelPending;
                default:
                    return TradingMode.Disabled;
            }
        }

        /// <summary>
        /// Builds the terminal symbol from the FDK symbol record. Most fields are copied across,
        /// enum fields go through the mappers above, and mode decides whether the unique name or
        /// the extended name is shown.
        /// </summary>
        public static Symbol ToClientSymbol(this ZalraVo.FDK.Common.SymbolInfo si, SymbolDisplayNameMode mode)
        {
            // Suffix checked on the unique name and copied onto the extended name, so a suffixed
            // symbol and its plain twin still show different display names.
            const string LAYER2_SUFFIX = "_L";

            var s = new Symbol();

            // UniqueName is always the raw FDK name, whatever the display mode.
            s.UniqueName = si.Name;

            string displayName;
            // Example: outside Name mode, with Name "EURUSD_L" and ExtendedName "Euro Dollar", the
            // display name is "Euro Dollar_L". If ExtendedName already ends in "_L" it is used as
            // it is. A null or empty ExtendedName falls back to "EURUSD_L", as Name mode does.
            if (mode == SymbolDisplayNameMode.Name || String.IsNullOrEmpty(si.ExtendedName))
                displayName = si.Name;
            else if (si.Name.EndsWith(LAYER2_SUFFIX) && !si.ExtendedName.EndsWith(LAYER2_SUFFIX))
                displayName = si.ExtendedName + LAYER2_SUFFIX;
            else
                displayName = si.ExtendedName;
            
            s.DisplayName = displayName;

            // The profit currency comes from SettlementCurrency, and the margin currency comes
            // from the Currency field.
            s.ProfitCurrency = si.SettlementCurrency;
            s.MarginMode = si.MarginCalcMode.ToClientMarginMode();
            // The fractional margin factor is used whenever it is non-null. Otherwise the plain
            // MarginFactor is used.
            s.MarginFactor = si.MarginFactorFractional ?? si.MarginFactor;
            s.MarginHedged = si.MarginHedge;
            s.MinTradeVolume = si.MinTradeVolume;
            s.Precision = si.Precision;
            s.ProfitMode = si.ProfitCalcMode.ToClientProfitMode();
            // ContractSize is filled from RoundLot.
            s.ContractSize = si.RoundLot;
            s.MarginCurrency = si.Currency;
            s.TradeAmountStep = si.TradeVolumeStep;
            s.ColorRef = (uint)si.Color;
            s.MaxTradeVolume = si.MaxTradeVolume;
            s.CommissionType = si.CommissionType.ToClientCommissionType();
            s.CommissionChargeMethod = si.CommissionChargeMethod.ToClientCommissionChargeMethod();
            s.CommissionValue = si.Commission;
            s.CommissionValueForLimits = si.LimitsCommission;
            s.CommissionChargeType = si.CommissionChargeType.ToClientCommissionChargeType();

            s.GroupSortOrder = si.GroupSortOrder;
            s.SortOrder = si.SortOrder;
            s.TradingMode = si.TradingMode.ToClientTradingMode();
            s.Description = si.Description;
            // Among the swap settings, only the type is mapped (Pips to Points). The sizes and the
            // triple-swap day are copied raw.
            s.IsSwapEnabled = si.IsSwapEnabled();
            s.SwapSizeShort = si.SwapSizeShort;
            s.SwapSizeLong = si.SwapSizeLong;
            s.SwapType = si.SwapType.ToClientSwapType();
            s.TripleSwapDay = si.TripleSwapDay;
            s.StatusGroupId = si.StatusGroupId;
            // SecurityName falls back to SecurityDescription when it is null or empty.
            // SecurityDescription is still copied as well, so both fields can hold the same text.
            s.SecurityName = !String.IsNullOrEmpty(si.SecurityName) ? si.SecurityName : si.SecurityDescription;
            s.SecurityDescription = si.SecurityDescription;

            s.DefaultSlippage = si.DefaultSlippage;
            // The slippage amount is copied raw, and only its unit goes through
            // ToClientSlippageType.
            s.SlippageType = si.SlippageType.ToClientSlippageType();
            s.HiddenLimitOrderMarginReduction = si.HiddenLimitOrderMarginReduction;
            s.StopOrderMarginReduction = si.StopOrderMarginReduction;
            s.MinCommission = si.MinCommission;
            s.MinCommissionCurrency = si.MinCommissionCurrency;

            s.ISIN = si.ISIN;
            s.Rebate = si.Rebate;

            return s;
        }


        /// <summary>
        /// The names are shifted between the two sides. FDK None becomes WithoutCompression,
        /// Default becomes Compact and MinCompressionAllowed becomes Default. Unknown values also
        /// become Default.
        /// </summary>
        public static QuoteStreamCompressionType ToClientQuoteStreamCompressionType(
            this ZalraVo.FDK.Common.SubscriptionInfo.QuoteStreamCompressionTypes type)
        {
            var resultType = QuoteStreamCompressionType.Default;
            switch (type)
            {
                case ZalraVo.FDK.Common.SubscriptionInfo.QuoteStreamCompressionTypes.None:
                    resultType = QuoteStreamCompressionType.WithoutCompression;
                    break;
                case ZalraVo.FDK.Common.SubscriptionInfo.QuoteStreamCompressionTypes.Default:
                    resultType = QuoteStreamCompressionType.Compact;
                    break;
                case ZalraVo.FDK.Common.SubscriptionInfo.QuoteStreamCompressionTypes.MinCompressionAllowed:
                    resultType = QuoteStreamCompressionType.Default;
                    break;
            }

            return resultType;
        }

        public static SubscriptionInfo ToClientSubscriptionInfo(this ZalraVo.FDK.Common.SubscriptionInfo subscriptionInfo)
        {
            // A null subscription stays null. ToClientHistoryInfo differs here: it returns an
            // empty object for null.
            if (subscriptionInfo == null)
                return null;

            // FrequencyFilterMs and TotalDepthLimit are copied under new names. Compression uses
            // the shifted mapping above, so the FDK Default arrives as Compact.
            return new SubscriptionInfo()
            {
                Name = subscriptionInfo.Name,
                FrequencyFilterInMs = subscriptionInfo.FrequencyFilterMs,
                DepthLimit = subscriptionInfo.TotalDepthLimit,
                Compression = subscriptionInfo.Compression.ToClientQuoteStreamCompressionType()
            };
        }

        public static CurrencyType ToClientCurrencyType(this ZalraVo.FDK.Common.CurrencyType ct)
        {
            // Two pairs of FDK types collapse onto one client type each. DigitalCoin and Crypto
            // both become Crypto, and Forex and Fiat both become Fiat. Stock becomes Share, Other
            // becomes Default, and unlisted values become Fiat, so the FDK type cannot be told
            // back from the result.
            switch (ct)
            {
                case ZalraVo.FDK.Common.CurrencyType.Fiat: return CurrencyType.Fiat;
                case ZalraVo.FDK.Common.CurrencyType.CFD: return CurrencyType.CFD;
                case ZalraVo.FDK.Common.CurrencyType.DigitalCoin: return CurrencyType.Crypto;
                case ZalraVo.FDK.Common.CurrencyType.Stock: return CurrencyType.Share;
                case ZalraVo.FDK.Common.CurrencyType.Crypto: return CurrencyType.Crypto;
                case ZalraVo.FDK.Common.CurrencyType.Forex: return CurrencyType.Fiat;
                case ZalraVo.FDK.Common.CurrencyType.Future: return CurrencyType.Future;
                case ZalraVo.FDK.Common.CurrencyType.Index: return CurrencyType.Index;
                case ZalraVo.FDK.Common.CurrencyType.Commodity: return CurrencyType.Commodity;
                case ZalraVo.FDK.Common.CurrencyType.Option: return CurrencyType.Option;
                case ZalraVo.FDK.Common.CurrencyType.Other: return CurrencyType.Default;
                default: return CurrencyType.Fiat;
            }
        }

        public static HistoryInfo ToClientHistoryInfo(this ZalraVo.FDK.Common.HistoryInfo fdkHistoryInfo)
        {
            // Returns an empty HistoryInfo rather than null, so the caller always gets an object
            // whose range fields it can read.
            if (fdkHistoryInfo == null)
                return new HistoryInfo();

            return new HistoryInfo()
            {
                AvailableFrom = fdkHistoryInfo.AvailFrom,
                AvailableTo = fdkHistoryInfo.AvailTo,
            };
        }

        private static string GetCurrecyTypeId(this ZalraVo.FDK.Common.CurrencyInfo ci)
        {
            // Uses the server's TypeId unless it is null, empty or equal to DefaultCurrencyType.
            // In that case the enum Type is mapped to the client type and its name is used. For
            // example, Stock gives "Share" and DigitalCoin gives "Crypto".
            return string.IsNullOrEmpty(ci.TypeId) || ci.TypeId == CurrencyTypeRelatedExtensions.DefaultCurrencyType ? ci.Type.ToClientCurrencyType().ToString() : ci.TypeId;
        }

        public static Currency ToClientCurrency(this ZalraVo.FDK.Common.CurrencyInfo ci)
        {
            // A null Tax becomes the default value of its type.
            var c = new Currency()
            {
                Name = ci.Name,
                Description = ci.Description,
                SortOrder = ci.SortOrder,
                Precision = ci.Precision,
                Tax = ci.Tax.GetValueOrDefault(),
                TypeId = ci.GetCurrecyTypeId(),
            };

            // Must run after the initializer, because the mapped id is derived from the TypeId
            // chosen there.
            c.MappedTypeId = CurrencyTypeRelatedExtensions.GetMappedCurrencyType(c.TypeId, true);

            return c;
        }

        public static PriceType ToFdkPriceType(this BusinessObjects.PriceType priceType)
        {
            // Any value other than Bid becomes Ask. ToClientPriceType mirrors this, so Bid and Ask
            // survive a round trip.
            return priceType == BusinessObjects.PriceType.Bid
                ? PriceType.Bid
                : PriceType.Ask;
        }

        public static BusinessObjects.PriceType ToClientPriceType(
            this PriceType fdkPriceType)
        {
            return fdkPriceType == PriceType.Bid
                ? BusinessObjects.PriceType.Bid
                : BusinessObjects.PriceType.Ask;
        }

        /// <summary>
        /// Throws for any unlisted period. ToFdkBarParametersPeriodicity differs here: it falls
        /// back to one hour for the same input.
        /// </summary>
        public static BarPeriod ToFdkBarPeriod(this Common.BarPeriod barPeriod)
        {
            switch (barPeriod)
            {
                case Common.BarPeriod.S1: return BarPeriod.S1;
                case Common.BarPeriod.S10: return BarPeriod.S10;
                case Common.BarPeriod.M1: return BarPeriod.M1;
                case Common.BarPeriod.M5: return BarPeriod.M5;
                case Common.BarPeriod.M15: return BarPeriod.M15;
                case Common.BarPeriod.M30: return BarPeriod.M30;
                case Common.BarPeriod.H1: return BarPeriod.H1;
                case Common.BarPeriod.H4: return BarPeriod.H4;
                case Common.BarPeriod.D1: return BarPeriod.D1;
                case Common.BarPeriod.W1: return BarPeriod.W1;
                case Common.BarPeriod.MN1: return BarPeriod.MN1;
                default:
                    throw new Exception(string.Format("Can't convert {0} to the SelveRel.Extended.BarPeriod", barPeriod));
            }
        }

        public static FeedTick ToClientFeedTick(this Quote quote)
        {
            // Asks are added before bids, each side keeps the quote's order, and every level is
            // marked as present.
            var results = new List<FeedLevel2>();

            results.AddRange(quote.Asks.Select(qt =>
                new FeedLevel2
                {
                    Price = (decimal)qt.Price,
                    Volume = qt.Volume,
                    Type = BusinessObjects.PriceType.Ask,
                    IsValuePresent = true
                }).ToList());

            results.AddRange(quote.Bids.Select(qt =>
                new FeedLevel2
                {
                    Price = (decimal)qt.Price,
                    Volume = qt.Volume,
                    Type = BusinessObjects.PriceType.Bid,
                    IsValuePresent = true
                }).ToList());

            // The tick time is the quote's CreatingTime as given, with no time-kind shift. The
            // tick type goes through ToClientTickType.
            return new FeedTick(quote.Symbol, quote.CreatingTime, results, quote.TickType.ToClientTickType());
        }

        /// <summary>
        /// Unknown tick types become Normal.
        /// </summary>
        public static TickType ToClientTickType(this TickTypes tickType)
        {
            switch (tickType)
            {
                case TickTypes.Quote: return TickType.Normal;
                case TickTypes.Trade: return TickType.Trade;
                case TickTypes.Other: return TickType.Other;
                case TickTypes.Ctrl: return TickType.Ctrl;

                default: return TickType.Normal;
            }
        }

        public static IEnumerable<BarSubscriptionSymbolEntry> ToFdkBarSubscription(
            this SubscribeBarsRequest request)
        {
            // One FDK entry is made per request entry, in order, and an empty request gives an
            // empty list.
            var result = new List<BarSubscriptionSymbolEntry>();

            foreach (var entry in request.Entries)
            {
                var parameters = entry.Parameters;

                result.Add(new BarSubscriptionSymbolEntry()
                {
                    Symbol = entry.Symbol,
                    Params = parameters.ToFdkBarParameters(),
                    Mode = entry.Mode.ToFdkBarSubscriptionMode(),
                });
            }

            return result;
        }

        public static BarParameters[] ToFdkBarParameters(this List<Common.BarParameters> parameters)
        {
            // The array has the same length and order as the list. Each entry's period becomes a
            // Periodicity, and its price side becomes the FDK Bid or Ask.
            var result = new BarParameters[parameters.Count];

            for (var i = 0; i < parameters.Count; i++)
            {
                result[i] = new BarParameters(parameters[i].BarPeriod.ToFdkBarParametersPeriodicity(),
                             parameters[i].PriceType.ToFdkPriceType());
            }

            return result;
        }

        public static BarSubscriptionMode ToFdkBarSubscriptionMode(this Common.BarSubscriptionMode mode)
        {
            // Default maps to Snapshots and HighLowUpdates maps to Updates. Any other mode also
            // gets Snapshots.
            switch (mode)
            {
                case Common.BarSubscriptionMode.Default: return BarSubscriptionMode.Snapshots;
                case Common.BarSubscriptionMode.HighLowUpdates: return BarSubscriptionMode.Updates;
            }

            return BarSubscriptionMode.Snapshots;
        }

        public static Periodicity ToFdkBarParametersPeriodicity(this Common.BarPeriod period)
        {
            // Each period becomes an interval unit plus a count. For example, M15 is (Minute, 15)
            // and H4 is (Hour, 4). ToClientBarParametersPeriodicity maps all eleven pairs back.
            switch (period)
            {
                case Common.BarPeriod.S1: return new Periodicity(TimeInterval.Second, 1);
                case Common.BarPeriod.S10: return new Periodicity(TimeInterval.Second, 10);
                case Common.BarPeriod.M1: return new Periodicity(TimeInterval.Minute, 1);
                case Common.BarPeriod.M5: return new Periodicity(TimeInterval.Minute, 5);
                case Common.BarPeriod.M15: return new Periodicity(TimeInterval.Minute, 15);
                case Common.BarPeriod.M30: return new Periodicity(TimeInterval.Minute, 30);
                case Common.BarPeriod.H1: return new Periodicity(TimeInterval.Hour, 1);
                case Common.BarPeriod.H4: return new Periodicity(TimeInterval.Hour, 4);
                case Common.BarPeriod.D1: return new Periodicity(TimeInterval.Day, 1);
                case Common.BarPeriod.W1: return new Periodicity(TimeInterval.Week, 1);
                case Common.BarPeriod.MN1: return new Periodicity(TimeInterval.Month, 1);
            }

            // Unlisted periods become one hour here, while ToFdkBarPeriod throws for them.
            return new Periodicity(TimeInterval.Hour, 1);
        }

        public static Common.BarPeriod ToClientBarParametersPeriodicity(this Periodicity fdkPeriodicity)
        {
            // Matches the unit first and then the count. For example, (Minute, 5) gives M5, but
            // (Minute, 3) breaks out of the inner switch and reaches the fallback.
            switch (fdkPeriodicity.Interval)
            {
                case TimeInterval.Second:
                    switch (fdkPeriodicity.IntervalsCount)
                    {
                        case 1: return Common.BarPeriod.S1;
                        case 10: return Common.BarPeriod.S10;
                    }
                    break;

                case TimeInterval.Minute:
                    switch (fdkPeriodicity.IntervalsCount)
                    {
                        case 1: return Common.BarPeriod.M1;
                        case 5: return Common.BarPeriod.M5;
                        case 15: return Common.BarPeriod.M15;
                        case 30: return Common.BarPeriod.M30;
                    }
                    break;

                case TimeInterval.Hour:
                    switch (fdkPeriodicity.IntervalsCount)
                    {
                        case 1: return Common.BarPeriod.H1;
                        case 4: return Common.BarPeriod.H4;
                    }
                    break;

                case TimeInterval.Day:
                    switch (fdkPeriodicity.IntervalsCount)
                    {
                        case 1: return Common.BarPeriod.D1;
                    }
                    break;

                case TimeInterval.Week:
                    switch (fdkPeriodicity.IntervalsCount)
                    {
                        case 1: return Common.BarPeriod.W1;
                    }
                    break;

                case TimeInterval.Month:
                    switch (fdkPeriodicity.IntervalsCount)
                    {
                        case 1: return Common.BarPeriod.MN1;
                    }
                    break;
            }

            // Any unit or count without a match, such as (Hour, 2) or (Day, 7), returns the zero
            // value of the client BarPeriod enum.
            return default(Common.BarPeriod);
        }

        public static CommonBarUpdate ToClientBarsUpdateAndAdjustTime(
            this AggregatedBarUpdate barUpdate, TradeTimeKind timeType, int serverTimeOffset)
        {
            // Stays null when the FDK update has no Updates, so the result keeps null (no updates
            // given) apart from an empty dictionary.
            Dictionary<Common.BarParameters, Common.BarUpdate> updates = null;

            if (barUpdate.Updates != null)
            {
                updates = new Dictionary<Common.BarParameters, Common.BarUpdate>();

                foreach (var item in barUpdate.Updates)
                {
                    // The key and the value are converted separately. The converted key's period
                    // decides whether From needs shifting.
                    var barParameters = item.Key.ToClientBarParameters();
                    var updateBarParams = item.Value.ToClientBarUpdate();

                    // Only the bar start time is shifted, and only when it is present and
                    // IsTimezoneAdjustmentRequired reports true for the period. Example: in Server
                    // kind with offset 2, a From of 00:00 UTC becomes 02:00. Close prices and
                    // volume deltas are copied unchanged.
                    if (updateBarParams.From != null)
                    {
                        if (barParameters.BarPeriod.IsTimezoneAdjustmentRequired())
                        {
                            updateBarParams.From = AdjustTimeFromUTC(updateBarParams.From.Value,
                                                                     timeType, serverTimeOffset);
                        }
                    }

                    updates.Add(barParameters, updateBarParams);
                }
            }

            return new CommonBarUpdate()
            {
                Symbol = barUpdate.Symbol,
                AskClose = barUpdate.AskClose,
                BidClose = barUpdate.BidClose,
                Updates = updates,
                AskVolumeDelta = barUpdate.AskVolumeDelta,
                BidVolumeDelta = barUpdate.BidVolumeDelta,
                IsClosedBarUpdate = barUpdate.IsClosedBarUpdate,
            };
        }

        public static Common.BarParameters ToClientBarParameters(
            this BarParameters fdkBarParameters)
        {
            // Periodicity and price type go through their converters, so an unmatched periodicity
            // gives the client BarPeriod's zero value.
            return new Common.BarParameters(
                fdkBarParameters.Periodicity.ToClientBarParametersPeriodicity(),
                fdkBarParameters.PriceType.ToClientPriceType());
        }

        public static Common.BarUpdate ToClientBarUpdate(this BarUpdate fdkBarUpdate)
        {
            // Only open, high, low, start time and volume are carried. From is copied untouched
            // here, and ToClientBarsUpdateAndAdjustTime shifts it if needed.
            return new Common.BarUpdate()
            {
                Open = fdkBarUpdate.Open,
                High = fdkBarUpdate.High,
                Low = fdkBarUpdate.Low,
                From = fdkBarUpdate.From,
                Volume = fdkBarUpdate.Volume,
            };
        }

        public static EasyBar ToClientEasyBar(this FDK.Common.Bar bar)
        {
            // A null bar becomes null, which lets ToClientEasyPairBar pass a missing side through.
            if (bar == null)
                return null;

            return new EasyBar()
            {
                Time = bar.From.Ticks,
                High = bar.High,
                Low = bar.Low,
                Open = bar.Open,
                Close = bar.Close,
                Volume = bar.Volume,
                TradeVolume = double.NaN
            };
        }

        public static EasyPairBar ToClientEasyPairBar(this FDK.Common.PairBar bar)
        {
            // The bid bar is passed first and the ask bar second. Either side may be null if the
            // FDK bar lacks it.
            return new EasyPairBar(bar.Bid.ToClientEasyBar(), bar.Ask.ToClientEasyBar());
        }

        /// <summary>
        /// Several names change here: Blocked becomes BlockedAccount, WrongLogin becomes
        /// InvalidCredentials, ApplicationRequested becomes ClientInitiated, Rejected becomes
        /// SoftwareUpdateRequired, an expired password MustChangePassword, a cancelled or reset one
        /// PasswordChanged and a banned address LoginInBanList. Unknown reasons become ClientInitiated.
        /// </summary>
        public static ConnectionStateReason ToConnectionStateReason(this ZalraVo.FDK.Common.LogoutReason reason)
        {
            // Besides the renames in the summary, ExpiredOTP becomes OtpExpired, NotAuthorized
            // becomes AccessDenied and ServerConnectionError becomes NetworkError. The remaining
            // listed reasons keep their names.
            switch (reason)
            {
                case ZalraVo.FDK.Common.LogoutReason.ApplicationRequested: return ConnectionStateReason.ClientInitiated;
                case ZalraVo.FDK.Common.LogoutReason.Blocked: return ConnectionStateReason.BlockedAccount;
                case ZalraVo.FDK.Common.LogoutReason.CancelPassword: return ConnectionStateReason.PasswordChanged;
                case ZalraVo.FDK.Common.LogoutReason.ExpirePassword: return ConnectionStateReason.MustChangePassword;
                case ZalraVo.FDK.Common.LogoutReason.ExpiredOTP: return ConnectionStateReason.OtpExpired;
                case ZalraVo.FDK.Common.LogoutReason.NotAuthorized: return ConnectionStateReason.AccessDenied;
                case ZalraVo.FDK.Common.LogoutReason.NotImplemented: return ConnectionStateReason.NotImplemented;
                case ZalraVo.FDK.Common.LogoutReason.Rejected: return ConnectionStateReason.SoftwareUpdateRequired;
                case ZalraVo.FDK.Common.LogoutReason.ResetPassword: return ConnectionStateReason.PasswordChanged;
                case ZalraVo.FDK.Common.LogoutReason.ResetPasswordIPBanned: return ConnectionStateReason.LoginInBanList;
                case ZalraVo.FDK.Common.LogoutReason.ServerChanged: return ConnectionStateReason.ServerChanged;
                case ZalraVo.FDK.Common.LogoutReason.ServerConnectionError: return ConnectionStateReason.NetworkError;
                case ZalraVo.FDK.Common.LogoutReason.ServerError: return ConnectionStateReason.ServerError;
                case ZalraVo.FDK.Common.LogoutReason.SlowConnection: return ConnectionStateReason.SlowConnection;
                case ZalraVo.FDK.Common.LogoutReason.WrongLogin: return ConnectionStateReason.InvalidCredentials;
                default:
                    return ConnectionStateReason.ClientInitiated;
            }
        }

        public static TwoFactorAuthState ToClientTwoFactorAuthState(this TwoFactorAuth twoFactorAuth)
        {
            // Only the reason is mapped, and Expire and Text are copied unchanged.
            return new TwoFactorAuthState
            {
                Expire = twoFactorAuth.Expire,
                Text = twoFactorAuth.Text,
                Reason = twoFactorAuth.Reason.ToClientTwoFactorReason(),
            };
        }

        /// <summary>
        /// Every way of asking for the code (QR, input field, email, phone call) is a request of
        /// the server, and so are unknown reasons. In the reverse direction a request asks for the
        /// input field and anything else becomes PhoneCall.
        /// </summary>
        public static TwoFactorClientReason ToClientTwoFactorReason(this TwoFactorReason twoFactorReason)
        {
            // Every listed case falls through to the same return as the default, so the result
            // doesn't depend on the input.
            switch (twoFactorReason)
            {
                case TwoFactorReason.QrField:
                case TwoFactorReason.InputField:
                case TwoFactorReason.Email:
                case TwoFactorReason.PhoneCall:
                default: return TwoFactorClientReason.ServerRequest;
            }
        }

        public static TwoFactorReason ToFdkTwoFactorReason(this TwoFactorClientReason twoFactorClientReason)
        {
            // ServerRequest therefore survives a round trip through InputField.
            switch (twoFactorClientReason)
            {
                case TwoFactorClientReason.ServerRequest: return TwoFactorReason.InputField;
                default: return TwoFactorReason.PhoneCall;
            }
        }

        /// <summary>
        /// Unknown notification types become MarginCall.
        /// </summary>
        public static NotificationType ToClientNotificationType(this FDK.Common.NotificationType notificationType)
        {
            // AccountMarginLevelMarginCall also gives MarginCall, so a MarginCall result can come
            // from a real margin call or from an unlisted type. Config is renamed ConfigUpdate and
            // AccountMarginLevelStopOut becomes StopOut. The rest keep their names.
            switch (notificationType)
            {
                case FDK.Common.NotificationType.Config:
                    return NotificationType.ConfigUpdate;

                case FDK.Common.NotificationType.AccountMarginLevelMarginCall:
                    return NotificationType.MarginCall;

                case FDK.Common.NotificationType.AccountMarginLevelPriorMarginCall:
                    return NotificationType.AccountMarginLevelPriorMarginCall;

                case FDK.Common.NotificationType.AccountMarginLevelStopOut:
                    return NotificationType.StopOut;

                case FDK.Common.NotificationType.AccountMarginLevelOpenOrderBlock:
                    return NotificationType.AccountMarginLevelOpenOrderBlock;

                case FDK.Common.NotificationType.AccountMarginLevelLargeExposureMarginOrderBlock:
                    return NotificationType.AccountMarginLevelLargeExposureMarginOrderBlock;

                case FDK.Common.NotificationType.AccountMarginLevelLargeExposureCloseOrder:
                    return NotificationType.AccountMarginLevelLargeExposureCloseOrder;

                case FDK.Common.NotificationType.AccountBalanceLow:
                    return NotificationType.AccountBalanceLow;

                case FDK.Common.NotificationType.EnableImMobile:
                    return NotificationType.EnableImMobile;
            }

            return NotificationType.MarginCall;
        }

        public static NotificationSeverity ToClientNotificationSeverity(this FDK.Common.NotificationSeverity notificationSeverity)
        {
            // Info is renamed Information. Unlike the type mapping, an unlisted severity throws
            // instead of falling back.
            switch (notificationSeverity)
            {
                case FDK.Common.NotificationSeverity.Info:
                    return NotificationSeverity.Information;

                case FDK.Common.NotificationSeverity.Warning:
                    return NotificationSeverity.Warning;

                case FDK.Common.NotificationSeverity.Error:
                    return NotificationSeverity.Error;
            }

            throw new Exception("Invalid notification severity: " + notificationSeverity);
        }

        public static TradeNotification ToClientTradeNotification(this NotificationEventArgs e)
        {
            // The object initializer runs in order. An unlisted severity therefore throws before
            // the type is converted, and no notification is returned.
            return new TradeNotification
            {
                Id = e.Id,
                Severity = e.Severity.ToClientNotificationSeverity(),
                Type = e.Type.ToClientNotificationType(),
                Text = e.Text
            };
        }
    }
}
