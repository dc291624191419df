/*
 * Converts trade volumes between contract quantity and the unit the user sees, and derives display
 * precision and format strings from a symbol's step, minimum and maximum volumes. It also builds
 * symbol tooltip rows, snaps volumes to the trading grid, and fills slippage fields on new order
 * requests. Config.Instance.Trading.IsVolumeInLots is the shared switch: when true, user-facing
 * volumes are lots (quantity divided by ContractSize); when false, they are the raw quantity.
 * Default volume presets read from Config are treated as lots and converted to quantity when lots
 * are off, and StoreDefaultIcebergVolumes converts them back. DefineSlippage dispatches on order
 * type to the market or stop helpers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Requests;
using ZalraVo.Terminal.Settings.Configs;
using WPFLocalizeExtension.Engine;
using Symbol = ZalraVo.Terminal.Common.BusinessObjects.Symbol;

namespace ZalraVo.Terminal.DataModel.Extensions
{
    public static class SymbolVolumeExtension
    {
        /// <summary>
        /// Used in lots mode when the log of the step, minimum or maximum volume is infinite, for
        /// example when that volume is zero, because -Log10(0) is +Infinity.
        /// </summary>
        private const int DefaultVolumePrecision = 2;
        /// <summary>
        /// Used for the K, M and B suffixes in VolumeInQtyToSpectialStr: F0 for scaled values of
        /// 100 or more, F1 for 10 to 100, F2 for 1 to 10.
        /// </summary>
        private const string VolFormat = "F0";
        private const string VolMioLess10Format = "F2";
        private const string VolMioMoreThan10Format = "F1";

        /// <summary>
        /// The double volume is first passed through ToDecimalWithTrailingZeros at the symbol's
        /// VolumePrecision. In lots mode the result is then divided by ContractSize. A null symbol
        /// is replaced by Symbol.Default.
        /// </summary>
        public static decimal VolumeToLotQtyInDecimal(this Symbol symbol, double volume)
        {
            Symbol symbolCopy = symbol ?? Symbol.Default;

            if (Config.Instance.Trading.IsVolumeInLots)
                return volume.ToDecimalWithTrailingZeros(symbolCopy.VolumePrecision()) / (decimal)symbolCopy.ContractSize;
            
            return volume.ToDecimalWithTrailingZeros(symbolCopy.VolumePrecision());
        }

        /// <summary>
        /// Converts quantity to the display unit. In lots mode, 50000 with ContractSize 100000
        /// gives 0.5; otherwise the value is returned unchanged. A zero ContractSize makes this
        /// decimal division throw DivideByZeroException.
        /// </summary>
        public static decimal VolumeToLotQty(this Symbol symbol, decimal volume)
        {
            if (Config.Instance.Trading.IsVolumeInLots)
                return volume / (decimal)(symbol ?? Symbol.Default).ContractSize;
            
            return volume;
        }

        /// <summary>
        /// Converts a display-unit volume to lots whatever the mode: in lots mode the value is
        /// already in lots, otherwise it is divided by ContractSize.
        /// </summary>
        public static double LotQtyVolumeToLots(this Symbol symbol, double volume)
        {
            if (Config.Instance.Trading.IsVolumeInLots)
                return volume;
            
            return volume / (symbol ?? Symbol.Default).ContractSize;
        }

        /// <summary>
        /// Divides by ContractSize unconditionally, ignoring IsVolumeInLots.
        /// StoreDefaultIcebergVolumes relies on this to turn quantity back into lots.
        /// </summary>
        public static decimal VolumeToLots(this Symbol symbol, decimal volume)
        {
            return volume / (decimal)(symbol ?? Symbol.Default).ContractSize;
        }

        /// <summary>
        /// Double overload of the quantity-to-display conversion. A zero ContractSize yields
        /// Infinity or NaN here instead of an exception.
        /// </summary>
        public static double VolumeToLotQty(this Symbol symbol, double volume)
        {
            if (Config.Instance.Trading.IsVolumeInLots)
                return volume / (symbol ?? Symbol.Default).ContractSize;
                
            return volume;
        }

        /// <summary>
        /// Inverse of VolumeToLotQty: in lots mode, 0.5 lots with ContractSize 100000 becomes
        /// 50000.
        /// </summary>
        public static decimal LotQtyToVolume(this Symbol symbol, decimal volume)
        {
            if (Config.Instance.Trading.IsVolumeInLots)
                return volume * (decimal)(symbol ?? Symbol.Default).ContractSize;
            
            return volume;
        }

        /// <summary>
        /// Converts lots to the display unit. Lots pass through unchanged in lots mode and are
        /// multiplied by ContractSize otherwise.
        /// </summary>
        public static decimal LotsToLotQtyVolume(this Symbol symbol, decimal volume)
        {
            if (Config.Instance.Trading.IsVolumeInLots)
                return volume;
            
            return volume * (decimal)(symbol ?? Symbol.Default).ContractSize;
        }

        /// <summary>
        /// Multiplies by ContractSize unconditionally. GetDefaultVolumes uses this to turn
        /// lot-based presets into quantity.
        /// </summary>
        public static decimal LotsToVolume(this Symbol symbol, decimal volume)
        {
            return volume * (decimal)(symbol ?? Symbol.Default).ContractSize;
        }

        /// <summary>
        /// Picks a localization key from the amount. The key is "lotsFract" for values below 1
        /// (negatives included) and for exactly 2, 3 or 4; "lot" for exactly 1; and "lots" for any
        /// other value above 1. For example, 0.5 and 3 give lotsFract, and 1.5 gives lots. NaN
        /// matches no branch and returns null. The double.Epsilon tolerance amounts to an exact
        /// comparison.
        /// </summary>
        private static string GetLotsUnitString(double amountInLots)
        {
            string lotsUnitString = null;

            if (amountInLots < 1.0 || Math.Abs(amountInLots - 2.0) <= double.Epsilon ||
                Math.Abs(amountInLots - 3.0) <= double.Epsilon || Math.Abs(amountInLots - 4.0) <= double.Epsilon)
                lotsUnitString = LocalizeDictionary.GetLocalizedString("Strings", "lotsFract", null);
            else if (Math.Abs(amountInLots - 1.0) <= double.Epsilon)
                lotsUnitString = LocalizeDictionary.GetLocalizedString("Strings", "lot", null);
            else if (amountInLots > 1.0)
                lotsUnitString = LocalizeDictionary.GetLocalizedString("Strings", "lots", null);

            return lotsUnitString;
        }

        /// <summary>
        /// Converts with the double VolumeToLotQty and formats with MaxTradeVolumeFormat when
        /// isMaxTradeVolumeFormat is set, otherwise with VolumeFormat. A unit word is appended only
        /// in lots mode and only when isUnitUsing is true, so quantity mode always returns the bare
        /// number.
        /// </summary>
        public static string VolumeToLotQtyFormatStringWithUnit(this Symbol symbol, double volume, bool isUnitUsing = true, bool isMaxTradeVolumeFormat = false)
        {
            var amountInLots = symbol.VolumeToLotQty(volume);

            string amountInLotsString = amountInLots.ToString(isMaxTradeVolumeFormat ? symbol.MaxTradeVolumeFormat() : symbol.VolumeFormat()
                    , CultureInfo.InvariantCulture);

            if (Config.Instance.Trading.IsVolumeInLots) // display Unit string only for lots
            {
                var lotsUnitString = GetLotsUnitString(amountInLots);

                // The unit is separated from the number by a single space, for example "0.01
                // lotsFract-text".
                if (!isUnitUsing)
                    return amountInLotsString;
                else
                    return amountInLotsString + " " + lotsUnitString;
            }
            else
                return amountInLotsString;
        }

		/// <summary>
		/// Decimal overload: converts to the display unit and formats with VolumeFormat under the
		/// invariant culture, so the decimal separator is always a dot.
		/// </summary>
		public static string VolumeToLotQtyFormatString(this Symbol symbol, decimal volume)
		{
            var amountInLots = symbol.VolumeToLotQty(volume);
			return amountInLots.ToString(symbol.VolumeFormat(), CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Double overload with the same conversion and format as the decimal one.
		/// </summary>
		public static string VolumeToLotQtyFormatString(this Symbol symbol, double volume)
        {
            var amountInLots = symbol.VolumeToLotQty(volume);
            return amountInLots.ToString(symbol.VolumeFormat(), CultureInfo.InvariantCulture);
        }
        
        /// <summary>
        /// Formats a raw quantity with decimals derived from the smaller of TradeAmountStep and
        /// MinTradeVolume, without checking IsVolumeInLots. A null symbol is not replaced by
        /// Symbol.Default here.
        /// </summary>
        public static string QtyVolumeToFormatString(this Symbol symbol, decimal qtyVolume)
        {
            // For a step of 0.05, Log10 is about -1.30, and its absolute value rounded up gives 2
            // fixed decimals.
            var log = Math.Log10((double)Math.Min(symbol.TradeAmountStep, symbol.MinTradeVolume));
            // A zero minimum gives an infinite log, and any value of 1 or more gives a
            // non-negative log; both cases mean no fixed decimals.
            int precisionStepVolume = double.IsInfinity(log) || log >= 0 ? 0 : (int)Math.Ceiling(Math.Abs(log));

            // The '#' placeholders add optional digits up to Symbol.MaxVolumePrecision in total,
            // so extra decimals show only when nonzero. When the fixed precision already reaches
            // the maximum, the suffix is null and string.Format renders it as empty.
            var decimalSuffix = (precisionStepVolume < Symbol.MaxVolumePrecision) ? new string('#', Symbol.MaxVolumePrecision - precisionStepVolume) : null;
            var format = string.Format("0.{0}{1}", new string('0', precisionStepVolume), decimalSuffix);
            
            return qtyVolume.ToString(format, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns the default volume and fills arVolume with the preset volumes from Config. Both
        /// are treated as lots: they are converted to quantity when lots mode is off, and then
        /// trailing zeros are removed from each value.
        /// </summary>
        public static decimal GetDefaultVolumes(this Symbol symbol, out decimal[] arVolume)
        {
            decimal defVolume = Config.GetDefaultVolume(symbol, out arVolume);

            if (!Config.Instance.Trading.IsVolumeInLots)
            {
                var convertedCustomVolumes = new List<decimal>();

                // A fresh list is built and assigned back to arVolume, so the converted values
                // replace the array Config returned.
                foreach (decimal volume in arVolume)
                    convertedCustomVolumes.Add(symbol.LotsToVolume(volume));

                arVolume = convertedCustomVolumes.ToArray();
                defVolume = symbol.LotsToVolume(defVolume);
            }

            // Trailing-zero removal runs in both modes, so presets always display without padding
            // such as 1.000.
            defVolume = defVolume.RemoveTrailingZeros();

            for (int i = 0; i < arVolume.Length; i++)
                arVolume[i] = arVolume[i].RemoveTrailingZeros();

            return defVolume;
        }

        /// <summary>
        /// Same conversion as GetDefaultVolumes for iceberg presets, but without a single default
        /// value.
        /// </summary>
        public static void GetDefaultIcebergVolumes(this Symbol symbol, out decimal[] arVolume)
        {
            Config.GetDefaultIcebergVolumes(symbol, out arVolume);

            if (!Config.Instance.Trading.IsVolumeInLots)
            {
                var convertedCustomVolumes = new List<decimal>();

                foreach (decimal volume in arVolume)
                    convertedCustomVolumes.Add(symbol.LotsToVolume(volume));

                arVolume = convertedCustomVolumes.ToArray();
            }

            for (int i = 0; i < arVolume.Length; i++)
                arVolume[i] = arVolume[i].RemoveTrailingZeros();
        }
        /// <summary>
        /// Reverse of GetDefaultIcebergVolumes: in quantity mode each value is divided by
        /// ContractSize before storing, so Config keeps lots and a read after a store returns the
        /// same numbers. A null array is passed to Config unchanged.
        /// </summary>
        public static void StoreDefaultIcebergVolumes(this Symbol symbol, decimal[] volumeArray)
        {
            if (!Config.Instance.Trading.IsVolumeInLots)
            {
                if (volumeArray != null)
                {
                    volumeArray = volumeArray.Select(i => symbol.VolumeToLots(i)).ToArray();
                }                
            }
            Config.StoreIcebergVolumeArray(symbol, volumeArray);
        }

        /// <summary>
        /// Computes how many decimals the maximum trade volume needs in the display unit. In lots
        /// mode, a maximum of 500 with ContractSize 100000 is 0.005 lots; -Log10 of that is about
        /// 2.30, which rounds up to 3. A maximum of 10000000 is 100 lots, which gives -2 and is
        /// clamped to 0.
        /// </summary>
        public static int MaxTradeVolumePrecision(this Symbol symbol)
        {
            Symbol symbolCopy = symbol ?? Symbol.Default;

            if (Config.Instance.Trading.IsVolumeInLots)
            {
                var logLots = -Math.Log10(symbolCopy.MaxTradeVolume / symbolCopy.ContractSize);

                // An infinite log, for example from a zero maximum, falls back to
                // DefaultVolumePrecision in lots mode, but to 0 in the quantity branch below.
                var precisionLots = double.IsInfinity(logLots) ? DefaultVolumePrecision : (int)Math.Ceiling(logLots);
                if (precisionLots < 0)
                    return 0;
                else
                    return precisionLots;
            }
            else
            {
                // In quantity mode, a maximum of 1 or more needs no decimals. Below 1, the
                // absolute log is rounded up, so 0.05 gives 2.
                var log = Math.Log10(symbolCopy.MaxTradeVolume);
                var precisionStep = double.IsInfinity(log) || log >= 0 ? 0 : (int)Math.Ceiling(Math.Abs(log));

                return precisionStep;
            }
        }

        /// <summary>
        /// Builds a custom numeric format from MaxTradeVolumePrecision: that many required zeros,
        /// then optional '#' digits up to Symbol.MaxVolumePrecision. With precision 0, a whole
        /// number prints without a decimal point.
        /// </summary>
        public static string MaxTradeVolumeFormat(this Symbol symbol)
        {
            var precisionStepVolume = symbol.MaxTradeVolumePrecision();
            var decimalSuffix = (precisionStepVolume < Symbol.MaxVolumePrecision) ? new string('#', Symbol.MaxVolumePrecision - precisionStepVolume) : null;
            var format = string.Format("0.{0}{1}", new string('0', precisionStepVolume), decimalSuffix);
            
            return format;
        }

        /// <summary>
        /// Same format pattern as MaxTradeVolumeFormat, but driven by VolumePrecision. Most volume
        /// strings in this class are formatted with it.
        /// </summary>
        public static string VolumeFormat(this Symbol symbol)
        {
            var precisionStepVolume = symbol.VolumePrecision();
            var decimalSuffix = (precisionStepVolume < Symbol.MaxVolumePrecision) ? new string('#', Symbol.MaxVolumePrecision - precisionStepVolume) : null;
            var format = string.Format("0.{0}{1}", new string('0', precisionStepVolume), decimalSuffix);
            
            return format;
        }

        /// <summary>
        /// Derives display decimals from the smaller of TradeAmountStep and MinTradeVolume. In lots
        /// mode, a step of 1000 with ContractSize 100000 is 0.01 lots; -Log10 of that is 2, so the
        /// precision is 2. Values of one lot or more are clamped to 0.
        /// </summary>
        public static int VolumePrecision(this Symbol symbol)
        {
            Symbol symbolCopy = symbol ?? Symbol.Default;

            if (Config.Instance.Trading.IsVolumeInLots)
            {
                var logLots = -Math.Log10((double)Math.Min(symbolCopy.TradeAmountStep, symbolCopy.MinTradeVolume) / symbolCopy.ContractSize);

                var precisionLots = double.IsInfinity(logLots) ? DefaultVolumePrecision : (int)Math.Ceiling(logLots);
                if (precisionLots < 0)
                    return 0;
                else
                    return precisionLots;
            }
            else
            {
                // In quantity mode, the same step of 1000 has log 3, which is not negative, so the
                // precision is 0.
                var log = Math.Log10((double)Math.Min(symbolCopy.TradeAmountStep, symbolCopy.MinTradeVolume));
                var precisionStep = double.IsInfinity(log) || log >= 0 ? 0 : (int)Math.Ceiling(Math.Abs(log));

                return precisionStep;
            }
        }

        /// <summary>
        /// Returns VolumePrecision unchanged, so both names always agree.
        /// </summary>
        public static int VolumeStepPrecision(this Symbol symbol)
        {
            return symbol.VolumePrecision();
        }

        /// <summary>
        /// Works on the smaller of step and minimum volume, in lots when lots mode is on and in
        /// quantity otherwise. A null symbol is replaced by Symbol.Default.
        /// </summary>
        public static int VolumeYPrecision(this Symbol symbol)
        {
            Symbol symbolCopy = symbol ?? Symbol.Default;

            double logVolume;

            if (Config.Instance.Trading.IsVolumeInLots)
                logVolume = Math.Log10((double)Math.Min(symbolCopy.TradeAmountStep, symbolCopy.MinTradeVolume) / symbolCopy.ContractSize);
            else
                logVolume = Math.Log10((double)Math.Min(symbolCopy.TradeAmountStep, symbolCopy.MinTradeVolume));

            // This equals the minimum of (Precision minus floor of the log) and
            // ProfitCurrencyPrecision. An infinite log counts as -2. For example, a step of 1000
            // in quantity mode has floor 3; with Precision 5 and ProfitCurrencyPrecision 6, the
            // result is min(2, 6) = 2.
            int precision = - Math.Max((!double.IsInfinity(logVolume) ? (int)Math.Floor(logVolume) : -2) - symbolCopy.Precision, -symbolCopy.ProfitCurrencyPrecision);
            
            // Negative results, which occur when the volume magnitude exceeds the price precision,
            // are clamped to 0.
            if (precision < 0)
                return 0;
            else
                return precision;
        }

        /// <summary>
        /// Buy volumes go through Ceil and every other side goes through Floor, both at
        /// ProfitCurrencyPrecision. The result is then formatted with ProfitCurrencyFormat under
        /// the invariant culture.
        /// </summary>
        public static string VolumeYToString(this Symbol symbol, decimal volume, OrderSide side)
        {
            Symbol symbolCopy = symbol ?? Symbol.Default;
            
            if (side == OrderSide.Buy)
                volume = volume.Ceil(symbolCopy.ProfitCurrencyPrecision);
            else
                volume = volume.Floor(symbolCopy.ProfitCurrencyPrecision);

            return volume.ToString(symbolCopy.ProfitCurrencyFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Converts to the display unit (dividing by ContractSize in lots mode), then applies Ceil
        /// for buys or Floor otherwise at VolumeYPrecision. That same precision is passed to
        /// ToDecimalWithTrailingZeros.
        /// </summary>
        public static decimal VolumeYToLotQtyInDecimal(this Symbol symbol, decimal volume, OrderSide side)
        {
            decimal volumeCorrected;
            Symbol symbolCopy = symbol ?? Symbol.Default;
            var precision = symbolCopy.VolumeYPrecision();

            if (side == OrderSide.Buy)
                volumeCorrected = (Config.Instance.Trading.IsVolumeInLots ? volume / (decimal)symbolCopy.ContractSize : volume).Ceil(precision);
            else
                volumeCorrected = (Config.Instance.Trading.IsVolumeInLots ? volume / (decimal)symbolCopy.ContractSize : volume).Floor(precision);

            return volumeCorrected.ToDecimalWithTrailingZeros(precision, true);
        }

        /// <summary>
        /// Returns an empty list for a null symbol. The trade row is added when isAddTrade is set.
        /// Session rows need both the flag and a non-null tradeSessionInfo.
        /// </summary>
        public static List<ToolTipRow> SymbolSessionStatusToolTipRows(this Symbol symbol, SessionInfo tradeSessionInfo, bool isAddTrade = true, bool isAddTradeSessionStatus = true)
        {
            var result = new List<ToolTipRow>();

            if (symbol != null)
            {
                if (isAddTrade)
                {
                    result.Add(new ToolTipRow() { RowName = LocalizeDictionary.GetLocalizedString("Strings", "symbolTrade", null), RowValue = symbol.GetTradeString() });
                }

                if (isAddTradeSessionStatus && tradeSessionInfo != null)
                {
                    // The status group is matched by the symbol's StatusGroupId. A null
                    // StatusGroups list or a missing match adds no session rows.
                    var statusGroup = tradeSessionInfo.StatusGroups?.Find(g => g.StatusGroupId == symbol.StatusGroupId);

                    if (statusGroup != null)
                    {
                        result.Add(new ToolTipRow() {RowName = LocalizeDictionary.GetLocalizedString("Strings", "sessionName", null), RowValue = statusGroup.StatusGroupId});

                        // The client status is derived from the group's DisabledFeatures. Its
                        // Description attribute text is used as the localization key for the
                        // status row.
                        SymbolSessionStatus symbolSessionStatus = statusGroup.DisabledFeatures.GetClientSymbolSessionStatus();
                        result.Add(new ToolTipRow() { RowName = LocalizeDictionary.GetLocalizedString("Strings", "currentSessionStatus", null), RowValue = LocalizeDictionary.GetLocalizedString("Strings", symbolSessionStatus.GetAttributeOfType<DescriptionAttribute>().Description, null) });

                        // Only the Closed and NextOpen statuses add a time row: the current
                        // session time or the next opening time, using the configured
                        // TradeTimeKind. Any other status adds none.
                        if (symbolSessionStatus == SymbolSessionStatus.Closed)
                            result.Add(new ToolTipRow() { RowName = LocalizeDictionary.GetLocalizedString("Strings", "currentSession", null), RowValue = statusGroup.GetCurrentSessionTimeString(Config.Instance.Trading.TradeTimeKind) });
                        else if (symbolSessionStatus == SymbolSessionStatus.NextOpen)
                            result.Add(new ToolTipRow() { RowName = LocalizeDictionary.GetLocalizedString("Strings", "nextOpenSession", null), RowValue = statusGroup.GetNextOpenSessionTimeString(Config.Instance.Trading.TradeTimeKind) });
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Rows are returned in display order: session rows, contract data, precisions, leverage,
        /// volume limits, slippage, fees, then account-specific swap or fee-discount rows. A null
        /// symbol returns an empty list. A null accountInfo omits every account-dependent row and
        /// passes a null currency to the fee rows.
        /// </summary>
        public static List<ToolTipRow> SymbolToolTipRows(this Symbol symbol, AccountInfo accountInfo, SessionInfo tradeSessionInfo, bool isAddTrade = true, bool isAddPrecision = true, bool isAddTradeSessionStatus = true)
        {
            var result = new List<ToolTipRow>();

            if (symbol != null)
            {
                result.AddRange(symbol.SymbolSessionStatusToolTipRows(tradeSessionInfo, isAddTrade, isAddTradeSessionStatus));

                result.Add(new ToolTipRow() { RowName = LocalizeDictionary.GetLocalizedString("Strings", "contractSize", null), RowValue = symbol.GetContractSizeString() });
                result.Add(new ToolTipRow() { RowName = LocalizeDictionary.GetLocalizedString("Strings", "contractCurrency", null), RowValue = symbol.ProfitCurrency });
                if (isAddPrecision)
                {
                    result.Add(new ToolTipRow() { RowName = LocalizeDictionary.GetLocalizedString("Strings", "pricePrecision", null), RowValue = symbol.GetPricePrecisionString() });
                }

                // Cash accounts show the base and quote asset precisions. Other account types show
                // the balance currency precision instead.
                if (accountInfo != null)
                {
                    if (accountInfo.AccountingType == AccountingType.Cash)
                    {
                        result.Add(new ToolTipRow() { RowName = LocalizeDictionary.GetLocalizedString("Strings", "baseAssetPrecision", null), RowValue = symbol.GetBaseAssetPrecisionString() });
                        result.Add(new ToolTipRow() { RowName = LocalizeDictionary.GetLocalizedString("Strings", "quoteAssetPrecision", null), RowValue = symbol.GetQuoteAssetPrecisionString() });
                    }
                    else
                    {
                        result.Add(new ToolTipRow() { RowName = LocalizeDictionary.GetLocalizedString("Strings", "balanceCurrencyPrecision", null), RowValue = accountInfo.GetBalanceCurrencyPrecisionString() });
                    }
                }

                // Leverage is placed after the precision rows, so moving this block changes the
                // tooltip order.
                if (accountInfo != null && accountInfo.AccountingType != AccountingType.Cash)
                {
                    result.Add(new ToolTipRow() { RowName = LocalizeDictionary.GetLocalizedString("Strings", "leverage", null), RowValue = symbol.GetLeverageString(accountInfo) });
                }

                // The labels come from configured string keys. The values go through
                // VolumeToLotQtyFormatStringWithUnit, so they follow lots mode and carry a unit
                // word there. Only the maximum row uses the max-trade format, because its
                // precision comes from MaxTradeVolume instead of the step.
                result.Add(new ToolTipRow() { RowName = LocalizeDictionary.GetLocalizedString("Strings", Config.Instance.Trading.MinTradeAmountStringKey, null), RowValue = symbol.VolumeToLotQtyFormatStringWithUnit(symbol.MinTradeVolume, true) });
                result.Add(new ToolTipRow() { RowName = LocalizeDictionary.GetLocalizedString("Strings", Config.Instance.Trading.MaxTradeAmountStringKey, null), RowValue = symbol.VolumeToLotQtyFormatStringWithUnit(symbol.MaxTradeVolume, true, true) });
                result.Add(new ToolTipRow() { RowName = LocalizeDictionary.GetLocalizedString("Strings", Config.Instance.Trading.TradeAmountStepStringKey, null), RowValue = symbol.VolumeToLotQtyFormatStringWithUnit(symbol.TradeAmountStep, true) });

                if (symbol.DefaultSlippage != null)
                {
                    result.Add(new ToolTipRow() { RowName = LocalizeDictionary.GetLocalizedString("Strings", "defaultSlippage", null), RowValue = symbol.GetSlippageStr() });
                }

                // The taker fee uses CommissionValue and the maker fee uses
                // CommissionValueForLimits, both labelled with the account balance currency when
                // an account is known.
                result.Add(new ToolTipRow() { RowName = LocalizeDictionary.GetLocalizedString("Strings", "takerFee", null), RowValue = symbol.CommissionToStringWithUnit(symbol.CommissionValue, accountInfo?.BalanceCurrency) });
                result.Add(new ToolTipRow() { RowName = LocalizeDictionary.GetLocalizedString("Strings", "makerFee", null), RowValue = symbol.CommissionToStringWithUnit(symbol.CommissionValueForLimits, accountInfo?.BalanceCurrency) });

                // Any nonzero minimum commission, negative included, adds a row. The amount uses
                // the default ToString, so it follows the current culture, unlike the invariant
                // volume strings.
                if (Math.Abs(symbol.MinCommission) > double.Epsilon)
                {
                    result.Add(new ToolTipRow() { RowName = LocalizeDictionary.GetLocalizedString("Strings", "minimalFee", null), RowValue = $"{symbol.MinCommission} {symbol.MinCommissionCurrency}" });
                }

                // The "p" format multiplies by 100, so a rebate of 0.0025 shows as 0.25 with a
                // percent sign, laid out by the current culture.
                if (Math.Abs(symbol.Rebate) > double.Epsilon)
                {
                    result.Add(new ToolTipRow() { RowName = LocalizeDictionary.GetLocalizedString("Strings", "rebate", null), RowValue = symbol.Rebate.ToString("p") });
                }

                if (accountInfo != null)
                {
                    if (accountInfo.AccountingType != AccountingType.Cash)
                    {
                        // For non-cash accounts, swap details appear only when swap is enabled.
                        // Otherwise a single row reports swap as disabled.
                        if (symbol.IsSwapEnabled)
                        {
                            result.Add(new ToolTipRow() { RowName = LocalizeDictionary.GetLocalizedString("Strings", "swapType", null), RowValue = LocalizeDictionary.GetLocalizedString("Strings", symbol.SwapType.GetAttributeOfType<DescriptionAttribute>().Description, null) });
                            result.Add(new ToolTipRow() { RowName = LocalizeDictionary.GetLocalizedString("Strings", "swapSizeShort", null), RowValue = symbol.SwapSizeShortRoundedStr() });
                            result.Add(new ToolTipRow() { RowName = LocalizeDictionary.GetLocalizedString("Strings", "swapSizeLong", null), RowValue = symbol.SwapSizeLongRoundedStr() });
                            result.Add(new ToolTipRow() { RowName = LocalizeDictionary.GetLocalizedString("Strings", "tripleSwapDay", null), RowValue = symbol.TripleSwapString });
                        }
                        else
                        {
                            result.Add(new ToolTipRow() { RowName = LocalizeDictionary.GetLocalizedString("Strings", "swap", null), RowValue = LocalizeDictionary.GetLocalizedString("Strings", "disabled", null) });
                        }
                    }

                    // For cash accounts with token commission enabled, a fee-discount row is
                    // added.
                    if (accountInfo.AccountingType == AccountingType.Cash && accountInfo.IsTokenCommissionEnabled)
                    {
                        // Without a token currency, the plain fee-discount title is used.
                        // Otherwise the currency is inserted into the localized format string.
                        var commissionTitle = string.IsNullOrEmpty(accountInfo.TokenCommissionCurrency) ? LocalizeDictionary.GetLocalizedString("Strings", "feeDiscount", null) : string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrFeeDiscountIn", null), accountInfo.TokenCommissionCurrency);
                        result.Add(new ToolTipRow()
                        {
                            RowName = commissionTitle, RowValue = accountInfo.TokenCommissionCurrencyDiscount?.ToString("p") ?? null
                        });
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Snaps a display-unit volume to the symbol's limits and step grid, with min, max and step
        /// converted by VolumeToLotQty. A null symbol returns the volume unchanged. With min 0.1
        /// and step 0.05, a volume of 0.37 gives (0.27 / 0.05) = 5.4, which truncates to 5, so the
        /// result is 0.1 + 0.25 = 0.35.
        /// </summary>
        public static decimal GetTradeVolumeCorrected(this Symbol symbol, decimal volume, bool isZeroReturnedIfLessThanMinTradeVolume = false, bool isChangeVolumeByMinMaxBorders = true)
        {
            if (symbol != null)
            {
                var minTradeVolume = symbol.VolumeToLotQty((decimal)symbol.MinTradeVolume);
                var maxTradeVolume = symbol.VolumeToLotQty((decimal)symbol.MaxTradeVolume);
                var tradeAmountStep = symbol.VolumeToLotQty((decimal)symbol.TradeAmountStep);

                if (isChangeVolumeByMinMaxBorders)
                {
                    // In clamping mode, a volume below the minimum becomes either 0 or the
                    // minimum, and a volume above the maximum becomes the maximum, in both cases
                    // before any step snapping.
                    if (volume < minTradeVolume)
                    {
                        return isZeroReturnedIfLessThanMinTradeVolume ? 0 : minTradeVolume;
                    }
                    else if (volume > maxTradeVolume)
                    {
                        return maxTradeVolume;
                    }
                }
                else
                {
                    // Without clamping, the maximum is never applied. The absolute value is
                    // tested, so negative volumes are handled by magnitude.
                    if (Math.Abs(volume) < minTradeVolume)
                    {
                        // Nonzero magnitudes below one go through the digit-scaling helper. Zero
                        // falls to the truncation below, where 0 divided by the step stays 0.
                        if (Math.Abs(volume) < 1 && Math.Abs(volume) != 0)
                        {
                            return CorrectVolumeLessThanMinTradeAndLessThanOne(volume, tradeAmountStep);
                        }
                        else
                        {
                            // Truncates toward zero to a whole number of steps. With min 5 and
                            // step 2, a volume of 3.5 gives 1.75, which truncates to 1, so the
                            // result is 2.
                            return Math.Truncate(volume / tradeAmountStep) * tradeAmountStep;
                        }
                    }
                }

                // The grid is anchored at the minimum, not at zero, and truncation always moves
                // toward it. With a zero step, the volume is returned after clamping only.
                if (tradeAmountStep != 0)
                {
                    return minTradeVolume + Math.Truncate((volume - minTradeVolume) / tradeAmountStep) * tradeAmountStep;
                }
            }

            return volume;
        }

        /// <summary>
        /// Scales input / step by powers of ten until its magnitude reaches 1, truncates, then
        /// scales back. Input 0.037 with step 0.1 gives 0.37, scaled once to 3.7, truncated to 3,
        /// then 3 * 0.1 * 0.1 = 0.03. When input / step is already at least 1, no scaling happens.
        /// The loop ends only because the caller passes a nonzero input.
        /// </summary>
        private static decimal CorrectVolumeLessThanMinTradeAndLessThanOne(decimal input, decimal tradeAmountStep)
        {
            int pow = 0;
            decimal valueStep = (input / tradeAmountStep);
            while (Math.Abs(valueStep) < 1)
            {
                valueStep *= 10;
                pow++;
            }

            valueStep = Math.Truncate(valueStep);
            // Math.Pow returns a double, which is cast back to decimal for the rescale.
            valueStep = valueStep * (decimal)Math.Pow(10, -pow);
            valueStep = valueStep * tradeAmountStep;

            return valueStep;
        }

        /// <summary>
        /// Rounding digits shrink as the magnitude grows, so the printed value keeps about six
        /// significant digits. For example, 12345.678 rounds to 12345.7, and 3.1415926 rounds to
        /// 3.14159. Values of 100000 or more become whole numbers. Math.Round uses its default
        /// to-even midpoint rule. Negative and tiny values take the five-decimal branch, so
        /// 0.0000012 prints as 0.
        /// </summary>
        private static string SpecialCutVolume(double d1)
        {
            double d2;
            string sFormat;

            if (d1 >= 100000)
            {
                sFormat = VolFormat;
                d2 = Math.Round(d1);
            }
            else if (d1 >= 10000)
            {
                sFormat = "G6";
                d2 = Math.Round(d1, 1);
            }
            else if (d1 >= 1000)
            {
                sFormat = "G6";
                d2 = Math.Round(d1, 2);
            }
            else if (d1 >= 100)
            {
                sFormat = "G6";
                d2 = Math.Round(d1, 3);
            }
            else if (d1 >= 10)
            {
                sFormat = "G6";
                d2 = Math.Round(d1, 4);
            }
            else
            {
                sFormat = "G6";
                d2 = Math.Round(d1, 5);
            }

            return d2.ToString(sFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// NaN gives an empty string, and a zero lotSize gives "0". Otherwise the volume is divided
        /// by lotSize and passed through SpecialCutVolume.
        /// </summary>
        public static string VolumeInLotsToSpectialStr(double volume, double lotSize)
        {
            if (double.IsNaN(volume))
                return string.Empty;
            if (lotSize == 0)
                return 0.ToString();

            return SpecialCutVolume(volume / lotSize);
        }

        /// <summary>
        /// Abbreviates a quantity with K, M or B. Values from 1000 up to one million are divided by
        /// 1000 and printed with no decimals, so 12345 gives "12 K". Millions and billions keep 2,
        /// 1 or 0 decimals as the scaled value passes 10 and 100; for example, 2500000 gives "2.50
        /// M" and 45600000 gives "45.6 M". Values below 1000, negatives included, go to
        /// SpecialCutVolume, and NaN gives an empty string.
        /// </summary>
        public static string VolumeInQtyToSpectialStr(double vol)
        {
            string volStr;

            if (double.IsNaN(vol))
                volStr = string.Empty;
            else if (vol >= 100000000000)
                volStr = $"{(vol / 1000000000).ToString(VolFormat, CultureInfo.InvariantCulture)} B";
            else if (vol >= 10000000000)
                volStr = $"{(vol / 1000000000).ToString(VolMioMoreThan10Format, CultureInfo.InvariantCulture)} B";
            else if (vol >= 1000000000)
                volStr = $"{(vol / 1000000000).ToString(VolMioLess10Format, CultureInfo.InvariantCulture)} B";
            else if (vol >= 100000000)
                volStr = $"{(vol / 1000000).ToString(VolFormat, CultureInfo.InvariantCulture)} M";
            else if (vol >= 10000000)
                volStr = $"{(vol / 1000000).ToString(VolMioMoreThan10Format, CultureInfo.InvariantCulture)} M";
            else if (vol >= 1000000)
                volStr = $"{(vol / 1000000).ToString(VolMioLess10Format, CultureInfo.InvariantCulture)} M";
            else if (vol >= 1000)
                volStr = $"{(vol / 1000).ToString(VolFormat, CultureInfo.InvariantCulture)} K";
            else
                volStr = SpecialCutVolume(vol);

            return volStr;
        }

        /// <summary>
        /// Define Slippage for market or stop order.
        /// Define Slippage OR Price depending on SlippageType and on OrderType.
        /// </summary>
        public static void DefineSlippage(ref NewOrderRequest nor, bool isDefaultSlippageForMarket, bool isDefaultSlippageForStop,
            decimal? slippageForMarketValue, decimal? slippageForStopValue, SlippageType slippageType, FeedTick lastTick, bool isObdOrOtaStrategy = false)
        {
            // Only Market and Stop orders are changed. Every other order type leaves the request
            // untouched.
            if (nor.Type == OrderType.Market)
            {
                DefineSlippageForMarket(ref nor, isDefaultSlippageForMarket, slippageForMarketValue, slippageType, lastTick, isObdOrOtaStrategy);
            }
            else if (nor.Type == OrderType.Stop)
            {
                DefineSlippageForStop(ref nor, isDefaultSlippageForStop, slippageForStopValue, slippageType);
            }
        }

        /// <summary>
        /// Define Slippage for market order.
        /// Define Slippage OR Price depending on SlippageType and on OrderType.
        /// </summary>
        public static void DefineSlippageForMarket(ref NewOrderRequest nor, bool isDefaultSlippageForMarket, decimal? slippageForMarketValue,
            SlippageType slippageType, FeedTick lastTick, bool isObdOrOtaStrategy = false)
        {
            // The type guard lets this method be called directly without affecting non-market
            // orders.
            if (nor.Type != OrderType.Market)
            {
                return;
            }

            // Null-safe so a missing symbol or default slippage falls back to 0. Further down,
            // though, the InPips branch still dereferences nor.Symbol directly.
            var defaultSlippage = (nor.Symbol?.DefaultSlippage ?? 0).GetDecimalOrDefault();
            var symbolSlippageType = nor.Symbol?.SlippageType ?? SlippageType.InPips;

            // The switch uses the globally configured slippage type. The slippageType parameter
            // only describes the unit of the user-supplied value. Any other configured type leaves
            // the request unchanged.
            switch (Config.Instance.Trading.SlippageType)
            {
                case SlippageType.InPips:
                    // Strategy orders flagged here return before any change, so they stay plain
                    // Market orders without slippage.
                    if (isObdOrOtaStrategy)
                    {
                        return;
                    }

                    // Under slippage in pips, a market order is sent as an immediate-or-cancel
                    // limit order. Its price is the requested price moved by the slippage amount.
                    // InitialType is changed along with Type so that both report Limit.
                    nor.Type = OrderType.Limit;
                    nor.InitialType = OrderType.Limit;
                    nor.ImmediateOrCancel = true;

                    // When Price is null, the order still becomes an immediate-or-cancel Limit
                    // order, but no price is set.
                    if (nor.Price != null)
                    {
                        decimal slippageDiff;
                        // The user value is used only when the default flag is off and a value is
                        // present. IsDefaultSlippage records which source was used.
                        if (isDefaultSlippageForMarket || slippageForMarketValue == null)
                        {
                            slippageDiff = nor.Symbol.SlippageDiff(nor.Symbol.ConvertSlippage(defaultSlippage, symbolSlippageType, SlippageType.InPips, lastTick, nor.Side));
                            nor.IsDefaultSlippage = true;
                        }
                        else
                        {
                            slippageDiff = nor.Symbol.SlippageDiff(nor.Symbol.ConvertSlippage(slippageForMarketValue.Value, slippageType, SlippageType.InPips, lastTick, nor.Side));
                            nor.IsDefaultSlippage = false;
                        }

                        // A buy adds the difference and a sell subtracts it, with the sell price
                        // floored at one pip so it stays positive. With a price of 1.2000 and a
                        // difference of 0.0005, a buy becomes 1.2005 and a sell becomes 1.1995.
                        nor.Price = nor.Side == OrderSide.Buy
                            ? nor.Price.Value + slippageDiff
                            : System.Math.Max(nor.Price.Value - slippageDiff, nor.Symbol.GetPip());
                    }

                    break;
                // In percent mode, the order type and price stay as they are; only Slippage is
                // set, converted into percent from the chosen source unit.
                case SlippageType.InPercent:
                    if (isDefaultSlippageForMarket || slippageForMarketValue == null)
                    {
                        nor.Slippage = nor.Symbol.ConvertSlippage(defaultSlippage, symbolSlippageType, SlippageType.InPercent, lastTick, nor.Side);
                        nor.IsDefaultSlippage = true;
                    }
                    else
                    {
                        nor.Slippage = nor.Symbol.ConvertSlippage(slippageForMarketValue.Value, slippageType, SlippageType.InPercent, lastTick, nor.Side);
                        nor.IsDefaultSlippage = false;
                    }
                    break;
            }
        }

        /// <summary>
        /// Define Slippage for stop order.
        /// </summary>
        public static void DefineSlippageForStop(ref NewOrderRequest nor, bool isDefaultSlippageForStop,
            decimal? slippageForStopValue, SlippageType slippageType)
        {
            // The guard leaves non-stop orders untouched when this is called directly.
            if (nor.Type != OrderType.Stop)
            {
                return;
            }

            var defaultSlippage = (nor.Symbol?.DefaultSlippage ?? 0).GetDecimalOrDefault();
            var symbolSlippageType = nor.Symbol?.SlippageType ?? SlippageType.InPips;

            // Stop slippage is always converted to percent, whatever the configured type, using
            // StopPrice as the reference instead of a tick and side.
            if (isDefaultSlippageForStop || slippageForStopValue == null)
            {
                nor.Slippage = nor.Symbol.ConvertSlippage(defaultSlippage, symbolSlippageType, SlippageType.InPercent, nor.StopPrice);
                nor.IsDefaultSlippage = true;
            }
            else
            {
                nor.Slippage = nor.Symbol.ConvertSlippage(slippageForStopValue.Value, slippageType, SlippageType.InPercent, nor.StopPrice);
                nor.IsDefaultSlippage = false;
            }
        }

        /// <summary>
        /// In case of MarketOrder two prices are used: LastTick price (depends on side) and LastTick price with slippage (slippage depends on default SlippageType).
        /// This method adjusts Price by slippage to make more corect counted Locked volume.
        /// </summary>
        public static decimal? GetPriceForMarketOrderLockedVolumeCalculation(bool isDefaultSlippageForMarket,
            decimal? slippageForMarketValue, SlippageType slippageType, Symbol symbol, FeedTick lastTick, OrderSide side)
        {
            // Stays null when there is no tick, or when the tick lacks the price for this side.
            decimal? priceForLockedVolumeCalc = null;

            var defaultSlippage = (symbol?.DefaultSlippage ?? 0).GetDecimalOrDefault();
            var symbolSlippageType = symbol?.SlippageType ?? SlippageType.InPips;

            if (lastTick != null)
            {
                // A buy is priced at the best ask and a sell at the best bid, matching the side a
                // market order would fill against.
                priceForLockedVolumeCalc = side == OrderSide.Buy ? lastTick.BestAskPrice : lastTick.BestBidPrice;

                if (priceForLockedVolumeCalc != null)
                {
                    // Any configured type other than InPips or InPercent returns the raw tick
                    // price.
                    switch (Config.Instance.Trading.SlippageType)
                    {
                        case SlippageType.InPips:
                            var slippageDiff = isDefaultSlippageForMarket || slippageForMarketValue == null
                                ? symbol.SlippageDiff(symbol.ConvertSlippage(defaultSlippage, symbolSlippageType, SlippageType.InPips, lastTick, side))
                                : symbol.SlippageDiff(symbol.ConvertSlippage(slippageForMarketValue.Value, slippageType, SlippageType.InPips, lastTick, side));

                            // This mirrors the InPips branch of DefineSlippageForMarket, so the
                            // locked-funds estimate matches the limit price actually sent.
                            priceForLockedVolumeCalc = side == OrderSide.Buy ? priceForLockedVolumeCalc.Value + slippageDiff
                                                                              : (decimal?)System.Math.Max(priceForLockedVolumeCalc.Value - slippageDiff, symbol.GetPip());
                            break;
                        // In percent mode, the converted percentage is applied to the tick price
                        // through AdjustPriceForSlippage, which receives the side and the symbol.
                        case SlippageType.InPercent:
                            var slippage = isDefaultSlippageForMarket || slippageForMarketValue == null
                                ? symbol.ConvertSlippage(defaultSlippage, symbolSlippageType, SlippageType.InPercent, lastTick, side)
                                : symbol.ConvertSlippage(slippageForMarketValue.Value, slippageType, SlippageType.InPercent, lastTick, side);

                            priceForLockedVolumeCalc = priceForLockedVolumeCalc.Value.AdjustPriceForSlippage(slippage, side, symbol);
                            break;
                    }
                }
            }

            return priceForLockedVolumeCalc;
        }
    }
}
