/*
 * Builds and opens the chart's right-click menus. It picks one of five menus by what was hit under
 * the cursor, fills that menu's items and Tag, and opens it; each menu's Closed handler then
 * clears that Tag. For an empty chart area, the clicked price is compared with the best bid and
 * ask to choose limit or stop order labels and bid or ask alert conditions. The price and volume
 * are stored in _miNewOrder.Tag, where MiAddAlertOnClick reads them back. The same pass also
 * copies chart display settings into check marks, rebuilds the indicator and template submenus,
 * and derives alert expiry from the chart period.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalraVo.Terminal.AlgoServers;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Core;
using ZalraVo.Terminal.DataModel.Extensions;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Misc.Extensions;
using ZalraVo.Terminal.Misc.Helpers;
using ZalraVo.Terminal.PagesCollection.CacheControllers;
using ZalraVo.Terminal.PagesCollection.Shared;
using ZalraVo.Terminal.Settings;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.Settings.Templates;
using ZalraVo.Terminal.WPFNevronChart;
using ZalraVo.Terminal.WPFNevronChart.API;
using ZalraVo.Terminal.WPFNevronChart.AlgoIndicators;
using ZalraVo.Terminal.WPFNevronChart.Model;
using ZalraVo.Terminal.WPFNevronChart.Shapes;
using ZalraVo.Update.UpdatePlugin;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.PagesCollection
{
    public sealed partial class NevronStockPageControl : GraphPageControl<EasyPairBar, IStockChart>
    {
        /// <summary>
        /// Clears the Tag set when the menu opened, so after closing, any code reading Tag sees
        /// null instead of the last clicked trade line.
        /// </summary>
        private void TradeLineContextMenuOnClosed(object sender, RoutedEventArgs routedEventArgs)
        {
            if (null != _tradeLineContextMenu)
                _tradeLineContextMenu.Tag = null;
        }

        /// <summary>
        /// Same as the trade-line handler: drops the shape reference stored by
        /// ShapeContextMenuOpening.
        /// </summary>
        private void ShapeContextMenuOnClosed(object sender, RoutedEventArgs routedEventArgs)
        {
            if (null != _shapeContextMenu)
                _shapeContextMenu.Tag = null;
        }

        /// <summary>
        /// Drops the alert reference stored by AlertContextMenuOpening.
        /// </summary>
        private void AlertContextMenuOnClosed(object sender, RoutedEventArgs routedEventArgs)
        {
            if (null != _alertContextMenu)
                _alertContextMenu.Tag = null;
        }

        /// <summary>
        /// Drops the indicator line stored by IndicatorContextMenuOpening.
        /// </summary>
        private void IndicatorContextMenuOnClosed(object sender, RoutedEventArgs routedEventArgs)
        {
            if (null != _indicatorContextMenu)
                _indicatorContextMenu.Tag = null;
        }

        /// <summary>
        /// Only the first matching case applies, in this order: trade line, shape, alert,
        /// indicator, empty area. A line that is neither a market level nor SL/TP falls through to
        /// the later checks. Each opening method runs before the menu is assigned and IsOpen is
        /// set, so items are filled before the menu shows.
        /// </summary>
        private void NevronChartControlOnMouseRightButtonClick(IDynamicLabeledLine line, ShapeBase shape, ChartAlert alert, AlgoIndicator indicator, AlgoIndicatorLine indicatorLine, double mouseYVal)
        {
            if ((line != null) && (line.IsMarketLevel || line.IsSlOrTp))
            {
                TradeLineContextMenuOpening(line);
                _nevronChartControl.ContextMenu = _tradeLineContextMenu;
            }
            else if (shape != null)
            {
                ShapeContextMenuOpening(shape);
                _nevronChartControl.ContextMenu = _shapeContextMenu;
            }
            else if (alert != null)
            {
                AlertContextMenuOpening(alert);
                _nevronChartControl.ContextMenu = _alertContextMenu;
            }
            else if (indicator != null)
            {
                // indicatorLine is dereferenced inside IndicatorContextMenuOpening, so it must be
                // non-null whenever indicator is.
                IndicatorContextMenuOpening(indicator, indicatorLine);
                _nevronChartControl.ContextMenu = _indicatorContextMenu;
            }
            else
            {
                MainContextMenuOpening(mouseYVal);
                _nevronChartControl.ContextMenu = _mainContextMenu;
            }

            // Applied to whichever menu was just chosen, so every branch shares the same help
            // keyword.
            Help.SetKeyword(_nevronChartControl.ContextMenu, "chartWindow");
            _nevronChartControl.ContextMenu.IsOpen = true;
        }

        /// <summary>
        /// Converts a volume to a lot quantity through the current symbol and formats it with
        /// InstalledUICulture; returns an empty string when no symbol object is found.
        /// </summary>
        private string VolumeToString(double volume)
        {
            var symbol = GetSymbolObj();
            return symbol != null ? ((decimal)symbol.VolumeToLotQty(volume)).RemoveTrailingZeros().ToString(CultureInfo.InstalledUICulture) : string.Empty;
        }

        /// <summary>
        /// Falls back to zero volume when no symbol object is found.
        /// </summary>
        private decimal LotsToVolume(double lots)
        {
            var symbol = GetSymbolObj();
            return symbol != null ? symbol.LotsToVolume((decimal)lots) : decimal.Zero;
        }

        /// <summary>
        /// Starts from the order model's volume. It is replaced by the configured default lots only
        /// when VolumeUsage is ByDefault and a symbol exists; otherwise the model volume is kept.
        /// </summary>
        private decimal GetVolumeForContextMenu()
        {
            decimal volume = _chart.StockDataMdl.OctMdl.Volume;
            if (Config.Instance.Trading.VolumeUsage == VolumeUsage.ByDefault)
            {
                var symbol = GetSymbolObj();
                if (symbol != null)
                    volume = symbol.LotsToLotQtyVolume((decimal)Config.Instance.Trading.DefaultVolumeInLots);
            }
            return volume;
        }

        /// <summary>
        /// Prepares the main menu for an empty-area click. mouseYVal is the price under the cursor,
        /// and trade and alert items are filled only while the symbol is available.
        /// </summary>
        private void MainContextMenuOpening(double mouseYVal)
        {
            if (SymbolIsAvailable())
            {
                _miDepthOfMarket.IsEnabled = true;
                _miMainTradeOperation.Visibility = _miTrading.Visibility = Visibility.Visible;
            }
            else
            {
                _miDepthOfMarket.IsEnabled = false;
                _miMainTradeOperation.Visibility = _miTrading.Visibility = Visibility.Collapsed;
            }


            string displayKey;
            if (SymbolIsAvailable())
            {
                string key, key2 = string.Empty;
                // Formatting with _symbolFormat and parsing back rounds the cursor price to the
                // symbol's precision. Both calls use the current culture, so they match. For
                // example, if _symbolFormat were "F5", 1.234567 would become 1.23457.
                decimal price = decimal.Parse(mouseYVal.ToString(_symbolFormat));
                var tmpbid = _hcCtl.GetBestBid();
                // A NaN best bid or ask becomes zero; the alert section below hides its item for a
                // zero quote.
                decimal bid = double.IsNaN(tmpbid) ? decimal.Zero : (decimal)tmpbid;
                var tmpAsk = _hcCtl.GetBestAsk();
                decimal ask = double.IsNaN(tmpAsk) ? decimal.Zero : (decimal)tmpAsk;
                // Example with bid 1.1000 and ask 1.1002: a click at 1.1010 gives sellLimit and
                // buyStop, a click at 1.0990 gives buyLimit and sellStop, and a click at 1.1001
                // gives sellLimit with the stop item hidden. With a zero ask, any positive price
                // yields buyStop.
                key = price > bid ? "sellLimit" : "buyLimit";
                bool showMiStopTradeOperation = true;
                if (price >= ask)
                    key2 = "buyStop";
                else if (price <= bid)
                    key2 = "sellStop";
                else
                    showMiStopTradeOperation = false;

                var volume = GetVolumeForContextMenu();

                // MiAddAlertOnClick reads this (price, volume) pair back.
                _miNewOrder.Tag = new Tuple<decimal, decimal>(price, volume);

                // The main and limit items get the same header and both carry OrderType.Limit. The
                // volume is printed with InvariantCulture, and the price appears in the input
                // gesture text.
                _miMainTradeOperation.Header = $"{LocalizeDictionary.GetLocalizedString("Strings", key)} {volume.ToString(CultureInfo.InvariantCulture)}";
                _miMainTradeOperation.InputGestureText = price.ToString(_symbolFormat, CultureInfo.InvariantCulture);
                _miMainTradeOperation.Tag = OrderType.Limit;
                _miLimitTradeOperation.Header = $"{LocalizeDictionary.GetLocalizedString("Strings", key)} {volume.ToString(CultureInfo.InvariantCulture)}";
                _miLimitTradeOperation.InputGestureText = price.ToString(_symbolFormat, CultureInfo.InvariantCulture);
                _miLimitTradeOperation.Tag = OrderType.Limit;
                if (showMiStopTradeOperation)
                {
                    _miStopTradeOperation.Visibility = Visibility.Visible;
                    _miStopTradeOperation.Header = $"{LocalizeDictionary.GetLocalizedString("Strings", key2)} {volume.ToString(CultureInfo.InvariantCulture)}";
                    _miStopTradeOperation.InputGestureText = price.ToString(_symbolFormat, CultureInfo.InvariantCulture);
                    _miStopTradeOperation.Tag = OrderType.Stop;
                }
                else
                    _miStopTradeOperation.Visibility = Visibility.Collapsed;


                // A price equal to the bid takes the else branch and becomes BidLowerThan; the ask
                // block below follows the same rule.
                if (bid == decimal.Zero)
                    _miAddAlertBid.Visibility = Visibility.Collapsed;
                else
                {
                    _miAddAlertBid.Visibility = Visibility.Visible;
                    if (price > bid)
                    {
                        _miAddAlertBid.Header = $"{LocalizeDictionary.GetLocalizedString("Strings", "alert")} {LocalizeDictionary.GetLocalizedString("Strings", "AlertCondition_BidHigherThan")}";
                        _miAddAlertBid.Tag = AlertConditions.BidHigherThan;
                    }
                    else
                    {
                        _miAddAlertBid.Header = $"{LocalizeDictionary.GetLocalizedString("Strings", "alert")} {LocalizeDictionary.GetLocalizedString("Strings", "AlertCondition_BidLowerThan")}";
                        _miAddAlertBid.Tag = AlertConditions.BidLowerThan;
                    }
                }

                if (ask == decimal.Zero)
                    _miAddAlertAsk.Visibility = Visibility.Collapsed;
                else
                {
                    _miAddAlertAsk.Visibility = Visibility.Visible;
                    if (price > ask)
                    {
                        _miAddAlertAsk.Header = $"{LocalizeDictionary.GetLocalizedString("Strings", "alert")} {LocalizeDictionary.GetLocalizedString("Strings", "AlertCondition_AskHigherThan")}";
                        _miAddAlertAsk.Tag = AlertConditions.AskHigherThan;
                    }
                    else
                    {
                        _miAddAlertAsk.Header = $"{LocalizeDictionary.GetLocalizedString("Strings", "alert")} {LocalizeDictionary.GetLocalizedString("Strings", "AlertCondition_AskLowerThan")}";
                        _miAddAlertAsk.Tag = AlertConditions.AskLowerThan;
                    }
                }

                // Both alert items always get the price text, even when hidden.
                _miAddAlertBid.InputGestureText = _miAddAlertAsk.InputGestureText = price.ToString(_symbolFormat, CultureInfo.InvariantCulture);
            }

            // Exactly one of the three items is checked when Config.OneClickTrading matches one of
            // these modes.
            _miConfirmTradeRequest.IsChecked = Config.OneClickTrading == OneClickTradingModes.confirmTradeRequest;
            _miOneClickTrading.IsChecked = Config.OneClickTrading == OneClickTradingModes.oneClickTrading;
            _miDoubleClickTrading.IsChecked = Config.OneClickTrading == OneClickTradingModes.doubleClickTrading;

            _miBarChart.IsChecked = ToolBarBarChart;
            _miCandleSticks.IsChecked = ToolBarStockChart;
            _miLineChart.IsChecked = ToolBarLineChart;
            _miAreaChart.IsChecked = ToolBarAreaChart;

            // The indicator list is rebuilt on every opening, so it reflects the indicators
            // AlgoAgent reports at that moment.
            RefreshIndicatorsList(_miLoadIndicator);
            _miIndicatorsList.IsEnabled = IsIndicatorsExist;
            _miObjectsList.IsEnabled = IsObjectsExist;
            // All four price items are cleared first, so an unlisted CandlePriceType or a missing
            // StockDataMdl leaves none checked.
            _miBid.IsChecked = _miAsk.IsChecked = _miAverage.IsChecked = _miBidAsk.IsChecked = false;
            if (_chart != null && _chart.StockDataMdl != null)
            {
                switch (_chart.CandlePriceType)
                {
                    case ChartPriceType.Bid:
                        _miBid.IsChecked = true;
                        break;

                    case ChartPriceType.Ask:
                        _miAsk.IsChecked = true;
                        break;

                    case ChartPriceType.Average:
                        _miAverage.IsChecked = true;
                        break;

                    case ChartPriceType.BidAsk:
                        _miBidAsk.IsChecked = true;
                        break;
                }
            }

            // _arPeriodName and _arMiPeriod are matched by index. The bound check stops a name
            // that has no menu item from indexing past _arMiPeriod, and if no name matches, every
            // period item stays unchecked.
            displayKey = GraphPeriod.ToString();
            foreach (var it in _arMiPeriod)
                it.IsChecked = false;
            for (int i = 0; i < _arPeriodName.Length; i++)
            {
                if (_arPeriodName[i] == displayKey)
                {
                    if (i >= _arMiPeriod.Length)
                        break;
                    _arMiPeriod[i].IsChecked = true;
                    break;
                }
            }

            // Auto-scroll and chart shift keep their checked state but can only be toggled in
            // online mode.
            _miAutoScroll.IsChecked = ToolBarAutoScroll;
            _miChartShift.IsChecked = ToolBarShiftChartFromRight;
            _miAutoScroll.IsEnabled = OnlineMode;
            _miChartShift.IsEnabled = OnlineMode;

            _miZoomIn.IsEnabled = ToolBarPlusEnabled;
            _miZoomOut.IsEnabled = ToolBarMinusEnabled;

            if (_chart != null)
            {
                _miShowOhlc.IsChecked = _chart.TitleVisability;
                _miShowBidPriceLine.IsChecked = _chart.LastBidLineVisible;
                _miShowAskPriceLine.IsChecked = _chart.LastAskLineVisible;
                _miShowPeriodSeparators.IsChecked = _chart.ShowPeriodSeparators;
                _miShowTradeLevels.IsChecked = _chart.ShowTradeLevels;
                if (_chart.ChartSettings != null)
                {
                    _miGrid.IsChecked = _chart.ChartSettings.GridVisible;
                }
                if (_chart.StockDataMdl != null)
                {
                    // Each radio-style group is reset before the current mode is checked, so an
                    // unlisted value leaves the group empty.
                    _miShowTickVolumes.IsChecked = _miShowTradeVolumes.IsChecked = _miShowNoVolumes.IsChecked = false;
                    switch (_chart.ShowVolumes)
                    {
                        case ChartShowVolumes.ShowTickVolumes:
                            _miShowTickVolumes.IsChecked = true;
                            break;
                        case ChartShowVolumes.ShowTradeVolumes:
                            _miShowTradeVolumes.IsChecked = true;
                            break;
                        case ChartShowVolumes.ShowNoVolumes:
                            _miShowNoVolumes.IsChecked = true;
                            break;
                    }
                    _miVolumeMode_BarType.IsChecked = _miVolumeMode_Stacking.IsChecked = false;
                    switch (_chart.VolumeMode)
                    {
                        case ChartVolumeModes.Stacking:
                            _miVolumeMode_Stacking.IsChecked = true;
                            break;
                        case ChartVolumeModes.BarType:
                            _miVolumeMode_BarType.IsChecked = true;
                            break;
                    }
                }
                // Unlike the volume items, this reads DataMdl and is not guarded by the
                // StockDataMdl null check.
                _miShowHistogram.IsChecked = _chart.DataMdl.Histogram.Props.IsVisible;
            }

            // The toolbar toggle and its separator are shown only for a floating page.
            if (IsFloating)
                _miShowToolBarSeparator.Visibility = _miShowToolBar.Visibility = Visibility.Visible;
            else
                _miShowToolBarSeparator.Visibility = _miShowToolBar.Visibility = Visibility.Collapsed;

            _miShowToolBar.IsChecked = ToolBarVisible;
            // Mirrors the shape undo state onto the main menu's own undo item, separate from the
            // one in the shape menu.
            _miShapeUndoDelete2.IsEnabled = _nevronChartControl.Charts.DataMdl.Shapes.IsUndoExists;

            FillInTemplatesMenuDynamically();
        }

        /// <summary>
        /// Clears both submenus and re-adds the fixed items first, so template entries from earlier
        /// openings don't pile up. The remove submenu gets one entry per stored template name.
        /// </summary>
        private void FillInTemplatesMenuDynamically()
        {
            _miTemplates.Items.Clear();
            _miRemoveTemplate.Items.Clear();
            _miTemplates.Items.Add(_miSaveTemplate);
            _miTemplates.Items.Add(_miLoadTemplate);
            _miTemplates.Items.Add(_miRemoveTemplate);
            _miTemplates.Items.Add(new Separator());
            string[] templateNames = ChartTemplate.GetStoredTemplateNames();
            MenuItem mi;
            for (int i = 0; i < templateNames.Length; i++)
            {
                mi = CreateMenuItem(templateNames[i], null, MiChartRemoveTemplateClick);
                _miRemoveTemplate.Items.Add(mi);
            }
            bool hasCurrentTemplate = false;
            // Stored templates are loaded and compared with ChartProps only until the first match.
            // After that the short-circuit skips the load, so at most one template is checked.
            for (int i = 0; i < templateNames.Length; i++)
            {
                var currentTemplate = hasCurrentTemplate ? false : ChartProps.Equals(ChartTemplate.GetTemplateByFileName(ChartTemplate.GetTemplateFilePathByName(templateNames[i])));
                hasCurrentTemplate |= currentTemplate;

                mi = CreateMenuItem(templateNames[i], null, MiChartTemplateClick, true);
                mi.IsChecked = currentTemplate;
                _miTemplates.Items.Add(mi);
            }
        }

        /// <summary>
        /// Clears the parent and adds fresh items from CreateMenuItemsForIndicators; the main menu
        /// passes _miLoadIndicator here.
        /// </summary>
        public void RefreshIndicatorsList(MenuItem parent)
        {
            parent.Items.Clear();
            var tmp = CreateMenuItemsForIndicators();
            parent.AddItemsRange(tmp);
        }

        /// <summary>
        /// Categorized indicators come first as submenus named by category key, with each leaf
        /// showing the short name from GetIndicatorNameByFullName. Uncategorized ones follow at the
        /// top level under their full UiDisplayName. Every leaf carries its indicator in Tag for
        /// MiLoadIndicatorOnClick.
        /// </summary>
        public IEnumerable<MenuItem> CreateMenuItemsForIndicators()
        {
            var res = new List<MenuItem>();

            var indCategories = AlgoAgent.Instance.GetIndicatorsByCategory();

            foreach (var category in indCategories.IndicatorInCategories)
            {
                var mi = CreateMenuItem(category.Key);

                foreach (var ind in category.Value)
                {
                    var mii = CreateMenuItem(
                        IndicatorsByCategory.GetIndicatorNameByFullName(ind.UiDisplayName),
                        null, MiLoadIndicatorOnClick);

                    mii.Tag = ind;
                    mi.Items.Add(mii);
                }

                res.Add(mi);
            }

            foreach (var ind in indCategories.IndicatorWithoutCategory)
            {
                var mii = CreateMenuItem(ind.UiDisplayName, null, MiLoadIndicatorOnClick);
                mii.Tag = ind;
                res.Add(mii);
            }

            return res;
        }

        /// <summary>
        /// The properties header is localized from the shape's own key, so its wording depends on
        /// the shape type.
        /// </summary>
        private void ShapeContextMenuOpening(ShapeBase shape)
        {
            _miShapeProperties.Header = LocalizeDictionary.GetLocalizedString("Strings", shape.ShapePropertiesKey);

            _shapeContextMenu.Tag = shape;
            // The undo item is enabled from the shape collection's undo state each time the menu
            // opens.
            _miShapeUndoDelete.IsEnabled = _nevronChartControl.Charts.DataMdl.Shapes.IsUndoExists;
        }

        private void AlertContextMenuOpening(ChartAlert alert)
        {
            _alertContextMenu.Tag = alert;
        }

        private void IndicatorContextMenuOpening(AlgoIndicator indicator, AlgoIndicatorLine indicatorLine)
        {
            _indicatorContextMenu.Tag = indicatorLine;
            // Uses WindowId, or DefaultWindowId when WindowId is null; deletion is enabled only
            // for an id above zero.
            _miDeleteIndicatorWindow.IsEnabled = (indicatorLine.WindowId ?? indicatorLine.DefaultWindowId) > 0 ? true : false;
            // The header joins the indicator's name with a localized suffix.
            _miIndicatorProperties.Header = $"{indicator.Name} {LocalizeDictionary.GetLocalizedString("Strings", "properties3Dots")}";
        }

        /// <summary>
        /// Reads the price from _miNewOrder.Tag, which only MainContextMenuOpening sets, and only
        /// while the symbol is available. It returns early if that tuple, _hcCtl or a MenuItem
        /// sender is missing. The stored volume is not used.
        /// </summary>
        private void MiAddAlertOnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            var mi = sender as MenuItem;
            if (!(_miNewOrder.Tag is Tuple<decimal, decimal>) || _hcCtl == null || mi == null)
                return;

            var tag = _miNewOrder.Tag as Tuple<decimal, decimal>;
            decimal price = tag.Item1;
            DateTime expiration = GetAlertExpiration();

            // The condition comes from the clicked item's Tag, as set by MainContextMenuOpening. A
            // sender that is neither alert item, or a Tag that is not an AlertConditions value,
            // ends with no alert created.
            AlertConditions conditions;
            if (mi == _miAddAlertBid)
            {
                if (_miAddAlertBid.Tag is AlertConditions)
                    conditions = (AlertConditions)_miAddAlertBid.Tag;
                else
                    return;
            }
            else if (mi == _miAddAlertAsk)
            {
                if (_miAddAlertAsk.Tag is AlertConditions)
                    conditions = (AlertConditions)_miAddAlertAsk.Tag;
                else
                    return;
            }
            else
                return;

            // The built alert goes to the main controller through IAlert.
            var alert = new Alert(true);
            alert.Init(UniqueSymbolName, DisplaySymbolName, expiration, conditions, price);
            ((IAlert)this._mainController).AddAlert(alert);
        }

        /// <summary>
        /// Forwards only when _feedCtl implements IController; otherwise the alerts are dropped
        /// without error.
        /// </summary>
        private void OnIndicatorAlertActivated(List<string> alerts)
        {
            (_feedCtl as IController)?.ChartIndicatorAlertActivated(alerts);
        }

        private void OnIndicatorLineWindowIdChanged(ChartIndicatorWindowIdEventArgs e)
        {
            // Stamps this chart's Name on the event before forwarding, so the receiver can tell
            // which chart changed.
            e.ChartName = this.Name;
            ((IGuiControl)this._mainController).IndicatorLineWindowIdChanged(e);
        }

        /// <summary>
        /// Passes the old-to-new indicator GUID mapping together with this chart's Name.
        /// </summary>
        private void OnIndicatorGuidsChanged(IReadOnlyDictionary<string, string> oldToNewGuidMapping)
        {
            ((IGuiControl)this._mainController).UpdateChartIndicatorGuids(this.Name, oldToNewGuidMapping);
        }

        /// <summary>
        /// Takes the current time in the configured TradeTimeKind, rounds it up to the minute, and
        /// adds a window picked by GraphPeriod. For example, M5 at 10:03 after rounding gives
        /// 15:03. The added units do not scale evenly: D1 adds 24 days while W1 adds 14. Any
        /// unlisted period returns the rounded current time.
        /// </summary>
        private DateTime GetAlertExpiration()
        {
            DateTime expiration = TimeCommon.RoundUpToMinute(TimeCommon.Now(Config.Instance.Trading.TradeTimeKind));
            switch (GraphPeriod)
            {
                case BarPeriod.S1:
                    expiration = expiration.AddMinutes(5);
                    break;
                case BarPeriod.S10:
                    expiration = expiration.AddMinutes(10);
                    break;
                case BarPeriod.M1:
                    expiration = expiration.AddHours(1);
                    break;
                case BarPeriod.M5:
                    expiration = expiration.AddHours(5);
                    break;
                case BarPeriod.M15:
                    expiration = expiration.AddHours(15);
                    break;
                case BarPeriod.M30:
                    expiration = expiration.AddHours(30);
                    break;
                case BarPeriod.H1:
                    expiration = expiration.AddDays(1);
                    break;
                case BarPeriod.H4:
                    expiration = expiration.AddDays(4);
                    break;
                case BarPeriod.D1:
                    expiration = expiration.AddDays(24);
                    break;
                case BarPeriod.W1:
                    expiration = expiration.AddDays(14);
                    break;
                case BarPeriod.MN1:
                    expiration = expiration.AddMonths(2);
                    break;
            }
            return expiration;
        }
    }
}
