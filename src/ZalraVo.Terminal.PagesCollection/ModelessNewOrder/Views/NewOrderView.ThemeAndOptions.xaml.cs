/*
 * Handles theme, option, drag-and-drop and chart events for the new-order view. On a theme change
 * it recolors the tick chart's order lines and refreshes the profit-state SL/TP brushes in the
 * body view model. Settings-change notifications are queued onto the view's dispatcher before they
 * touch the view model or model. Dragged chart levels are rounded to the symbol's precision and
 * written back into the matching order field. The chart toggle checkbox is kept in step with the
 * chart column's width, and Level 2 depth changes resubscribe quotes for the current symbol.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ZalraVo.Terminal.BusinessAdapter;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Requests;
using ZalraVo.Terminal.DataModel;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.PagesCollection.ModelessNewOrder.Models;
using ZalraVo.Terminal.PagesCollection.ModelessNewOrder.ViewModels;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.WPFNevronChart;

namespace ZalraVo.Terminal.PagesCollection.ModelessNewOrder.Views
{
    /// <summary>
    /// Interaction logic for NewOrderView.xaml
    /// </summary>
    public partial class NewOrderView : UserControl, IQuoteSubscriber, IBarSubscriber
    {
        private static decimal FiboQ = 1.618m;
        private static int LocalMessageBoxMaxHeight = 125;

        /// <summary>
        /// Recolors the chart lines first, then the body's SL/TP backgrounds, and then reads the
        /// in-profit brushes again, because they come from the new theme's resources.
        /// TryFindResource returns null for a missing key, so a missing or non-Brush resource
        /// reaches the view model as null.
        /// </summary>
        private void OnThemeChanging(object sender, EventArgs e)
        {
            UpdateTickChartTheme();
            newOrderBody.SetSlTpBackGround();

            _tpBackgroundInProfit = TryFindResource("TpBackgroundInProfit") as Brush;
            _slBackgroundInProfit = TryFindResource("SlBackgroundInProfit") as Brush;

            _newOrderBodyViewModel.SetStrategySlTpBackGrounds(_tpBackgroundInProfit, _slBackgroundInProfit);
        }

        /// <summary>
        /// Any line may not exist yet, so each one is null-checked. Pending, stop-limit and
        /// strategy lines get a gray line with foreground-colored text. SL lines use the
        /// stop-levels color and TP lines use the limit-levels color, for both line and text.
        /// </summary>
        private void UpdateTickChartTheme()
        {
            if (_stopLimitOrderLimitLine != null)
            {
                _stopLimitOrderLimitLine.LineColor = System.Drawing.Color.Gray;
                _stopLimitOrderLimitLine.TextColor = CalcSubs.ConvertToSystemDrawingColor(Config.Instance.ThemeConfig.CurrentTickChartTheme.ForegroundColor);
            }
            if (_pendingLine != null)
            {
                _pendingLine.LineColor = System.Drawing.Color.Gray;
                _pendingLine.TextColor = CalcSubs.ConvertToSystemDrawingColor(Config.Instance.ThemeConfig.CurrentTickChartTheme.ForegroundColor);
            }
            if (_slLine != null)
            {
                _slLine.LineColor = CalcSubs.ConvertToSystemDrawingColor(Config.Instance.ThemeConfig.CurrentTickChartTheme.StopLevelsColor);
                _slLine.TextColor = CalcSubs.ConvertToSystemDrawingColor(Config.Instance.ThemeConfig.CurrentTickChartTheme.StopLevelsColor);
            }
            if (_tpLine != null)
            {
                _tpLine.LineColor = CalcSubs.ConvertToSystemDrawingColor(Config.Instance.ThemeConfig.CurrentTickChartTheme.LimitLevelsColor);
                _tpLine.TextColor = CalcSubs.ConvertToSystemDrawingColor(Config.Instance.ThemeConfig.CurrentTickChartTheme.LimitLevelsColor);
            }

            if (_strategyLines != null)
            {
                foreach (var line in _strategyLines)
                {
                    line.LineColor = System.Drawing.Color.Gray;
                    line.TextColor = CalcSubs.ConvertToSystemDrawingColor(Config.Instance.ThemeConfig.CurrentTickChartTheme.ForegroundColor);
                }
            }
            _tickChart?.UpdateColors(Config.Instance.ThemeConfig.CurrentTickChartTheme);
        }

        public void OnAssetLogosChanged(object sender, System.EventArgs eventArgs)
        {
            // BeginInvoke queues the work on the UI thread without blocking the caller. The view
            // model is null-checked inside the lambda, because it is read when the queued work
            // runs.
            this.Dispatcher.BeginInvoke((Action)(() =>
            {
                _newOrderBodyViewModel?.UpdateAssetLogos();
            }));
        }

        public void OnAssetLogosVisibilityChanged(object sender, System.EventArgs eventArgs)
        {
            this.Dispatcher.BeginInvoke((Action)(() =>
            {
                _newOrderBodyViewModel?.UpdateAssetLogosVisibility();
            }));
        }

        public void OnBasicModeChanged(object sender, System.EventArgs eventArgs)
        {
            this.Dispatcher.BeginInvoke((Action)(() =>
            {
                if (_newOrderBodyViewModel != null)
                {
                    _newOrderBodyViewModel.UpdateBasicModeVisibility();
                    // The SL/TP reset happens only when the view switches into basic mode, not
                    // when it leaves it.
                    if (_newOrderBodyViewModel.IsBasicMode)
                    {
                        ResetSlTpValueForNetAccount();
                    }
                }
            }));
        }

        /// <summary>
        /// Only Net accounts are affected. For them the second SL and TP spinners are set to zero.
        /// </summary>
        private void ResetSlTpValueForNetAccount()
        {
            if (AccountType == AccountingType.Net)
            {
                newOrderBody.spinSL2.Value = 0m;
                newOrderBody.spinTP2.Value = 0m;
            }
        }

        public void OnShowMyLimitOrdersInL2Changed(object sender, System.EventArgs eventArgs)
        {
            this.Dispatcher.BeginInvoke((Action)(() =>
            {
                // Pushing the last tick again rebuilds the Level 2 display so the changed option
                // shows at once.
                _newOrderBodyModel.UpdateLastTick(_lastTick);
            }));
        }

        public void OnShowVolumesOfMyLimitOrdersInL2Changed(object sender, System.EventArgs eventArgs)
        {
            this.Dispatcher.BeginInvoke((Action)(() =>
            {
                _newOrderBodyModel.UpdateLastTick(_lastTick);
            }));
        }

        /// <summary>
        /// Only a non-empty string payload is accepted. The drop is ignored when the symbol is not
        /// in storage or the availability callback rejects it. Otherwise the view is reinitialized
        /// as a market buy with zero values, and only then is the event marked handled.
        /// </summary>
        protected override void OnDrop(DragEventArgs e)
        {
            base.OnDrop(e);

            if (e.Data.GetDataPresent(DataFormats.StringFormat))
            {
                var symbol = e.Data.GetData(DataFormats.StringFormat) as string;
                if (!string.IsNullOrEmpty(symbol))
                {
                    if (_controller.GetSymbolsDataStorage().Get(symbol, false) == null)
                        return;
                    if (!CheckTraderAvailabilityCallBack.Invoke(symbol, true, false, false, false, false, true, true, false))
                        return;
                    Init(symbol, 0, OrderType.Market, OrderSide.Buy, 0, false);
                    e.Handled = true;
                }
            }
        }

        private void TickChart_ChangeTradeLevel(WPFNevronChart.API.ISelectedMarketLine selectedLine)
        {
            if (selectedLine == null)
                return;

            // Rounds the dragged value to the symbol's precision. For example, with precision 5
            // the multiplier is 100000, so 1.234567 becomes 123456.7, rounds to 123457, and ends
            // as 1.23457. Decimal Math.Round sends exact midpoints to the even neighbor.
            var symbPrecisionMultiplier = (decimal)Math.Pow(10, _symbol.Precision);
            decimal priceWithSymbolPrecision = Math.Round(((decimal)selectedLine.Value * symbPrecisionMultiplier)) / symbPrecisionMultiplier;

            // The SL and TP flags are checked before the line's identity. Pending and stop-limit
            // lines are matched by reference against the stored lines, and any other line is
            // ignored.
            if (selectedLine.IsSl)
            {
                newOrderBody.SetStopLossValue(priceWithSymbolPrecision);
            }
            else if (selectedLine.IsTp)
            {
                newOrderBody.SetTakeProfitValue(priceWithSymbolPrecision);
            }
            else if (selectedLine.MarketLine != null)
            {
                if (selectedLine.MarketLine == _pendingLine)
                {
                    newOrderBody.SetPendingPriceValue(priceWithSymbolPrecision);
                }
                else if (selectedLine.MarketLine == _stopLimitOrderLimitLine)
                {
                    newOrderBody.SetStopLimitOrderLimitPriceValue(priceWithSymbolPrecision);
                }
            }
        }

        private void ShowHideChartButton_Click(object sender, RoutedEventArgs e)
        {
            // Whether the chart is shown is read from the column's actual width, not from the
            // checkbox. This handler only raises the request, and the checkbox is updated later by
            // the size-changed handler.
            if (ChartColumn.ActualWidth > 0)
            {
                ShowChartEvent?.Invoke(false);
            }
            else
            {
                ShowChartEvent?.Invoke(true);
            }
        }

        private void NewOrderView_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Keeps the checkbox matching the column width. The equality guards mean an
            // indeterminate (null) checkbox is left as it is.
            if (ChartColumn.ActualWidth > 0)
            {
                if (ShowHideChartCheckBox.IsChecked == false)
                {
                    ShowHideChartCheckBox.IsChecked = true;
                }
            }
            else
            {
                if (ShowHideChartCheckBox.IsChecked == true)
                {
                    ShowHideChartCheckBox.IsChecked = false;
                }
            }
        }

        private void OnSymbolSentiments(object sender, EventArgs e)
        {
            _newOrderBodyViewModel.UpdateSentimentSlider();
        }

        private void OnLevel2DepthChanged(object sender, Level2DepthEventArgs e)
        {
            // The subscription is renewed with the new depth only while a symbol with a unique
            // name is loaded, and it is tagged with the new-order dialog module.
            if (_symbol != null && !string.IsNullOrEmpty(_symbol.UniqueName))
            {
                _controller.SubscribeToQuotes(_symbol.UniqueName, new ModuleQuoteSubscribeRequest(this, e.Level2Depth, true) { ModuleName = ModuleNameEnum.NewOrderDialog });
            }
        }

        private void OnPortfolioSymbolsUpdate(HashSet<string> portfolioSymbols)
        {
            _newOrderBodyViewModel.UpdatePortfolioSymbols(portfolioSymbols);
        }

        /// <summary>
        /// Seeds the view model from the controller's current portfolio symbols.
        /// </summary>
        private void InitPortfolioSymbols()
        {
            // The initial load passes updateTradedSymbolsCollection false, unlike the update handler above.
            _newOrderBodyViewModel.UpdatePortfolioSymbols(_controller.GetPortfolioSymbols(), updateTradedSymbolsCollection: false);
        }
    }
}
