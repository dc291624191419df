/*
 * Handles the stock chart page's context menus and builds the page's chart state. Dialog handlers
 * for chart, histogram and shape properties and the objects list work on copies or templates and
 * write results back to the chart data model only on OK; most then redraw the chart and call
 * NevronChartControlOnChartPropertiesChanged. Trade-line and alert menu handlers do not get their
 * target from the sender; they read it from the owning context menu's Tag, which the opening code
 * fills first. The constructor runs SetParameters, which rebuilds the bar cache, the chart, the
 * order lines and the history controller. The constructor then requests the first block of bars.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.PagesCollection.CacheControllers;
using ZalraVo.Terminal.PagesCollection.ChartHistogramProperties;
using ZalraVo.Terminal.PagesCollection.ChartProperties;
using ZalraVo.Terminal.PagesCollection.Shared;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.WPFNevronChart.API;
using ZalraVo.Terminal.WPFNevronChart.Extensions;
using ZalraVo.Terminal.WPFNevronChart.Model;
using ZalraVo.Terminal.WPFNevronChart.Shapes;
using ZalraVo.Terminal.PagesCollection.ShapeDialog.Views;
using ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels;
using ZalraVo.Terminal.Settings.Templates;
using ZalraVo.Terminal.Settings.Templates.ShapeTemplates;
using System.Collections.Generic;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.PagesCollection
{
    public sealed partial class NevronStockPageControl : GraphPageControl<EasyPairBar, IStockChart>
    {
        #region Fields
        private string[] _arPeriodName = new string[] { "S1", "S10", "M1", "M5", "M15", "M30", "H1", "H4", "D1", "W1", "MN1" };

        #endregion

        #region Event handlers

        /// <summary>
        /// Does nothing until a chart with settings exists, so the dialog is never shown for an
        /// empty page.
        /// </summary>
        private void MiPropertiesClick(object sender, RoutedEventArgs routedEventArgs)
        {
            if (_chart == null || _chart.ChartSettings == null)
                return;

            // The dialog edits a clone, so the live ChartProps stays unchanged unless the user
            // confirms; the clone's Period is also compared after the dialog closes.
            var currentChartProps = (ChartTemplate) ChartProps.Clone();
            var currentHistogramProps = _chart.DataMdl.Histogram.Props.ToChartMdl();
            var symbol = GetGraphSymbolStatusGroupInfo();
            // When no symbol status info is found, the dialog is told the main session is open.
            var status = symbol?.DisabledFeatures.GetClientSymbolSessionStatus() ?? SymbolSessionStatus.OpenMain;
            var dialog = new PropertiesDialog(currentChartProps, currentHistogramProps, GetSymbolObj(), _source, _symbolFormat, _precision, status, GraphPeriod, _chart);

            // These handlers let the dialog apply, save and load templates and preview histogram
            // visibility while it is open; they are detached after ShowDialog returns in every
            // outcome.
            dialog.ApplyTemplateToAllAction += ApplyPropertiesToAllCharts;
            dialog.SaveTemplate += SaveChartTemplate;
            dialog.GetLoadedTemplate += GetLoadedChartTemplate;
            dialog.HistogramVisibilityChanged += OnHistogramVisibilityChanged;
            dialog.ActiveTabId = Config.Instance.Chart.ChartPropertiesActiveTabId;
            dialog.Owner = Application.Current.MainWindow;
            dialog.ShowDialog();
            // The result has three cases: true applies the edited props, false may undo the
            // histogram preview, and null changes nothing.
            if (dialog.DialogResult != null)
            {
                if (dialog.DialogResult.Value)
                {
                    ChartProps = dialog.ChartProps;
                    // A Reset notification makes the chart rebuild from the new props rather than
                    // patch single items.
                    _chart.UpdateDataModel(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset), false, false);

                    // The new period is passed on as its Description attribute text; if the enum
                    // value has no such attribute, null is passed.
                    if (currentChartProps.Period != ChartProps.Period)
                        NevronChartControlOnPeriodChanged(ChartProps.Period.GetAttributeOfType<System.ComponentModel.DescriptionAttribute>()?.Description);
                    NevronChartControlOnChartPropertiesChanged();
                }
                else
                {
                    // On cancel, this branch runs when the live histogram is hidden but the
                    // dialog's props show it visible, and it reports visibility as false.
                    if (!_chart.DataMdl.Histogram.Props.IsVisible && dialog.ChartProps.Histogram.IsVisible)
                    {
                        OnHistogramVisibilityChanged(false);
                    }
                }
            }

            // The active tab is saved whatever the result, so the next dialog opens on the same
            // tab.
            Config.Instance.Chart.ChartPropertiesActiveTabId = dialog.ActiveTabId;
            dialog.ApplyTemplateToAllAction -= ApplyPropertiesToAllCharts;
            dialog.SaveTemplate -= SaveChartTemplate;
            dialog.GetLoadedTemplate -= GetLoadedChartTemplate;
            dialog.HistogramVisibilityChanged -= OnHistogramVisibilityChanged;
        }

        private void ApplyPropertiesToAllCharts(PropertiesDialog propertiesDialog, ChartTemplate chartProps)
        {
            // The comparison is taken before ApplyPropsToAllCharts runs, so it compares this
            // page's props from before the apply with the incoming ones.
            bool periodChanged = ChartProps.Period != chartProps.Period;
            ApplyPropsToAllCharts(chartProps);
            if (periodChanged)
            {
                var symbol = GetGraphSymbolStatusGroupInfo();
                var status = symbol?.DisabledFeatures.GetClientSymbolSessionStatus() ?? SymbolSessionStatus.OpenMain;
                // Only after a period change is the open dialog refreshed with the new
                // GraphPeriod, chart and session status, so its title and preview match.
                propertiesDialog.UpdateChartAndTitle(UniqueSymbolName, DisplaySymbolName, _source, _symbolFormat, _precision, status, GraphPeriod, _chart);
            }
        }

        private void MiShowHistogramClick(object sender, RoutedEventArgs routedEventArgs)
        {
            if (_chart?.DataMdl == null)
                return;

            // The menu item's check state is copied straight into the histogram props, then the
            // chart is rebuilt with a Reset.
            _chart.DataMdl.Histogram.Props.IsVisible = _miShowHistogram.IsChecked;
            _chart.UpdateDataModel(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset), false, false);

            NevronChartControlOnChartPropertiesChanged();
        }

        private void MiHistogramPropertiesClick(object sender, RoutedEventArgs routedEventArgs)
        {
            if (_chart?.DataMdl == null)
                return;

            // The dialog gets a chart-model copy of the histogram props; on OK, CopyFrom writes
            // the result into the existing Props object instead of replacing it.
            var dialog = new ChartHistogramPropertiesDialog(_chart.DataMdl.Histogram.Props.ToChartMdl(), GetSymbolObj());
            dialog.Owner = Application.Current.MainWindow;
            dialog.ShowDialog();
            if (dialog.DialogResult != null)
            {
                if (dialog.DialogResult.Value)
                {
                    _chart.DataMdl.Histogram.Props.CopyFrom(dialog.HistogramProps.ToChartMdl());
                    _chart.UpdateDataModel(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset), false, false);
                    NevronChartControlOnChartPropertiesChanged();
                }
            }
        }
        /// <summary>
        /// Raised with the ShapeType taken from the clicked menu item's Tag; the page itself adds
        /// no shape here.
        /// </summary>
        public event Action<ShapeType> AddObjectButtonClick;

        public event Action<string> ShowMessageBox;

        public event Action RemoveAllArrowsButtonClick;

        private void MiAddObjectClick(object sender, RoutedEventArgs routedEventArgs)
        {
            var mi = sender as MenuItem;
            if (mi == null || _chart == null)
                return;

            ShapeType type;
            // Menu items whose Tag is not a ShapeType are ignored.
            if(mi.Tag is ShapeType)
                type = (ShapeType)mi.Tag;
            else
                return;


            AddObjectButtonClick?.Invoke(type);
        }

        private void MiDeleteAllArrows(object sender, RoutedEventArgs routedEventArgs)
        {
            RemoveAllArrowsButtonClick?.Invoke();
        }

        private void MiShapePropertiesClick(object sender, RoutedEventArgs routedEventArgs)
        {
            // The shape context menu's Tag holds the shape it was opened for; if the Tag is not a
            // ShapeBase, nothing happens.
            var shape = _shapeContextMenu.Tag as ShapeBase;
            if (shape == null)
                return;

            var template = shape.ToSettings();
            ShowEditShapeDialog(template);
        }

        /// <summary>
        /// Public entry point: converts the shape to its settings template and returns whether the
        /// user confirmed the edit.
        /// </summary>
        public bool ShowEditShapeDialog(ShapeBase shape)
        {
            var template = shape.ToSettings();
            return ShowEditShapeDialog(template);
        }

        /// <summary>
        /// On OK, SaveShapeDefaultSettings gets the template if anyone subscribed, and then
        /// ObjectSaveChanges applies it. The method returns true only for a confirmed dialog, and
        /// the objects list also uses it as its edit callback.
        /// </summary>
        private bool ShowEditShapeDialog(BaseShapeTemplate template)
        {
            var dialog = new EditShapeDialog(EditShapeViewModel.Create(template));
            dialog.Owner = Application.Current.MainWindow;
            dialog.ShowDialog();
            if (dialog.DialogResult.HasValue && dialog.DialogResult.Value)
            {
                SaveShapeDefaultSettings?.Invoke(template);
                ObjectSaveChanges(template);
                return true;
            }
            return false;
        }

        private void MiShapeObjectsListClick(object sender, RoutedEventArgs routedEventArgs)
        {
            // The list is built from settings snapshots of the chart control's shapes, not from
            // the live shapes.
            var lst = _nevronChartControl.Charts.DataMdl.Shapes.ToSettings();

            var chartSymbol = ((IBaseChart) _chart).DataMdl.DisplaySymbolName;
            var chartPeriod =  _chart.StockDataMdl.Periodicity.ToString();

            // The title is the localized "objectsOn" text followed by the symbol and period. For
            // example, a chart of EURUSD on M15 gets that text plus " EURUSD, M15".
            var vm = new ObjectsListViewModel(lst) { Title = $"{LocalizeDictionary.GetLocalizedString("Strings", "objectsOn")} {chartSymbol}, {chartPeriod}" };
            // The view model calls back into this page to edit, delete, show and save objects. The
            // four handlers are detached once the modal dialog returns.
            vm.EditObjectAction += ShowEditShapeDialog;
            vm.DeleteObjectAction += DeleteObjectFromChart;
            vm.ShowObjectAction += ShowObjectOnChart;
            vm.SaveChangesAction += ObjectSaveChanges;

            var dialog = new ObjectsListDialog(vm);
            dialog.Owner = Application.Current.MainWindow;
            dialog.ShowDialog();

            vm.EditObjectAction -= ShowEditShapeDialog;
            vm.DeleteObjectAction -= DeleteObjectFromChart;
            vm.ShowObjectAction -= ShowObjectOnChart;
            vm.SaveChangesAction -= ObjectSaveChanges;
        }

        private void MiShapeDeleteClick(object sender, RoutedEventArgs routedEventArgs)
        {
            var shape = _shapeContextMenu.Tag as ShapeBase;
            if (shape == null)
                return;

            // After the shape is removed from the model, the chart is redrawn and a property
            // change is reported. The following shape handlers repeat this order.
            _nevronChartControl.Charts.DataMdl.Shapes.Remove(shape, true);

            _chart.RefreshChartCtrl();
            NevronChartControlOnChartPropertiesChanged();
        }

        private void MiShapeDeleteAllSelectedClick(object sender, RoutedEventArgs routedEventArgs)
        {
            // Removes every selected shape at once; no Tag is needed, so this works even if the
            // menu was not opened on a shape.
            _nevronChartControl.Charts.DataMdl.Shapes.RemoveSelected();

            _chart.RefreshChartCtrl();
            NevronChartControlOnChartPropertiesChanged();
        }

        private void MiShapeUnselectAllClick(object sender, RoutedEventArgs routedEventArgs)
        {
            _nevronChartControl.Charts.DataMdl.Shapes.UnselectAll();

            _chart.RefreshChartCtrl();
            NevronChartControlOnChartPropertiesChanged();
        }

        private void MiShapeUnselectClick(object sender, RoutedEventArgs routedEventArgs)
        {
            var shape = _shapeContextMenu.Tag as ShapeBase;
            if (shape == null)
                return;

            _nevronChartControl.Charts.DataMdl.Shapes.UnselectShape(shape);

            _chart.RefreshChartCtrl();
            NevronChartControlOnChartPropertiesChanged();
        }

        private void MiShapeUndoDeleteClick(object sender, RoutedEventArgs routedEventArgs)
        {
            // Restores an object removed by an earlier delete.
            UndoDeleteObject();
        }

        private void MiAlertModifyClick(object sender, RoutedEventArgs routedEventArgs)
        {
            // The tagged alert is looked up by AlertGuid in the controller's current list, and the
            // action uses that instance. If no alert has the same Guid, or there is no controller,
            // nothing happens.
            if (!(_alertContextMenu.Tag is ChartAlert alert) || _mainController == null)
                return;

            var searchedAlert = _mainController.GetAlerts().FirstOrDefault(a => a.AlertGuid == alert.AlertGuid);
            if (searchedAlert != null)
            {
                ModifyAlertEvent?.Invoke(new AlertEventArgs() { Alert = searchedAlert });
            }
        }

        private void MiAlertDeleteClick(object sender, RoutedEventArgs routedEventArgs)
        {
            if (!(_alertContextMenu.Tag is ChartAlert alert) || _mainController == null)
                return;

            // The alert is removed through the controller only when the Guid matches a current
            // alert.
            var searchedAlert = _mainController.GetAlerts().FirstOrDefault(a => a.AlertGuid == alert.AlertGuid);
            if (searchedAlert != null)
                _mainController.RemoveAlert(searchedAlert);
        }

        private void MiAlertDisableClick(object sender, RoutedEventArgs routedEventArgs)
        {
            if (!(_alertContextMenu.Tag is ChartAlert alert) || _mainController == null)
                return;

            var searchedAlert = _mainController.GetAlerts().FirstOrDefault(a => a.AlertGuid == alert.AlertGuid);
            // Hands the matching alert to EnableOnOffAlert; a stale Tag with an unknown Guid is
            // ignored.
            if (searchedAlert != null)
                _mainController.EnableOnOffAlert(searchedAlert);
        }


        /// <summary>
        /// Sets up the trade-line menu before it is shown: the header text, item labels and item
        /// visibility, all driven by the line's flags.
        /// </summary>
        private void TradeLineContextMenuOpening(IDynamicLabeledLine line)
        {
            _miCloseOrder.Visibility = line.IsDrawCloseButton ? Visibility.Visible : Visibility.Collapsed;

            // The price is formatted with the symbol's format string under the invariant culture,
            // so the header always shows a dot as the decimal separator.
            _txtTradeLineContextMenuHeader.Text = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "frmtChartTradeLineContextMenuHeader"), line.Text, line.Value.ToString(_symbolFormat, System.Globalization.CultureInfo.InvariantCulture));
            if (line.IsMarketLevel || line.IsLimitOrStop)
            {
                // An OrderId of -1 marks an open position, so the item reads close position; any
                // other id reads close order.
                if (line.OrderId == -1)
                {
                    _miCloseOrder.Header = LocalizeDictionary.GetLocalizedString("Strings", "closeTradePosition");
                }
                else
                {
                    _miCloseOrder.Header = LocalizeDictionary.GetLocalizedString("Strings", "closeOrder");
                }
            }
            else if (line.IsSl)
            {
                // Stop-loss and take-profit lines get cancel labels. A line with none of these
                // flags keeps whatever header the item last had.
                _miCloseOrder.Header = LocalizeDictionary.GetLocalizedString("Strings", "cancelStopLoss");
            }
            else if (line.IsTp)
            {
                _miCloseOrder.Header = LocalizeDictionary.GetLocalizedString("Strings", "cancelTakeProfit");
            }

            if (line.OrderId == -1)
            {
                _miModifyOrCancelOrder.Header = LocalizeDictionary.GetLocalizedString("Strings", "modifyCloseTradePosition");
            }
            else
            {
                _miModifyOrCancelOrder.Header = LocalizeDictionary.GetLocalizedString("Strings", "modifyCancelOrder");
            }

            _miUnlinkOcoOrder.Header = LocalizeDictionary.GetLocalizedString("Strings", "unlinkOco");
            _miUnlinkOcoAndDeleteOrder.Header = LocalizeDictionary.GetLocalizedString("Strings", "unlinkOcoAndDelete");
            // The link-to-OCO item shows only when a callback is set and it accepts the line's
            // OrderId.
            bool isOrderCanBeLinkedToOco = IsOrderCanBeLinkedToOcoCallBack != null && IsOrderCanBeLinkedToOcoCallBack(line.OrderId);
            _miLinkOcoOrder.Visibility = isOrderCanBeLinkedToOco ? Visibility.Visible : Visibility.Collapsed;
            // Both unlink items share one visibility and show only for lines already in an OCO
            // pair.
            _miUnlinkOcoOrder.Visibility = _miUnlinkOcoAndDeleteOrder.Visibility = line.OneCancelsTheOtherFlag ? Visibility.Visible : Visibility.Collapsed;
            // The line is stored last, so the click handlers below can read it from the Tag.
            _tradeLineContextMenu.Tag = line;
        }

        private void MiCloseOrderClick(object sender, RoutedEventArgs routedEventArgs)
        {
            if (_tradeLineContextMenu.Tag is IDynamicLabeledLine line)
            {
                // The second argument is true only in one-click trading mode.
                ClosePositionOrResetLimit(line, Config.OneClickTrading == OneClickTradingModes.oneClickTrading);
            }
        }

        /// <summary>
        /// This handler and the OCO handlers below act only when the Tag holds a trade line;
        /// otherwise a click does nothing.
        /// </summary>
        private void MiModifyOrCancelOrderClick(object sender, RoutedEventArgs routedEventArgs)
        {
            if (_tradeLineContextMenu.Tag is IDynamicLabeledLine line)
            {
                OnShowModifyOrderDialogRequest(line);
            }
        }

        private void MiLinkOcoOrderClick(object sender, RoutedEventArgs routedEventArgs)
        {
            if (_tradeLineContextMenu.Tag is IDynamicLabeledLine line)
            {
                OnLinkOcoOrderRequest(line);
            }
        }

        private void MiUnlinkOcoOrderClick(object sender, RoutedEventArgs routedEventArgs)
        {
            if (_tradeLineContextMenu.Tag is IDynamicLabeledLine line)
            {
                OnUnlinkOcoOrderRequest(line);
            }
        }

        private void MiUnlinkOcoAndDeleteOrderClick(object sender, RoutedEventArgs routedEventArgs)
        {
            if (_tradeLineContextMenu.Tag is IDynamicLabeledLine line)
            {
                OnUnlinkOcoAndDeleteOrderRequest(line);
            }
        }


        #endregion

        /// <summary>
        /// Setup order matters: SetParameters builds the chart and the history controller,
        /// CreateContextMenu uses them, and the data request uses both.
        /// </summary>
        public NevronStockPageControl(Common.Interfaces.IController controller, string uniqueSymbolName,
            string displaySymbolName, bool isDisplayNameEmpty, bool isOnline,
            string symbolFormat, int precision, ZalraVo.Terminal.Common.BarPeriod period, DateTime viewTime, bool isAddViewLine, ChartTemplate chartProps = null, string localStoragePath = "", string chartName = "") : base(controller, uniqueSymbolName, displaySymbolName, isDisplayNameEmpty, symbolFormat, precision, localStoragePath)
        {
            if (!string.IsNullOrEmpty(chartName))
                Name = chartName;
            _isAddViewLine = isAddViewLine;
            OnlineMode = isOnline;
            SetParameters(uniqueSymbolName, period, chartName, false, chartProps);
            CreateContextMenu();

            ViewTime = viewTime;
            _hcCtl.ScrollOnReadyFlag = isAddViewLine;
            // SetParameters moves this subscription only when an earlier controller exists, so the
            // first controller is subscribed here.
            _hcCtl.OnlineModeChanged += HcCtl_OnlineModeChanged;
            var maxBarCountToRequest = 0;
            if (_chart != null)
            {
                // With no chart, the bar count stays 0.
                maxBarCountToRequest = _chart.MaxBarCountAtScreen;
            }

            if (SymbolIsAvailable())
            {
                // The request is capped at MaxBarsInChart. For example, 300 bars on screen with a
                // cap of 200 requests 200.
                maxBarCountToRequest = Math.Min(maxBarCountToRequest, Config.Instance.Chart.MaxBarsInChart);

                var viewTimeCenter = ViewTime;

                if (isAddViewLine)
                {
                    // The view time is moved forward by half the bar count, using integer
                    // division, so it ends up near the middle of the loaded range. For example,
                    // 200 bars moves it by 100 periods of the chart's period.
                    viewTimeCenter = BarPerodOperations.DateAdd(period, viewTimeCenter, maxBarCountToRequest / 2);
                }

                _hcCtl.InitialDataRequest(viewTimeCenter, maxBarCountToRequest, isOnline);
            }

            // The periodicity toolbar lists the periods the controller reports, and its items
            // become the toolbar's source.
            PeriodicityTBController = new PeriodicityToolBarController(LocalToolBar.periodicityToolBar, controller.GetPeriodicities());

            LocalToolBar.periodicityToolBar.ItemsSource = PeriodicityTBController.Items;
            LocalToolBar.CloseButton.Visibility = Visibility.Visible;
        }

        public void SetParameters(string uniqueSymbolName, ZalraVo.Terminal.Common.BarPeriod period, string chartName, bool reloadData = false, ChartTemplate chartProps = null)
        {
            // The centre time, zoom and online mode are read before Clear, so a reload can return
            // the view to where it was.
            var centerTime = DateTime.Now;
            bool wasCenterScreenTimeFound = false;
            if (_chart != null)
            {
                wasCenterScreenTimeFound = _chart.GetTimeByCenterScreen(out centerTime);
            }
            // A zoom of -1 means there is nothing to restore; see the check further down.
            var prevChartZoom = ChartCurrentZoom;
            var prevChartOnlineMode = OnlineMode;
            Clear();

            // A new bar cache sized to MaxBarsInChart replaces the old one, so no bars from the
            // previous symbol or period stay.
            _source = new CacheItemsArray<EasyPairBar>(Config.Instance.Chart.MaxBarsInChart); ;

            RefreshSymbolProperties(uniqueSymbolName);

            // The chart has to exist before the order lines and the history controller below,
            // because both are given _chart.
            InitNevronGraph(period, chartProps);

            _nevronOrderLines = new NevronOrdersGraphParameterLines(_chart);

            var oldHcCtl = _hcCtl;
            // The old controller is reset and kept only to move its OnlineModeChanged subscription
            // to the new one.
            _hcCtl?.Reset();

            var lastSymbol = GeSymbolLastBySymbol(UniqueSymbolName);
            // Tick volume is only shown when explicit props ask for it; a null chartProps always
            // means no volume.
            bool showVolume = chartProps != null && chartProps.ShowVolumes == ChartShowVolumes.ShowTickVolumes;
            _hcCtl = new NevronHistoryStockController(UniqueSymbolName, lastSymbol, showVolume, period, _feedDataCtl, _feedCtl, _chart, _source);
            if (oldHcCtl != null)
            {
                oldHcCtl.OnlineModeChanged -= HcCtl_OnlineModeChanged;
                _hcCtl.OnlineModeChanged += HcCtl_OnlineModeChanged;
            }

            if (_chart != null)
            {
                // The chart model pulls best bid and ask, symbol availability, tooltip rows and
                // SL/TP profit through these callbacks, which are rewired to the new controller on
                // every call.
                _chart.DataMdl.GetBestAsk = _hcCtl.GetBestAsk;
                _chart.DataMdl.GetBestBid = _hcCtl.GetBestBid;
                _chart.DataMdl.GetIsSymbolAvailable = () => { return SymbolIsAvailable(); };
                _chart.DataMdl.GetSymbolStatusToolTipRows = () => { return SymbolToolTipRows(); };
                _chart.DataMdl.GetSlTpProfitCallBack = GetSlTpProfit;
            }

            var maxBarCountToRequest = 0;
            // When reloading, the view target is chosen in this order. An online chart jumps to
            // the current trade time without scrolling on ready. Otherwise the chart scrolls to
            // the old screen centre if one was found, or scrolls on ready as a fallback.
            if (reloadData)
            {
                if (prevChartOnlineMode)
                {
                    ViewTime = TimeCommon.Now(Config.Instance.Trading.TradeTimeKind);
                    _hcCtl.ScrollOnReadyFlag = false;
                }
                else if (wasCenterScreenTimeFound)
                {
                    ViewTime = ViewTime;
                    _hcCtl.ScrollToOnReady = centerTime;
                }
                else
                {
                    ViewTime = ViewTime;
                    _hcCtl.ScrollOnReadyFlag = true;
                }

                if (_chart != null && _chart.StockDataMdl != null)
                {
                    // The bar count is read only when reloading and when a stock data model
                    // exists; otherwise it stays 0.
                    maxBarCountToRequest = _chart.MaxBarCountAtScreen;
                }
            }

            UpdateOrders();
            UpdateAlerts(chartName);

            // OnlineMode is set back after orders and alerts are rebuilt, so the page keeps its
            // earlier mode.
            OnlineMode = prevChartOnlineMode;

            if (prevChartZoom > -1)
            {
                ChartCurrentZoom = prevChartZoom;
            }

            //Refresh data
            if (reloadData && SymbolIsAvailable())
            {
                // The first request is centred on the controller's ScrollToOnReady time, and the
                // subscription depth is then refreshed for the new symbol.
                _hcCtl.InitialDataRequest((DateTime)_hcCtl.ScrollToOnReady, maxBarCountToRequest, OnlineMode);
                ChangeSubscriptionDepth();
            }

            // Runs on every call, reload or not, to fetch the latest tick.
            GetLastTick();
        }

        /// <summary>
        /// Asks the feed controller for the last symbol name only when it implements IController.
        /// Any exception, an empty name or another controller type gives string.Empty.
        /// </summary>
        private string GeSymbolLastBySymbol(string symbol)
        {
            try
            {
                IController tmpCnt = _feedCtl as IController;
                if (tmpCnt != null)
                {
                    string lastSymbol = tmpCnt.GetLastSymbolName(symbol, true);
                    if (!string.IsNullOrEmpty(lastSymbol))
                    {
                        return lastSymbol;
                    }
                }
            }
            catch { }

            return string.Empty;
        }
    }
}
