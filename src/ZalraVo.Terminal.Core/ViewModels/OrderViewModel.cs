/*
 * Presents one order or position as a row for the trading grids. Most properties forward to the
 * wrapped Model, and each setter raises change notifications for the string columns that depend on
 * it. Prices are formatted with a price format and pip size cached from the symbol, and money with
 * a deposit-currency format supplied from outside. Live prices enter through CurrentPrice, BestBid
 * and BestAsk, and commission inputs come through the token update methods; a CurrentPrice change
 * recomputes the SL/TP/pending color indices and, in price-based modes, the profit column.
 * Strategy keys and strategy text depend on callbacks the owner assigns, button commands forward
 * clicks to events that carry the Model, and the bulk refresh and clipboard methods serve the
 * cash, gross and net grid layouts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;
using DevExpress.Mvvm;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Core.Interfaces;
using System.ComponentModel;
using ZalraVo.Terminal.Common.Extensions;
using WPFLocalizeExtension.Engine;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.DataModel.Extensions;

namespace ZalraVo.Terminal.Core.ViewModels
{
    /// <summary>
    /// View model wrapping one Order for grid display; a position and a pending order share it, and
    /// IsPosition/IsPending decide which price, profit and commission fields carry values.
    /// </summary>
    public class OrderViewModel : ViewModelBase<Order>, ITradingInfoViewModel, IClipboardSupportable
    {
        #region Fields

        /// <summary>
        /// Backing value for DepoCurrencyPrecision; nothing else in the class reads it, since the
        /// money strings use the format string derived from it.
        /// </summary>
        private int _depoCurrencyPrecision;
        /// <summary>
        /// Stays null until DepoCurrencyPrecision or DepoCurrencyFormat is set; ToString with a
        /// null format falls back to general formatting, so money columns show unpadded numbers
        /// until then.
        /// </summary>
        private string _depoCurrencyFormat;
        /// <summary>
        /// The live price is kept here and not in Model; the profit, volume and color calculations
        /// read it, and it is null until the first price is set.
        /// </summary>
        private decimal? _currentPrice;

        #endregion

        public OrderViewModel(Order model) : base(model)
        {
            // Writes the model's own flag back through the setter, which raises IsUnknownSymbol;
            // the stored value does not change.
            IsUnknownSymbol = model.IsUnknownSymbol;
            // Going through the Symbol setter replaces a null symbol with Symbol.Default and runs
            // UpdateSymbol, so _symbolFormat and _pipsAmount match the symbol; without it prices
            // would keep the default "0.00000" format and the pip size would stay 0.
            Symbol = model.Symbol;
            // Callbacks are still unset during construction, so the OCO partner refresh and OTA
            // registration do nothing here; SetOcoKey must be called again once callbacks are
            // assigned for them to run.
            SetOcoKey();
            // Commands are created here so every bound command property is non-null from the
            // start; the events they raise may still have no subscribers, in which case a click
            // does nothing.
            InitDelegateCommands();
        }

        /// <summary>
        /// Plain auto-property with no change notification; nothing in this class reads it, and
        /// setting it after binding does not refresh the view.
        /// </summary>
        public string DepoCurrencyName { get; set; }

        /// <summary>
        /// The setter has no equality check of its own, but DepoCurrencyFormat does, so setting the
        /// same precision again raises no change events.
        /// </summary>
        public int DepoCurrencyPrecision
        {
            get { return _depoCurrencyPrecision; }
            set
            {
                _depoCurrencyPrecision = value;
                // Changing the precision rebuilds the format, and that raises change for every
                // deposit-currency string.
                DepoCurrencyFormat = Currency.GetFormatByPrecision(value);
            }
        }

        /// <summary>
        /// Numeric format string applied with the invariant culture to the deposit-currency
        /// columns; setting it directly bypasses DepoCurrencyPrecision, which then keeps its old
        /// value.
        /// </summary>
        public string DepoCurrencyFormat
        {
            get { return _depoCurrencyFormat; }
            set
            {
                if (_depoCurrencyFormat != value)
                {
                    _depoCurrencyFormat = value;
                    RaisePropertyChanged(() => UsedMarginAsString);
                    RaisePropertyChanged(() => CurrentProfitAsString);
                    RaisePropertyChanged(() => NetPLAsString);
                    RaisePropertyChanged(() => SwapAsString);
                    RaisePropertyChanged(() => CommissionAsString);
                }
            }
        }

        #region --- Colors ---

        #region SL, TP, PendingPrice colors
        /// <summary>
        /// Color indices read by the grid: 0 is the default, and 1 and 2 come from the Update
        /// methods below. Each index falls back to 0 when the row is not of the matching kind
        /// (position for SL/TP, pending order for price) or a needed price is null.
        /// </summary>
        int _takeProfitColorIndex;
        int _pendingOrderPriceColorIndex;
        int _stopLossColorIndex;

        private void UpdateTakeProfitColorIndex()
        {
            int result = 0;

            if (Model.IsPosition)
            {
                if (TakeProfit != null && CurrentPrice != null)
                {
                    // Distance still to travel before take profit is reached: above the price for
                    // a buy, below it for a sell. Zero or negative means the level is reached or
                    // passed (index 1); under SlTpPipsToWarning pips means it is near (index 2).
                    double distToTakeProfit = (double)(Side == OrderSide.Buy ? TakeProfit - CurrentPrice : CurrentPrice - TakeProfit);
                    // For a sell with take profit 1.0950 and current price 1.1000 the distance is
                    // 0.0050; at Precision 4 and SlTpPipsToWarning 10 the warning limit is 0.001,
                    // so the index stays 0.
                    if (distToTakeProfit <= 0)
                        result = 1;
                    else if (distToTakeProfit < SlTpPipsToWarning * _pipsAmount)
                        result = 2;
                }
            }
            // Only a change of index raises PropertyChanged, so repeated ticks with the same state
            // cause no rebinding.
            if (_takeProfitColorIndex != result)
            {
                _takeProfitColorIndex = result;
                RaisePropertyChanged(() => TakeProfitColorIndex);
            }
        }

        public int TakeProfitColorIndex { get { return _takeProfitColorIndex; } }

        private void UpdatePendingOrderPriceColorIndex()
        {
            int result = 0;

            if (Model.IsPending)
            {
                if (Price != null && CurrentPrice != null)
                {
                    // Buy limit and sell stop trigger when the price falls to the order price, so
                    // the current price must stay above it. The other pair, buy stop and sell
                    // limit, trigger on a rise and must stay below.
                    if ((Side == OrderSide.Buy && Type == OrderType.Limit) || (Side == OrderSide.Sell && Type == OrderType.Stop))
                        if (CurrentPrice > Price)
                        {
                            // Near means within SlTpPipsToWarning pips, inclusive here; the SL/TP
                            // checks above use a strict less-than.
                            var priceCloser = (double)CurrentPrice.Value - (double)Price.Value <= SlTpPipsToWarning * _pipsAmount;
                            // For a buy limit at 1.2000 with Precision 4 and SlTpPipsToWarning 10,
                            // a current price of 1.2005 is 0.0005 above, within 0.001, so it gets
                            // 2; at 1.1999 the price is no longer above and the index becomes 1.
                            result = priceCloser ? 2 : 0;
                        }
                        else
                            result = 1;
                    else if ((Side == OrderSide.Buy && Type == OrderType.Stop) || (Side == OrderSide.Sell && Type == OrderType.Limit))
                        if (_currentPrice < Price)
                        {
                            var priceCloser = (double)Price.Value - (double)CurrentPrice.Value <= SlTpPipsToWarning * _pipsAmount;
                            result = priceCloser ? 2 : 0;
                        }
                        else
                            result = 1;
                }
            }

            // A pending stop-limit or market order matches neither side/type pair above, so its
            // result stays 0.
            if (_pendingOrderPriceColorIndex != result)
            {
                _pendingOrderPriceColorIndex = result;
                RaisePropertyChanged(nameof(PendingOrderPriceColorIndex));
            }
        }

        public int PendingOrderPriceColorIndex { get { return _pendingOrderPriceColorIndex; } }

        private void UpdateStopLossColorIndex()
        {
            int result = 0;

            if (Model.IsPosition)
            {
                if (StopLoss != null && CurrentPrice != null)
                {
                    // Mirror of the take-profit check: a sell's stop sits above the current price
                    // and a buy's below. With 5-digit pricing and SlTpPipsToWarning 10, a buy at
                    // 1.10050 with stop 1.10000 is 0.0005 away, under 0.0001 × 10 = 0.001, so it
                    // gets index 2.
                    double distToTakeProfit = (double)(Side == OrderSide.Sell ? StopLoss - CurrentPrice : CurrentPrice - StopLoss);
                    if (distToTakeProfit <= 0)
                        result = 1;
                    else if (distToTakeProfit < SlTpPipsToWarning * _pipsAmount)
                        result = 2;
                }
            }
            if (_stopLossColorIndex != result)
            {
                _stopLossColorIndex = result;
                RaisePropertyChanged(() => StopLossColorIndex);
            }
        }

        public int StopLossColorIndex { get { return _stopLossColorIndex; } }

        #endregion

        /// <summary>
        /// Tests Model.OneCancelsTheOtherFlag, while IsOneCancelsTheOtherFlag and IsStrategy read
        /// Model.IsOco; these are separate model members. A row with none of the four flags gets
        /// null, which leaves the cell blank.
        /// </summary>
        public string StrategyName
        {
            get
            {
                // Checked in this order, so an order carrying several strategy flags shows only
                // the first match.
                if (Model.OneCancelsTheOtherFlag)
                    return LocalizeDictionary.GetLocalizedString("Strings", "oco");
                if (Model.IsLadder)
                    return LocalizeDictionary.GetLocalizedString("Strings", "ladder");
                if (Model.IsOta)
                    return LocalizeDictionary.GetLocalizedString("Strings", "ota");
                if (Model.IsObd)
                    return LocalizeDictionary.GetLocalizedString("Strings", "obd");

                return null;
            }
        }

        #endregion

        #region Properties
        #region Props from IOrderModel

        /// <summary>
        /// Property-name constants let the setters and the UpdateAll methods raise exactly the
        /// names the grid binds to.
        /// </summary>
        public const string OrderIdPropertyName = nameof(OrderId);

        public long OrderId
        {
            get
            {
                return Model.OrderId;
            }
            set
            {
                if (Model.OrderId == value)
                {
                    return;
                }

                Model.OrderId = value;
                RaisePropertyChanged(OrderIdPropertyName);
                RaisePropertyChanged(() => OrderIdAsString);
            }
        }

        public string OrderIdAsString
        {
            get
            {
                // Id 0 means the order has no server id yet, so the cell stays empty.
                return OrderId == 0 ? null : OrderId.ToString();
            }
        }

        public const string CommentPropertyName = "Comment";

        public string Comment
        {
            get
            {
                return Model.Comment;
            }
            set
            {
                if (Model.Comment == value)
                {
                    return;
                }

                Model.Comment = value;
                RaisePropertyChanged(CommentPropertyName);
            }
        }

        public const string AmountPropertyName = "Amount";

        public decimal Amount
        {
            get
            {
                return Model.Amount;
            }
            set
            {
                if (Model.Amount == value)
                {
                    return;
                }

                // Amount feeds the model's VolumeY and LockedVolume helpers, the profit-currency
                // volume and the cash commission, so every column derived from them is raised
                // after the model is updated.
                Model.Amount = value;
                RaisePropertyChanged(AmountPropertyName);
                RaisePropertyChanged(() => AmountDecimalValue);
                RaisePropertyChanged(VolumeYPropertyName);
                RaisePropertyChanged(() => VolumeYDecimalValue);
                RaisePropertyChanged(() => VolumeInProfitCurrency);
                RaisePropertyChanged(() => VolumeInProfitCurrencyAsString);
                RaisePropertyChanged(LockedVolumePropertyName);
                RaisePropertyChanged(() => LockedVolumeAsString);
                RaisePropertyChanged(nameof(CashAccCommissionAsString));
                RaisePropertyChanged(CashAccCommissionPropertyName);
                // In profit-currency mode the displayed profit depends on Amount, so it is
                // refreshed here.
                if (ProfitLossDisplayMode == ProfitLossDisplayMode.InSymbolProfitCurrency)
                    UpdateCurrentProfitDisplayed();
            }
        }

        /// <summary>
        /// Converts the raw amount to lots through the symbol; the decimal is cast to double first,
        /// so the conversion works at double precision. Symbol is not null-checked here and relies
        /// on the Symbol setter's default.
        /// </summary>
        public decimal AmountDecimalValue
        {
            get { return Symbol.VolumeToLotQtyInDecimal((double)Amount); }
        }

        public const string MaxVisibleVolumePropertyName = "MaxVisibleVolume";

        public double? MaxVisibleVolume
        {
            get
            {
                return Model.MaxVisibleVolume;
            }
            set
            {
                if (Model.MaxVisibleVolume == value)
                {
                    return;
                }

                Model.MaxVisibleVolume = value;
                RaisePropertyChanged(MaxVisibleVolumePropertyName);
                RaisePropertyChanged(() => MaxVisibleVolumeDecimalValue);
            }
        }

        public decimal? MaxVisibleVolumeDecimalValue
        {
            get
            {
                // Rows of type Position show no visible volume: that type or a null
                // MaxVisibleVolume gives null, which the clipboard methods write as an empty
                // field.
                if (Type != OrderType.Position && MaxVisibleVolume != null)
                    return Symbol.VolumeToLotQtyInDecimal((double)MaxVisibleVolume);
                else
                    return null;
            }
        }

        public const string SidePropertyName = "Side";

        public OrderSide Side
        {
            get
            {
                return Model.Side;
            }
            set
            {
                if (Model.Side == value)
                {
                    return;
                }

                // TypeAsString is raised with Side, since its label comes from
                // Model.TypeSideToString on the updated model.
                Model.Side = value;
                RaisePropertyChanged(SidePropertyName);
                RaisePropertyChanged(() => TypeAsString);
            }
        }

        public const string TypePropertyName = "Type";

        public OrderType Type
        {
            get
            {
                return Model.Type;
            }
            set
            {
                if (Model.Type == value)
                {
                    return;
                }

                // IsPending and IsPosition are read from the model and are raised here with the
                // type. PriceFieldValue also branches on Type but is refreshed by the UpdateAll
                // methods, and the color indices by the next price change.
                Model.Type = value;
                RaisePropertyChanged(TypePropertyName);
                RaisePropertyChanged(() => TypeAsString);
                RaisePropertyChanged(() => IsPending);
                RaisePropertyChanged(() => IsPosition);
            }
        }

        public OrderType InitialType => Model.InitialType;

        public bool IsPending => Model.IsPending;

        public bool IsPosition => Model.IsPosition;

        /// <summary>
        /// Unlike IsReducedOpenCommission, this setter neither checks for equality nor raises any
        /// change, and nothing in this class reads the flag.
        /// </summary>
        public bool IsReducedCloseCommission
        {
            get { return Model.IsReducedCloseCommission; }
            set { Model.IsReducedCloseCommission = value; }
        }

        public bool IsReducedOpenCommission
        {
            get { return Model.IsReducedOpenCommission; }
            set
            {
                // The open-commission flag is passed to GetCashAccOrderCommission, so both
                // commission columns are raised, even when the value did not change.
                Model.IsReducedOpenCommission = value;
                RaisePropertyChanged(nameof(CashAccCommissionAsString));
                RaisePropertyChanged(CashAccCommissionPropertyName);
            }
        }

        public const string TypeAsStringPropertyName = "TypeAsString";

        /// <summary>
        /// Virtual so a derived view model can supply its own label; the clipboard methods use
        /// whatever this returns.
        /// </summary>
        public virtual string TypeAsString => Model.TypeSideToString();

        public const string CreatedPropertyName = "Created";

        public DateTime Created
        {
            get
            {
                return Model.Created;
            }
            set
            {
                if (Model.Created == value)
                {
                    return;
                }

                Model.Created = value;
                RaisePropertyChanged(CreatedPropertyName);
                RaisePropertyChanged(() => CreatedAsString);
            }
        }

        /// <summary>
        /// Default custom date format; DateTime.ToString with only a format uses the current
        /// culture, so culture-sensitive parts follow the UI culture.
        /// </summary>
        private string _dateTimeFormat = "dd.MM.yyyy HH:mm";
        public string DateTimeFormat
        {
            get { return _dateTimeFormat; }
            set
            {
                if (_dateTimeFormat == value) return;
                _dateTimeFormat = value;
                RaisePropertyChanged(() => DateTimeFormat);
                RaisePropertyChanged(() => CreatedAsString);
                RaisePropertyChanged("ExpiredAsString");
            }
        }

        /// <summary>
        /// Method form of the DateTimeFormat setter; a repeated format raises nothing because of
        /// the setter's equality check.
        /// </summary>
        public void SetTimeFormat(string format)
        {
            DateTimeFormat = format;
        }

        public string CreatedAsString
        {
            get
            {
                // OBD orders show their trigger time in the creation column, in a fixed output
                // format and not in DateTimeFormat.
                if (Model.IsObd)
                    return TriggerTime;

                // MinValue marks an unset creation time; the second OTA order shows no creation
                // time because it does not exist until triggered.
                if (Created == DateTime.MinValue || Model.IsSecondOrderInOta)
                    return string.Empty;
                else
                    return Created.ToString(_dateTimeFormat);
            }
        }

        public bool IsSecondOrderInOta => Model.IsSecondOrderInOta;

        public DateTime? Modified
        {
            get
            {
                return Model.Modified;
            }
            set
            {
                if (Model.Modified == value)
                {
                    return;
                }

                Model.Modified = value;
                RaisePropertyChanged(() => Modified);
                RaisePropertyChanged(() => ModifiedAsString);
            }
        }

        /// <summary>
        /// A null or MinValue modification time gives an empty cell; any other value uses the same
        /// DateTimeFormat as CreatedAsString.
        /// </summary>
        public string ModifiedAsString
        {
            get
            {
                if (Modified != null && Modified > DateTime.MinValue)
                    return Modified.Value.ToString(_dateTimeFormat);
                else
                    return string.Empty;
            }
        }

        public const string ExpiredPropertyName = "Expired";

        public DateTime? Expired
        {
            get
            {
                return Model.Expired;
            }
            set
            {
                if (Model.Expired == value)
                {
                    return;
                }

                Model.Expired = value;
                RaisePropertyChanged(ExpiredPropertyName);
                // ExpirationAsString is raised because it shows the expiry, possibly joined with
                // the OCO label or the IOC mark.
                RaisePropertyChanged(() => ExpirationAsString);
            }
        }

        public string TriggerTime
        {
            get
            {
                if (!Model.TriggerTime.HasValue)
                    return string.Empty;
                // Uses TimeCommon.DateTimeOutputFormat with the current culture, so SetTimeFormat
                // does not change this text.
                return Model.TriggerTime.Value.ToString(TimeCommon.DateTimeOutputFormat);
            }
        }

        /// <summary>
        /// True when any one of the four strategy flags is set; StrategyInfo returns text only
        /// while this holds.
        /// </summary>
        public bool IsStrategy => IsOneCancelsTheOtherFlag || IsLadder || IsOta || IsObd;

        public bool IsOneCancelsTheOtherFlag => Model.IsOco;

        public bool IsLadder => Model.IsLadder;

        /// <summary>
        /// Contingent orders hide their margin and locked-volume columns; see UsedMarginAsString
        /// and LockedVolumeAsString.
        /// </summary>
        public bool IsContingentOrderFlag => Model.ContingentOrderFlag;

        public string StrategyInfo
        {
            get
            {
                // The text comes from the owner's callback on every read and is not cached;
                // UpdateStrategyInfo raises it when the owner knows it changed. Without a callback
                // the cell is empty.
                if (IsStrategy && GetStrategyInfoCallBack != null)
                    return GetStrategyInfoCallBack(this);
                return string.Empty;
            }
        }

        /// <summary>
        /// DateTime.MinValue is treated like null, meaning no expiry.
        /// </summary>
        private bool IsExpiredHasValue =>
            Expired is { } expired && expired > DateTime.MinValue;

        public string ExpirationAsString
        {
            get
            {
                // The OCO check runs first, so an OCO stop-limit order shows the localized OCO
                // label and never the IOC mark; with an expiry the label is followed by " / " and
                // the expiry.
                if (Model.OneCancelsTheOtherFlag)
                {
                    string oco = LocalizeDictionary.GetLocalizedString("Strings", "oco");
                    if (IsExpiredHasValue)
                        return $"{oco} / {Expired.Value.ToString(TimeCommon.DateTimeOutputFormat)}";
                    return oco;
                }

                // IOC only applies to stop-limit orders here; the expiry and the IOC mark are
                // joined when both are present.
                if (Model.Type != OrderType.Position && Model.GetOrderType() == OrderType.StopLimit)
                {
                    // Besides the combined text, an IOC stop-limit order without an expiry shows
                    // only the abbreviation, and a stop-limit without IOC falls through to the
                    // plain expiry below.
                    if (Model.ImmediateOrCancel && IsExpiredHasValue)
                        return Expired.Value.ToString(TimeCommon.DateTimeOutputFormat) + ", " +
                               LocalizeDictionary.GetLocalizedString("Strings", "ImmediateOrCancel_Abbreviation");
                    if (Model.ImmediateOrCancel)
                        return LocalizeDictionary.GetLocalizedString("Strings", "ImmediateOrCancel_Abbreviation");
                }

                if (IsExpiredHasValue)
                    return Expired.Value.ToString(TimeCommon.DateTimeOutputFormat);
                return string.Empty;
            }
        }

        public string ExpirationToolTip
        {
            get
            {
                // A tooltip naming the paired order appears only for OCO rows with a positive
                // related id; null means no tooltip.
                if (Model.OneCancelsTheOtherFlag && Model.RelatedOrderId != null && Model.RelatedOrderId > 0)
                    return $"{LocalizeDictionary.GetLocalizedString("Strings", "relatedOrderId")}: {Model.RelatedOrderId}";
                return null;
            }
        }

        public const string UsedMarginPropertyName = "UsedMargin";

        /// <summary>
        /// The setter compares nullable decimals, so a change between null and 0 counts as a change
        /// and raises both margin properties.
        /// </summary>
        public decimal? UsedMargin
        {
            get
            {
                return Model.Margin;
            }
            set
            {
                if (Model.Margin == value)
                {
                    return;
                }

                Model.Margin = value;
                RaisePropertyChanged(UsedMarginPropertyName);
                RaisePropertyChanged(() => UsedMarginAsString);
            }
        }

        public const string CurrentProfitPropertyName = "CurrentProfit";

        public decimal? CurrentProfit
        {
            get
            {
                return Model.Profit;
            }
            set
            {
                if (Model.Profit == value)
                {
                    return;
                }

                // NetPL and its text are raised here because they add CurrentProfit to commission,
                // swap and rebate.
                Model.Profit = value;
                RaisePropertyChanged(CurrentProfitPropertyName);
                RaisePropertyChanged(nameof(NetPL));
                RaisePropertyChanged(() => NetPLAsString);
                // Only money mode shows Model.Profit directly; the other modes derive from prices
                // and refresh on price change.
                if (ProfitLossDisplayMode == ProfitLossDisplayMode.InDepositCurrency)
                    UpdateCurrentProfitDisplayed();
            }
        }

        public virtual decimal? CurrentProfitInProfitCurrency
        {
            get
            {
                // Needs a position with both an entry price and a live price; pending orders and
                // rows before the first price return null, which shows as an empty cell.
                if (IsPosition && CurrentPrice != null && Price != null)
                {
                    var lengthOfMove = Side == OrderSide.Buy
                        ? CurrentPrice - Price
                        : Price - CurrentPrice;
                    // Raw price move times amount, floored to the profit currency's precision so a
                    // fractional cent is dropped. A buy of 1000 from 1.2000 to 1.2345 gives 34.5
                    // at precision 2.
                    return (lengthOfMove.Value * Amount).Floor(
                        (Symbol ?? Symbol.Default).ProfitCurrencyPrecision);
                }
                return null;
            }
        }
        /// <summary>
        /// Amount in points, not rounded
        /// </summary>
        public virtual decimal? CurrentProfitInPoints
        {
            get
            {
                if (IsPosition && CurrentPrice != null && Price != null)
                {
                    // The move is scaled by 10^Precision into points: a move of 0.0023 at
                    // Precision 4 gives 23, rounded to whole points.
                    var pow = (decimal)Math.Pow(10, Symbol?.Precision ?? 0);
                    // For a sell the move is entry minus current, so a falling price gives
                    // positive points.
                    var lengthOfMove = Side != OrderSide.Buy
                        ? Price - CurrentPrice
                        : CurrentPrice - Price;
                    // Math.Round on a decimal uses banker's rounding, so 22.5 points shows as 22
                    // and 23.5 as 24.
                    return Math.Round((decimal)(lengthOfMove * pow));
                }
                return null;
            }
        }

        public virtual decimal? CurrentProfitInPercent
        {
            get
            {
                if (IsPosition && CurrentPrice != null && Price != null)
                {
                    // A zero entry price gives null and not a division error; the ratio is floored
                    // to 4 decimals, so 1.1 / 1.0 - 1 = 0.1 and it shows as "10%".
                    return Price == 0
                        ? null
                        : (Side == OrderSide.Buy
                                ? CurrentPrice / Price - 1
                                : 1 - CurrentPrice / Price).Value
                        .Floor(4);
                }
                return null;
            }
        }

        public decimal? CurrentProfitDisplayValue
        {
            get
            {
                // Numeric counterpart of CurrentProfitAsString for the current static mode; an
                // unrecognised mode falls back to deposit-currency profit.
                switch (ProfitLossDisplayMode)
                {
                    case ProfitLossDisplayMode.InDepositCurrency:
                        return CurrentProfit;
                    case ProfitLossDisplayMode.InSymbolProfitCurrency:
                        return CurrentProfitInProfitCurrency;
                    case ProfitLossDisplayMode.InPoints:
                        return CurrentProfitInPoints;
                    case ProfitLossDisplayMode.InPercent:
                        return CurrentProfitInPercent;
                    default:
                        return CurrentProfit;
                }
            }
        }

        public string CurrentProfitAsString
        {
            get
            {
                switch (ProfitLossDisplayMode)
                {
                    // Profit-currency text is formatted with the symbol's ProfitCurrencyFormat and
                    // followed by its profit currency code.
                    case ProfitLossDisplayMode.InSymbolProfitCurrency:
                        return CurrentProfitInProfitCurrency is { } cprofit
                            ? $"{((double)cprofit).ToString(Symbol?.ProfitCurrencyFormat, CultureInfo.InvariantCulture)} {Symbol?.ProfitCurrency}"
                            : string.Empty;
                    case ProfitLossDisplayMode.InPoints:
                        return CurrentProfitInPoints is { } pprofit
                            ? pprofit.ToString("F0", CultureInfo.InvariantCulture)
                            : string.Empty;
                    // The percent format multiplies by 100 and keeps up to two decimals: 0.1234
                    // shows as "12.34%" and -0.05 as "-5%".
                    case ProfitLossDisplayMode.InPercent:
                        return CurrentProfitInPercent is { } presult
                            ? presult.ToString("##0.##%", CultureInfo.InvariantCulture)
                            : string.Empty;
                    // Deposit-currency profit is shown without a currency name; DepoCurrencyName
                    // is not appended.
                    default:
                        return CurrentProfit is {} profit
                            ? ((double) profit).ToString(DepoCurrencyFormat, CultureInfo.InvariantCulture)
                            : string.Empty;
                }
            }
        }

        public const string NetPLPropertyName = "NetPL";
        /// <summary>
        /// Null parts count as zero. NetPLAsString differs here: it shows empty when CurrentProfit
        /// is null, while NetPL still sums the rest.
        /// </summary>
        public decimal NetPL => CurrentProfit.GetValueOrDefault() + CommissionRounded.GetValueOrDefault() +
                                SwapRounded.GetValueOrDefault() + Rebate.GetValueOrDefault();

        public string NetPLAsString
        {
            get
            {
                if (CurrentProfit != null)
                {
                    // Example: profit 100, commission -2.5, swap -0.3 and no rebate give 97.2
                    // before formatting with DepoCurrencyFormat.
                    var result = CurrentProfit.Value;
                    if (CommissionRounded != null)
                        result += CommissionRounded.Value;
                    if (SwapRounded != null)
                        result += SwapRounded.Value;
                    if (Rebate != null)
                        result += Rebate.Value;
                    return ((double)result).ToString(DepoCurrencyFormat, CultureInfo.InvariantCulture);
                }
                else
                    return string.Empty;
            }
        }

        public string UsedMarginAsString
        {
            get
            {
                // Contingent orders show no margin even when the model holds one; otherwise a null
                // margin is empty and any value uses DepoCurrencyFormat.
                if (IsContingentOrderFlag)
                    return string.Empty;

                return UsedMargin == null ? string.Empty : ((double)UsedMargin).ToString(DepoCurrencyFormat, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Raises both profit display properties without recomputing anything; the getters compute
        /// from the current mode and prices on the next read.
        /// </summary>
        public void UpdateCurrentProfitDisplayed()
        {
            RaisePropertyChanged(nameof(CurrentProfitDisplayValue));
            RaisePropertyChanged(() => CurrentProfitAsString);
        }

        public const string CurrentPricePropertyName = "CurrentPrice";

        public decimal? CurrentPrice
        {
            get
            {
                return _currentPrice;
            }
            set
            {
                if (_currentPrice == value)
                {
                    return;
                }

                // The field is assigned before the color update so the Update*ColorIndex methods
                // compare against the new price.
                _currentPrice = value;
                RaisePropertyChanged(CurrentPricePropertyName);
                RaisePropertyChanged(() => CurrentPriceAsString);
                UpdateSlTpPriceColors();
                // Every mode but money depends on CurrentPrice, so those are refreshed here.
                if (ProfitLossDisplayMode != ProfitLossDisplayMode.InDepositCurrency)
                    UpdateCurrentProfitDisplayed();
            }
        }

        private decimal? _bestBid;
        public decimal? BestBid
        {
            get
            {
                if (_bestBid == null)
                    return null;

                // The setter compares the raw stored value; neither bid nor ask feeds
                // CurrentPrice, the color indices or the profit columns.
                if (Symbol != null)
                    return _bestBid.Value.ToDecimalWithTrailingZeros(Symbol.Precision);

                return _bestBid;
            }

            set
            {
                if (_bestBid == value)
                    return;

                _bestBid = value;
                RaisePropertyChanged(() => BestBid);
            }
        }

        private decimal? _bestAsk;
        public decimal? BestAsk
        {
            get
            {
                if (_bestAsk == null)
                {
                    return null;
                }

                if (Symbol != null)
                    return _bestAsk.Value.ToDecimalWithTrailingZeros(Symbol.Precision);

                return _bestAsk;
            }

            set
            {
                if (_bestAsk == value)
                    return;

                _bestAsk = value;
                RaisePropertyChanged(() => BestAsk);
            }
        }


        /// <summary>
        /// Called from the CurrentPrice setter; StopLoss, TakeProfit and Price setters do not call
        /// it, so the colors catch up on the next price change or an explicit call.
        /// </summary>
        public void UpdateSlTpPriceColors()
        {
            // The three updates are independent; each compares its new index with the stored one
            // and raises only on change.
            UpdateStopLossColorIndex();
            UpdateTakeProfitColorIndex();
            UpdatePendingOrderPriceColorIndex();
        }

        /// <summary>
        /// Raises the volume columns and StrategyInfo without changing any value; the getters
        /// recompute from the current model and symbol on the next read.
        /// </summary>
        public void UpdateVolumeFields()
        {
            RaisePropertyChanged(AmountPropertyName);
            RaisePropertyChanged(() => AmountDecimalValue);
            RaisePropertyChanged(MaxVisibleVolumePropertyName);
            RaisePropertyChanged(() => MaxVisibleVolumeDecimalValue);
            RaisePropertyChanged(VolumeYPropertyName);
            RaisePropertyChanged(() => VolumeYDecimalValue);
            RaisePropertyChanged(LockedVolumePropertyName);
            RaisePropertyChanged(() => LockedVolumeAsString);
            RaisePropertyChanged(() => StrategyInfo);
        }

        public string CurrentPriceAsString
        {
            get
            {
                // Formats the decimal itself with _symbolFormat, whereas PriceAsString casts to
                // double first; under the default format 1.2 becomes "1.20000".
                return CurrentPrice == null ? string.Empty : CurrentPrice.Value.ToString(_symbolFormat, CultureInfo.InvariantCulture);
            }
        }

        public const string StopLossPropertyName = "StopLoss";

        public decimal? StopLoss
        {
            get
            {
                return Model.StopLoss;
            }
            set
            {
                if (Model.StopLoss == value)
                {
                    return;
                }

                Model.StopLoss = value;
                RaisePropertyChanged(StopLossPropertyName);
                RaisePropertyChanged(() => StopLossAsString);
            }
        }

        public string StopLossAsString
        {
            get
            {
                // A missing stop loss is shown as zero in the price format, not as an empty cell.
                return StopLoss != null ? StopLoss.Value.ToString(_symbolFormat, CultureInfo.InvariantCulture) : 0.ToString(_symbolFormat, CultureInfo.InvariantCulture);
            }
        }

        public const string TakeProfitPropertyName = "TakeProfit";

        public decimal? TakeProfit
        {
            get
            {
                return Model.TakeProfit;
            }
            set
            {
                if (Model.TakeProfit == value)
                {
                    return;
                }

                Model.TakeProfit = value;
                RaisePropertyChanged(TakeProfitPropertyName);
                RaisePropertyChanged(() => TakeProfitAsString);
            }
        }

        public string TakeProfitAsString
        {
            get
            {
                // A missing take profit is shown as zero in the price format, as for stop loss.
                return TakeProfit != null ? TakeProfit.Value.ToString(_symbolFormat, CultureInfo.InvariantCulture) : 0.ToString(_symbolFormat, CultureInfo.InvariantCulture);
            }
        }

        public const string SwapPropertyName = "Swap";

        public decimal? Swap
        {
            get
            {
                // Swap, commission and rebate only belong to positions; for orders they read as
                // null whatever the model holds.
                if (!IsPosition)
                    return null;
                return Model.Swap;
            }
            set
            {
                if (Model.Swap == value)
                {
                    return;
                }

                Model.Swap = value;
                RaisePropertyChanged(SwapPropertyName);
                RaisePropertyChanged(() => SwapAsString);
                RaisePropertyChanged(nameof(NetPL)); // net pl based on swap and commission
                RaisePropertyChanged(() => NetPLAsString);
            }
        }
        /// <summary>
        /// Returns Swap unchanged; any rounding seen in SwapAsString comes only from the format
        /// string.
        /// </summary>
        private decimal? SwapRounded => Swap;
        public string SwapAsString
        {
            get
            {
                // Formatted as a decimal with DepoCurrencyFormat and the invariant culture; orders
                // always show an empty swap, since Swap is null for them.
                return SwapRounded == null ? string.Empty : SwapRounded.Value.ToString(DepoCurrencyFormat, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Fixed text; no tax is computed for any row.
        /// </summary>
        public string Taxes => "0.00";
        public const string CommissionPropertyName = "Commission";

        public decimal? Commission
        {
            get
            {
                if (!IsPosition)
                    return null;
                return Model.Commission;
            }
            set
            {
                if (Model.Commission == value)
                {
                    return;
                }

                Model.Commission = value;
                RaisePropertyChanged(CommissionPropertyName);
                RaisePropertyChanged(() => CommissionAsString);
                RaisePropertyChanged(nameof(NetPL)); // net pl based on swap and commission
                RaisePropertyChanged(() => NetPLAsString);
            }
        }

        /// <summary>
        /// Returns Commission unchanged, like SwapRounded; NetPL, NetPLAsString and
        /// CommissionAsString read it.
        /// </summary>
        private decimal? CommissionRounded => Commission;
        public string CommissionAsString
        {
            get
            {
                return CommissionRounded == null ? string.Empty : CommissionRounded.Value.ToString(DepoCurrencyFormat, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Read-only, with no setter or change notification of its own; RebateAsString and NetPL
        /// read it, and orders always get null.
        /// </summary>
        public decimal? Rebate
        {
            get
            {
                if (!IsPosition)
                    return null;
                return Model.Rebate;
            }
        }

        public string RebateAsString
        {
            get
            {
                if (Rebate == null)
                    return string.Empty;
                return Rebate.Value.ToString(DepoCurrencyFormat, CultureInfo.InvariantCulture);
            }
        }

        public const string PricePropertyName = "Price";

        public decimal? Price
        {
            get
            {
                return Model.Price;
            }
            set
            {
                if (Model.Price == value)
                {
                    return;
                }

                // Price changes VolumeY, LockedVolume and the cash commission as well as the shown
                // price, so all their columns are raised. The color indices wait for the next
                // CurrentPrice change.
                Model.Price = value;
                RaisePropertyChanged(PricePropertyName);
                RaisePropertyChanged(() => PriceFieldValue);
                RaisePropertyChanged(() => PriceAsString);
                RaisePropertyChanged(() => StopLimitOrderLimitPrice);
                RaisePropertyChanged(() => StopLimitOrderLimitPriceAsString);
                RaisePropertyChanged(VolumeYPropertyName);
                RaisePropertyChanged(() => VolumeYDecimalValue);
                RaisePropertyChanged(LockedVolumePropertyName);
                RaisePropertyChanged(() => LockedVolumeAsString);
                RaisePropertyChanged(nameof(CashAccCommissionAsString));
                RaisePropertyChanged(CashAccCommissionPropertyName);
            }
        }

        public decimal? StopPrice
        {
            get
            {
                return Model.StopPrice;
            }
            set
            {
                if (Model.StopPrice == value)
                {
                    return;
                }

                // StopLimitOrderLimitPrice is not raised here because it reads Price only; the
                // stop price reaches the main price column and the cash commission of stop-limit
                // orders.
                Model.StopPrice = value;
                RaisePropertyChanged(() => StopPrice);
                RaisePropertyChanged(() => PriceFieldValue);
                RaisePropertyChanged(() => PriceAsString);
                RaisePropertyChanged(VolumeYPropertyName);
                RaisePropertyChanged(() => VolumeYDecimalValue);
                RaisePropertyChanged(LockedVolumePropertyName);
                RaisePropertyChanged(() => LockedVolumeAsString);
                RaisePropertyChanged(nameof(CashAccCommissionAsString));
                RaisePropertyChanged(CashAccCommissionPropertyName);
            }
        }

        public decimal? PriceFieldValue
        {
            get
            {
                // Market legs of OBD/OTA strategies have no price to show.
                if ((IsObd || IsOta) && Type == OrderType.Market)
                    return null;
                // Stop-limit rows put StopPrice in the main price column; every other type puts
                // Price there.
                if (Type == OrderType.StopLimit)
                    return StopPrice;
                return Price;
            }
        }

        public string PriceAsString
        {
            get
            {
                // The value is cast to double before formatting with _symbolFormat; a null value
                // gives an empty string.
                return PriceFieldValue == null ? "" : ((double)PriceFieldValue.Value).ToString(_symbolFormat, CultureInfo.InvariantCulture);
            }
        }

        public decimal? StopLimitOrderLimitPrice
        {
            get
            {
                // Only a stop-limit order has a separate limit price; for it Price holds the limit
                // and StopPrice the trigger.
                return Model.GetOrderType() == OrderType.StopLimit ? Price : null;
            }
        }

        public string StopLimitOrderLimitPriceAsString
        {
            get
            {
                if (StopLimitOrderLimitPrice == null)
                    return "";
                else
                    return ((double)StopLimitOrderLimitPrice.Value).ToString(_symbolFormat, CultureInfo.InvariantCulture);
            }
        }

        public const string VolumeYPropertyName = "VolumeY";

        public decimal? VolumeY => Model.VolumeY();

        public decimal? VolumeYDecimalValue
        {
            get
            {
                // A null VolumeY gives null and an empty cell; otherwise the symbol converts it to
                // lots, with the side passed to the conversion.
                return VolumeY is { } y
                    ? Symbol.VolumeYToLotQtyInDecimal(y, Side)
                    : (decimal?)null;
            }
        }

        public virtual decimal? VolumeInProfitCurrency
        {
            get
            {
                // Current price times the raw amount, for example 1000 at 1.2345 gives 1234.5;
                // null until a position has a live price.
                if (IsPosition && CurrentPrice != null)
                    return CurrentPrice.Value * Amount;
                return null;
            }
        }

        public string VolumeInProfitCurrencyAsString
        {
            get
            {
                var result = VolumeInProfitCurrency;
                if (result != null)
                {
                    // A null Symbol falls back to Symbol.Default for precision, format and
                    // currency code.
                    var symbol = Symbol ?? Symbol.Default;
                    decimal calculatedResult;
                    // Volume is rounded up for a buy and down for a sell, so the shown value is
                    // never understated on a buy and never overstated on a sell.
                    if (Side == OrderSide.Buy)
                        calculatedResult = result.Value.Ceil(symbol.ProfitCurrencyPrecision);
                    else
                        calculatedResult = result.Value.Floor(symbol.ProfitCurrencyPrecision);
                    // ToString here passes no culture, so unlike most columns it follows the
                    // current culture. Example: 1234.567 at precision 2 becomes 1234.57 for a buy
                    // and 1234.56 for a sell.
                    return $"{calculatedResult.ToString(symbol.ProfitCurrencyFormat)} {symbol.ProfitCurrency}";
                }
                return string.Empty;
            }
        }

        public const string CashAccCommissionPropertyName = "CashAccCommission";

        public decimal CashAccCommission
        {
            get
            {
                // A stop-limit order is priced at its stop price; other orders use Price.
                var order = Symbol.GetCashAccOrderCommission(
                    Type == OrderType.StopLimit ? StopPrice : Price,
                    Amount,
                    Side, IsReducedOpenCommission);

                // Without a conversion rate the token path is skipped even when it is enabled, so
                // the value stays in the symbol's own commission currency.
                if (_isTokenCommissionEnabled && _tokenCurrencyConversionRate != null)
                {
                    // With token commission active, the commission is converted by the rate, then
                    // reduced by the discount fraction. A base of 10 at rate 2 and discount 0.25
                    // gives 10 × 2 × 0.75 = 15. A null discount multiplies by zero.
                    order *= (decimal)_tokenCurrencyConversionRate.Value;
                    order *= (decimal)(1 - _tokenCommissionCurrencyDiscount).GetValueOrDefault();
                    return order.RoundCommissionUp(_tokenCommissionCurrencyPrecision);
                }

                // Without the token path, rounding is left to Symbol.RoundCommissionUp, which also
                // takes the side.
                return Symbol.RoundCommissionUp(order, Side);
            }
        }

        /// <summary>
        /// Recomputes the base commission itself instead of reading CashAccCommission, and rounds
        /// by side precision rather than through Symbol.RoundCommissionUp(order, Side); the two
        /// formulas have to be changed together to stay consistent.
        /// </summary>
        public string CashAccCommissionAsString
        {
            get
            {
                // The second OTA order and OBD orders show no commission of their own.
                if (IsSecondOrderInOta || IsObd)
                    return string.Empty;

                // Currency code for the base commission, chosen by side through the symbol; it is
                // compared below with the token currency.
                var currency = Symbol.GetCashAccCommissionCurrency(Side);
                var order = Symbol.GetCashAccOrderCommission(
                    Type == OrderType.StopLimit ? StopPrice : Price,
                    Amount,
                    Side, IsReducedOpenCommission);
                // A buy is charged in the margin currency and a sell in the profit currency, so
                // the rounding precision follows the side.
                var precision = Side == OrderSide.Buy ? Symbol.MarginCurrencyPrecision : Symbol.ProfitCurrencyPrecision;
                var roundedCommission = order.RoundCommissionUp(precision).ToDecimalDigitsMoreOrEqualDefined(precision);
                var resultString = $"{roundedCommission.ToString(CultureInfo.InvariantCulture)} {currency}";

                if (_isTokenCommissionEnabled && _tokenCurrencyConversionRate != null)
                {
                    // Same token steps as CashAccCommission: convert by the rate, apply the
                    // discount, then round to the token precision.
                    var orderTokenResult = order * (decimal)_tokenCurrencyConversionRate.Value;
                    orderTokenResult *= (decimal)(1 - _tokenCommissionCurrencyDiscount).GetValueOrDefault();
                    var roundedTokenCommission = orderTokenResult.RoundCommissionUp(_tokenCommissionCurrencyPrecision)
                        .ToDecimalDigitsMoreOrEqualDefined(_tokenCommissionCurrencyPrecision);
                    var tokenString = $"{roundedTokenCommission.ToString(CultureInfo.InvariantCulture)} {_tokenCommissionCurrency}";

                    // When the token currency equals the base commission currency, only the token
                    // amount is shown and not both.
                    resultString = currency != _tokenCommissionCurrency ? $"{resultString} / {tokenString}" : tokenString;
                }

                // The asterisk marks that a minimum commission applies; CashAccCommissionTooltip
                // explains it.
                return IsMinCommissionSet ? $"{resultString}*" : resultString;
            }
        }

        /// <summary>
        /// A positive minimum commission on the symbol adds the asterisk to the commission text.
        /// </summary>
        public bool IsMinCommissionSet => Symbol.MinCommission > 0;
        /// <summary>
        /// Fills the localized template with the minimum commission, its currency and the symbol's
        /// display name as arguments 0, 1 and 2.
        /// </summary>
        public string CashAccCommissionTooltip => string.Format(LocalizeDictionary.GetLocalizedString("Strings", "cashOrderCommissionNotification"), Symbol.MinCommission, Symbol.MinCommissionCurrency, Symbol.DisplayName);

        public const string LockedVolumePropertyName = "LockedVolume";

        public decimal LockedVolume => Model.LockedVolume();
        public string LockedVolumeAsString
        {
            get
            {
                // Contingent orders show no locked funds; for the rest the amount is formatted to
                // the locked currency's precision and followed by its code.
                if (IsContingentOrderFlag)
                    return string.Empty;

                // A buy locks quote (profit currency) funds and a sell locks base (margin
                // currency) funds.
                if (Side == OrderSide.Buy)
                    return $"{LockedVolume.ToFormattedString(Symbol.ProfitCurrencyPrecision)} {Symbol.ProfitCurrency}";
                else
                    return $"{LockedVolume.ToFormattedString(Symbol.MarginCurrencyPrecision)} {Symbol.MarginCurrency}";
            }
        }

        public decimal? Slippage
        {
            // Positions have no slippage, so only orders show a value.
            get => IsPosition ? null : Model.Slippage;
        }

        public string SlippageAsString
        {
            // decimal.ToString with only a format uses the current culture; 0.015 shows as "1.5%".
            get { return Slippage?.ToString("##0.##%") ?? string.Empty; }
        }

        #region Symbol related

        [Description("Use this field only for XAML binding")]
        public string SymbolName => Symbol?.DisplayName;
        /// <summary>
        /// These symbol-derived texts are null-safe but raise nothing on their own; they refresh
        /// through the UpdateAll methods and UpdateAssetLogos.
        /// </summary>
        public string SymbolDescription => Symbol?.Description;
        public string SymbolIsin => Symbol?.ISIN;
        public string MarginCurrency => Symbol?.MarginCurrency;
        public string ProfitCurrency => Symbol?.ProfitCurrency;

        public bool IsUnknownSymbol
        {
            get { return Model.IsUnknownSymbol; }
            // No equality check: every assignment raises IsUnknownSymbol.
            set
            {
                Model.IsUnknownSymbol = value;
                RaisePropertyChanged(() => IsUnknownSymbol);
            }
        }
        #endregion

        public const string StatusPropertyName = nameof(Status);
        public OrderStatus Status
        {
            get
            {
                return Model.Status;
            }
            set
            {
                if (Model.Status == value)
                {
                    return;
                }

                Model.Status = value;
                RaisePropertyChanged(StatusPropertyName);
            }
        }

        public const string SymbolPropertyName = nameof(Symbol);
        /// <summary>
        /// Only Symbol is raised; symbol name, currency and formatted price columns pick up the new
        /// symbol on an UpdateAll call.
        /// </summary>
        public Symbol Symbol
        {
            get
            {
                return Model.Symbol;
            }
            set
            {
                // A null symbol is replaced by Symbol.Default, so Model.Symbol is never null after
                // this setter; several getters below dereference Symbol without a null check.
                var toSet = value ?? Symbol.Default;

                // The model is updated before the caches, so anything reacting to the Symbol
                // change sees both in step.
                Model.Symbol = toSet;
                UpdateSymbol(toSet);
                RaisePropertyChanged(SymbolPropertyName);
            }
        }

        /// <summary>
        /// Default price format used until UpdateSymbol runs; the constructor replaces it through
        /// the Symbol setter.
        /// </summary>
        private string _symbolFormat = "0.00000";
        public string SymbolFormat => _symbolFormat;
        /// <summary>
        /// Size of one pip as a double; 0 until UpdateSymbol runs, and read only by the three
        /// color-index updates.
        /// </summary>
        private double _pipsAmount;

        /// <summary>
        /// Public so callers can refresh the cached format and pip size when a symbol's settings
        /// change; it raises nothing itself, so price strings refresh only on their next
        /// notification.
        /// </summary>
        public void UpdateSymbol(Symbol symbol)
        {
            if (symbol == null)
                symbol = Symbol.Default;

            // The price format and the pip size are cached here and not read from Symbol on each
            // use, so they stay stale until UpdateSymbol runs; the Symbol setter always calls it.
            _symbolFormat = symbol.PriceFormat;
            // Pip size used by the SL/TP/pending warnings; a symbol with Precision 0 or less falls
            // back to 5 digits, so Precision 4 gives 0.0001 and Precision 0 gives 0.00001.
            _pipsAmount = Math.Pow(0.1, symbol.Precision > 0 ? symbol.Precision : 5);
        }

        /// <summary>
        /// Token commission state shared by CashAccCommission and CashAccCommissionAsString; the
        /// token path applies only while it is enabled and the conversion rate is non-null.
        /// </summary>
        private bool _isTokenCommissionEnabled;
        private string _tokenCommissionCurrency;
        private int _tokenCommissionCurrencyPrecision;
        private double? _tokenCommissionCurrencyDiscount;
        private double? _tokenCurrencyConversionRate;

        /// <summary>
        /// Replaces all token settings but keeps the conversion rate, which has its own update
        /// method.
        /// </summary>
        public void UpdateTokenCommission(TokenCommissionInfo tokenCommissionInfo)
        {
            // The argument is dereferenced directly, so it must not be null.
            _isTokenCommissionEnabled = tokenCommissionInfo.IsTokenCommissionEnabled;
            _tokenCommissionCurrency = tokenCommissionInfo.TokenCommissionCurrency;
            _tokenCommissionCurrencyPrecision = tokenCommissionInfo.TokenCommissionCurrencyPrecision;
            _tokenCommissionCurrencyDiscount = tokenCommissionInfo.TokenCommissionCurrencyDiscount;

            RaisePropertyChanged(nameof(CashAccCommissionAsString));
            RaisePropertyChanged(CashAccCommissionPropertyName);
        }

        public void UpdateTokenCurrencyConversionRate(double? tokenCurrencyConversionRate)
        {
            // Nullable comparison, so a change from null to a rate, or back, counts and switches
            // the token path on or off.
            if (_tokenCurrencyConversionRate == tokenCurrencyConversionRate)
                return;

            _tokenCurrencyConversionRate = tokenCurrencyConversionRate;
            RaisePropertyChanged(nameof(CashAccCommissionAsString));
            RaisePropertyChanged(CashAccCommissionPropertyName);
        }

        private string _ocoCommonId;
        /// <summary>
        /// Grouping key for strategy rows: the OCO pair, the ladder, the OTA pair or the OBD order
        /// id; null for plain orders. Only real changes raise.
        /// </summary>
        public string OcoCommonId
        {
            get { return _ocoCommonId; }
            set
            {
                if (_ocoCommonId != value)
                {
                    _ocoCommonId = value;
                    RaisePropertyChanged(() => OcoCommonId);
                }
            }
        }

        public void SetOcoKey()
        {
            // Checks run in a fixed order, so an order with a related id gets the pair key even if
            // it also has a ladder id or an OTA or OBD flag.
            if (Model.RelatedOrderId != null && Model.RelatedOrderId != 0)
            {
                // Both orders of an OCO pair end up with the same key whichever one is processed,
                // because the smaller id always comes first: ids 57 and 42 both give "42,57".
                var min = Math.Min(Model.OrderId, Model.RelatedOrderId.Value);
                var max = Math.Max(Model.OrderId, Model.RelatedOrderId.Value);
                OcoCommonId = string.Join(",", min, max);
                // The partner order is told to refresh its strategy info, since it may have been
                // built before this one existed.
                UpdateOrderStrategyInfoCallBack?.Invoke(Model.RelatedOrderId.Value);
            }
            else if (Model.LadderId != null && Model.LadderId != 0)
            {
                // Ladder orders share the ladder id as key; ladder 7 gives "7".
                var result = Model.LadderId.Value;
                OcoCommonId = result.ToString();
            }
            else if (Model.IsOta)
            {
                // Only the second OTA order takes a key, built from the triggering order's id and
                // its own; every OTA order reports itself to SetFirstOtaOrderCallBack.
                if (Model.IsSecondOrderInOta)
                    OcoCommonId = GetOcoCommonId(this);
                SetFirstOtaOrderCallBack?.Invoke(this);
            }
            else if (Model.IsObd)
            {
                OcoCommonId = Model.OrderId.ToString();
            }
            else
            {
                // Plain orders clear any earlier key, which raises OcoCommonId if one was set.
                OcoCommonId = null;
            }
        }

        public static string GetOcoCommonId(OrderViewModel vm)
        {
            if (vm?.Model == null)
                return null;
            // Key format is "triggeredBy,orderId", for example "42,57"; a null Model gives null.
            return string.Join(",", vm.Model.OrderIdTriggeredBy, vm.Model.OrderId);
        }

        /// <summary>
        /// IsOta and IsObd read the model on each access; the UpdateAll methods raise them.
        /// </summary>
        public bool IsOta => Model.IsOta;

        public bool IsObd => Model.IsObd;

        /// <summary>
        /// Static and read once from config at type load; it applies to every instance, and colors
        /// update only on the next price change.
        /// </summary>
        public static int SlTpPipsToWarning { get; set; } = Config.Instance.Trading.TpSlPips;

        /// <summary>
        /// Static display mode shared by all rows; after changing it, callers must raise
        /// UpdateCurrentProfitDisplayed on each instance.
        /// </summary>
        public static ProfitLossDisplayMode ProfitLossDisplayMode { get; set; } = Config.Instance.Trading.ProfitLossDisplayMode;

        public void UpdateStrategyInfo()
        {
            // Raised by the owner when a related order changes and by UpdateLanguage; the text
            // itself is fetched from GetStrategyInfoCallBack on read.
            RaisePropertyChanged(nameof(StrategyInfo));
        }

        /// <summary>
        /// Refresh set for the cash-account grid; it includes commission and locked volume but not
        /// SL/TP, profit or swap.
        /// </summary>
        public void UpdateAllCashFields()
        {
            // Raises only; nothing is recomputed or stored, so repeated calls cost only rebinding.
            // Unlike the net refresh it omits ExpirationToolTip.
            RaisePropertyChanged(OrderIdPropertyName);
            RaisePropertyChanged(CreatedPropertyName);
            RaisePropertyChanged(() => CreatedAsString);
            RaisePropertyChanged(() => Modified);
            RaisePropertyChanged(() => ModifiedAsString);
            RaisePropertyChanged(TypeAsStringPropertyName);
            RaisePropertyChanged(() => SymbolName);
            RaisePropertyChanged(() => SymbolDescription);
            RaisePropertyChanged(() => SymbolIsin);
            RaisePropertyChanged(() => MarginCurrency);
            RaisePropertyChanged(() => ProfitCurrency);
            RaisePropertyChanged(AmountPropertyName);
            RaisePropertyChanged(() => AmountDecimalValue);
            RaisePropertyChanged(MaxVisibleVolumePropertyName);
            RaisePropertyChanged(() => MaxVisibleVolumeDecimalValue);
            RaisePropertyChanged(VolumeYPropertyName);
            RaisePropertyChanged(() => VolumeYDecimalValue);
            RaisePropertyChanged(() => PriceFieldValue);
            RaisePropertyChanged(() => PriceAsString);
            RaisePropertyChanged(() => StopLimitOrderLimitPrice);
            RaisePropertyChanged(() => StopLimitOrderLimitPriceAsString);
            RaisePropertyChanged(nameof(CashAccCommissionAsString));
            RaisePropertyChanged(CashAccCommissionPropertyName);
            RaisePropertyChanged(nameof(IsMinCommissionSet));
            RaisePropertyChanged(() => CashAccCommissionTooltip);
            RaisePropertyChanged(LockedVolumePropertyName);
            RaisePropertyChanged(() => LockedVolumeAsString);
            RaisePropertyChanged(ExpiredPropertyName);
            RaisePropertyChanged(() => ExpirationAsString);
            RaisePropertyChanged(nameof(Slippage));
            RaisePropertyChanged(nameof(SlippageAsString));
            RaisePropertyChanged(CommentPropertyName);
            RaisePropertyChanged(() => IsAsset2LogoVisible);
            RaisePropertyChanged(nameof(IsOneCancelsTheOtherFlag));
            RaisePropertyChanged(nameof(IsLadder));
            RaisePropertyChanged(nameof(IsContingentOrderFlag));
            RaisePropertyChanged(nameof(IsOta));
            RaisePropertyChanged(nameof(IsStrategy));
            RaisePropertyChanged(() => OcoCommonId);
            RaisePropertyChanged(() => StrategyInfo);
            RaisePropertyChanged(nameof(IsObd));
        }

        /// <summary>
        /// Refresh set for the gross grid, covering every money and SL/TP column.
        /// </summary>
        public void UpdateAllGrossFields()
        {
            // Unlike the cash refresh, this one leaves out the cash commission, its tooltip and
            // locked volume.
            RaisePropertyChanged(OrderIdPropertyName);
            RaisePropertyChanged(CreatedPropertyName);
            RaisePropertyChanged(() => CreatedAsString);
            RaisePropertyChanged(() => Modified);
            RaisePropertyChanged(() => ModifiedAsString);
            RaisePropertyChanged(TypeAsStringPropertyName);
            RaisePropertyChanged(AmountPropertyName);
            RaisePropertyChanged(() => AmountDecimalValue);
            RaisePropertyChanged(MaxVisibleVolumePropertyName);
            RaisePropertyChanged(() => MaxVisibleVolumeDecimalValue);
            RaisePropertyChanged(() => VolumeInProfitCurrency);
            RaisePropertyChanged(() => VolumeInProfitCurrencyAsString);
            RaisePropertyChanged(() => SymbolName);
            RaisePropertyChanged(() => SymbolDescription);
            RaisePropertyChanged(() => SymbolIsin);
            RaisePropertyChanged(() => MarginCurrency);
            RaisePropertyChanged(() => ProfitCurrency);
            RaisePropertyChanged(() => PriceFieldValue);
            RaisePropertyChanged(() => PriceAsString);
            RaisePropertyChanged(() => StopLimitOrderLimitPrice);
            RaisePropertyChanged(() => StopLimitOrderLimitPriceAsString);
            RaisePropertyChanged(StopLossPropertyName);
            RaisePropertyChanged(() => StopLossAsString);
            RaisePropertyChanged(TakeProfitPropertyName);
            RaisePropertyChanged(() => TakeProfitAsString);
            RaisePropertyChanged(CurrentPricePropertyName);
            RaisePropertyChanged(() => CurrentPriceAsString);
            RaisePropertyChanged(UsedMarginPropertyName);
            RaisePropertyChanged(() => UsedMarginAsString);
            // Raises the display value and text for whichever profit mode is active, not the raw
            // CurrentProfit property.
            UpdateCurrentProfitDisplayed();
            RaisePropertyChanged(CommissionPropertyName);
            RaisePropertyChanged(() => CommissionAsString);
            RaisePropertyChanged(SwapPropertyName);
            RaisePropertyChanged(() => SwapAsString);
            RaisePropertyChanged(NetPLPropertyName);
            RaisePropertyChanged(() => NetPLAsString);
            RaisePropertyChanged(ExpiredPropertyName);
            RaisePropertyChanged(() => ExpirationAsString);
            RaisePropertyChanged(nameof(Slippage));
            RaisePropertyChanged(nameof(SlippageAsString));
            RaisePropertyChanged(CommentPropertyName);
            RaisePropertyChanged(nameof(IsPosition));
            RaisePropertyChanged(() => IsAsset2LogoVisible);
            RaisePropertyChanged(nameof(IsLadder));
            RaisePropertyChanged(nameof(IsContingentOrderFlag));
            RaisePropertyChanged(nameof(IsOta));
            RaisePropertyChanged(nameof(IsStrategy));
            RaisePropertyChanged(() => OcoCommonId);
            RaisePropertyChanged(() => StrategyInfo);
            RaisePropertyChanged(nameof(IsObd));
        }

        /// <summary>
        /// Refresh set for the net grid; it raises the raw values and not their string forms.
        /// </summary>
        public void UpdateAllNetFields()
        {
            // Unlike the cash and gross refreshes, it also raises ExpirationToolTip.
            RaisePropertyChanged(nameof(IsPosition));
            RaisePropertyChanged(() => MarginCurrency);
            RaisePropertyChanged(() => ProfitCurrency);
            RaisePropertyChanged(OrderIdPropertyName);
            RaisePropertyChanged(() => SymbolName);
            RaisePropertyChanged(() => SymbolDescription);
            RaisePropertyChanged(() => SymbolIsin);
            RaisePropertyChanged(CreatedPropertyName);
            RaisePropertyChanged(() => Modified);
            RaisePropertyChanged(TypeAsStringPropertyName);
            RaisePropertyChanged(() => AmountDecimalValue);
            RaisePropertyChanged(() => MaxVisibleVolumeDecimalValue);
            RaisePropertyChanged(() => VolumeInProfitCurrency);
            RaisePropertyChanged(() => VolumeInProfitCurrencyAsString);
            RaisePropertyChanged(() => PriceFieldValue);
            RaisePropertyChanged(() => StopLimitOrderLimitPrice);
            RaisePropertyChanged(CurrentPricePropertyName);
            // The net grid binds the numeric profit value, so only CurrentProfitDisplayValue is
            // raised for profit.
            RaisePropertyChanged(() => CurrentProfitDisplayValue);
            RaisePropertyChanged(CommissionPropertyName);
            RaisePropertyChanged(SwapPropertyName);
            RaisePropertyChanged(NetPLPropertyName);
            RaisePropertyChanged(UsedMarginPropertyName);
            RaisePropertyChanged(ExpiredPropertyName);
            RaisePropertyChanged(nameof(Slippage));
            RaisePropertyChanged(CommentPropertyName);
            RaisePropertyChanged(() => OcoCommonId);
            RaisePropertyChanged(nameof(IsOneCancelsTheOtherFlag));
            RaisePropertyChanged(nameof(IsLadder));
            RaisePropertyChanged(nameof(IsContingentOrderFlag));
            RaisePropertyChanged(nameof(IsOta));
            RaisePropertyChanged(nameof(IsStrategy));
            RaisePropertyChanged(nameof(ExpirationToolTip));
            RaisePropertyChanged(() => StrategyInfo);
            RaisePropertyChanged(nameof(IsObd));
        }

        /// <summary>
        /// Fixed tab-separated row; MaxVisibleVolume is raw here, while the other exports use the
        /// lot-converted value.
        /// </summary>
        public string ToClipboardString()
        {
            // Layout here is fixed and ignores the cash, gross and net views; no newline is added,
            // so the caller separates rows.
            var sb = new StringBuilder();
            // The raw OrderId is written, so an id of 0 appears as "0".
            sb.Append(OrderId);
            sb.Append("\t");
            sb.Append(CreatedAsString);
            sb.Append("\t");
            sb.Append(ModifiedAsString);
            sb.Append("\t");
            sb.Append(TypeAsString);
            sb.Append("\t");
            sb.Append(AmountDecimalValue);
            sb.Append("\t");
            sb.Append(MaxVisibleVolume);
            sb.Append("\t");
            sb.Append(Symbol?.DisplayName);
            sb.Append("\t");
            sb.Append(SymbolDescription);
            sb.Append("\t");
            sb.Append(SymbolIsin);
            sb.Append("\t");
            sb.Append(PriceAsString);
            sb.Append("\t");
            sb.Append(StopLossAsString);
            sb.Append("\t");
            sb.Append(TakeProfitAsString);
            sb.Append("\t");
            sb.Append(CurrentPriceAsString);
            sb.Append("\t");
            sb.Append(CommissionAsString);
            sb.Append("\t");
            sb.Append(SwapAsString);
            sb.Append("\t");
            sb.Append(CurrentProfitAsString);
            sb.Append("\t");
            sb.Append(Comment);
            return sb.ToString();
        }

        /// <summary>
        /// Column order must match the grid for the chosen view: cash, gross or net. Gross hides
        /// volume and expiry columns for positions, and money columns for orders, unless
        /// showAllColumns is set.
        /// </summary>
        public virtual void AppendToClipboardString(StringBuilder sb, bool isGross, bool isCash = false, bool showAllColumns = false)
        {
            // Cash view: every column is written for positions and orders alike, ending with the
            // comment and no trailing tab.
            if (isCash)
            {
                sb.Append(OrderId);
                sb.Append("\t");
                sb.Append(CreatedAsString);
                sb.Append("\t");
                sb.Append(ModifiedAsString);
                sb.Append("\t");
                sb.Append(TypeAsString);
                sb.Append("\t");
                sb.Append(Symbol?.DisplayName);
                sb.Append("\t");
                sb.Append(SymbolDescription);
                sb.Append("\t");
                sb.Append(SymbolIsin);
                sb.Append("\t");
                sb.Append(AmountDecimalValue);
                sb.Append("\t");
                sb.Append(MaxVisibleVolumeDecimalValue);
                sb.Append("\t");
                sb.Append(VolumeYDecimalValue);
                sb.Append("\t");
                sb.Append(PriceAsString);
                sb.Append("\t");
                sb.Append(StopLimitOrderLimitPriceAsString);
                sb.Append("\t");
                sb.Append(CashAccCommissionAsString);
                sb.Append("\t");
                sb.Append(LockedVolumeAsString);
                sb.Append("\t");
                sb.Append(ExpirationAsString);
                sb.Append("\t");
                sb.Append(SlippageAsString);
                sb.Append("\t");
                sb.Append(Comment);
                return;
            }

            if (isGross)
            {
                sb.Append(OrderId);
                sb.Append("\t");
                sb.Append(CreatedAsString);
                sb.Append("\t");
                sb.Append(ModifiedAsString);
                sb.Append("\t");
                sb.Append(TypeAsString);
                sb.Append("\t");
                sb.Append(AmountDecimalValue);
                sb.Append("\t");
                // A position row omits the visible-volume column and its tab unless showAllColumns
                // is set.
                if (!IsPosition || showAllColumns)
                {
                    sb.Append(MaxVisibleVolumeDecimalValue);
                    sb.Append("\t");
                }
                sb.Append(Symbol?.DisplayName);
                sb.Append("\t");
                sb.Append(SymbolDescription);
                sb.Append("\t");
                sb.Append(SymbolIsin);
                sb.Append("\t");
                sb.Append(PriceAsString);
                sb.Append("\t");
                sb.Append(StopLimitOrderLimitPriceAsString);
                sb.Append("\t");
                sb.Append(StopLossAsString);
                sb.Append("\t");
                sb.Append(TakeProfitAsString);
                sb.Append("\t");
                sb.Append(CurrentPriceAsString);
                sb.Append("\t");
                // The money block (profit-currency volume, profit, commission, rebate, swap, net)
                // appears only for positions or with showAllColumns; each field carries its own
                // trailing tab.
                if (IsPosition || showAllColumns)
                {
                    sb.Append(VolumeInProfitCurrencyAsString);
                    sb.Append("\t");
                    sb.Append(CurrentProfitAsString);
                    sb.Append("\t");
                    sb.Append(CommissionAsString);
                    sb.Append("\t");
                    sb.Append(RebateAsString);
                    sb.Append("\t");
                    sb.Append(SwapAsString);
                    sb.Append("\t");
                    sb.Append(NetPLAsString);
                    sb.Append("\t");
                }
                // In gross mode the margin column closes the money block; when expiry and slippage
                // follow, the tab is added first so no trailing tab remains.
                sb.Append(UsedMarginAsString);
                // For a position without showAllColumns the row ends margin, tab, comment;
                // otherwise it ends margin, expiry, slippage, comment.
                if (!IsPosition || showAllColumns)
                {
                    sb.Append("\t");
                    sb.Append(ExpirationAsString);
                    sb.Append("\t");
                    sb.Append(SlippageAsString);
                }
                sb.Append("\t");
                sb.Append(Comment);
                return;
            }

            // Net view uses OrderIdAsString, so an id of 0 becomes an empty cell and not "0".
            sb.Append(OrderIdAsString);
            sb.Append("\t");
            sb.Append(Symbol?.DisplayName);
            sb.Append("\t");
            sb.Append(SymbolDescription);
            sb.Append("\t");
            sb.Append(SymbolIsin);
            sb.Append("\t");
            sb.Append(CreatedAsString);
            sb.Append("\t");
            sb.Append(ModifiedAsString);
            sb.Append("\t");
            sb.Append(TypeAsString);
            sb.Append("\t");
            sb.Append(AmountDecimalValue);
            sb.Append("\t");
            sb.Append(MaxVisibleVolumeDecimalValue);
            sb.Append("\t");
            sb.Append(PriceAsString);
            sb.Append("\t");
            sb.Append(StopLimitOrderLimitPriceAsString);
            sb.Append("\t");
            sb.Append(CurrentPriceAsString);
            sb.Append("\t");
            // The net view has no rebate column and writes the money block only with
            // showAllColumns, for positions and orders alike.
            if (showAllColumns)
            {
                sb.Append(VolumeInProfitCurrencyAsString);
                sb.Append("\t");
                sb.Append(CurrentProfitAsString);
                sb.Append("\t");
                sb.Append(CommissionAsString);
                sb.Append("\t");
                sb.Append(SwapAsString);
                sb.Append("\t");
                sb.Append(NetPLAsString);
                sb.Append("\t");
            }
            // Margin, expiry and slippage are always written in the net view, ending with the
            // comment and no trailing tab.
            sb.Append(UsedMarginAsString);
            sb.Append("\t");
            sb.Append(ExpirationAsString);
            sb.Append("\t");
            sb.Append(SlippageAsString);
            sb.Append("\t");
            sb.Append(Comment);
        }

        /// <summary>
        /// Sort key that puts positions (1) ahead of pending orders (3).
        /// </summary>
        public int MainSortOrder { get { return Type == OrderType.Position ? 1 : 3; } }

        private DateTime? _trailingStopLastModifiedTime;
        /// <summary>
        /// Stored and raised only; nothing in this class reads it.
        /// </summary>
        public DateTime? TrailingStopLastModifiedTime
        {
            get
            {
                return _trailingStopLastModifiedTime;
            }

            set
            {
                if (_trailingStopLastModifiedTime == value)
                {
                    return;
                }

                _trailingStopLastModifiedTime = value;
                RaisePropertyChanged(() => TrailingStopLastModifiedTime);
            }
        }

        private int _trailingStopLevel;
        /// <summary>
        /// Like TrailingStopLastModifiedTime, this is set from outside and only raised here.
        /// </summary>
        public int TrailingStopLevel
        {
            get
            {
                return _trailingStopLevel;
            }

            set
            {
                if (_trailingStopLevel == value)
                {
                    return;
                }

                _trailingStopLevel = value;
                RaisePropertyChanged(() => TrailingStopLevel);
            }
        }

        protected bool _isOneClickTrading;
        [ObsoleteAttribute]
        public virtual bool IsOneClickTrading
        {
            get { return _isOneClickTrading; }
            set
            {
                _isOneClickTrading = value;
                RaisePropertyChanged(() => IsOneClickTrading);
            }
        }



        #endregion
        #endregion

        #region Clicked Commands
        /// <summary>
        /// Command properties are settable so an owner can replace them; the fields are first
        /// filled in InitDelegateCommands.
        /// </summary>
        private DelegateCommand<string> _reverseClickCmd;
        public DelegateCommand<string> ReverseClickCmd
        {
            get { return _reverseClickCmd; }
            set { _reverseClickCmd = value; }
        }

        private DelegateCommand _reverseDblClickCmd;
        public DelegateCommand ReverseDblClickCmd
        {
            get { return _reverseDblClickCmd; }
            set { _reverseDblClickCmd = value; }
        }

        private DelegateCommand _resetStopLossClickCmd;
        public DelegateCommand ResetStopLossClickCmd
        {
            get { return _resetStopLossClickCmd; }
            set { _resetStopLossClickCmd = value; }
        }

        private DelegateCommand _resetStopLossDblClickCmd;
        public DelegateCommand ResetStopLossDblClickCmd
        {
            get { return _resetStopLossDblClickCmd; }
            set { _resetStopLossDblClickCmd = value; }
        }

        private DelegateCommand _resetTakeProfitClickCmd;
        public DelegateCommand ResetTakeProfitClickCmd
        {
            get { return _resetTakeProfitClickCmd; }
            set { _resetTakeProfitClickCmd = value; }
        }

        private DelegateCommand _resetTakeProfitDblClickCmd;
        public DelegateCommand ResetTakeProfitDblClickCmd
        {
            get { return _resetTakeProfitDblClickCmd; }
            set { _resetTakeProfitDblClickCmd = value; }
        }

        private DelegateCommand<string> _closeOrderClickCmd;
        public DelegateCommand<string> CloseOrderClickCmd
        {
            get { return _closeOrderClickCmd; }
            set { _closeOrderClickCmd = value; }
        }

        private DelegateCommand _closeOrderDblClickCmd;
        public DelegateCommand CloseOrderDblClickCmd
        {
            get { return _closeOrderDblClickCmd; }
            set { _closeOrderDblClickCmd = value; }
        }

        /// <summary>
        /// The mouse commands have private setters and are created once in InitDelegateCommands.
        /// </summary>
        public DelegateCommand MouseEnterButtonCommand { get; private set; }
        public DelegateCommand MouseLeaveButtonCommand { get; private set; }
        #endregion

        #region Methods

        private void InitDelegateCommands()
        {
            _reverseClickCmd = new DelegateCommand<string>(OnReverseClickCmd);
            _reverseDblClickCmd = new DelegateCommand(OnReverseDblClickCmd);
            _resetStopLossClickCmd = new DelegateCommand(OnResetStopLossClickCmd);
            _resetStopLossDblClickCmd = new DelegateCommand(OnResetStopLossDblClickCmd);
            _resetTakeProfitClickCmd = new DelegateCommand(OnResetTakeProfitClickCmd);
            _resetTakeProfitDblClickCmd = new DelegateCommand(OnResetTakeProfitDblClickCmd);
            _closeOrderClickCmd = new DelegateCommand<string>(OnCloseOrderClickCmd);
            _closeOrderDblClickCmd = new DelegateCommand(OnCloseOrderDblClickCmd);
            MouseEnterButtonCommand = new DelegateCommand(OnMouseEnterButtonCommand);
            MouseLeaveButtonCommand = new DelegateCommand(OnMouseLeaveButtonCommand);
        }

        /// <summary>
        /// A single click passes false for the double-click flag, along with the command parameter
        /// from the binding.
        /// </summary>
        private void OnReverseClickCmd(string commandParameter)
        {
            ReverseOrderPressed?.Invoke(Model, false, commandParameter);
        }

        /// <summary>
        /// A double-click passes true and no parameter, so handlers receive the delegate's default
        /// of null.
        /// </summary>
        private void OnReverseDblClickCmd()
        {
            ReverseOrderPressed?.Invoke(Model, true);
        }

        private void OnResetStopLossClickCmd()
        {
            // Reset is skipped when the level is exactly 0; a null level still passes, since null
            // != 0.
            if (ResetStopLossPressed != null && StopLoss != 0)
                ResetStopLossPressed.Invoke(Model, false);
        }

        private void OnResetStopLossDblClickCmd()
        {
            if (ResetStopLossPressed != null && StopLoss != 0)
                ResetStopLossPressed.Invoke(Model, true);
        }

        private void OnResetTakeProfitClickCmd()
        {
            // Same guard as stop loss: 0 skips, null passes.
            if (ResetTakeProfitPressed != null && TakeProfit != 0)
                ResetTakeProfitPressed.Invoke(Model, false);
        }

        private void OnResetTakeProfitDblClickCmd()
        {
            if (ResetTakeProfitPressed != null && TakeProfit != 0)
                ResetTakeProfitPressed.Invoke(Model, true);
        }

        /// <summary>
        /// Close commands mirror the reverse commands: false plus the parameter on click, true
        /// without a parameter on double-click.
        /// </summary>
        private void OnCloseOrderClickCmd(string commandParameter)
        {
            CloseOrderPressed?.Invoke(Model, false, commandParameter);
        }

        private void OnCloseOrderDblClickCmd()
        {
            CloseOrderPressed?.Invoke(Model, true);
        }

        /// <summary>
        /// Hover commands report true on enter and false on leave; with no subscriber nothing
        /// happens.
        /// </summary>
        private void OnMouseEnterButtonCommand()
        {
            IsMouseOnButtonChanged?.Invoke(true);
        }

        private void OnMouseLeaveButtonCommand()
        {
            IsMouseOnButtonChanged?.Invoke(false);
        }

        #endregion Methods

        #region Events
        public delegate void ModifyOrderHandler(Order order, double newValue, bool isPendingPrice, bool isSl, bool isTp, bool isMoveSlTpAtOnce);
        public delegate void CloseModifyOrderHandler(Order order, bool isDblCkick);
        /// <summary>
        /// The optional commandParameter defaults to null, which is what the double-click
        /// invocations pass.
        /// </summary>
        public delegate void CloseModifyOrderHandlerEx(Order order, bool isDblCkick, string commandParameter = null);
        public delegate void ShowModifyOrCloseOrderDialogHandler(Order order);
        /// <summary>
        /// Handlers receive the Model, not this view model.
        /// </summary>
        public event CloseModifyOrderHandlerEx CloseOrderPressed;
        public event CloseModifyOrderHandler ResetTakeProfitPressed;
        public event CloseModifyOrderHandler ResetStopLossPressed;
        public event CloseModifyOrderHandlerEx ReverseOrderPressed;
        public event Action<bool> IsMouseOnButtonChanged;

        public delegate string GetStrategyInfoHandler(OrderViewModel orderVm);
        public delegate void OrderVmHandler(OrderViewModel orderVm);
        public delegate void OrderIdHandler(long orderId);
        /// <summary>
        /// These are delegate properties, not events, so assigning one replaces any earlier
        /// handler; each call site checks for null, so an unset callback just skips its work.
        /// </summary>
        public GetStrategyInfoHandler GetStrategyInfoCallBack { get; set; }
        public OrderVmHandler SetFirstOtaOrderCallBack { get; set; }
        public OrderIdHandler UpdateOrderStrategyInfoCallBack { get; set; }
        #endregion Events

        #region Commands
        public string CloseOrder
        {
            get
            {
                // Orders get the close-order label and positions the close-position label; the
                // text is read again when UpdateLanguage raises it.
                if (!IsPosition)
                    return LocalizeDictionary.GetLocalizedString("Strings", "closeOrder");
                return LocalizeDictionary.GetLocalizedString("Strings", "closeTradePosition");
            }
        }
        #endregion Commands

        /// <summary>
        /// Only the strings built from localized resources need raising after a language switch.
        /// </summary>
        public void UpdateLanguage()
        {
            RaisePropertyChanged(() => CashAccCommissionTooltip);
            RaisePropertyChanged(nameof(CloseOrder));
            UpdateStrategyInfo();
        }

        /// <summary>
        /// Raises the currency codes and logo visibility so the asset icons rebind; nothing is
        /// recomputed here.
        /// </summary>
        public void UpdateAssetLogos()
        {
            RaisePropertyChanged(() => MarginCurrency);
            RaisePropertyChanged(() => ProfitCurrency);
            RaisePropertyChanged(() => IsAssetLogosVisible);
        }

        public void UpdateAsset2LogoVisibility()
        {
            RaisePropertyChanged(() => IsAsset2LogoVisible);
        }

        /// <summary>
        /// Read from config on every access; the view sees a config change only when
        /// UpdateAssetLogos raises it.
        /// </summary>
        public bool IsAssetLogosVisible => Config.Instance.MiscellaneousConfig.ShowAssetIcons;

        /// <summary>
        /// Shown when enabled in config or when the symbol requires it; Symbol is assumed non-null
        /// here.
        /// </summary>
        public bool IsAsset2LogoVisible => Config.Instance.MiscellaneousConfig.ShowStocksAsset2Icons || Symbol.IsAsset2LogoRequired();
    }
}
