/*
 * Turns per-symbol trading values into display strings and converted numbers: commissions with
 * their units, prices in the symbol's format, slippage in pips or percent, swaps, leverage and
 * precision labels. Many methods fall back to Symbol.Default when the symbol is null, while the
 * label methods return an empty string instead. Commission amounts are computed in decimal and
 * rounded away from zero at the precision of the relevant currency. Slippage conversions take a
 * reference price from a tick's best ask or bid, chosen by order side. Localized unit and label
 * text is read from the "Strings" resources of the WPF localization dictionary.
 */
using System;
using System.Globalization;
using ZalraVo.Terminal.Common.BusinessObjects;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.Common.Extensions
{
    public static class SymbolExtension
    {
        /// <summary>
        /// Number of decimal places RoundToBrokerSide uses, whatever the symbol's own precision is.
        /// It matches the eight '#' places in _defaultNetOpenPriceFormat.
        /// </summary>
        public const int _defaultSymbolPrecision = 8;
        /// <summary>
        /// Margin that NetOpenPriceToFormatString allows when it checks whether a price scaled by
        /// 10^precision is already a whole number.
        /// </summary>
        private const double _defaultTolerance = 1e-9;
        private const string _defaultNetOpenPriceFormat = "0.########";

        /// <summary>
        /// Returns the commission as an invariant-culture number and sets unit from the commission
        /// type. The three percent types give "%". Absolute gives a per-lot label in the account
        /// currency, but only when an account currency is passed. ValuePerLot gives a per-lot label
        /// in the profit currency and rescales the value. Any other type returns the value
        /// unchanged with an empty unit.
        /// </summary>
        public static string CommissionToString(this Symbol symbol, double value, string accountCurrency,
            out string unit)
        {
            var safeSymbol = symbol ?? Symbol.Default;
            var commissionType = safeSymbol.CommissionType;
            unit = string.Empty;
            double commission = value;

            switch (commissionType)
            {
                case ClientCommissionType.Percent:
                case ClientCommissionType.PercentageWaivedCash:
                case ClientCommissionType.PercentageWaivedEnhanced:
                    unit = "%";
                    break;
                case ClientCommissionType.Absolute:
                    if (!string.IsNullOrEmpty(accountCurrency))
                        unit = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPerLot"), accountCurrency);
                    break;
                case ClientCommissionType.ValuePerLot:
                    // commission value in symbol profit currency
                    unit = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPerLot"), safeSymbol.ProfitCurrency);
                    // Multiplies by contract size and divides by 10^precision, in decimal to avoid
                    // binary rounding. For example, value 2 with contract size 100000 and
                    // precision 5 gives 2 × 100000 ÷ 100000 = 2.
                    commission = (double)(((decimal)value * (decimal)safeSymbol.ContractSize) / (decimal)Math.Pow(10, safeSymbol.Precision));
                    break;
            }
            return commission.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Joins the number and the unit with one space, so a Percent commission of 0.1 becomes
        /// "0.1 %". When the unit is empty, the result ends with that space.
        /// </summary>
        public static string CommissionToStringWithUnit(this Symbol symbol, double value, string accountCurrency)
        {
            string unit;

            return symbol.CommissionToString(value, accountCurrency, out unit) + " " + unit;
        }

        /// <summary>
        /// Formats with the symbol's PriceFormat (or that of Symbol.Default) in invariant culture,
        /// so the decimal separator is always a dot.
        /// </summary>
        public static string PriceToFormatString(this Symbol symbol, decimal price)
        {
            return price.ToString((symbol ?? Symbol.Default).PriceFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A null price gives an empty string instead of a number, so unset prices show as blank.
        /// </summary>
        public static string PriceToFormatString(this Symbol symbol, decimal? price)
        {
            if (!price.HasValue)
                return String.Empty;
            return PriceToFormatString(symbol, price.Value);
        }

        public static string PriceToFormatString(this Symbol symbol, double price)
        {
            return price.ToString((symbol ?? Symbol.Default).PriceFormat, CultureInfo.InvariantCulture);
        }

        public static string PriceToFormatString(this Symbol symbol, double? price)
        {
            if (!price.HasValue)
                return String.Empty;
            return PriceToFormatString(symbol, price.Value);
        }

        /// <summary>
        /// When the price times 10^precision is within 1e-9 of its ceiling, the price already fits
        /// the symbol's precision and is printed with PriceFormat. Otherwise it is rounded toward
        /// the requested side at 8 places and printed with up to 8 decimals. For example, precision
        /// 2 and price 1.2345 give 123.45, which is 0.55 below 124, so 1.2345 takes the broker-side
        /// path.
        /// </summary>
        public static string NetOpenPriceToFormatString(this Symbol symbol, double price, bool isRoundUp)
        {
            Symbol safeSymbol = symbol ?? Symbol.Default;

            double poweredPrecision = Math.Pow(10, safeSymbol.Precision);

            var poweredPrice = price * poweredPrecision;

            if (Math.Abs(Math.Ceiling(poweredPrice) - poweredPrice) < _defaultTolerance)
                return price.ToString(safeSymbol.PriceFormat, CultureInfo.InvariantCulture);

            return RoundToBrokerSide((decimal)price, isRoundUp).ToString(_defaultNetOpenPriceFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Chooses Ceil when isRoundUp is true and Floor otherwise, both with
        /// _defaultSymbolPrecision (8) as the digit argument.
        /// </summary>
        public static decimal RoundToBrokerSide(decimal price, bool isRoundUp)
        {
            return isRoundUp
                ? price.Ceil(_defaultSymbolPrecision)
                : price.Floor(_defaultSymbolPrecision);
        }

        public static string NetOpenPriceToFormatString(this Symbol symbol, double? price, bool isRoundUp = false)
        {
            if (!price.HasValue)
                return String.Empty;
            return NetOpenPriceToFormatString(symbol, price.Value, isRoundUp);
        }

        /// <summary>
        /// A buy is charged on the amount, at the margin currency's precision. A sell is charged on
        /// price × amount, at the profit currency's precision, and a sell with no price has a basis
        /// of zero. For example, a sell at price 2.5 for amount 4 at 0.15% gives 0.015, which
        /// rounds up at precision 2 to 0.02.
        /// </summary>
        public static decimal GetCashAccOrderCommission(this Symbol symbol, decimal? price, decimal amount, OrderSide orderSide, bool isReducedOpenComission, bool isReturnRounded = true)
        {
            decimal commissionFor = default;
            decimal commission = default;

            int precision;
            
            var safeSymbol = symbol ?? Symbol.Default;
            if (orderSide == OrderSide.Buy)
            {
                precision = safeSymbol.MarginCurrencyPrecision;
                commissionFor = amount;
            }
            else
            {
                precision = safeSymbol.ProfitCurrencyPrecision;
                if (price.HasValue)
                    commissionFor = price.Value * amount;
            }
            
            // commission basis
            if (safeSymbol.CommissionType == ClientCommissionType.Percent)
            {
                // Only the Percent commission type produces a fee here; every other type leaves
                // the commission at zero. The reduced flag switches the rate to
                // CommissionValueForLimits.
                if (isReducedOpenComission)
                    commission = commissionFor * (decimal)safeSymbol.CommissionValueForLimits / 100;
                else
                    commission = commissionFor * (decimal)safeSymbol.CommissionValue / 100;
            }

            // ROUND TO PRECISION PART
            if (isReturnRounded)
            {
                // Rounds with the same side-based precision that GetCashAccCommissionCurrency and
                // RoundCommissionUp(symbol, side) use, so the amount and its currency stay
                // consistent.
                commission = RoundCommissionUp(commission, precision);
            }

            return commission;
        }

        /// <summary>
        /// Buy commissions are in the margin currency and sell commissions in the profit currency,
        /// matching the precision chosen in GetCashAccOrderCommission.
        /// </summary>
        public static string GetCashAccCommissionCurrency(this Symbol symbol, OrderSide orderSide)
        {
            var safeSymbol = symbol ?? Symbol.Default; 

            return orderSide == OrderSide.Buy 
                ? safeSymbol.MarginCurrency
                : safeSymbol.ProfitCurrency;
        }

        /// <summary>
        /// Chooses margin currency precision for a buy and profit currency precision for any other
        /// side, then rounds away from zero.
        /// </summary>
        public static decimal RoundCommissionUp(this Symbol symbol, decimal input, OrderSide side)
        {
            var safeSymbol = symbol ?? Symbol.Default;
            int precision = side == OrderSide.Buy ? safeSymbol.MarginCurrencyPrecision : safeSymbol.ProfitCurrencyPrecision;
            return RoundCommissionUp(input, precision);
        }

        /// <summary>
        /// First rounds to 10 places, then rounds away from zero at the given precision. For
        /// example, 0.0123 at precision 2 scales to 1.23, ceils to 2 and gives 0.02, while -0.0123
        /// floors to -0.02.
        /// </summary>
        public static decimal RoundCommissionUp(this decimal input, int precision)
        {
            //round because of float ugly rounding
            input = Math.Round(input, 10);
            decimal scale = (decimal)Math.Pow(10, precision);
            decimal result;
            if (input >= 0)
            {
                result = Math.Ceiling(input * scale) / scale;
            }
            else
            {
                result = Math.Floor(input * scale) / scale;
            }
            return result;
        }

        /// <summary>
        /// The InPercent type formats with P2, which multiplies by 100 and uses the current
        /// culture. A stored 0.005 therefore shows as 0.50 with that culture's percent sign. Pips
        /// and any other type use the plain ToString. A null symbol or null slippage gives an empty
        /// string.
        /// </summary>
        public static string GetSlippageStr(this Symbol symbol)
        {
            if (symbol != null && symbol.DefaultSlippage != null)
            {

                switch (symbol.SlippageType)
                {
                    case SlippageType.InPips:
                        return symbol.DefaultSlippage.ToString();
                    case SlippageType.InPercent:
                        return symbol.DefaultSlippage.Value.ToString("P2");
                    default:
                        return symbol.DefaultSlippage.ToString();
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Turns a pip count into a price distance. decimal.Round first rounds the pips to a whole
        /// number, with halves going to the even number, and then multiplies by the pip size. For
        /// example, 2.5 pips at precision 5 gives 2 × 0.00001 = 0.00002. A null symbol or null
        /// count gives 0.
        /// </summary>
        public static decimal SlippageDiff(this Symbol symbol, decimal? slippageInPips)
        {
            if (symbol != null && slippageInPips.HasValue)
                return symbol.GetPip() * decimal.Round(slippageInPips.Value);
            return default;
        }

        /// <summary>
        /// Pip size is 10^-precision, so precision 5 gives 0.00001. A null symbol gives 1.
        /// </summary>
        public static decimal GetPip(this Symbol symbol)
        {
            if (symbol != null)
                return (decimal)Math.Pow(10, -symbol.Precision);
            return default(decimal)+1;
        }

        /// <summary>
        /// A buy takes the best ask and a sell takes the best bid, each falling back to the other
        /// side. With no side, the result is the mid price when both sides exist (ask 1.1002 and
        /// bid 1.1000 give 1.1001), otherwise whichever side exists. A null tick, or a tick with no
        /// prices, gives null.
        /// </summary>
        public static decimal? GetBestPriceForSlippageCalculations(FeedTick tick, OrderSide? side)
        {
            decimal? result = null;

            if (tick != null)
            {
                if (side.HasValue)
                {
                    if (side == OrderSide.Buy)
                    {
                        if (tick.BestAskPrice.HasValue)
                            result = tick.BestAskPrice;
                        else
                            result = tick.BestBidPrice;
                    }
                    else
                    {
                        if (tick.BestBidPrice.HasValue)
                            result = tick.BestBidPrice;
                        else
                            result = tick.BestAskPrice;
                    }
                }
                else
                {
                    if (tick.BestAskPrice.HasValue && tick.BestBidPrice.HasValue)
                        result = (tick.BestAskPrice.Value + tick.BestBidPrice.Value) / 2;
                    else if (tick.BestAskPrice.HasValue)
                        result = tick.BestAskPrice;
                    else if (tick.BestBidPrice.HasValue)
                        result = tick.BestBidPrice;

                }
            }
            return result;
        }

        #region slippage calculation

        /// <summary>
        /// The tick overloads work out a reference price and pass it to the price overloads. A null
        /// tick leads to a null price and therefore to 0.
        /// </summary>
        static decimal SlippageInPipsToPercent(this Symbol symbol, decimal slippageInPips, FeedTick lastTick, OrderSide? side = null)
        {
            var price = lastTick == null ? null : GetBestPriceForSlippageCalculations(lastTick, side);

            return SlippageInPipsToPercent(symbol, slippageInPips, price);
        }
        static decimal SlippageInPercentToPips(this Symbol symbol, decimal slippageInPercent, FeedTick lastTick, OrderSide? side = null)
        {
            var price = lastTick == null ? null : GetBestPriceForSlippageCalculations(lastTick, side);

            return SlippageInPercentToPips(symbol, slippageInPercent, price);
        }

        /// <summary>
        /// Returns a fraction, not a value times 100, in line with the P2 display: pips × pip size
        /// ÷ price, rounded up with the symbol's precision as the digit argument. For example, 10
        /// pips at precision 5 and price 1.25 give 0.0001 ÷ 1.25 = 0.00008. A missing or zero price
        /// gives 0 instead of dividing.
        /// </summary>
        static decimal SlippageInPipsToPercent(this Symbol symbol, decimal slippageInPips, decimal? price)
        {
            if (symbol != null && price.HasValue && price.Value != 0)
                return (slippageInPips * symbol.GetPip() / price.Value).Ceil(symbol.Precision);
            return decimal.Zero;
        }
        /// <summary>
        /// Reverses the conversion above: fraction × price ÷ pip size, rounded to whole pips. For
        /// example, 0.00008 × 1.25 ÷ 0.00001 = 10.
        /// </summary>
        static decimal SlippageInPercentToPips(this Symbol symbol, decimal slippageInPercent, decimal? price)
        {
            if (symbol != null && price.HasValue)
            {
                var pip = symbol.GetPip();
                if (pip != 0)
                    return decimal.Round(slippageInPercent * price.Value / pip);
            }
            return decimal.Zero;
        }
        #endregion
        /// <summary>
        /// Equal types return the input unchanged. Otherwise only toType sets the direction, and
        /// any toType other than the two handled ones also returns the input unchanged.
        /// </summary>
        public static decimal ConvertSlippage(this Symbol symbol, decimal slippage, SlippageType fromType, SlippageType toType, decimal? price)
        {
            if (fromType == toType)
                return slippage;

            switch (toType)
            {
                case SlippageType.InPips:
                    return symbol.SlippageInPercentToPips(slippage, price);
                case SlippageType.InPercent:
                    return symbol.SlippageInPipsToPercent(slippage, price);
            }
            return slippage;
        }
        /// <summary>
        /// Works the same as the price overload, except that the reference price comes from
        /// lastTick and the optional side through GetBestPriceForSlippageCalculations.
        /// </summary>
        public static decimal ConvertSlippage(this Symbol symbol, decimal slippage, SlippageType fromType, SlippageType toType, FeedTick lastTick, OrderSide? side = null)
        {
            if (fromType == toType)
                return slippage;

            switch (toType)
            {
                case SlippageType.InPips:
                    return symbol.SlippageInPercentToPips(slippage, lastTick, side);
                case SlippageType.InPercent:
                    return symbol.SlippageInPipsToPercent(slippage, lastTick, side);
            }
            return slippage;
        }

        /// <summary>
        /// Rounds to SwapDigits places and passes the result through RemoveTrailingZeros. Points
        /// prints that number as it is. PercentPerYear multiplies it by 100 and appends "%", so
        /// 0.0125 shows as 1.25 followed by %. A null short swap, or any other swap type, gives an
        /// empty string.
        /// </summary>
        public static string SwapSizeShortRoundedStr(this Symbol symbol)
        {
            if (symbol.SwapSizeShort != null)
            {
                var swapSize = (decimal)symbol.SwapSizeShort;
                swapSize = Math.Round(swapSize, SwapDigits);
                switch (symbol.SwapType)
                {
                    case ClientSwapType.Points:
                        return swapSize.RemoveTrailingZeros().ToString(CultureInfo.InvariantCulture);
                    case ClientSwapType.PercentPerYear:
                        return $"{(swapSize * 100).RemoveTrailingZeros().ToString(CultureInfo.InvariantCulture)}%";
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Formats the long-side swap exactly as SwapSizeShortRoundedStr formats the short side.
        /// </summary>
        public static string SwapSizeLongRoundedStr(this Symbol symbol)
        {
            if (symbol.SwapSizeLong != null)
            {
                var swapSize = (decimal)symbol.SwapSizeLong;
                swapSize = Math.Round(swapSize, SwapDigits);
                switch (symbol.SwapType)
                {
                    case ClientSwapType.Points:
                        return swapSize.RemoveTrailingZeros().ToString(CultureInfo.InvariantCulture);
                    case ClientSwapType.PercentPerYear:
                        return $"{(swapSize * 100).RemoveTrailingZeros().ToString(CultureInfo.InvariantCulture)}%";
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Each TradingMode maps to a localized label. Any unlisted mode falls back to the
        /// trading-enabled label, and a null symbol gives an empty string.
        /// </summary>
        public static string GetTradeString(this Symbol symbol)
        {
            if (symbol == null)
                return string.Empty;

            switch (symbol.TradingMode)
            {
                case TradingMode.Enabled:
                    return LocalizeDictionary.GetLocalizedString("Strings", "symbolTradeEnabled");
                case TradingMode.Disabled:
                    return LocalizeDictionary.GetLocalizedString("Strings", "symbolTradeDisabled");
                case TradingMode.CloseOnly:
                    return LocalizeDictionary.GetLocalizedString("Strings", "closeOnly");
                case TradingMode.BuyOnly:
                    return LocalizeDictionary.GetLocalizedString("Strings", "buyOnly");
                case TradingMode.LongOnly:
                    return LocalizeDictionary.GetLocalizedString("Strings", "longOnly");
                case TradingMode.SellOnly:
                    return LocalizeDictionary.GetLocalizedString("Strings", "sellOnly");
                case TradingMode.ShortOnly:
                    return LocalizeDictionary.GetLocalizedString("Strings", "shortOnly");
                default:
                    return LocalizeDictionary.GetLocalizedString("Strings", "symbolTradeEnabled");
            }
        }

        /// <summary>
        /// The two leverage margin modes show the account's leverage, or 1 when there is no account
        /// info. Any other mode derives it as 1 ÷ MarginFactor, rounded half away from zero, so a
        /// factor of 0.02 becomes "1:50".
        /// </summary>
        public static string GetLeverageString(this Symbol symbol, AccountInfo accountInfo)
        {
            if (symbol == null)
                return string.Empty;

            var leverage = symbol.MarginMode == MarginCalculationMode.Leverage ||
                           symbol.MarginMode == MarginCalculationMode.CFD_Leverage
                ? accountInfo?.Leverage ?? 1
                : Math.Round(1 / (decimal)symbol.MarginFactor, 0, MidpointRounding.AwayFromZero).RemoveTrailingZeros();

            return $"1:{leverage}";
        }

        /// <summary>
        /// Places the contract size and the margin currency into the localized per-lot format
        /// string.
        /// </summary>
        public static string GetContractSizeString(this Symbol symbol)
        {
            if (symbol == null)
                return string.Empty;

            return string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPerLot"), $"{symbol.ContractSize} {symbol.MarginCurrency}");
        }

        /// <summary>
        /// Shows one pip formatted with PriceFormat, followed by the pair as margin currency/profit
        /// currency. For example, precision 5 shows a pip of 0.00001.
        /// </summary>
        public static string GetPricePrecisionString(this Symbol symbol)
        {
            if (symbol == null)
                return string.Empty;

            return $"{symbol.GetPip().ToString(symbol.PriceFormat, CultureInfo.InvariantCulture)} {symbol.MarginCurrency}/{symbol.ProfitCurrency}";

        }

        /// <summary>
        /// Shows the smallest step of the base asset, 10^-MarginCurrencyPrecision, formatted with
        /// MarginCurrencyFormat and followed by the margin currency.
        /// </summary>
        public static string GetBaseAssetPrecisionString(this Symbol symbol)
        {
            if (symbol == null)
                return string.Empty;

            return $"{Math.Pow(10, -symbol.MarginCurrencyPrecision).ToString(symbol.MarginCurrencyFormat, CultureInfo.InvariantCulture)} {symbol.MarginCurrency}";

        }
        
        /// <summary>
        /// Shows the smallest step of the quote asset, 10^-ProfitCurrencyPrecision, formatted with
        /// ProfitCurrencyFormat and followed by the profit currency.
        /// </summary>
        public static string GetQuoteAssetPrecisionString(this Symbol symbol)
        {
            if (symbol == null)
                return string.Empty;

            return $"{Math.Pow(10, -symbol.ProfitCurrencyPrecision).ToString(symbol.ProfitCurrencyFormat, CultureInfo.InvariantCulture)} {symbol.ProfitCurrency}";

        }

        /// <summary>
        /// Number of decimal places both swap formatters round to before display. It is static and
        /// not const, so one value is shared by both formatters.
        /// </summary>
        private static int SwapDigits = 8;
    }
}
