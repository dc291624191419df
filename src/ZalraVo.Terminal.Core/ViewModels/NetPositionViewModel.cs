/*
 * Turns a server net position into a row for the order grid. Init copies the position's volume,
 * settlement price, side, fees, per-side volumes and prices into the inherited order properties
 * and private fields. It formats the open-price strings once and then raises change notifications
 * for the dependent columns. Live quotes arrive later through SetCurrentPrice, which stores the
 * buy and sell current prices and re-notifies the columns that depend on quotes. The profit
 * properties recompute from those prices against the settlement price on each read, and
 * AppendToClipboardString writes the same values as one tab-separated row.
 */
using System;
using System.Linq;
using System.Text;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.DataModel.Extensions;

namespace ZalraVo.Terminal.Core.ViewModels
{
    public class NetPositionViewModel : OrderViewModel
    {
        private string _typeAsString;
        private double _buyVolume;
        private double _sellVolume;
        private string _buyPriceAsString;
        private string _sellPriceAsString;
        private string _netPriceAsString;
        private decimal? _buyCurrentPrice;
        private decimal? _sellCurrentPrice;
        private double _settlementPrice;
        private double? _currentBestPrice;
        private DateTime? _posCreated;
        private double? _profit;
        private double? _margin;

        /// <summary>
        /// Marks the row as a calculated position with id 0; Init replaces the id only when the
        /// position carries a numeric one.
        /// </summary>
        public NetPositionViewModel(Order model)
            : base(model)
        {
            Type = OrderType.Position;
            Status = OrderStatus.Calculated;
            OrderId = 0;
        }

        /// <summary>
        /// Starts from a new Order, so inherited properties that Init does not set keep that
        /// order's defaults.
        /// </summary>
        public NetPositionViewModel(NetPosition position)
            : this(new Order())
        {
            Init(position);
        }

        /// <summary>
        /// Can be called again on the same instance to refresh it; OrderId keeps its previous value
        /// when the new PosID is null or not a whole number.
        /// </summary>
        public void Init(NetPosition position)
        {
            Amount = (decimal)position.Volume;
            Price = (decimal)position.SettlementPrice;
            // A flat position (volume 0) is shown as a buy whatever side the server sent, and its
            // type text further down is empty.
            Side = position.Volume == 0 ? OrderSide.Buy : position.Side;
            IsUnknownSymbol = position.IsUnknownSymbol;
            Symbol = position.Symbol;
            Commission = (decimal)position.Commission;
            Swap = (decimal)position.Swap;

            Modified = position.PosModified;
            // Kept as the server gave them, for the rows of a daily account snapshot. A buy
            // position closes at the best bid, a sell position at the best ask.
            _settlementPrice = position.SettlementPrice;
            // Uses the server's side, not the Side set above, so a flat position reported as a
            // sell still takes the ask.
            _currentBestPrice = position.Side == OrderSide.Buy ? position.CurrentBestBid : position.CurrentBestAsk;
            _posCreated = position.PosCreated;
            _profit = position.Profit;
            _margin = position.Margin;

            long id;
            // TryParse leaves OrderId unchanged for a non-numeric id such as "12a".
            if (position.PosID != null && long.TryParse(position.PosID, out id))
                OrderId = id;

            _typeAsString = position.Volume == 0 ? string.Empty : Side.ToString();
            _buyVolume = position.BuyVolume;
            _sellVolume = position.SellVolume;
            // These strings are built only here, so later calls to SetCurrentPrice do not change
            // them.
            _buyPriceAsString = SymbolExtension.NetOpenPriceToFormatString(Symbol, position.BuyPrice, true);
            _sellPriceAsString = SymbolExtension.NetOpenPriceToFormatString(Symbol, position.SellPrice);
            // Sell comes first, as in NetAmountAsString, whereas NetCurrentPriceAsString puts the
            // buy price first.
            _netPriceAsString = $"{_sellPriceAsString} / {_buyPriceAsString}";
            // Runs after all fields are assigned, because listeners read the new values as soon as
            // each notification fires.
            UpdateNetSymbolFields();
        }

