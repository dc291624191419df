/*
 * Menu click handlers for the stock chart page, each turning a menu action into a change on the
 * chart. Some read a menu item's checked state and pass it to a toolbar property. Others write a
 * setting into _chart, redraw it with UpdateDataModel and, for persisted settings, call
 * NevronChartControlOnChartPropertiesChanged. Indicator actions get their target line from
 * _indicatorContextMenu.Tag. Their dialogs run between EnableShowAllChartWindowsMode and
 * DisableShowAllChartWindowsMode, and the indicator callbacks share one pattern: apply the change
 * to _nevronChartControl, reset the chart's data model, then report the property change.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.Settings.Templates;
using ZalraVo.Terminal.PagesCollection.Indicators;
using ZalraVo.Terminal.WPFNevronChart;
using ZalraVo.Terminal.WPFNevronChart.AlgoIndicators;
using ZalraVo.Terminal.WPFNevronChart.API;
using ZalraVo.Terminal.WPFNevronChart.Model;
using ZalraVo.Terminal.PagesCollection.Shared;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.PagesCollection
{
    public sealed partial class NevronStockPageControl : GraphPageControl<EasyPairBar, IStockChart>
    {
        #region Private methods

        /// <summary>
        /// Opens the order dialog for the symbol, taking volume and price from the
        /// Tuple&lt;decimal, decimal&gt; stored in _miNewOrder.Tag (Item1 is volume, Item2 is
        /// price).
        /// </summary>
        private void MiOrderDialogOnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            var item = sender as MenuItem;
            // All four tags must hold the expected types before anything runs; otherwise the click
            // is ignored.
            if (item == null || !(_miNewOrder.Tag is Tuple<decimal, decimal>) || 
                !(_miLimitTradeOperation.Tag is OrderType) || 
                !(_miStopTradeOperation.Tag is OrderType)||
                !(_miMainTradeOperation.Tag is OrderType) )
            {
                return;
            }
            // Default outcome: a sender that is none of the three trade items opens the dialog
            // with isTrade false, Buy side and Market type.
            var tag = _miNewOrder.Tag as Tuple<decimal, decimal>;
            var volume = tag.Item1;
            var price = tag.Item2;
            var isTrade = false;
            var str = item.Header.ToString();
            var buyOrder = OrderSide.Buy;
            var orderType = OrderType.Market;

            // The side comes from the item's header text, matched against the localized buyLimit
            // and buyStop strings. A header containing the localized "buy stop" text gives Buy;
            // any other header, including a plain sell label, gives Sell.
            var isBuy = str.Contains(LocalizeDictionary.GetLocalizedString("Strings", "buyLimit", null)) ||
                        str.Contains(LocalizeDictionary.GetLocalizedString("Strings", "buyStop", null));

            // Each of the three trade items sets the same side and takes its order type from its
            // own Tag; only the item whose Tag is read differs between the branches.
            if (item == _miMainTradeOperation)
            {
                isTrade = true;
                buyOrder = isBuy ? OrderSide.Buy : OrderSide.Sell;
                orderType = (OrderType)_miMainTradeOperation.Tag;
            }
            else if (item == _miLimitTradeOperation)
            {
                isTrade = true;
                buyOrder = isBuy ? OrderSide.Buy : OrderSide.Sell;
                orderType = (OrderType)_miLimitTradeOperation.Tag;
            }
            else if (item == _miStopTradeOperation)
            {
                isTrade = true;
                buyOrder = isBuy ? OrderSide.Buy : OrderSide.Sell;
                orderType = (OrderType)_miStopTradeOperation.Tag;
            }
            // Volume and price are passed on unchanged, whichever branch ran.
            NevronChartControlOnCallOrderDialog(UniqueSymbolName, isTrade, buyOrder, orderType, volume, price);
        }

        /// <summary>
        /// Maps the clicked item to a one-click trading mode by reference: _miOneClickTrading to
        /// oneClickTrading, _miDoubleClickTrading to doubleClickTrading.
        /// </summary>
        private void MiOctModeOnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            var item = sender as MenuItem;
            if (item == null)
                return;

            OneClickTradingModes mode;
            if (item == _miOneClickTrading)
            {
                mode = OneClickTradingModes.oneClickTrading;
            }
            else if (item == _miDoubleClickTrading)
            {
                mode = OneClickTradingModes.doubleClickTrading;
            }
            else
            {
                mode = OneClickTradingModes.confirmTradeRequest;
            }

            // The mode is re-applied only when it differs from the current one, and the current
            // visibility is passed through unchanged. Any sender other than the two named items
            // selects confirmTradeRequest.
            if (Config.OneClickTrading != mode)
                ChangeOctMode(IsOctVisible, mode);
        }

        /// <summary>
        /// Finds the clicked item in _arMiPeriod and switches the chart to the period name at the
        /// same index in _arPeriodName; the two arrays are parallel.
        /// </summary>
        private void MiPeriodOnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            var item = sender as MenuItem;
            if (item == null && _arMiPeriod.Length != _arPeriodName.Length)
                return;

            // The loop is bounded by _arPeriodName.Length and indexes _arMiPeriod with it, so
            // _arMiPeriod must be at least as long. The first matching item wins, and a
            // non-matching sender changes nothing.
            for (var i = 0; i < _arPeriodName.Length; i++)
            {
                if (_arMiPeriod[i] == item)
                {
                    NevronChartControlOnPeriodChanged(_arPeriodName[i]);
                    return;
                }
            }
        }

        /// <summary>
        /// The chart-type handlers only copy the item's checked state into the matching toolbar
        /// property; that property's setter does the actual chart change.
        /// </summary>
        private void MiBarChartOnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            ToolBarBarChart = _miBarChart.IsChecked;
        }

        private void MiCandleChartOnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            ToolBarStockChart = _miCandleSticks.IsChecked;
        }

        private void MiLineChartOnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            ToolBarLineChart = _miLineChart.IsChecked;
        }

        private void MiAreaChartOnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            ToolBarAreaChart = _miAreaChart.IsChecked;
        }

        /// <summary>
        /// Opens the property editor for the indicator line that the context menu was opened on.
        /// Nothing happens if no chart indicator owns that line.
        /// </summary>
        private void MiIndicatorPropertiesOnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            var indicatorLine = _indicatorContextMenu.Tag as AlgoIndicatorLine;
            var chartIndicator = _nevronChartControl.Charts.GetIndicatorByIndicatorLine(indicatorLine);
            if (chartIndicator != null)
            {
                // All chart windows are shown while the modal editor is open, and the finally
                // block restores the normal mode even if the dialog throws.
                _nevronChartControl.Charts.EnableShowAllChartWindowsMode();
                try
                {
                    var indicatorWindows = _nevronChartControl.Charts.IndicWindows;
                    var indicatorToEdit = chartIndicator.ToSettings();
                    var editIndicatorView = new EditIndicatorView(indicatorToEdit, indicatorWindows, false) { Owner = Window.GetWindow(this) };
                    editIndicatorView.ShowDialog();

                    // DialogResult is a nullable bool, so only an explicit true (OK) applies the
                    // edited settings; cancel or closing the window leaves the indicator as it
                    // was.
                    if (editIndicatorView.DialogResult.HasValue && editIndicatorView.DialogResult.Value)
                        OnIndicatorChanged(indicatorToEdit);
                }
                finally
                {
                    _nevronChartControl.Charts.DisableShowAllChartWindowsMode();
                }
            }
        }

        /// <summary>
        /// Deletes the indicator that owns the context-menu line, using its settings form so it
        /// goes through the same OnIndicatorDeleted path as the indicators list.
        /// </summary>
        private void MiDeleteIndicatorOnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            var indicatorLine = _indicatorContextMenu.Tag as AlgoIndicatorLine;
            var chartIndicator = _nevronChartControl.Charts.GetIndicatorByIndicatorLine(indicatorLine);
            if (chartIndicator != null)
                OnIndicatorDeleted(chartIndicator.ToSettings());
        }

        /// <summary>
        /// Deletes the whole indicator window that holds the context-menu line.
        /// </summary>
        private void MiDeleteIndicatorWindowOnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            var indicatorLine = _indicatorContextMenu.Tag as AlgoIndicatorLine;
            // WindowId must be set and lower than the chart count. For example, with 3 charts,
            // WindowId 2 passes and WindowId 3 is skipped, so the indexer below stays in range.
            if (indicatorLine != null && indicatorLine.WindowId != null && _nevronChartControl.Charts.Count > indicatorLine.WindowId)
                OnIndicatorWindowDeleted(new IndicatorWindow
                    {
                        WindowId = indicatorLine.WindowId.Value,
                        Guid = _nevronChartControl.Charts[indicatorLine.WindowId.Value].ChartGuid
                    });
        }

        /// <summary>
        /// Creates a new indicator from the plugin key and name in the clicked item's
        /// IndicatorInfo, lets the user configure it, then adds it to the chart.
        /// </summary>
        private void MiLoadIndicatorOnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            var item = sender as MenuItem;
            if (item == null || _chart == null)
                return;

            AlgoIndicator indicator = null;
            var info = item.Tag as IndicatorInfo;
            // A missing IndicatorInfo leaves indicator null, which falls through to the "failed to
            // find package" message below.
            if (info != null)
                indicator = AlgoIndicator.Load(info.PluginKey, info.Name, null);

            if (indicator != null)
            {
                _nevronChartControl.Charts.EnableShowAllChartWindowsMode();
                try
                {
                    var indicatorToEdit = indicator.ToSettings();
                    var indicatorWindows = _nevronChartControl.Charts.IndicWindows;
                    var editIndicatorView = new EditIndicatorView(indicatorToEdit, indicatorWindows, true) { Owner = Application.Current.MainWindow };
                    editIndicatorView.ShowDialog();

                    // On OK the dialog's edited settings are converted back to the chart model and
                    // copied into the loaded indicator before it is added. On cancel the loaded
                    // indicator is disposed, because it was never attached to the chart.
                    if (editIndicatorView.DialogResult.HasValue && editIndicatorView.DialogResult.Value)
                    {
                        indicator.CopyFrom(editIndicatorView.Indicator.ToChartMdl());
                        _nevronChartControl.AddIndicator(indicator);
                    }
                    else
                        indicator.Dispose();
                }
                finally
                {
                    _nevronChartControl.Charts.DisableShowAllChartWindowsMode();
                }
            }
            else
            {
                // The message names the package through info?.UiDisplayName, so it is still built
                // when info itself is null.
                var failedToLoadMessage = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrFailedToFindIndicatorPackage", null), info?.UiDisplayName);
                new OkDialog(failedToLoadMessage, LocalizeDictionary.GetLocalizedString("Strings", "loadIndicator", null)) { Owner = Application.Current.MainWindow, WindowStartupLocation = WindowStartupLocation.CenterOwner }.ShowDialog();
            }
        }

        /// <summary>
        /// Shows the indicators list as a modal dialog. Every edit made in it reaches the chart
        /// immediately through the handlers subscribed below, not after the dialog closes.
        /// </summary>
        private void MiIndicatorsListOnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            if (_chart != null)
            {
                // The indicator settings and window list are read before show-all mode is enabled,
                // and are the data the view model starts with.
                var indicators = _nevronChartControl.Charts.DataMdl.Indicators.ToSettings();
                var indicatorsWindow = _nevronChartControl.Charts.IndicWindows;
                _nevronChartControl.Charts.EnableShowAllChartWindowsMode();
                try
                {
                    var indicatorListViewModel = new IndicatorsListViewModel(indicators, indicatorsWindow, _chart.DataMdl.DisplaySymbolName, _chart.StockDataMdl.Periodicity.ToString());
                    var indicatorsListView = new IndicatorsListView(indicatorListViewModel) { Owner = Application.Current.MainWindow };
                    // Eight events are wired to the matching On... handlers in this control for
                    // the lifetime of the dialog.
                    indicatorListViewModel.IndicatorDeleted += OnIndicatorDeleted;
                    indicatorListViewModel.IndicatorChanged += OnIndicatorChanged;
                    indicatorListViewModel.IndicatorLinePositionsChanged += OnIndicatorLinePositionsChanged;
                    indicatorListViewModel.WindowChanged += OnIndicatorWindowChanged;
                    indicatorListViewModel.WindowDeleted += OnIndicatorWindowDeleted;
                    indicatorListViewModel.WindowPositionChanged += OnIndicatorWindowPositionChanged;
                    indicatorListViewModel.IndicatorLineHidden += OnIndicatorLineHidden;
                    indicatorListViewModel.IndicatorLineShown += OnIndicatorLineShown;
                    indicatorsListView.ShowDialog();
                    // After ShowDialog returns, the same eight handlers are detached, so later
                    // events from the view model no longer reach this control.
                    indicatorListViewModel.IndicatorDeleted -= OnIndicatorDeleted;
                    indicatorListViewModel.IndicatorChanged -= OnIndicatorChanged;
                    indicatorListViewModel.IndicatorLinePositionsChanged -= OnIndicatorLinePositionsChanged;
                    indicatorListViewModel.WindowChanged -= OnIndicatorWindowChanged;
                    indicatorListViewModel.WindowDeleted -= OnIndicatorWindowDeleted;
                    indicatorListViewModel.WindowPositionChanged -= OnIndicatorWindowPositionChanged;
                    indicatorListViewModel.IndicatorLineHidden -= OnIndicatorLineHidden;
                    indicatorListViewModel.IndicatorLineShown -= OnIndicatorLineShown;
                }
                finally
                {
                    _nevronChartControl.Charts.DisableShowAllChartWindowsMode();
                }
            }
        }

        /// <summary>
        /// Reorders lines inside one indicator window. The reset notification makes the chart
        /// rebuild from the whole data model rather than apply an incremental change, and the final
        /// call reports the changed chart properties.
        /// </summary>
        private void OnIndicatorLinePositionsChanged(IndicatorWindow indicatorWindow)
        {
            if (_chart != null)
            {
                _nevronChartControl.Charts.UpdateIndicatorLinePositions(indicatorWindow);
                _chart.UpdateDataModel(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset), false, false);
                NevronChartControlOnChartPropertiesChanged();
            }
        }

        /// <summary>
        /// Applies the new order of indicator windows. Unlike the other callbacks, it neither
        /// checks _chart nor resets the data model.
        /// </summary>
        private void OnIndicatorWindowPositionChanged(IEnumerable<IndicatorWindow> indicatorWindows)
        {
            _nevronChartControl.UpdateChartPosition(indicatorWindows);
            NevronChartControlOnChartPropertiesChanged();
        }

        /// <summary>
        /// Applies edited indicator settings, converted to the chart model, to the matching chart
        /// indicator.
        /// </summary>
        private void OnIndicatorChanged(Indicator indicator)
        {
            if (_chart != null)
            {
                _nevronChartControl.Charts.ChangeIndicator(indicator.ToChartMdl());
                _chart.UpdateDataModel(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset), false, false);
                NevronChartControlOnChartPropertiesChanged();
            }
        }

        private void OnIndicatorWindowChanged(IndicatorWindow indicatorWindow)
        {
            if (_chart != null)
            {
                _nevronChartControl.Charts.ChangeIndicatorWindow(indicatorWindow);
                _chart.UpdateDataModel(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset), false, false);
                NevronChartControlOnChartPropertiesChanged();
            }
        }

        /// <summary>
        /// Removes the indicator by its Guid, rebuilds the chart, and informs the main controller
        /// through IGuiControl that this indicator was closed, before reporting the property
        /// change.
        /// </summary>
        private void OnIndicatorDeleted(Indicator indicator)
        {
            if (_chart != null)
            {
                _nevronChartControl.DeleteIndicator(indicator.Guid);
                _chart.UpdateDataModel(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset), false, false);
                ((IGuiControl)_mainController).ChartIndicatorClosed(indicator.Guid);
                NevronChartControlOnChartPropertiesChanged();
            }
        }

        /// <summary>
        /// Removes an indicator window by its chart Guid. MiDeleteIndicatorWindowOnClick also calls
        /// it directly, not only the indicators list.
        /// </summary>
        private void OnIndicatorWindowDeleted(IndicatorWindow indicatorWindow)
        {
            if (_chart != null)
            {
                _nevronChartControl.DeleteIndicatorWindow(indicatorWindow.Guid);
                _chart.UpdateDataModel(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset), false, false);
                NevronChartControlOnChartPropertiesChanged();
            }
        }

        /// <summary>
        /// The hide and show callbacks identify a line by indicator Guid, series name and window
        /// id, and each is followed by the same reset and property notification.
        /// </summary>
        private void OnIndicatorLineHidden(string indicatorGuid, string seriesName, int windowId)
        {
            if (_chart != null)
            {
                _nevronChartControl.Charts.HideIndicatorLine(indicatorGuid, seriesName, windowId);
                _chart.UpdateDataModel(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset), false, false);
                NevronChartControlOnChartPropertiesChanged();
            }
        }

        private void OnIndicatorLineShown(string indicatorGuid, string seriesName, int windowId)
        {
            if (_chart != null)
            {
                _nevronChartControl.Charts.ShowIndicatorLine(indicatorGuid, seriesName, windowId);
                _chart.UpdateDataModel(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset), false, false);
                NevronChartControlOnChartPropertiesChanged();
            }
        }

        private void MiRefreshChartClick(object sender, RoutedEventArgs routedEventArgs)
        {
            OnChartRefresh();
        }

        /// <summary>
        /// Public entry point that reapplies the current symbol, period, name and chart properties
        /// with reloadData set, so the chart's data is reloaded rather than only redrawn.
        /// </summary>
        public void OnChartRefresh()
        {
            SetParameters(UniqueSymbolName, GraphPeriod, Name, reloadData: true, chartProps: ChartProps);
        }

        /// <summary>
        /// The four price-type handlers switch the series between bid, ask, average and bid/ask
        /// prices. They then redraw with a null change argument and, unlike the volume handlers, do
        /// not report a property change.
        /// </summary>
        private void MiBidOnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            if (_chart != null)
            {
                _chart.ChangeChartPriceType(ChartPriceType.Bid, isUpdateDataModel: true);
                _chart.UpdateDataModel(null, false, false);
            }
        }

        private void MiAskOnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            if (_chart != null)
            {
                _chart.ChangeChartPriceType(ChartPriceType.Ask, isUpdateDataModel: true);
                _chart.UpdateDataModel(null, false, false);
            }
        }

        private void MiAverageOnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            if (_chart != null)
            {
                _chart.ChangeChartPriceType(ChartPriceType.Average, isUpdateDataModel: true);
                _chart.UpdateDataModel(null, false, false);
            }
        }

        private void MiBidAskOnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            if (_chart != null)
            {
                _chart.ChangeChartPriceType(ChartPriceType.BidAsk, isUpdateDataModel: true);
                _chart.UpdateDataModel(null, false, false);
            }
        }

        /// <summary>
        /// Passes the grid item's checked state to the chart and redraws.
        /// </summary>
        private void MiGridOnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            if (_chart != null)
            {
                _chart.NeedToUpdateGridVisibility(_miGrid.IsChecked);
                _chart.UpdateDataModel(null, false, false);
            }
        }

        /// <summary>
        /// The display toggles below copy a checked state into a chart property and redraw; none of
        /// them calls NevronChartControlOnChartPropertiesChanged.
        /// </summary>
        private void MiShowTradeLevelsOnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            if (_chart != null)
            {
                _chart.ShowTradeLevels = _miShowTradeLevels.IsChecked;
                _chart.UpdateDataModel(null, false, false);
            }
        }

        /// <summary>
        /// Auto-scroll and chart shift go through toolbar properties, like the chart-type items,
        /// and not straight to _chart.
        /// </summary>
        private void MiAutoScrollOnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            ToolBarAutoScroll = _miAutoScroll.IsChecked;
        }

        private void MiCharShifttOnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            ToolBarShiftChartFromRight = _miChartShift.IsChecked;
        }

        /// <summary>
        /// TitleVisability is the chart property tied to the OHLC menu item.
        /// </summary>
        private void MiShowOhlcOnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            if (_chart != null)
            {
                _chart.TitleVisability = _miShowOhlc.IsChecked;
                _chart.UpdateDataModel(null, false, false);
            }
        }

        private void MiShowBidPriceLineOnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            if (_chart != null)
            {
                _chart.LastBidLineVisible = _miShowBidPriceLine.IsChecked;
                _chart.UpdateDataModel(null, false, false);
            }
        }

        private void MiShowAskPriceLineOnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            if (_chart != null)
            {
                _chart.LastAskLineVisible = _miShowAskPriceLine.IsChecked;
                _chart.UpdateDataModel(null, false, false);
            }
        }

        private void MiShowPeriodSeparatorsOnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            if (_chart != null)
            {
                _chart.ShowPeriodSeparators = _miShowPeriodSeparators.IsChecked;
                _chart.UpdateDataModel(null, false, false);
            }
        }

        /// <summary>
        /// The volume handlers need both a chart and its stock data model. Each sets one of three
        /// exclusive display modes, redraws, and reports the change so it is stored with the chart
        /// properties.
        /// </summary>
        private void MiShowTickVolumesOnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            if (_chart?.StockDataMdl != null)
            {
                _chart.ShowVolumes = ChartShowVolumes.ShowTickVolumes;
                _chart.UpdateDataModel(null, false, false);
                NevronChartControlOnChartPropertiesChanged();
            }
        }

        private void MiShowTradeVolumesOnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            if (_chart?.StockDataMdl != null)
            {
                _chart.ShowVolumes = ChartShowVolumes.ShowTradeVolumes;
                _chart.UpdateDataModel(null, false, false);
                NevronChartControlOnChartPropertiesChanged();
            }
        }

        private void MiShowNoVolumesOnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            if (_chart?.StockDataMdl != null)
            {
                _chart.ShowVolumes = ChartShowVolumes.ShowNoVolumes;
                _chart.UpdateDataModel(null, false, false);
                NevronChartControlOnChartPropertiesChanged();
            }
        }

        /// <summary>
        /// The volume mode chooses between bar-type and stacked volume drawing, with the same
        /// guards and notification as the volume display handlers.
        /// </summary>
        private void MiVolumeMode_BarTypeOnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            if (_chart != null && _chart.StockDataMdl != null)
            {
                _chart.VolumeMode = ChartVolumeModes.BarType ;
                _chart.UpdateDataModel(null, false, false);
                NevronChartControlOnChartPropertiesChanged();
            }
        }

        private void MiVolumeMode_StackingOnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            if (_chart != null && _chart.StockDataMdl != null)
            {
                _chart.VolumeMode = ChartVolumeModes.Stacking;
                _chart.UpdateDataModel(null, false, false);
                NevronChartControlOnChartPropertiesChanged();
            }
        }

        /// <summary>
        /// Zoom items reuse the toolbar plus and minus actions, so menu and toolbar zoom behave the
        /// same.
        /// </summary>
        private void MiZoomInClick(object sender, RoutedEventArgs routedEventArgs)
        {
            ToolBarPlusPressed();
        }

        private void MiZoomOutClick(object sender, RoutedEventArgs routedEventArgs)
        {
            ToolBarMinusPressed();
        }

        // Visibility settings

        private void MiShowToolbarClick(object sender, RoutedEventArgs routedEventArgs)
        {
            // Toolbar visibility follows the menu item's checked state.
            ToolBarVisible = _miShowToolBar.IsChecked;
        }

        /// <summary>
        /// Saves a screenshot of the workspace or of the chart, as chosen in the dialog; nothing
        /// happens without chart settings.
        /// </summary>
        private void MiSaveAsClick(object sender, RoutedEventArgs routedEventArgs)
        {
            if (_chart == null || _chart.ChartSettings == null)
                return;

            // The dialog opens with the last saved screenshot size, or 800 by 600 when none has
            // been stored yet.
            var screenShotDialog = new SaveAsPictureDialog(Config.Instance.Chart.ScreenShotSize ?? new Size(800, 600))
            {
                Owner = Application.Current.MainWindow
            };
            screenShotDialog.ShowDialog();

            // Blocks the UI thread for 330 ms after the dialog closes and before the capture
            // starts.
            Thread.Sleep(330);

            if (screenShotDialog.DialogResult.HasValue && screenShotDialog.DialogResult.Value)
            {
                // The active workspace option captures through NevronChartControlMakeScreenShot
                // with a title from the data model. Otherwise the chart control captures itself,
                // either as is or resized to ScreenShotSize.
                if (screenShotDialog.ActiveWorkSpaceChecked)
                {
                    NevronChartControlMakeScreenShot(_chart.DataMdl.GetSaveAsBitmapTitle());
                } 
                else if (_nevronChartControl != null)
                {
                    // If neither chart option is checked, no capture is made, yet the size below
                    // is still stored.
                    if (screenShotDialog.ChartAsIsChecked || screenShotDialog.ResizedChartChecked)
                        _nevronChartControl.MakeScreenShot(screenShotDialog.ResizedChartChecked, screenShotDialog.ScreenShotSize);
                    
                }
                // The dialog's size is stored in the shared chart config on every accepted dialog
                // and becomes the default next time.
                Config.Instance.Chart.ScreenShotSize = screenShotDialog.ScreenShotSize;
            }
        }

        private void MiPrintPreviewClick(object sender, RoutedEventArgs routedEventArgs)
        {
            PrintPreviewChart();
        }

        private void MiPrintClick(object sender, RoutedEventArgs routedEventArgs)
        {
            PrintChart();
        }

        private void MiPrintSetupClick(object sender, RoutedEventArgs routedEventArgs)
        {
            PrintSetupChart();
        }

        /// <summary>
        /// The clicked item's header text is the template name; it is resolved to a file path and
        /// loaded from that file.
        /// </summary>
        private void MiChartTemplateClick(object sender, RoutedEventArgs routedEventArgs)
        {
            var item = sender as MenuItem;
            if (item == null)
                return;

            // A template that cannot be found leaves ChartProps unchanged.
            var chartTemplate = ChartTemplate.GetTemplateByFileName(ChartTemplate.GetTemplateFilePathByName(item.Header.ToString()));
            if (chartTemplate != null)
                ChartProps = chartTemplate;
        }

        /// <summary>
        /// Saves the result of Clone on the current chart properties, not the live object. The cast
        /// assumes Clone returns a ChartTemplate and throws InvalidCastException otherwise.
        /// </summary>
        private void MiSaveTemplate(object sender, RoutedEventArgs routedEventArgs)
        {
            SaveChartTemplate((ChartTemplate)_nevronChartControl.Charts.ChartProps.Clone());
        }

        private void MiLoadTemplate(object sender, RoutedEventArgs routedEventArgs)
        {
            LoadChartTemplate();
        }

        /// <summary>
        /// Removes the template whose name is the clicked item's header text.
        /// </summary>
        private void MiChartRemoveTemplateClick(object sender, RoutedEventArgs routedEventArgs)
        {
            var item = sender as MenuItem;
            if (item == null)
                return;

            RemoveChartTemplate(item.Header.ToString());
        }

        #endregion
    }
}
