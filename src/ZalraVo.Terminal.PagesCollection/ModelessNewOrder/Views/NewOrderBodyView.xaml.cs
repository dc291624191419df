/*
 * Code-behind for the body of a new-order form, built from DevExpress spin editors for the pending
 * price, the stop-limit limit price, stop loss, take profit and two slippage values. Configuration
 * sets up each editor's range, step and mask, then the view turns edits into events for its owner
 * and takes values back through setters. Feed ticks pushed in through OnTickArrived are kept in
 * one shared field. The spin handlers use that tick to start a zero price at the best bid or ask.
 * The market slippage tooltip uses it to convert slippage into the other unit, while the stop
 * slippage tooltip converts against the pending price instead.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DevExpress.Xpf.Editors;
using Infragistics.Windows.Editors;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.PagesCollection.OrderDialog;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.PagesCollection.ModelessNewOrder.Views
{
    /// <summary>
    /// Interaction logic for NewOrderBodyView.xaml
    /// </summary>
    public partial class NewOrderBodyView : UserControl
    {
        /// <summary>
        /// Upper bound given to every stop-level spin editor, whatever unit it is in.
        /// </summary>
        public const decimal MaxSpinValue = 1000000000;
        /// <summary>
        /// Most recent feed tick; null until the first OnTickArrived or after ResetLastTick, and
        /// while null every price spin is blocked.
        /// </summary>
        private FeedTick _lastTick;
        internal StopLevelType StopLevelType { get; set; }
        /// <summary>
        /// Integer display of up to eight digits, matching the 99999999 maximum used for pip
        /// slippage.
        /// </summary>
        internal static string SlippageInPipsFormat = "#######0";
        /// <summary>
        /// The .NET "%" specifier multiplies by 100, so a stored 0.0125 is shown as "1.25 %" and
        /// the maximum of 1 as "100.00 %".
        /// </summary>
        internal static string SlippageInPercentFormat = "##0.00 %";
        internal Symbol Symbol { get; set; }
        /// <summary>
        /// Last text written to the market slippage tooltip box, kept so that per-tick refreshes
        /// only touch the box when the text changes.
        /// </summary>
        private string _prevSlippageForMarketToolTip;


        public event OrderParameterPriceChangedHandler OrderParameterPriceChanged;
        public event OrderParameterPriceChangedHandler StopLimitOrderLimitPriceChanged;
        public event Action<double, double> OnTpSlChanged;
        public event Action TimeInForceChanged;
        public event Action<double> SlippageForMarketChanged;
        public event Action<double> SlippageForStopChanged;
        public event Action StopLossToolTipOpeningEvent;
        public event Action TakeProfitToolTipOpeningEvent;

        public NewOrderBodyView()
        {

            // Must run before any named control below is touched, because those fields are created
            // by it.
            InitializeComponent();

            expirationTime.Format = TimeCommon.DateTimeOutputFormat;

            // Read once here; SetSpinBackGround reads the config value directly rather than this
            // property.
            StopLevelType = Config.Instance.Trading.StopLevelType;
            hiddenCheckbox.IsEnabled = true;
            icebergCheckbox.IsEnabled = true;
            InitializeSlippageControls(Config.Instance.Trading.SlippageType);
        }

        public void OnTickArrived(FeedTick tick)
        {
            _lastTick = tick;
            // Market slippage conversion depends on the tick, so each new tick refreshes that
            // tooltip.
            SetMarketSlippageToolTip();
        }

        public void ResetLastTick()
        {
            _lastTick = null;
        }

        /// <summary>
        /// Applies the same unit setup to both the TP and SL editors; a StopLevelType not listed
        /// leaves both editors as they were.
        /// </summary>
        internal void InitializeStopLevelSpinBoxes(Symbol symbol, AccountState accountState)
        {
            switch (StopLevelType)
            {
                case StopLevelType.InPrice:
                    InitializeSpinBox2InPrice(spinTP2, symbol);
                    InitializeSpinBox2InPrice(spinSL2, symbol);
                    break;
                case StopLevelType.InPoints:
                    InitializeStopLevelSpinBox2ByPoints(spinTP2);
                    InitializeStopLevelSpinBox2ByPoints(spinSL2);
                    break;
                case StopLevelType.InProfit:
                    InitializeStopLevelSpinBox2ByProfit(spinTP2, accountState);
                    // The false flag selects the stop-loss background brush instead of the
                    // take-profit one.
                    InitializeStopLevelSpinBox2ByProfit(spinSL2, accountState, false);
                    break;
            }
        }

        internal void InitializeSpinBox2InPrice(SpinEdit spin, Symbol symbol)
        {
            if (symbol == null)
            {
                // Without a symbol, precision comes from Symbol.Default.
                symbol = Symbol.Default;
            }

            spin.Background = null;
            spin.MinValue = 0;
            spin.MaxValue = MaxSpinValue;
            // Step is one unit of the last price digit: precision 5 gives 1 / 10^5 = 0.00001, with
            // mask "F5".
            spin.Increment = 1 / (decimal)Math.Pow(10, symbol.Precision);
            spin.Mask = "F" + symbol.Precision;
            spin.Value = new decimal(123123, 0, 0, false, 3);
            spin.Value = 0;
            spin.EditValue = 0;
        }

        private void InitializeStopLevelSpinBox2ByPoints(SpinEdit spin)
        {
            spin.Background = null;
            spin.MinValue = 0;
            spin.MaxValue = MaxSpinValue;
            spin.Increment = 1;
            spin.Mask = "F0";
            spin.Value = 0;
            spin.EditValue = 0;
        }

        /// <summary>
        /// isTp only selects which background brush is used; range and step are the same for both
        /// editors.
        /// </summary>
        private void InitializeStopLevelSpinBox2ByProfit(SpinEdit spin, AccountState accountState, bool isTp = true)
        {
            SetSpinBackGround(spin, isTp);
            spin.MinValue = 0;
            spin.MaxValue = MaxSpinValue;
            spin.Increment = 1;
            // With no account state the mask is left as it was, so the previous number of decimals
            // stays.
            if (accountState != null)
            {
                spin.Mask = "F" + accountState.DepoCurrencyPrecision;
            }

            spin.Value = new decimal(123123, 0, 0, false, 3);
            spin.Value = 0;
            spin.EditValue = 0;
        }

        internal void SetSlTpBackGround()
        {
            SetSpinBackGround(spinSL2, false);
            SetSpinBackGround(spinTP2);
        }

        /// <summary>
        /// Only profit mode colours the editors; in that mode, if the resource is not found, the
        /// old background stays instead of being cleared.
        /// </summary>
        private void SetSpinBackGround(SpinEdit spin, bool isTp = true)
        {
            if (Config.Instance.Trading.StopLevelType == StopLevelType.InProfit)
            {
                var brush = isTp ? TryFindResource("TpBackgroundInProfit") as Brush : TryFindResource("SlBackgroundInProfit") as Brush;
                if (brush != null)
                {
                    spin.Background = brush;
                    return;
                }
            }
            else
            {
                spin.Background = null;
            }
        }

        internal void InitializeSlippageControls(SlippageType slippageType)
        {
            InitializeSpinSlippage(spinSlippageForMarket, slippageType);
            InitializeSpinSlippage(spinSlippageForStop, slippageType);
        }

        private void InitializeSpinSlippage(SpinEdit spin, SlippageType slippageType)
        {
            // 99999999 pips is the largest value the eight-digit pips mask can show.
            var maxVolumeInPoints = 99999999;
            // A fraction, so 1 means 100 % once shown through the percent format.
            var maxPercent = 1;

            switch (slippageType)
            {
                case SlippageType.InPips:
                    spin.MinValue = 0;
                    spin.MaxValue = maxVolumeInPoints;
                    spin.Increment = 1;
                    spin.MaskUseAsDisplayFormat = true;
                    spin.MaskType = MaskType.Numeric;
                    spin.Mask = SlippageInPipsFormat;
                    break;
                case SlippageType.InPercent:
                    spin.MinValue = 0;
                    spin.MaxValue = maxPercent;
                    // 0.0001 as a fraction steps the display by 0.01 %.
                    spin.Increment = 0.0001M;
                    spin.MaskUseAsDisplayFormat = true;
                    spin.MaskType = MaskType.Numeric;
                    spin.Mask = SlippageInPercentFormat;
                    break;
            }
        }

        /// <summary>
        /// Switches an editor to whole-number steps and zero; its range is left untouched.
        /// </summary>
        internal void ResetSpinBox2(SpinEdit spin)
        {
            spin.Increment = 1;
            spin.Mask = "F0";
            spin.Value = 0;
            spin.EditValue = 0;
        }

        private void SpinPending2_OnEditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            OrderParameterPriceChanged?.Invoke(spinPending2.Value);
            // The stop slippage tooltip converts against the pending price, so it must be
            // refreshed whenever that price changes.
            SetStopSlippageToolTip();
        }

        internal void SetPendingPriceValue(decimal newPrice)
        {
            spinPending2.Value = newPrice;
        }

        private void SpinPending2_OnSpin(object sender, SpinEventArgs e)
        {
            SpinEdit spinEdit = sender as SpinEdit;

            // With no tick yet, or a sender that is not a SpinEdit, the spin is marked handled and
            // the value stays put.
            if ((_lastTick == null) || (spinEdit == null))
            {
                e.Handled = true;
                return;
            }

            // Only an empty price is seeded: spinning up starts from the best ask, spinning down
            // from the best bid, and a missing side leaves zero.
            if (spinEdit.Value == 0)
            {
                if (e.IsSpinUp)
                {
                    if (_lastTick.BestAskPrice != null)
                        spinEdit.Value = (decimal)_lastTick.BestAskPrice;
                }
                else
                {
                    if (_lastTick.BestBidPrice != null)
                        spinEdit.Value = (decimal)_lastTick.BestBidPrice;
                }
            }
        }

        private void SpinLimitPrice2_OnEditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            StopLimitOrderLimitPriceChanged?.Invoke(spinLimitPrice2.Value);
        }

        internal void SetStopLimitOrderLimitPriceValue(decimal newPrice)
        {
            spinLimitPrice2.Value = newPrice;
        }

        private void SpinSL2_OnEditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            // Both values are sent together, take profit first, so listeners see the full pair
            // whichever editor changed.
            OnTpSlChanged?.Invoke((double)spinTP2.Value, (double)spinSL2.Value);
        }

        private void SpinSL2_OnSpin(object sender, SpinEventArgs e)
        {
            // The tick check also blocks spinning in points or profit mode, though seeding below
            // happens only in price mode.
            if ((_lastTick == null))
            {
                e.Handled = true;
                return;
            }

            // In price mode a zero stop is seeded from the book like the pending price; other
            // modes just step from zero.
            if (StopLevelType == StopLevelType.InPrice && spinSL2.Value == 0)
            {
                if (e.IsSpinUp)
                {
                    if (_lastTick.BestAskPrice != null)
                        spinSL2.Value = (decimal)_lastTick.BestAskPrice;
                }
                else
                {
                    if (_lastTick.BestBidPrice != null)
                        spinSL2.Value = (decimal)_lastTick.BestBidPrice;
                }
            }
        }

        internal void SetStopLossValue(decimal newPrice)
        {
            spinSL2.Value = newPrice;
        }

        private void SpinTP2_OnEditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            OnTpSlChanged?.Invoke((double)spinTP2.Value, (double)spinSL2.Value);
        }

        internal void SetTakeProfitValue(decimal newPrice)
        {
            spinTP2.Value = newPrice;
        }

        private void SpinTP2_OnSpin(object sender, SpinEventArgs e)
        {
            if ((_lastTick == null))
            {
                e.Handled = true;
                return;
            }

            // Mirrors the stop-loss rule: only a zero take profit in price mode is seeded from
            // best ask or bid.
            if (StopLevelType == StopLevelType.InPrice && spinTP2.Value == 0)
            {
                if (e.IsSpinUp)
                {
                    if (_lastTick.BestAskPrice != null)
                        spinTP2.Value = (decimal)_lastTick.BestAskPrice;
                }
                else
                {
                    if (_lastTick.BestBidPrice != null)
                        spinTP2.Value = (decimal)_lastTick.BestBidPrice;
                }
            }
        }

        private void ComboBox_TimeInForceChanged(object sender, SelectionChangedEventArgs e)
        {
            TimeInForceChanged?.Invoke();
        }

        private void SpinSlippageForMarket_OnEditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            SlippageForMarketChanged?.Invoke((double)spinSlippageForMarket.Value);
            SetMarketSlippageToolTip();
        }

        /// <summary>
        /// Shows the market slippage in the other unit, converted against the last tick, which may
        /// still be null.
        /// </summary>
        private void SetMarketSlippageToolTip()
        {
            PrepareSlippageToolTipVariables(out var spinSlippageType, out var ttSlippageType, out var slippageStringFormat, out var suffix);
            var convertedSlippage = Symbol.ConvertSlippage(spinSlippageForMarket.Value, spinSlippageType, ttSlippageType, _lastTick,null);
            var newToolTipString = convertedSlippage.ToString(slippageStringFormat) + suffix;

            if (_prevSlippageForMarketToolTip != newToolTipString)
            {
                _prevSlippageForMarketToolTip = newToolTipString;
                spinSlippageForMarketToolTipTextBox.Text = newToolTipString;
            }
        }

        /// <summary>
        /// The tooltip unit is always the opposite of the configured one. Percent config gives a
        /// pips tooltip with a localized "pts" suffix; any other config gives a percent tooltip
        /// with no suffix, since the format already carries "%".
        /// </summary>
        private void PrepareSlippageToolTipVariables(out SlippageType slippageType, out SlippageType ttSlippageType, out string slippageFormat, out string suffix)
        {
            slippageType = Config.Instance.Trading.SlippageType;
            if (slippageType == SlippageType.InPercent)
            {
                ttSlippageType = SlippageType.InPips;
                slippageFormat = SlippageInPipsFormat;
                suffix = " " + WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "pts");
            }
            else
            {
                ttSlippageType = SlippageType.InPercent;
                slippageFormat = SlippageInPercentFormat;
                suffix = string.Empty;
            }
        }

        private void SpinSlippageForStop_OnEditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            SlippageForStopChanged?.Invoke((double)spinSlippageForStop.Value);
            SetStopSlippageToolTip();
        }

        private void SetStopSlippageToolTip()
        {
            PrepareSlippageToolTipVariables(out var spinSlippageType, out var ttSlippageType, out var slippageStringFormat, out var suffix);
            // Unlike the market tooltip, this converts against the pending price and writes the
            // tooltip on every call without comparing to the old text.
            var convertedSlippage = Symbol.ConvertSlippage(spinSlippageForStop.Value, spinSlippageType, ttSlippageType, spinPending2.Value);
            spinSlippageForStop.ToolTip = convertedSlippage.ToString(slippageStringFormat) + suffix;
        }

        public void SetSlippageForMarket(decimal value)
        {
            SetSpinEditValue(spinSlippageForMarket, value);
        }

        public void SetSlippageForStop(decimal value)
        {
            SetSpinEditValue(spinSlippageForStop, value);
        }

        /// <summary>
        /// Clamps to the editor's bounds where they are set: with a percent maximum of 1, a value
        /// of 5 becomes 1, and -3 becomes the minimum 0.
        /// </summary>
        private void SetSpinEditValue(SpinEdit spin, decimal value)
        {
            if (spin.MaxValue != null && (value > spin.MaxValue))
            {
                spin.Value = (decimal)spin.MaxValue;
            }
            else if (spin.MinValue != null && (value < spin.MinValue))
            {
                spin.Value = (decimal)spin.MinValue;
            }
            else
            {
                spin.Value = value;
            }
        }

        /// <summary>
        /// The earliest allowed expiration is taken at load time, so it is worked out again on each
        /// Loaded event rather than once in the constructor.
        /// </summary>
        private void NewOrderBodyView_OnLoaded(object sender, RoutedEventArgs e)
        {
            SetExpirationTimeValueConstraint();
        }

        private void SetExpirationTimeValueConstraint()
        {
            // MinInclusive lets the current time itself be chosen while rejecting any earlier
            // moment, using the configured trade time kind.
            expirationTime.ValueConstraint = new ValueConstraint
            {
                MinInclusive = TimeCommon.Now(Config.Instance.Trading.TradeTimeKind)
            };
        }

        public void FocusStrategy()
        {
            // Any exception thrown while focusing the OCO option is caught and ignored, so the
            // call never fails for its caller.
            try
            {
                rbtnOcoOrder.Focus();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Lets the owner fill the tooltip content just before it opens; this view only forwards
        /// the notification.
        /// </summary>
        private void StopLoss_ToolTipOpening(object sender, System.Windows.Controls.ToolTipEventArgs e)
        {
            StopLossToolTipOpeningEvent?.Invoke();
        }
        private void TakeProfit_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            TakeProfitToolTipOpeningEvent?.Invoke();
        }
    }
}
