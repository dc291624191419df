/*
 * Wraps one TradeTransaction for an asset history view and turns its raw double fields into
 * display strings and decimals rounded to the symbol's precisions. Most values branch on the
 * transaction's Type, Reason, OrderType and OrderSide. When no Symbol is attached, values fall
 * back to plain casts and the transaction's own symbol name. The symbol is shared state: the
 * constructor takes it from the transaction, and UpdateSymbol replaces it on both.
 * ToClipboardString builds one tab-separated row through the virtual AppendToClipboardString,
 * which derived classes can override.
 */
using System;
using System.Globalization;
using System.Text;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Reports;
using ZalraVo.Terminal.Core.Interfaces;
using ZalraVo.Terminal.DataModel.Extensions;
using ZalraVo.Terminal.Settings.Configs;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.AssetHistory.ViewModels
{
    public class AssetHistoryTransactionViewModel : AssetTransactionViewModel, IClipboardSupportable
    {
        /// <summary>
        /// Not readonly because UpdateSymbol replaces it; null means the symbol is unknown, and
        /// every symbol-dependent value below then takes its fallback branch.
        /// </summary>
        protected Symbol _symbol;
        protected readonly TradeTransaction _transaction;
        private const int _digitsAfterComma = 2;

        protected readonly bool _isCashAccount;
        /// <summary>
        /// Evaluates to "F2", the fixed-point format with two digits after the decimal point.
        /// </summary>
        protected readonly string _valueStrFormat = "F" + _digitsAfterComma;

        /// <summary>
        /// Currency and CurrencyPrecision are inherited properties used by CurrencyFormat;
        /// isCashAccount only changes which price RequestedPriceDecimalValue picks for filled Limit
        /// orders.
        /// </summary>
        public AssetHistoryTransactionViewModel(TradeTransaction transaction, string currency, int currencyPrecision, bool isCashAccount = false)
        {
            _transaction = transaction;
            _symbol = _transaction.Symbol;
            Currency = currency;
            CurrencyPrecision = currencyPrecision;
            _isCashAccount = isCashAccount;
        }

        public virtual string Side
        {
            get
            {
                // Split orders get a prefix on the side name, so a Buy split yields "Split_Buy".
                if (_transaction.Type == TradeTransactionType.Order && _transaction.Reason == TradeTransactionReason.Split)
                {
                    return $"Split_{_transaction.OrderSide.ToString()}";
                }
                return _transaction.OrderSide.ToString();
            }
        }
        public string Reason => _transaction.Reason.ToString();
        public string TradeTransactionId => _transaction.TradeTransactionId;
        public string OrderId => _transaction.OrderId;
        public string ParentId => _transaction.PositionId;
        /// <summary>
        /// SymbolInfo rows carry no action id, so this is null and ActionIdString is null too,
        /// leaving an empty clipboard cell.
        /// </summary>
        public int? ActionId => _transaction.Type != TradeTransactionType.SymbolInfo ? (int?)(_transaction.ActionId) : null;
        public string ActionIdString => ActionId?.ToString();
        public string Date => _transaction.OrderCreated.ToString(Config.Instance.Window.DateTimeFormat);
        public DateTime DateValue => _transaction.OrderCreated;
        public virtual string Type => _transaction.GetTypeString();
        public virtual string TrxType
        {
            get
            {
                // Any failure in the localization lookup yields an empty label instead of an
                // exception; the key is built from the enum name, e.g.
                // "TradeTransactionType_OrderFilled".
                try
                {
                    if (_transaction.Type == TradeTransactionType.Order && _transaction.Reason == TradeTransactionReason.Split)
                    {
                        return LocalizeDictionary.GetLocalizedString("Strings", "split", null);
                    }
                    return LocalizeDictionary.GetLocalizedString("Strings", "TradeTransactionType_" + _transaction.Type.ToString(), null);
                }
                catch
                {
                    return string.Empty;
                }
            }
        }
        public Symbol Symbol => _symbol;
        public string SymbolUniqueName => _transaction.SymbolName;
        public virtual string SymbolDisplayName => _symbol?.DisplayName ?? _transaction.SymbolName;
        public virtual string SymbolDescription => _symbol?.Description;
        public virtual string SymbolIsin => _symbol?.ISIN;
        /// <summary>
        /// SymbolInfo rows count as available even when no symbol is attached.
        /// </summary>
        public bool IsSymbolAvailable => _symbol != null || _transaction.Type == TradeTransactionType.SymbolInfo;

        public virtual string MarginCurrency => _symbol?.MarginCurrency;
        public virtual string ProfitCurrency => _symbol?.ProfitCurrency;

        public TradeTransaction Transaction => _transaction;

        /// <summary>
        /// Requested volume is what remains plus the last fill, e.g. LeavesAmount 300 and last fill
        /// 200 give 500, converted to lots when a symbol is known and cast unchanged otherwise.
        /// </summary>
        public virtual decimal? RequestedVolumeDecimalValue
        {
            get
            {
                var vol = _transaction.LeavesAmount;
                if (_transaction.OrderLastFillAmount != null)
                    vol += _transaction.OrderLastFillAmount.Value;
                if (_symbol != null)
                    return _symbol.VolumeToLotQtyInDecimal(vol);
                return (decimal)vol;
            }
        }

        public decimal? MaxVisibleVolumeDecimalValue
        {
            get
            {
                if (_transaction.MaxVisibleQuantity == null)
                    return null;
                if (_symbol != null)
                    return _symbol.VolumeToLotQtyInDecimal((double)_transaction.MaxVisibleQuantity.Value);
                return (decimal)_transaction.MaxVisibleQuantity.Value;
            }
        }

        public decimal? RequestedPriceDecimalValue
        {
            get
            {
                if (_transaction.Type == TradeTransactionType.SymbolInfo)
                    return null;
                double? val;
                // && binds tighter than ||, so this reads (cash account and filled Limit) or
                // (filled StopLimit); both cases show the requested open price.
                if (_isCashAccount && _transaction.OrderType == OrderType.Limit && _transaction.Type == TradeTransactionType.OrderFilled ||
                    _transaction.OrderType == OrderType.StopLimit && _transaction.Type == TradeTransactionType.OrderFilled)
                {
                    val = _transaction.ReqOpenPrice;
                }
                else if (_transaction.OrderType == OrderType.Market)
                    val = _transaction.ReqOpenPrice;
                else if (_transaction.Type == TradeTransactionType.PositionClosed)
                    val = _transaction.PositionOpenPrice;
                else
                    val = _transaction.OrderType == OrderType.Stop || _transaction.OrderType == OrderType.StopLimit ? _transaction.StopPrice : _transaction.Price;

                // With a symbol, a null price goes through GetDecimalOrDefault and is padded to at
                // least the symbol's precision; without one, null stays null.
                if (_symbol != null)
                    return val.GetDecimalOrDefault().ToDecimalDigitsMoreOrEqualDefined(_symbol.Precision);
                else return val == null ? (decimal?)null : (decimal)val.Value;
            }
        }

        public decimal? LimitPriceDecimalValue
        {
            get
            {
                // Only StopLimit orders have a separate limit price, and it is held in Price.
                if (_transaction.GetOrderType() != OrderType.StopLimit)
                    return null;
                if (_symbol != null)
                    return _transaction.Price.ToDecimalWithTrailingZeros(_symbol.Precision);
                return (decimal)_transaction.Price;
            }
        }

        public DateTime FillTimeValue => _transaction.FillTime;
        public virtual string FillTime => FillTimeValue.ToString(Config.Instance.Window.DateTimeFormat);
        /// <summary>
        /// A missing fill amount counts as 0, which Asset1 and Asset2 also inherit.
        /// </summary>
        public virtual double VolumeFilledValue => _transaction.OrderLastFillAmount ?? 0;
        public virtual decimal? VolumeFilledDecimalValue
        {
            get
            {
                if (_transaction.Type == TradeTransactionType.SymbolInfo)
                    return null;
                // Split orders show no fill volume, matching RateFilledDecimalValue.
                if (_transaction.Type == TradeTransactionType.Order && _transaction.Reason == TradeTransactionReason.Split)
                    return null;
                if (_symbol != null)
                    return _symbol.VolumeToLotQtyInDecimal(VolumeFilledValue);

                return (decimal)VolumeFilledValue;
            }
        }
        public double RateFilledValue
        {
            get
            {
                // A StopLimit ExecOrder fills at its limit Price, so OrderFillPrice is ignored for
                // it.
                if (_transaction.OrderType == OrderType.StopLimit && _transaction.Type == TradeTransactionType.OrderFilled)
                    return _transaction.Price;

                // A missing fill price counts as 0, so Asset2 becomes 0 for such rows.
                return _transaction.OrderFillPrice ?? 0;
            }
        }
        public virtual decimal? RateFilledDecimalValue
        {
            get
            {
                if (_transaction.Type == TradeTransactionType.SymbolInfo)
                    return null;
                if (_transaction.Type == TradeTransactionType.Order && _transaction.Reason == TradeTransactionReason.Split)
                    return null;
                if (_symbol != null)
                    return RateFilledValue.ToDecimalWithTrailingZeros(_symbol.Precision);
                return (decimal)RateFilledValue;
            }
        }
        public decimal? PositionLeavesAmountDecimalValue
        {
            get
            {
                if (_transaction.Type == TradeTransactionType.SymbolInfo)
                    return null;
                // Expired or cancelled pending orders show no remaining amount.
                if (IsExpairedCancelled)
                    return null;
                return _symbol?.VolumeToLotQtyInDecimal(_transaction.LeavesAmount) ?? (decimal)_transaction.LeavesAmount;
            }
        }
        /// <summary>
        /// True only when the row is an expiry or cancellation and the order is Stop, Limit or
        /// StopLimit; Market orders never match.
        /// </summary>
        private bool IsExpairedCancelled => (_transaction.Type == TradeTransactionType.OrderExpired ||
                                            _transaction.Type == TradeTransactionType.OrderCanceled) &&
                                            (_transaction.OrderType == OrderType.Stop ||
                                            _transaction.OrderType == OrderType.Limit ||
                                            _transaction.OrderType == OrderType.StopLimit);

        public virtual string Commission
        {
            get
            {
                // Three cases: an explicit commission currency uses the transaction's own format;
                // otherwise a known symbol supplies the currency, margin for Buy and profit for
                // Sell; otherwise the inherited CurrencyFormat is used with no currency suffix.
                // Invariant culture keeps '.' as the decimal separator.
                if (!string.IsNullOrEmpty(_transaction.CommissionCurrency))
                    return string.Format("{0} {1}", CashCommissionRounded.ToString(_transaction.CommissionCurrencyFormat, CultureInfo.InvariantCulture), _transaction.CommissionCurrency);
                else if (_symbol != null)
                {
                    var currency = _transaction.OrderSide == OrderSide.Buy ? _symbol.MarginCurrency : _symbol.ProfitCurrency;
                    var currencyFormat = _transaction.OrderSide == OrderSide.Buy ? _symbol.MarginCurrencyFormat : _symbol.ProfitCurrencyFormat;
                    return string.Format("{0} {1}", CashCommissionRounded.ToString(currencyFormat, CultureInfo.InvariantCulture), currency);
                }
                else
                    return _transaction.Commission.ToString(CurrencyFormat, CultureInfo.InvariantCulture);

            }
        }

        /// <summary>
        /// Returns the commission unchanged; Asset1 and Asset2 subtract its absolute value, so its
        /// sign does not matter there.
        /// </summary>
        internal double CashCommissionRounded
        {
            get
            {
                return _transaction.Commission;
            }
        }

        public decimal RebateDecimalValue => ((decimal)_transaction.Rebate);
        public virtual string Rebate
        {
            get
            {
                // A rebate with its own currency is formatted with the commission currency's
                // format; otherwise the inherited CurrencyFormat is used without a suffix.
                if (!string.IsNullOrEmpty(_transaction.RebateCurrency))
                    return string.Format("{0} {1}", RebateDecimalValue.ToString(_transaction.CommissionCurrencyFormat, CultureInfo.InvariantCulture), _transaction.RebateCurrency);
                else
                    return _transaction.Rebate.ToString(CurrencyFormat, CultureInfo.InvariantCulture);
            }
        }

        public virtual double? FeeDiscount => _transaction.TokenCommissionCurrencyDiscount;
        /// <summary>
        /// Format "p" shows the ratio as a percentage in the current culture, e.g. 0.25 as 25
        /// percent; null stays null.
        /// </summary>
        public virtual string FeeDiscountStr => FeeDiscount?.ToString("p");

        /// <summary>
        /// Movement of the first asset, signed positive for receipts: a Buy receives it and a Sell
        /// gives it up. If asset movements are supported but the needed movement is null, execution
        /// falls through to the zero at the end.
        /// </summary>
        public decimal Asset1DecimalValue
        {
            get
            {
                // SymbolInfo rows show the filled amount padded to the transaction currency's
                // precision, ignoring side.
                if (_transaction.Type == TradeTransactionType.SymbolInfo)
                    return VolumeFilledValue.ToDecimalDigitsMoreOrEqualDefined(_transaction.TransactionCurrencyPrecision);

                if (_transaction.OrderSide == OrderSide.Buy)
                {
                    if (_transaction.IsSupportAssetMovement)
                    {
                        if (_transaction.DstAssetMovement != null)
                        {
                            if (_symbol != null)
                                return ((decimal)_transaction.DstAssetMovement.Value).ToDecimalWithTrailingZeros(_symbol.MarginCurrencyPrecision);
                            else
                                return (decimal)_transaction.DstAssetMovement.Value;
                        }
                    }
                    else
                    {
                        // Without movement data a Buy receives the filled volume less the
                        // commission, e.g. 1.5 filled with commission -0.001 gives 1.499.
                        if (_symbol != null)
                            return (VolumeFilledValue - Math.Abs(CashCommissionRounded)).ToDecimalWithTrailingZeros(_symbol.MarginCurrencyPrecision);
                        else
                            return (decimal)(VolumeFilledValue - Math.Abs(CashCommissionRounded));
                    }
                }
                else
                {
                    if (_transaction.IsSupportAssetMovement)
                    {
                        if (_transaction.SrcAssetMovement != null)
                        {
                            if (_symbol != null)
                                return ((decimal)_transaction.SrcAssetMovement.Value).ToDecimalWithTrailingZeros(_symbol.MarginCurrencyPrecision);
                            else
                                return (decimal)_transaction.SrcAssetMovement.Value;
                        }
                    }
                    else
                    {
                        if (_symbol != null)
                            return -(VolumeFilledValue).ToDecimalWithTrailingZeros(_symbol.MarginCurrencyPrecision);
                        else
                            return (decimal) (-VolumeFilledValue);
                    }
                }

                // Zero padded to the margin precision, or to 2 digits when there is no symbol.
                return 0d.ToDecimalWithTrailingZeros(_symbol?.MarginCurrencyPrecision ?? 2);

            }
        }

        /// <summary>
        /// Movement of the second asset, computed as filled volume times fill rate, e.g. 2 × 100.25
        /// = 200.5. Unlike Asset1 there is no SymbolInfo special case.
        /// </summary>
        public decimal Asset2DecimalValue
        {
            get
            {
                var fillVolume = VolumeFilledValue * RateFilledValue;
                if (_transaction.OrderSide == OrderSide.Buy)
                {
                    if (_transaction.IsSupportAssetMovement)
                    {
                        if (_transaction.SrcAssetMovement != null)
                        {
                            if (_symbol != null)
                                return ((decimal)_transaction.SrcAssetMovement.Value).ToDecimalWithTrailingZeros(_symbol.ProfitCurrencyPrecision);
                            else
                                return (decimal)_transaction.SrcAssetMovement.Value;
                        }
                    }
                    else
                    {
                        if (_symbol != null)
                        {
                            // A Buy pays, so the amount is rounded up and negated: 200.505 at
                            // precision 2 shows -200.51.
                            fillVolume = (double)RoundingTools.Ceil((decimal)fillVolume, _symbol.ProfitCurrencyPrecision);
                            return (-fillVolume.ToDecimalWithTrailingZeros(_symbol.ProfitCurrencyPrecision));
                        }
                        else
                            return (decimal)(-fillVolume);
                    }
                }
                else
                {
                    if (_transaction.IsSupportAssetMovement)
                    {
                        if (_transaction.DstAssetMovement != null)
                        {

                            if (_symbol != null)
                                return ((decimal)_transaction.DstAssetMovement.Value).ToDecimalWithTrailingZeros(_symbol.ProfitCurrencyPrecision);
                            else
                                return (decimal)_transaction.DstAssetMovement.Value;
                        }
                    }
                    else
                    {
                        if (_symbol != null)
                        {
                            // A Sell receives, so the amount is rounded down before the commission
                            // is subtracted: 200.505 at precision 2 becomes 200.50, less the
                            // absolute commission.
                            fillVolume = (double)RoundingTools.Floor((decimal)fillVolume, _symbol.ProfitCurrencyPrecision);
                            return (fillVolume - Math.Abs(CashCommissionRounded)).ToDecimalWithTrailingZeros(_symbol.ProfitCurrencyPrecision);
                        }
                        else
                            return (decimal)(fillVolume - Math.Abs(CashCommissionRounded));
                    }

                }

                // Zero padded to the profit precision, or to 2 digits when there is no symbol.
                return 0d.ToDecimalWithTrailingZeros(_symbol?.ProfitCurrencyPrecision ?? 2);
            }
        }

        public string ExpirationTimeStr
        {
            get
            {
                // ExpirationTime is a DateTime, a localized string or null; dates use the
                // configured window format, and a non-empty string passes through unchanged.
                if (ExpirationTime is DateTime time)
                    return time.ToString(Config.Instance.Window.DateTimeFormat);
                if (ExpirationTime is string && !string.IsNullOrEmpty(ExpirationTime as string))
                    return ExpirationTime as string;
                return string.Empty;
            }
        }
        /// <summary>
        /// The "as" cast yields null for the IOC label string as well as for null.
        /// </summary>
        public DateTime? ExpirationTimeDt => ExpirationTime as DateTime?;
        public object ExpirationTime
        {
            get
            {
                // An expired order uses its FillTime as the expiry moment; Immediate-or-Cancel
                // orders other than StopLimit show a localized label instead of a time.
                if (_transaction.Type == TradeTransactionType.OrderExpired)
                    return _transaction.FillTime;
                if (_transaction.ImmediateOrCancel && _transaction.OrderType != OrderType.StopLimit)
                    return LocalizeDictionary.GetLocalizedString("Strings", "ioc", null);

                return null;
            }
        }
        public double? Slippage => _transaction.Slippage;
        /// <summary>
        /// The % specifier multiplies by 100, so 0.0125 shows as "1.25%"; null gives an empty
        /// string.
        /// </summary>
        public string SlippageStr => Slippage?.ToString("##0.##%") ?? string.Empty;

        public double? SplitRatio
        {
            get
            {
                // A ratio is reported only for split rows; any other reason gives null.
                if (_transaction.Reason != TradeTransactionReason.Split)
                    return null;

                return _transaction.SplitRatio;
            }
        }

        public string Comment => _transaction.Comment;

        /// <summary>
        /// When the config flag is set, the symbol check is skipped by short-circuit evaluation.
        /// </summary>
        public virtual bool IsAsset2LogoVisible => Config.Instance.MiscellaneousConfig.ShowStocksAsset2Icons || _symbol.IsAsset2LogoRequired();

        /// <summary>
        /// A fresh builder is passed in, so a derived override of AppendToClipboardString can add
        /// its own columns to the same row.
        /// </summary>
        public string ToClipboardString()
        {
            var sb = new StringBuilder();

            AppendToClipboardString(sb);

            return sb.ToString();
        }

        /// <summary>
        /// Writes 25 values separated by 24 tabs with no trailing tab. Null strings and null
        /// nullable values append nothing, which leaves an empty cell, and decimals use the current
        /// culture.
        /// </summary>
        public virtual void AppendToClipboardString(StringBuilder sb)
        {
            sb.Append(OrderId);
            sb.Append("\t");
            sb.Append(ActionIdString);
            sb.Append("\t");
            sb.Append(Date);
            sb.Append("\t");
            sb.Append(Type);
            sb.Append("\t");
            sb.Append(TrxType);
            sb.Append("\t");
            sb.Append(SymbolDisplayName);
            sb.Append("\t");
            sb.Append(SymbolDescription);
            sb.Append("\t");
            sb.Append(SymbolIsin);
            sb.Append("\t");
            sb.Append(RequestedVolumeDecimalValue);
            sb.Append("\t");
            sb.Append(MaxVisibleVolumeDecimalValue);
            sb.Append("\t");
            sb.Append(RequestedPriceDecimalValue);
            sb.Append("\t");
            sb.Append(LimitPriceDecimalValue);
            sb.Append("\t");
            sb.Append(FillTime);
            sb.Append("\t");
            sb.Append(VolumeFilledDecimalValue);
            sb.Append("\t");
            sb.Append(RateFilledDecimalValue);
            sb.Append("\t");
            sb.Append(PositionLeavesAmountDecimalValue);
            sb.Append("\t");
            sb.Append(Commission);
            sb.Append("\t");
            sb.Append(Rebate);
            sb.Append("\t");
            sb.Append(FeeDiscountStr);
            sb.Append("\t");
            sb.Append(Asset1DecimalValue);
            sb.Append("\t");
            sb.Append(Asset2DecimalValue);
            sb.Append("\t");
            sb.Append(ExpirationTimeStr);
            sb.Append("\t");
            sb.Append(SlippageStr);
            sb.Append("\t");
            sb.Append(SplitRatio);
            sb.Append("\t");
            sb.Append(Comment);
        }

        /// <summary>
        /// Assigning the same symbol again does nothing. The transaction is updated as well so both
        /// stay consistent, but only IsSymbolAvailable is re-announced; the other symbol-derived
        /// properties raise no change notification here.
        /// </summary>
        public void UpdateSymbol(Symbol symbol)
        {
            if (_symbol != symbol)
            {
                _symbol = symbol;
                _transaction.Symbol = symbol;
                RaisePropertyChanged(nameof(IsSymbolAvailable));
            }
        }
    }
}