        private void UpdateVolumePriceFields()
        {
            RaisePropertyChanged(TypeAsStringPropertyName);
            RaisePropertyChanged(nameof(BuyAmountAsString));
            RaisePropertyChanged(nameof(SellAmountAsString));
            RaisePropertyChanged(nameof(BuyPriceAsString));
            RaisePropertyChanged(nameof(SellPriceAsString));
            RaisePropertyChanged(nameof(NetPriceAsString));
        }

        private void UpdateNetSymbolFields()
        {
            RaisePropertyChanged(nameof(AmountDecimalValue));
            RaisePropertyChanged(nameof(SymbolName));
            RaisePropertyChanged(nameof(SymbolDescription));
            RaisePropertyChanged(nameof(MarginCurrency));
            RaisePropertyChanged(nameof(ProfitCurrency));
            RaisePropertyChanged(nameof(PriceAsString));
            RaisePropertyChanged(nameof(StopLossAsString));
            RaisePropertyChanged(nameof(TakeProfitAsString));
            RaisePropertyChanged(nameof(CurrentPriceAsString));
            RaisePropertyChanged(nameof(CommissionAsString));
            RaisePropertyChanged(nameof(SlippageAsString));
            RaisePropertyChanged(nameof(BuyCurrentPriceAsString));
            RaisePropertyChanged(nameof(SellCurrentPriceAsString));
            RaisePropertyChanged(nameof(NetCurrentPriceAsString));
            UpdateVolumePriceFields();
            RaisePropertyChanged(nameof(VolumeInProfitCurrencyAsString));
            RaisePropertyChanged(nameof(IsAsset2LogoVisible));
        }

        public override string TypeAsString => _typeAsString;

        /// <summary>
        /// Notifies only when a price changes; the nullable comparison treats null against null as
        /// equal, so repeated empty quotes raise no events. The displayed profit is refreshed here
        /// only outside deposit-currency mode.
        /// </summary>
        public void SetCurrentPrice(decimal? buyCurrent, decimal? sellCurrent)
        {
            if (_buyCurrentPrice != buyCurrent || _sellCurrentPrice != sellCurrent)
            {
                _buyCurrentPrice = buyCurrent;
                _sellCurrentPrice = sellCurrent;
                RaisePropertyChanged(nameof(BuyCurrentPriceAsString));
                RaisePropertyChanged(nameof(SellCurrentPriceAsString));
                RaisePropertyChanged(nameof(NetCurrentPriceAsString));
                RaisePropertyChanged(nameof(VolumeInProfitCurrency));
                RaisePropertyChanged(nameof(VolumeInProfitCurrencyAsString));
                if (ProfitLossDisplayMode != ProfitLossDisplayMode.InDepositCurrency)
                {
                    UpdateCurrentProfitDisplayed();
                }
            }
        }

        public string BuyCurrentPriceAsString => _buyCurrentPrice == null ? string.Empty : Symbol.PriceToFormatString(_buyCurrentPrice);
        public string SellCurrentPriceAsString => _sellCurrentPrice == null ? string.Empty : Symbol.PriceToFormatString(_sellCurrentPrice);
        /// <summary>
        /// Buy first, then sell; before any quote both parts are empty and the cell reads " / ".
        /// </summary>
        public string NetCurrentPriceAsString => $"{BuyCurrentPriceAsString} / {SellCurrentPriceAsString}";
        public string NetAmountAsString => $"{SellAmountAsString} / {BuyAmountAsString}";
        public string SellAmountAsString => $"{Symbol.VolumeToLotQtyFormatString(_sellVolume)}";
        public string BuyAmountAsString => $"{Symbol.VolumeToLotQtyFormatString(_buyVolume)}";

