/*
 * Wraps one TradeTransaction as a row of a trade-history grid and turns its raw doubles into
 * display values. Volumes become lot quantities through the Symbol, prices use the symbol's
 * Precision, and money values use the transaction currency precision. Three flags fixed at
 * construction choose the rules: cash account, gross logic and new net account; in most members
 * the cash flag is tested first. When no symbol is known, most values fall back to a plain decimal
 * cast. AppendToClipboardString reads these same properties to build one tab-separated row, and
 * UpdateSymbol swaps the symbol afterwards.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Reports;
using ZalraVo.Terminal.DataModel.Extensions;
using ZalraVo.Terminal.Settings.Configs;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.TradeHistory.ViewModels;

public class TradeTransactionViewModel : TransactionViewModel
{
    private const int _digitsAfterComma = 2;
    /// <summary>
    /// Interpolates the constant above into the fixed-point format string "F2".
    /// </summary>
    private readonly string _valueStrFormat = $"F{_digitsAfterComma}";
    public TradeTransaction Transaction => _transaction;

    protected readonly TradeTransaction _transaction;

    /// <summary>
    /// Not readonly because UpdateSymbol replaces it; it may be null, and then values are cast
    /// without symbol precision or lot conversion.
    /// </summary>
    protected Symbol _symbol;
    /// <summary>
    /// The three account-mode flags are set once by the constructor and never change, so every
    /// computed value stays consistent for the life of the row.
    /// </summary>
    protected readonly bool _isGrossLogic;
    protected readonly bool _isCashAccount;
    protected readonly bool _isNewNetAcc;

    /// <summary>
    /// Leaves _transaction null and all flags false, so members that read the transaction cannot be
    /// used on an instance built this way.
    /// </summary>
    public TradeTransactionViewModel() { }

    /// <summary>
    /// Takes the initial symbol from the transaction itself; isCashAccount defaults to false when
    /// the caller omits it.
    /// </summary>
    public TradeTransactionViewModel(TradeTransaction transaction, bool isGrossLogic, bool isNewNetAcc, bool isCashAccount = false)
    {
        _transaction = transaction;
        _symbol = _transaction.Symbol;
        _isGrossLogic = isGrossLogic;
        _isCashAccount = isCashAccount;
        _isNewNetAcc = isNewNetAcc;
    }

    /// <summary>
    /// A split caused by a split gets a prefixed side, so a Sell side shows as "Split_Sell"; every
    /// other row shows the plain enum name.
    /// </summary>
    public virtual string Side => _transaction.Type == TradeTransactionType.Split && _transaction.Reason == TradeTransactionReason.Split ? $"Split_{_transaction.OrderSide}" : _transaction.OrderSide.ToString();
    public string Reason => _transaction.Reason.ToString();

    public override string TradeTransactionId => _transaction.TradeTransactionId;
    public override string OrderId => _transaction.OrderId;
    public override string ParentId => _transaction.PositionId;

    /// <summary>
    /// Formatted with the date-time format from the window config each time it is read, so a config
    /// change shows up on the next read.
    /// </summary>
    public string Date => _transaction.OrderCreated.ToString(Config.Instance.Window.DateTimeFormat);
    public override DateTime DateValue => _transaction.OrderCreated;

    public override string Type => _transaction.GetTypeString();

    /// <summary>
    /// Looks up a resource key built from the type, for example "TradeTransactionType_OrderFilled";
    /// split rows use the "split" key instead.
    /// </summary>
    public override string TrxType
    {
        get
        {
            try
            {
                return _transaction.Type == TradeTransactionType.Split && _transaction.Reason == TradeTransactionReason.Split
                    ? LocalizeDictionary.GetLocalizedString("Strings", "split", (System.Globalization.CultureInfo)null)
                    : LocalizeDictionary.GetLocalizedString("Strings", $"TradeTransactionType_{_transaction.Type}", (System.Globalization.CultureInfo)null);
            }
            catch
            {
                return string.Empty;
            }
        }
    }

    public override decimal? RequestedVolumeDecimalValue
    {
        get
        {
            // Gross accounts show the requested quantity of the side this row is about: the close
            // quantity for a closed position, else the open quantity; a missing quantity gives
            // null.
            if (_isGrossLogic)
            {
                if (_transaction.Type == TradeTransactionType.PositionClosed)
                {
                    return _transaction.ReqCloseQuantity is double closeQuantity ? (_symbol != null ? _symbol.VolumeToLotQtyInDecimal(closeQuantity) : (decimal)closeQuantity) : (decimal?)null;
                }

                return _transaction.ReqOpenQuantity is double openQuantity ? (_symbol != null ? _symbol.VolumeToLotQtyInDecimal(openQuantity) : (decimal)openQuantity) : (decimal?)null;
            }
            else
            {
                // Net accounts rebuild the requested volume as what is still open plus the last
                // fill, so leaves 3000 plus a fill of 2000 gives 5000 before lot conversion.
                var volume = _transaction.LeavesAmount;
                if (_transaction.OrderLastFillAmount != null)
                    volume += _transaction.OrderLastFillAmount.Value;

                return _symbol != null ? _symbol.VolumeToLotQtyInDecimal(volume) : (decimal)volume;
            }
        }
    }

    public override decimal? RequestedPriceDecimalValue
    {
        get
        {
            // Gross accounts use the requested close or open price, matching the quantity chosen
            // in RequestedVolumeDecimalValue; a null price stays null.
            if (_isGrossLogic)
            {
                if (_transaction.Type == TradeTransactionType.PositionClosed)
                {
                    return _symbol != null ? _transaction.ReqClosePrice?.ToDecimalDigitsMoreOrEqualDefined(_symbol.Precision) : (decimal?)_transaction.ReqClosePrice;
                }
                else
                {
                    return _symbol != null ? _transaction.ReqOpenPrice?.ToDecimalDigitsMoreOrEqualDefined(_symbol.Precision) : (decimal?)_transaction.ReqOpenPrice;
                }
            }
            else
            {
                // Stop orders are requested at their stop price; other order types use the order
                // price.
                var price = _transaction.OrderType == OrderType.Stop ? _transaction.StopPrice : _transaction.Price;
                return _symbol != null ? price.ToDecimalDigitsMoreOrEqualDefined(_symbol.Precision) : (decimal)price;
            }
        }
    }

    public override decimal? PositionVolumeDecimalValue
    {
        get
        {
            // Canceled or expired pending orders have no resulting position, so the position
            // columns stay empty.
            if (IsExpairedCancelled) return null;

            var volume = _transaction.PositionLeavesAmount;
            return _symbol != null ? _symbol.VolumeToLotQtyInDecimal(volume) : (decimal)volume;
        }
    }

    public override decimal? PositionPriceDecimalValue
    {
        get
        {
            if (IsExpairedCancelled) return null;

            var price = _transaction.PosRemainingPrice;
            // The buy-or-sell flag is passed to the rounding helper along with the precision, so
            // buy and sell rows go through different arguments.
            var isBid = _transaction.OrderSide == OrderSide.Buy;

            return _symbol != null ? price?.ToDecimalDigitsMoreOrEqualDefinedRounded(_symbol.Precision, isBid) : (decimal?)price;
        }
    }

    /// <summary>
    /// True only when both hold: the row is a cancel or expiry, and the order was Stop, Limit or
    /// MarketIfTouched; a canceled market order does not match.
    /// </summary>
    private bool IsExpairedCancelled => (_transaction.Type == TradeTransactionType.OrderCanceled || _transaction.Type == TradeTransactionType.OrderExpired)
        && (_transaction.OrderType == OrderType.Stop
            || _transaction.OrderType == OrderType.Limit
            || _transaction.OrderType == OrderType.MarketIfTouched);

    /// <summary>
    /// Empty both for hidden pending-order rows and when no position volume is left.
    /// </summary>
    public override string PosRemainingSide => IsExpairedCancelled || _transaction.PositionLeavesAmount == 0 ? string.Empty : _transaction.PosRemainingSide.ToString();

    public override decimal? AmountDecimalValue
    {
        get
        {
            // By operator precedence this reads (not cash and pending canceled) or NetChange, so
            // NetChange is empty for every account while a canceled pending order still shows its
            // amount on cash accounts.
            if (!_isCashAccount && IsExpairedCancelled || _transaction.Type == TradeTransactionType.NetChange)
                return null;
            else if (_isCashAccount)
            {
                // Cash accounts reuse the requested volume, which itself still depends on the
                // gross flag.
                return RequestedVolumeDecimalValue;
            }
            else
            {
                // New net accounts show only the last fill and null when nothing was filled; older
                // net accounts show the transaction Amount.
                if (_isNewNetAcc)
                    return _transaction.OrderLastFillAmount is double fillAmount ? (_symbol != null ? _symbol.VolumeToLotQtyInDecimal(fillAmount) : (decimal)fillAmount) : (decimal?)null;
                else
                    return _symbol != null ? _symbol.VolumeToLotQtyInDecimal(_transaction.Amount) : (decimal)_transaction.Amount;
            }
        }
    }

    public override Symbol Symbol => _symbol;
    public override string SymbolUniqueName => _transaction.SymbolName;
    public override string SymbolDisplayName => _symbol?.DisplayName ?? _transaction.SymbolName;
    /// <summary>
    /// NetChange rows count as available without a symbol because they carry no symbol-based
    /// values.
    /// </summary>
    public bool IsSymbolAvailable => _symbol != null || _transaction.Type == TradeTransactionType.NetChange;
    public override string SymbolDescription => _symbol?.Description;
    public override string SymbolIsin => _symbol?.ISIN;
    public override string MarginCurrency => _symbol?.MarginCurrency;
    public override string ProfitCurrency => _symbol?.ProfitCurrency;

    public override decimal? PriceDecimalValue
    {
        get
        {
            // NetChange rows carry no order price in any account mode.
            if (_transaction.Type == TradeTransactionType.NetChange)
                return null;

            if (_isNewNetAcc)
            {
                // New net accounts show the actual fill price, or nothing for canceled or expired
                // pending orders.
                if (IsExpairedCancelled)
                    return null;
                else
                    return _symbol != null ? _transaction.OrderFillPrice?.ToDecimalDigitsMoreOrEqualDefined(_symbol.Precision) : (decimal?)_transaction.OrderFillPrice;
            }
            else
            {
                // Only gross accounts hide the price of canceled pending orders here; net and cash
                // rows still show it.
                if (_isGrossLogic && IsExpairedCancelled) return null;

                double? price;

                // && binds tighter than ||, so the requested open price is used for a filled cash
                // Limit order or for an activated MarketIfTouched order, whatever the account type
                // in the second case.
                if (_isCashAccount && _transaction.OrderType == OrderType.Limit && _transaction.Type == TradeTransactionType.OrderFilled ||
                    _transaction.OrderType == OrderType.MarketIfTouched && _transaction.Type == TradeTransactionType.OrderActivated)
                    price = _transaction.ReqOpenPrice;
                else if (_transaction.OrderType == OrderType.Position)
                    price = _transaction.ReqOpenPrice;
                else
                    price = _transaction.OrderType == OrderType.Stop || _transaction.OrderType == OrderType.MarketIfTouched ? _transaction.StopPrice : _transaction.Price;

                return _symbol != null ? price.GetDecimalOrDefault().ToDecimalDigitsMoreOrEqualDefined(_symbol.Precision) : price.GetDecimalOrDefault();
            }
        }
    }

    /// <summary>
    /// Null when the order had no visible-quantity limit.
    /// </summary>
    public override decimal? MaxVisibleVolumeDecimalValue => _transaction.MaxVisibleQuantity is double maxVisible ? (_symbol != null ? _symbol.VolumeToLotQtyInDecimal(maxVisible) : (decimal)maxVisible) : (decimal?)null;
    public override decimal? LimitPriceDecimalValue
    {
        get
        {
            // Uses GetOrderType() rather than the OrderType property, and only MarketIfTouched
            // orders have a separate limit price column.
            if (_transaction.GetOrderType() != OrderType.MarketIfTouched)
                return null;
            return _symbol != null ? _transaction.Price.ToDecimalWithTrailingZeros(_symbol.Precision) : (decimal)_transaction.Price;
        }
    }
    /// <summary>
    /// NetChange rows have no stop loss or take profit, so these two are null there.
    /// </summary>
    public override decimal? StopLossDecimalValue => _transaction.Type == TradeTransactionType.NetChange ? null : (_symbol != null ? _transaction.StopLoss.ToDecimalWithTrailingZeros(_symbol.Precision) : (decimal)_transaction.StopLoss);
    public override decimal? TakeProfitDecimalValue => _transaction.Type == TradeTransactionType.NetChange ? null : (_symbol != null ? _transaction.TakeProfit.ToDecimalWithTrailingZeros(_symbol.Precision) : (decimal)_transaction.TakeProfit);
    /// <summary>
    /// When PositionClosedValue falls through to default(DateTime), this still formats
    /// DateTime.MinValue rather than an empty string.
    /// </summary>
    public string PositionClosed => PositionClosedValue.ToString(Config.Instance.Window.DateTimeFormat);

    public override DateTime PositionClosedValue
    {
        get
        {
            // Cash accounts always show the fill time here, whatever the transaction type.
            if (_isCashAccount)
                return FillTimeValue;

            switch (_transaction.Type)
            {
                case TradeTransactionType.OrderExpired:
                case TradeTransactionType.OrderCanceled:
                case TradeTransactionType.OrderActivated:
                case TradeTransactionType.Split:
                    // These types end at the fill time of the order event itself.
                    return _transaction.FillTime;
                case TradeTransactionType.PositionClosed:
                    return _transaction.PositionClosed;
                case TradeTransactionType.OrderFilled:
                    // A filled order has a close time only on new net accounts; otherwise the
                    // switch breaks out and default is returned.
                    if (_isNewNetAcc)
                        return _transaction.FillTime;
                    break;
                case TradeTransactionType.NetChange:
                    // NetChange rows use their creation time.
                    return _transaction.OrderCreated;
            }

            return default;
        }
    }

    public override decimal? PositionLastAmountDecimalValue
    {
        get
        {
            // Balance changes and split rows have no last position amount or close price.
            if (_transaction.Type == TradeTransactionType.NetChange ||
               (_transaction.Type == TradeTransactionType.Split && _transaction.Reason == TradeTransactionReason.Split))
                return null;

            // Cash accounts show the last filled volume, which is 0 when there was no fill.
            if (_isCashAccount)
                return _symbol != null ? _symbol.VolumeToLotQtyInDecimal(VolumeFilledValue) : (decimal)VolumeFilledValue;
            else
                return _symbol != null ? _symbol.VolumeToLotQtyInDecimal(_transaction.PositionLastAmount) : (decimal)_transaction.PositionLastAmount;
        }
    }

    public override decimal? PositionClosePriceDecimalValue
    {
        get
        {
            if (_transaction.Type == TradeTransactionType.NetChange ||
               (_transaction.Type == TradeTransactionType.Split && _transaction.Reason == TradeTransactionReason.Split))
                return null;

            // Cash accounts reuse the fill rate, so an activated MarketIfTouched order shows its
            // order price here.
            if (_isCashAccount)
                return _symbol != null ? RateFilledValue.ToDecimalDigitsMoreOrEqualDefined(_symbol.Precision) : (decimal)RateFilledValue;
            else
                return _symbol != null ? _transaction.PositionClosePrice.ToDecimalWithTrailingZeros(_symbol.Precision) : (decimal)_transaction.PositionClosePrice;
        }
    }

    public override int ActionId => _transaction.ActionId;
    /// <summary>
    /// NetChange rows leave the action id cell blank though ActionId still returns the number.
    /// </summary>
    public string ActionIdString => _transaction.Type == TradeTransactionType.NetChange ? string.Empty : _transaction.ActionId.ToString();

    public override decimal? PositionLeavesAmountDecimalValue
    {
        get
        {
            // Empty for NetChange and for canceled pending orders on cash accounts; other rows
            // show the remaining leaves amount in lots.
            if (_transaction.Type == TradeTransactionType.NetChange || (_isCashAccount && IsExpairedCancelled))
                return null;
            else
                return _symbol != null ? _symbol.VolumeToLotQtyInDecimal(_transaction.LeavesAmount) : (decimal)_transaction.LeavesAmount;
        }
    }

    /// <summary>
    /// Without a symbol, 3 digits and the "F0" format are used.
    /// </summary>
    public override int Precision => _symbol?.Precision ?? 3;

    public override string PriceFormat => _symbol?.PriceFormat ?? "F0";

    /// <summary>
    /// Returns the transaction's Commission unchanged; the precision is applied only where callers
    /// convert it.
    /// </summary>
    internal double CashCommissionRounded
    {
        get
        {
            return _transaction.Commission;
        }
    }

    public override string CommissionCurrency
    {
        get
        {
            // Only cash accounts show a commission currency: the transaction's own currency when
            // set, else the margin currency on buys and the profit currency on sells.
            if (_isCashAccount)
            {
                if (!string.IsNullOrEmpty(_transaction.CommissionCurrency))
                    return _transaction.CommissionCurrency;
                else if (_symbol != null)
                    return _transaction.OrderSide == OrderSide.Buy ? _symbol.MarginCurrency : _symbol.ProfitCurrency;
            }
            return "";
        }
    }

    public override decimal? CommissionDecimalValue
    {
        get
        {
            // The precision follows the same choice as CommissionCurrency, so a buy with no
            // commission currency uses the margin currency precision; without a symbol the raw
            // value is cast.
            if (_isCashAccount)
            {
                if (!string.IsNullOrEmpty(_transaction.CommissionCurrency))
                    return CashCommissionRounded.ToDecimalWithTrailingZeros(_transaction.CommissionCurrencyPrecision);
                else if (_symbol != null)
                {
                    var precision = _transaction.OrderSide == OrderSide.Buy ? _symbol.MarginCurrencyPrecision : _symbol.ProfitCurrencyPrecision;
                    return CashCommissionRounded.ToDecimalWithTrailingZeros(precision);
                }
                else
                    return (decimal)CashCommissionRounded;
            }

            // Non-cash commissions are always in the transaction currency.
            return _transaction.Commission.ToDecimalWithTrailingZeros(_transaction.TransactionCurrencyPrecision);
        }
    }

    public override string Commission
    {
        get
        {
            if (CommissionDecimalValue != null)
            {
                // Cash rows append the currency, so 1.25 with "EUR" shows as "1.25 EUR" in a
                // culture that uses a dot separator.
                if (_isCashAccount)
                    return $"{CommissionDecimalValue} {CommissionCurrency}";
                else
                    return CommissionDecimalValue.ToString();
            }
            return string.Empty;
        }
    }

    public double CommissionRoundedValue => _transaction.Commission;

    public override double? FeeDiscount => _transaction.TokenCommissionCurrencyDiscount;
    /// <summary>
    /// The "p" format multiplies by 100, so 0.25 shows as a percentage near 25; a null discount
    /// stays null.
    /// </summary>
    public override string FeeDiscountStr => FeeDiscount?.ToString("p");

    /// <summary>
    /// The swap is first cut with RoundingTools.Floor at the transaction currency precision, then
    /// given trailing zeros at that same precision.
    /// </summary>
    public override decimal? SwapDecimalValue =>
        RoundingTools.Floor((decimal)_transaction.Swap, _transaction.TransactionCurrencyPrecision).ToDecimalWithTrailingZeros(_transaction.TransactionCurrencyPrecision);

    public virtual double SwapRoundedValue => _transaction.Swap;

    public override decimal TaxDecimalValue =>
            _transaction.Tax.ToDecimalWithTrailingZeros(_transaction.TransactionCurrencyPrecision);

    /// <summary>
    /// No separate fee is shown on this row type; GrossPLDecimalValue counts the null as 0 and the
    /// clipboard cell stays empty.
    /// </summary>
    public override decimal? FeeDecimalValue => null;

    public override string Rebate
    {
        get
        {
            if (RebateDecimalValue != null)
            {
                // The rebate currency is appended only on cash accounts that carry one.
                if (_isCashAccount && !string.IsNullOrEmpty(_transaction.RebateCurrency))
                    return $"{RebateDecimalValue} {_transaction.RebateCurrency}";
                else
                    return RebateDecimalValue.ToString();
            }
            return string.Empty;
        }
    }

    public override decimal? RebateDecimalValue
    {
        get
        {
            // Unlike the other split checks, any row with a Split reason hides the rebate,
            // whatever its type.
            if (_transaction.Type == TradeTransactionType.NetChange || _transaction.Reason == TradeTransactionReason.Split)
                return null;

            if (_isCashAccount)
            {
                // Cash rebates use the symbol's margin currency precision, not the transaction
                // currency precision.
                if (_symbol != null)
                    return ((decimal)_transaction.Rebate).ToDecimalWithTrailingZeros(_symbol.MarginCurrencyPrecision);
                else
                    return (decimal)_transaction.Rebate;
            }
            else
                return _transaction.Rebate.ToDecimalWithTrailingZeros(_transaction.TransactionCurrencyPrecision);
        }
    }

    /// <summary>
    /// Uses the invariant culture, so the decimal separator does not follow the user's culture.
    /// </summary>
    public string Profit => _transaction.TransactionAmount.ToString(_transaction.TransactionCurrencyFormat, System.Globalization.CultureInfo.InvariantCulture);

    public override decimal ProfitDecimalValue
    {
        get
        {
            // NetChange amounts go through the digits-more-or-equal helper instead of the
            // trailing-zeros helper used for all other types.
            if (_transaction.Type == TradeTransactionType.NetChange)
                return _transaction.TransactionAmount.ToDecimalDigitsMoreOrEqualDefined(_transaction.TransactionCurrencyPrecision);

            return _transaction.TransactionAmount.ToDecimalWithTrailingZeros(_transaction.TransactionCurrencyPrecision);
        }
    }

    public double ProfitRoundedValue => _transaction.TransactionAmount;

    public override string Comment => _transaction.Comment;

    public override decimal GrossPLDecimalValue
    {
        get
        {
            // Backs out the costs from the net profit, with nulls counted as 0: profit 10.00,
            // commission -0.50 and swap -0.20 give 10.70.
            var gross = ProfitDecimalValue
                - CommissionDecimalValue.GetValueOrDefault()
                - FeeDecimalValue.GetValueOrDefault()
                - SwapDecimalValue.GetValueOrDefault()
                - TaxDecimalValue
                - RebateDecimalValue.GetValueOrDefault();

            if (_transaction.Type == TradeTransactionType.NetChange)
                return gross.ToDecimalDigitsMoreOrEqualDefined(_transaction.TransactionCurrencyPrecision);
            else
                return gross.ToDecimalWithTrailingZeros(_transaction.TransactionCurrencyPrecision);
        }
    }
    public long Id => _transaction.Id;
    public virtual string FillTime => _transaction.FillTime.ToString(Config.Instance.Window.DateTimeFormat);
    public DateTime FillTimeValue => _transaction.FillTime;
    /// <summary>
    /// 0 when the transaction has no last fill amount.
    /// </summary>
    public virtual double VolumeFilledValue => _transaction.OrderLastFillAmount.GetValueOrDefault();
    public virtual string VolumeFilled => _symbol != null ? _symbol.VolumeToLotQtyFormatString(_transaction.OrderLastFillAmount.GetValueOrDefault()) : _transaction.OrderLastFillAmount.GetValueOrDefault().ToString(System.Globalization.CultureInfo.InvariantCulture);
    public double RateFilledValue
    {
        get
        {
            // An activated MarketIfTouched order reports its order price; every other row uses the
            // fill price, or 0 when none is set.
            if (_transaction.OrderType == OrderType.MarketIfTouched && _transaction.Type == TradeTransactionType.OrderActivated)
                return _transaction.Price;
            else
                return _transaction.OrderFillPrice.GetValueOrDefault();
        }
    }
    public string RateFilled => _symbol != null ? _symbol.PriceToFormatString(RateFilledValue) : RateFilledValue.ToString(System.Globalization.CultureInfo.InvariantCulture);

    public override decimal Asset1DecimalValue
    {
        get
        {
            // NetChange rows show the filled volume at transaction currency precision.
            if (_transaction.Type == TradeTransactionType.NetChange)
                return VolumeFilledValue.ToDecimalDigitsMoreOrEqualDefined(_transaction.TransactionCurrencyPrecision);
            else if (_isCashAccount)
            {
                if (_transaction.OrderSide == OrderSide.Buy)
                {
                    // With asset-movement support the destination movement is shown directly; if
                    // it is null the code falls through to the zero at the end.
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
                        // A buy without movement data credits the filled volume less the absolute
                        // commission, so 1.5 filled with a -0.001 commission gives 1.499.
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
                        // A sell debits the whole filled volume, so 2 filled gives -2.
                        if (_symbol != null)
                            return -(VolumeFilledValue).ToDecimalWithTrailingZeros(_symbol.MarginCurrencyPrecision);
                        else
                            return (decimal)(-VolumeFilledValue);
                    }
                }
            }

            // Non-cash rows and missing movements show zero at margin precision, 2 digits without
            // a symbol.
            return (0d).ToDecimalWithTrailingZeros(_symbol?.MarginCurrencyPrecision ?? 2);
        }
    }

    public override decimal Asset2DecimalValue
    {
        get
        {
            if (_isCashAccount)
            {
                // The value in the second asset is filled volume times fill rate.
                var volume = VolumeFilledValue * RateFilledValue;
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
                            // A buy rounds the spent amount up with Ceil before negating it: 1.5
                            // at 3.375 is 5.0625, which becomes -5.07 at precision 2.
                            volume = (double)RoundingTools.Ceil((decimal)volume, _symbol.ProfitCurrencyPrecision);
                            return -volume.ToDecimalWithTrailingZeros(_symbol.ProfitCurrencyPrecision);
                        }
                        else
                            return (decimal)(-volume);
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
                            // A sell rounds the proceeds down with Floor and then subtracts the
                            // absolute commission: 0.5 at 10.125 is 5.0625, floored to 5.06 before
                            // the commission is taken off.
                            volume = (double)RoundingTools.Floor((decimal)volume, _symbol.ProfitCurrencyPrecision);
                            return (volume - Math.Abs(CashCommissionRounded)).ToDecimalWithTrailingZeros(_symbol.ProfitCurrencyPrecision);
                        }
                        else
                            return (decimal)(volume - Math.Abs(CashCommissionRounded));
                    }
                }
            }

            // Non-cash rows and missing movements show zero at profit currency precision, 2 digits
            // without a symbol.
            return (0d).ToDecimalWithTrailingZeros(_symbol?.ProfitCurrencyPrecision ?? 2);
        }
    }

    /// <summary>
    /// Formats a DateTime, passes the IOC label through as text, and shows empty for null;
    /// ExpirationTimeDt is null for the label.
    /// </summary>
    public string ExpirationTimeStr => ExpirationTime is DateTime dt ? dt.ToString(Config.Instance.Window.DateTimeFormat) : (ExpirationTime as string) ?? string.Empty;
    public DateTime? ExpirationTimeDt => ExpirationTime as DateTime?;
    public override object ExpirationTime
    {
        get
        {
            // A cancel row reports its cancel time first, even for an IOC order.
            if (_transaction.Type == TradeTransactionType.OrderCanceled)
            {
                return _transaction.FillTime;
            }
            else if (_transaction.ImmediateOrCancel && _transaction.OrderType != OrderType.MarketIfTouched)
            {
                return LocalizeDictionary.GetLocalizedString("Strings", "ioc", (System.Globalization.CultureInfo)null);
            }
            else
            {
                return null;
            }
        }
    }

    public override double? Slippage => _transaction.Slippage;
    /// <summary>
    /// The % in the format multiplies by 100 with up to two decimals, so 0.0123 shows as "1.23%".
    /// </summary>
    public string SlippageStr => Slippage?.ToString("##0.##%") ?? string.Empty;
    /// <summary>
    /// Split ratio and dividend rate are shown only when the reason matches, so other rows leave
    /// those cells empty.
    /// </summary>
    public override double? SplitRatio => _transaction.Reason == TradeTransactionReason.Split ? _transaction.SplitRatio : null;

    public override double? DividendGrossRate => _transaction.Reason == TradeTransactionReason.Dividend ? _transaction.DividendGrossRate : null;
    public override bool IsAlwaysVisible { get; set; }
    public override bool IsAsset2LogoVisible => Config.Instance.MiscellaneousConfig.ShowStocksAsset2Icons || _symbol.IsAsset2LogoRequired();
    public override bool IsDividendTransaction => _transaction.Type == TradeTransactionType.NetChange && _transaction.Reason == TradeTransactionReason.Dividend;

    /// <summary>
    /// Writes one row with no trailing tab or newline; null nullable values append nothing, so
    /// empty cells still keep the columns aligned.
    /// </summary>
    public override void AppendToClipboardString(StringBuilder sb)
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

        // The cash layout wins over the gross one when both flags are set, and it has no
        // stop-loss, take-profit, P/L or swap columns.
        if (_isCashAccount)
        {
            sb.Append(AmountDecimalValue);
            sb.Append("\t");
            sb.Append(MaxVisibleVolumeDecimalValue);
            sb.Append("\t");
            sb.Append(PriceDecimalValue);
            sb.Append("\t");
            sb.Append(LimitPriceDecimalValue);
            sb.Append("\t");
            sb.Append(FillTime);
            sb.Append("\t");
            sb.Append(VolumeFilled);
            sb.Append("\t");
            sb.Append(RateFilled);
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
        else
        {
            // The gross layout adds stop loss and take profit but has no remaining-position
            // columns.
            if (_isGrossLogic)
            {
                sb.Append(RequestedVolumeDecimalValue);
                sb.Append("\t");
                sb.Append(RequestedPriceDecimalValue);
                sb.Append("\t");
                sb.Append(AmountDecimalValue);
                sb.Append("\t");
                sb.Append(MaxVisibleVolumeDecimalValue);
                sb.Append("\t");
                sb.Append(PriceDecimalValue);
                sb.Append("\t");
                sb.Append(LimitPriceDecimalValue);
                sb.Append("\t");
                sb.Append(StopLossDecimalValue);
                sb.Append("\t");
                sb.Append(TakeProfitDecimalValue);
                sb.Append("\t");
                sb.Append(PositionClosed);
                sb.Append("\t");
                sb.Append(PositionLastAmountDecimalValue);
                sb.Append("\t");
                sb.Append(PositionClosePriceDecimalValue);
                sb.Append("\t");
                sb.Append(PositionLeavesAmountDecimalValue);
                sb.Append("\t");
                sb.Append(GrossPLDecimalValue);
                sb.Append("\t");
                sb.Append(TaxDecimalValue);
                sb.Append("\t");
                sb.Append(FeeDecimalValue);
                sb.Append("\t");
                sb.Append(CommissionDecimalValue);
                sb.Append("\t");
                sb.Append(RebateDecimalValue);
                sb.Append("\t");
                sb.Append(SwapDecimalValue);
                sb.Append("\t");
                sb.Append(Profit);
                sb.Append("\t");
                sb.Append(ExpirationTimeStr);
                sb.Append("\t");
                sb.Append(SlippageStr);
                sb.Append("\t");
                sb.Append(SplitRatio);
                sb.Append("\t");
                sb.Append(DividendGrossRate);
                sb.Append("\t");
                sb.Append(Comment);
            }
            else
            {
                // The net layout adds the remaining side, volume and price of the position after
                // ExpirationTimeStr.
                sb.Append(RequestedVolumeDecimalValue);
                sb.Append("\t");
                sb.Append(RequestedPriceDecimalValue);
                sb.Append("\t");
                sb.Append(AmountDecimalValue);
                sb.Append("\t");
                sb.Append(MaxVisibleVolumeDecimalValue);
                sb.Append("\t");
                sb.Append(PriceDecimalValue);
                sb.Append("\t");
                sb.Append(LimitPriceDecimalValue);
                sb.Append("\t");
                sb.Append(PositionClosed);
                sb.Append("\t");
                sb.Append(PositionLastAmountDecimalValue);
                sb.Append("\t");
                sb.Append(PositionClosePriceDecimalValue);
                sb.Append("\t");
                sb.Append(PositionLeavesAmountDecimalValue);
                sb.Append("\t");
                sb.Append(GrossPLDecimalValue);
                sb.Append("\t");
                sb.Append(TaxDecimalValue);
                sb.Append("\t");
                sb.Append(FeeDecimalValue);
                sb.Append("\t");
                sb.Append(CommissionDecimalValue);
                sb.Append("\t");
                sb.Append(RebateDecimalValue);
                sb.Append("\t");
                sb.Append(SwapDecimalValue);
                sb.Append("\t");
                sb.Append(Profit);
                sb.Append("\t");
                sb.Append(ExpirationTimeStr);
                sb.Append("\t");
                sb.Append(PosRemainingSide);
                sb.Append("\t");
                sb.Append(PositionVolumeDecimalValue);
                sb.Append("\t");
                sb.Append(PositionPriceDecimalValue);
                sb.Append("\t");
                sb.Append(SlippageStr);
                sb.Append("\t");
                sb.Append(SplitRatio);
                sb.Append("\t");
                sb.Append(DividendGrossRate);
                sb.Append("\t");
                sb.Append(Comment);
            }
        }
    }

    /// <summary>
    /// Replaces the symbol only when it differs by the != operator, and also writes it to the
    /// transaction so both stay in step.
    /// </summary>
    public override void UpdateSymbol(Symbol symbol)
    {
        if (_symbol != symbol)
        {
            _symbol = symbol;
            _transaction.Symbol = symbol;

            // Only IsSymbolAvailable is announced here; other values that depend on the symbol get
            // no change notification from this method.
            RaisePropertyChanged(nameof(IsSymbolAvailable));
        }
    }
}