        /// <summary>
        /// Re-notifies only the two amount strings; the current-price strings are notified by
        /// SetCurrentPrice.
        /// </summary>
        public void UpdateNetCurrentPriceAsString()
        {
            RaisePropertyChanged(nameof(SellAmountAsString));
            RaisePropertyChanged(nameof(BuyAmountAsString));
        }

        public string BuyPriceAsString => _buyPriceAsString;
        public string SellPriceAsString => _sellPriceAsString;
        public string NetPriceAsString => _netPriceAsString;
        public bool IsSupportedNetPrice => true;

        public double SettlementPrice => _settlementPrice;
        public string SettlementPriceAsString => Symbol.PriceToFormatString(_settlementPrice);
        public double? CurrentBestPrice => _currentBestPrice;
        public string CurrentBestPriceAsString => Symbol.PriceToFormatString(_currentBestPrice);
        public string AmountAsString => Symbol.VolumeToLotQtyFormatString((double)Amount);
        public DateTime? PosCreated => _posCreated;
        /// <summary>
        /// Treats DateTime.MinValue like null, so an unset creation time gives an empty cell.
        /// </summary>
        public string PosCreatedAsString => _posCreated != null && _posCreated > DateTime.MinValue ? _posCreated.Value.ToString(DateTimeFormat) : string.Empty;
        public DateTime? PosModified => Modified;
        public string PosModifiedAsString => ModifiedAsString;
        public double? Profit => _profit;
        public double? Margin => _margin;

        /// <summary>
        /// The position's profit with its commission and swap, as the snapshot's total P/L adds
        /// them up for the account; no profit gives no value.
        /// </summary>
        public double? NetProfitLoss => _profit + (double)Commission.GetValueOrDefault() + (double)Swap.GetValueOrDefault();
        /// <summary>
        /// Reads true only for limit rows; the constructor sets Type to Position, so this stays
        /// false unless Type changes, although the setter still stores and notifies the flag.
        /// </summary>
        public override bool IsOneClickTrading { get => Type == OrderType.Limit && _isOneClickTrading; set { _isOneClickTrading = value; RaisePropertyChanged(nameof(IsOneClickTrading)); } }
        public bool IsLimitNetPosition { get => Type == OrderType.Limit; }
        /// <summary>
        /// Buy rows use the buy quote when one exists; every other case, including a buy row with
        /// no buy quote, uses the sell quote. For example, Amount 2 at 1.25 gives 2.50, and with no
        /// quote at all the result is null.
        /// </summary>
        public override decimal? VolumeInProfitCurrency => Side == OrderSide.Buy && _buyCurrentPrice != null ? _buyCurrentPrice * Amount : _sellCurrentPrice != null ? _sellCurrentPrice * Amount : (decimal?)null;
        /// <summary>
        /// Price is the settlement price set by Init. Buy rows gain when the buy quote is above it,
        /// sell rows when the sell quote is below it, and the result is floored to the profit
        /// currency's precision. For example, (1.1050 − 1.1000) × 1000 = 5.0 becomes 5.00 at 2
        /// digits.
        /// </summary>
        public override decimal? CurrentProfitInProfitCurrency => Price != null
            ? Side == OrderSide.Buy && _buyCurrentPrice != null
                ? RoundingTools.Floor((_buyCurrentPrice - Price).Value * Amount, (Symbol ?? Symbol.Default).ProfitCurrencyPrecision)
                : _sellCurrentPrice != null
                    ? RoundingTools.Floor((Price - _sellCurrentPrice).Value * Amount, (Symbol ?? Symbol.Default).ProfitCurrencyPrecision)
                    : (decimal?)null
            : (decimal?)null;

        public override decimal? CurrentProfitInPoints
        {
            get
            {
                if (Price == null)
                    return null;

                // With precision 5, a move of 0.0012 gives 0.0012 × 100000 = 120 points; a missing
                // symbol uses precision 0, which makes the factor 1. Math.Round on decimal rounds
                // halves to even.
                var pointsFactor = (decimal)Math.Pow(10, Symbol?.Precision ?? 0);
                return Side == OrderSide.Buy && _buyCurrentPrice != null ? Math.Round((_buyCurrentPrice - Price).Value * pointsFactor) : _sellCurrentPrice != null
                    ? Math.Round((Price - _sellCurrentPrice).Value * pointsFactor) : (decimal?)null;
            }
        }

        /// <summary>
        /// Gives a fraction, not a percentage: a buy quote of 1.10 over a price of 1.00 gives 1.10
        /// / 1.00 − 1 = 0.1000 after flooring to 4 decimals. A zero price returns null, which
        /// avoids dividing by zero.
        /// </summary>
        public override decimal? CurrentProfitInPercent => Price != null && Price != 0
            ? Side == OrderSide.Buy && _buyCurrentPrice != null ? RoundingTools.Floor(_buyCurrentPrice.Value / Price.Value - 1, 4) : _sellCurrentPrice != null
            ? RoundingTools.Floor(1 - _sellCurrentPrice.Value / Price.Value, 4) : (decimal?)null : (decimal?)null;

        /// <summary>
        /// Appends one tab-separated row with no trailing tab or newline: 17 cells, or 21 when
        /// showAllColumns adds created, max visible, expiration and slippage. The amount and price
        /// cells hold the combined sell / buy strings.
        /// </summary>
        public override void AppendToClipboardString(StringBuilder sb, bool isGross, bool isCash = false, bool showAllColumns = false)
        {
            // COLUMN: ID
            sb.Append(OrderIdAsString);
            sb.Append("\t");

            // COLUMN: SYMBOL
            sb.Append(Symbol?.DisplayName);
            // The tab is written even when a null symbol leaves the cell empty, so later cells
            // stay in their columns.
            sb.Append("\t");

            // COLUMN: DESCRIPTION
            sb.Append(SymbolDescription);
            sb.Append("\t");

            // COLUMN: ISIN
            sb.Append(SymbolIsin);
            sb.Append("\t");

            // COLUMN: CREATED
            if (showAllColumns)
            {
                sb.Append(CreatedAsString);
                sb.Append("\t");
            }

            // COLUMN: MODIFIED
            sb.Append(ModifiedAsString);
            sb.Append("\t");

            // COLUMN: ORDER
            sb.Append(TypeAsString);
            sb.Append("\t");

            // COLUMN: AMOUNT
            sb.Append(NetAmountAsString);
            sb.Append("\t");

            // COLUMN: MAX VISIBLE
            if (showAllColumns)
            {
                sb.Append(MaxVisibleVolumeDecimalValue);
                sb.Append("\t");
            }

            // COLUMN: PRICE
            sb.Append(NetPriceAsString);
            sb.Append("\t");

            // COLUMN: S/L
            sb.Append(StopLimitOrderLimitPriceAsString);
            sb.Append("\t");

            // COLUMN: CURRENT PRICE
            sb.Append(NetCurrentPriceAsString);
            sb.Append("\t");

            // COLUMN: PROFIT V
            sb.Append(VolumeInProfitCurrencyAsString);
            sb.Append("\t");

            // COLUMN: PROFIT
            sb.Append(CurrentProfitAsString);
            sb.Append("\t");

            // COLUMN: COMMISSION
            sb.Append(CommissionAsString);
            sb.Append("\t");

            // COLUMN: SWAP
            sb.Append(SwapAsString);
            sb.Append("\t");

            // COLUMN: PL NET
            sb.Append(NetPLAsString);
            sb.Append("\t");

            // COLUMN: MARGIN
            sb.Append(UsedMarginAsString);
            sb.Append("\t");

            // COLUMN: EXPIRATION
            if (showAllColumns)
            {
                sb.Append(ExpirationAsString);
                sb.Append("\t");

                // COLUMN: SLIPPAGE
                sb.Append(SlippageAsString);
                sb.Append("\t");
            }

            // COLUMN: COMMENT
            sb.Append(Comment);
        }
    }
}
