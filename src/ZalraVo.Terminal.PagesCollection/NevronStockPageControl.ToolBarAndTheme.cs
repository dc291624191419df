/*
 * Handles the toolbar, teardown, object-list and theme behaviour of a stock chart page built
 * around `_chart` and its host control `_nevronChartControl`. Toolbar properties read and write
 * view, zoom and scroll state on `_chart` and its data models. When no chart exists they fall back
 * to base-class values or do nothing. Commands that change what is drawn call `RefreshChartCtrl`
 * and then `NevronChartControlOnChartPropertiesChanged`, so the change is both drawn and reported.
 * Teardown first detaches this page's handlers and callbacks from the models and only then
 * disposes the `OctMdl` or annotations. `ClearSource` reloads history through `SetParameters`
 * using the chart's current template, and theme updates restyle the context menus, reload their
 * icons from localized resources and push the current tick chart theme to the chart.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Misc.BitmapTools;
using ZalraVo.Terminal.PagesCollection.SelectItemDialog;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.Settings.Templates;
using ZalraVo.Terminal.Settings.Templates.ShapeTemplates;
using ZalraVo.Terminal.WPFNevronChart.API;
using ZalraVo.Terminal.WPFNevronChart.Extensions;
using ZalraVo.Terminal.WPFNevronChart.Model;
using ZalraVo.Terminal.WPFNevronChart.Shapes;
using WPFLocalizeExtension.Engine;
using CursorModes = ZalraVo.Terminal.WPFNevronChart.API.CursorModes;

namespace ZalraVo.Terminal.PagesCollection
{
    public sealed partial class NevronStockPageControl : Shared.GraphPageControl<EasyPairBar, IStockChart>
    {
        /// <summary>
        /// Detaches the page's `Closing` and `LineSelected` handlers before closing the
        /// line-selection window, so closing it no longer calls back into this page. The field is
        /// set to null whether or not a window existed, which makes repeated calls harmless.
        /// </summary>
        private void ResetLineToCloseWnd()
        {
            if (_selectLineToCloseWnd != null)
            {
                _selectLineToCloseWnd.Closing -= SelectLineToCloseWndOnClosing;
                _selectLineToCloseWnd.LineSelected -= ClosePositionOrResetLimit;
                // Only a visible window is closed; a hidden one is simply released.
                if (_selectLineToCloseWnd.IsVisible)
                    _selectLineToCloseWnd.CloseWnd();
            }
            _selectLineToCloseWnd = null;
        }

        /// <summary>
        /// Reverses the chart wiring: removes this page's event handlers and sets the callback
        /// delegates on `OctMdl` and `DataMdl` to null, so the models keep no references back to
        /// the page. Each model is null-checked because either may be absent. With no chart the
        /// method does nothing.
        /// </summary>
        private void UnsubscribeFormChartEvents()
        {
            if (_chart != null)
            {
                if (_chart.StockDataMdl != null && _chart.StockDataMdl.OctMdl != null)
                {
                    _chart.StockDataMdl.OctMdl.NewOrderRequest -= OnNewOrderRequest;
                    _chart.StockDataMdl.OctMdl.SymbolLotsToVolumeCallBack = null;
                    _chart.StockDataMdl.OctMdl.GetAccountInfoCallBack = null;
                    _chart.StockDataMdl.OctMdl.GetTradeSessionInfoCallBack = null;
                    _chart.StockDataMdl.OctMdl.PanelVisibilityChanged -= OnOctPanelVisibilityChanged;
                    _chart.StockDataMdl.OctMdl.ScaleChanged -= OnOctScaleChanged;
                    _chart.StockDataMdl.OctMdl.IsCashAccountUpdated -= OnOctIsCashAccountUpdated;
                    _chart.StockDataMdl.OctMdl.VwapUpdated -= OnOctVwapUpdated;
                    // Disposed only after every handler and callback of this page has been taken
                    // off it.
                    _chart.StockDataMdl.OctMdl.Dispose();
                }

                if (_chart.DataMdl != null)
                {
                    _chart.DataMdl.GetBestAsk = null;
                    _chart.DataMdl.GetBestBid = null;
                    _chart.DataMdl.GetIsSymbolAvailable = null;
                    _chart.DataMdl.GetSymbolStatusToolTipRows = null;
                    _chart.DataMdl.GetSlTpProfitCallBack = null;
                    _chart.DataMdl.Histogram.Props.HistogramVisibilityChanged -= OnHistogramVisibilityChanged;
                }

                _chart.IndicatorGuidsChangedEvent -= OnIndicatorGuidsChanged;
                // Only removes the view time line from the annotations; the line object itself is
                // disposed later, in `Clear`.
                _chart.Annotations.RemoveDynamicLine(_nevronViewtimeLine);

                _chart.ZoomButtonsEnableChanged -= NevronChartOnZoomButtonsEnableChanged;
                _chart.EnableCrossHair -= NevronChartOnCrossHairToolBarButtonCheckedChanged;
                _chart.ChartTypeChanged -= NevronChartOnChartTypeChanged;
                _chart.AutoScrollChanged -= NevronChartOnAutoScrollChanged;
                _chart.RightShiftChanged -= NevronChartOnRightShiftChanged;
                _chart.CursorCandleChanged -= NevronChartOnCursorCandleChanged;
                _chart.IndicatorAlertActivatedEvent -= OnIndicatorAlertActivated;
                _chart.IndicatorLineWindowIdChangedEvent -= OnIndicatorLineWindowIdChanged;
                _chart.IndicatorsRestarted -= OnIndicatorsRestarted;
            }
        }

        /// <summary>
        /// Removes the view time line and the alerts, tells the chart that no bars are loaded, then
        /// disposes the view time line. `base.Clear` runs even when there is no chart.
        /// </summary>
        public override void Clear()
        {
            if (_chart != null)
            {
                _chart.Annotations.RemoveDynamicLine(_nevronViewtimeLine);
                // Either `DataMdl` or its `Alerts` may be null, so both are accessed
                // conditionally.
                _chart.DataMdl?.Alerts?.Clear();
                _chart.OnBarsLoaded(false);
                // After the first `Clear` the field is null, so a second `Clear` skips disposal
                // instead of disposing twice.
                if (_nevronViewtimeLine != null)
                {
                    _nevronViewtimeLine.Dispose();
                    _nevronViewtimeLine = null;
                }
            }

            base.Clear();
        }

        /// <summary>
        /// Runs the base reset first, then removes both wait images and captures the chart's
        /// current template. `SetParameters` then reloads the full history with the same chart
        /// properties. `tmpl` stays null when there is no chart or no annotations object.
        /// </summary>
        public override void ClearSource()
        {
            base.ClearSource();
            ChartTemplate tmpl = null;

            // Main Wait Image
            if (_chart != null && _chart.Annotations != null)
            {
                _chart.Annotations.RemoveMainWaitImage();
                _chart.Annotations.RemoveSmallWaitImage();
                tmpl = _nevronChartControl.Charts.ChartProps;
            }

            // Resets the view-line flag and returns the page to online mode before the reload
            // starts.
            _isAddViewLine = false;
            OnlineMode = true;

            // Reload History. Full Data Update
            SetParameters(UniqueSymbolName, GraphPeriod, Name, true, tmpl);
        }

        /// <summary>
        /// Steps the zoom in by one level, then reports the change so the stored chart properties
        /// match the new zoom. `ToolBarPlusEnabled` tells the toolbar whether another step in is
        /// possible.
        /// </summary>
        public override void ToolBarPlusPressed()
        {
            if (_chart != null)
            {
                _chart.Zoom(true);
                NevronChartControlOnChartPropertiesChanged();
            }
        }

        /// <summary>
        /// Mirror of the plus button: steps the zoom out and reports the change;
        /// `ToolBarMinusEnabled` gates it.
        /// </summary>
        public override void ToolBarMinusPressed()
        {
            if (_chart != null)
            {
                _chart.Zoom(false);
                NevronChartControlOnChartPropertiesChanged();
            }
        }

        /// <summary>
        /// Passes straight through to `IsAutoScroll`, so the toolbar and the page share one flag.
        /// </summary>
        public override bool ToolBarAutoScroll
        {
            get => IsAutoScroll;
            set => IsAutoScroll = value;
        }

        /// <summary>
        /// The getter needs both the chart and its `StockDataMdl` to read the live value, otherwise
        /// it uses the base value; the setter needs only the chart and is ignored without one.
        /// </summary>
        public override bool ToolBarShiftChartFromRight
        {
            get
            {
                if (_chart != null && _chart.StockDataMdl != null)
                    return _chart.IsRightShiftEnabled;
                else
                    return base.ToolBarShiftChartFromRight;
            }
            set
            {
                if (_chart != null)
                    _chart.IsRightShiftEnabled = value;
            }
        }

        /// <summary>
        /// Reading tells whether the chart shows bars. Any assignment, true or false, switches the
        /// view to Bar and then rebuilds the data model.
        /// </summary>
        public override bool ToolBarBarChart
        {
            get
            {
                if (_chart != null)
                    return _chart.ChartView == ChartViewEnum.Bar;
                else
                    return base.ToolBarStockChart;
            }
            set
            {
                if (_chart != null)
                {
                    _chart.ChartView = ChartViewEnum.Bar;
                    // A Reset change makes the data model rebuild from all bars, because the
                    // series is drawn differently in each view; the two false flags are passed as
                    // they stand.
                    _chart.UpdateDataModel(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset), false, false);
                }
            }
        }

        /// <summary>
        /// Same pattern as the bar property, for the Stock view: any assignment selects Stock and
        /// rebuilds the model.
        /// </summary>
        public override bool ToolBarStockChart
        {
            get
            {
                if (_chart != null)
                    return _chart.ChartView == ChartViewEnum.Stock;
                else
                    return base.ToolBarStockChart;
            }
            set
            {
                if (_chart != null)
                {
                    _chart.ChartView = ChartViewEnum.Stock;
                    _chart.UpdateDataModel(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset), false, false);
                }
            }
        }

        /// <summary>
        /// Same pattern for the Line view: any assignment selects Line and rebuilds the model.
        /// </summary>
        public override bool ToolBarLineChart
        {
            get
            {
                if (_chart != null)
                    return _chart.ChartView == ChartViewEnum.Line;
                else
                    return base.ToolBarStockChart;
            }
            set
            {
                if (_chart != null)
                {
                    _chart.ChartView = ChartViewEnum.Line;
                    _chart.UpdateDataModel(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset), false, false);
                }
            }
        }

        /// <summary>
        /// Same pattern for the Area view: any assignment selects Area and rebuilds the model.
        /// </summary>
        public override bool ToolBarAreaChart
        {
            get
            {
                if (_chart != null)
                    return _chart.ChartView == ChartViewEnum.Area;
                else
                    return base.ToolBarStockChart;
            }
            set
            {
                if (_chart != null)
                {
                    _chart.ChartView = ChartViewEnum.Area;
                    _chart.UpdateDataModel(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset), false, false);
                }
            }
        }

        /// <summary>
        /// The getter checks Area, then Line, then Bar, and otherwise falls back to Stock, so the
        /// first toolbar flag that reads true wins. The setter routes each of the four enum values
        /// to its toolbar property; any other value changes nothing.
        /// </summary>
        private ChartViewEnum ChartLineType
        {
            get
            {
                if (ToolBarAreaChart)
                    return ChartViewEnum.Area;
                if (ToolBarLineChart)
                    return ChartViewEnum.Line;
                if (ToolBarBarChart)
                    return ChartViewEnum.Bar;
                return ChartViewEnum.Stock;
            }
            set
            {
                switch (value)
                {
                    case ChartViewEnum.Stock:
                        ToolBarStockChart = true;
                        break;
                    case ChartViewEnum.Bar:
                        ToolBarBarChart = true;
                        break;
                    case ChartViewEnum.Line:
                        ToolBarLineChart = true;
                        break;
                    case ChartViewEnum.Area:
                        ToolBarAreaChart = true;
                        break;
                }
                return;
            }
        }

        /// <summary>
        /// Returns -1 when there is no chart or no stock data model; in that case an assigned zoom
        /// id is dropped.
        /// </summary>
        private int ChartCurrentZoom
        {
            get
            {
                if (_chart != null && _chart.StockDataMdl != null)
                    return _chart.StockDataMdl.ZoomInfo.CurrentZoomId;
                return -1;
            }
            set
            {
                if (_chart != null && _chart.StockDataMdl != null)
                {
                    _chart.StockDataMdl.ZoomInfo.CurrentZoomId = value;
                }
            }
        }

        /// <summary>
        /// False whenever the chart or stock data model is missing, so the button is disabled
        /// before data loads.
        /// </summary>
        public override bool ToolBarPlusEnabled
        {
            get { return _chart != null && _chart.StockDataMdl != null && _chart.StockDataMdl.ZoomInfo.ZoomInEnabled; }
        }

        public override bool ToolBarMinusEnabled
        {
            get { return _chart != null && _chart.StockDataMdl != null && _chart.StockDataMdl.ZoomInfo.ZoomOutEnabled; }
        }

        /// <summary>
        /// Acts only when an undo entry exists; the refresh makes the restored shape visible.
        /// </summary>
        public override void UndoDeleteObject()
        {
            if (_chart?.DataMdl != null && _chart.DataMdl.Shapes.IsUndoExists)
            {
                _chart.DataMdl.Shapes.UndoDeleted();
                _chart.RefreshChartCtrl();
            }
        }

        /// <summary>
        /// Removes every arrow shape from the data model and redraws; without a chart or data model
        /// it does nothing.
        /// </summary>
        public override void RemoveAllArrows()
        {
            if (_chart != null && _chart.DataMdl != null)
            {
                _chart.DataMdl.Shapes.RemoveAllArrows();
                _chart.RefreshChartCtrl();
            }
        }

        #region Chart Methods

        /// <summary>
        /// Reuses the context-menu click handler with a null sender, so the toolbar and the menu
        /// open the same dialog.
        /// </summary>
        public void ShowChartProperties()
        {
            MiPropertiesClick(null, new RoutedEventArgs());
        }

        /// <summary>
        /// Opens the indicator list only when at least one indicator is loaded.
        /// </summary>
        public void ShowIndicatorsList()
        {
            if (_chart != null && _chart.StockDataMdl != null && _chart.StockDataMdl.Indicators != null
                && _chart.StockDataMdl.Indicators.Any())
            {
                MiIndicatorsListOnClick(null, new RoutedEventArgs());
            }
        }

        /// <summary>
        /// Opens the object list only when the chart has data and objects exist.
        /// </summary>
        public void ShowObjectsList()
        {
            if (_chart != null && _chart.StockDataMdl != null && IsObjectsExist)
            {
                MiShapeObjectsListClick(null, new RoutedEventArgs());
            }
        }

        #endregion

        #region Objects

        /// <summary>
        /// Converts the template into a chart shape model, removes the matching shape from the data
        /// model (passing `true` to `Remove`), redraws, and reports the change so saved properties
        /// drop the shape.
        /// </summary>
        public void DeleteObjectFromChart(BaseShapeTemplate template)
        {
            var chartMdl = template.ToChartMdl();
            _nevronChartControl.Charts.DataMdl.Shapes.Remove(chartMdl, true);
            _chart.RefreshChartCtrl();

            NevronChartControlOnChartPropertiesChanged();
        }

        private void ShowObjectOnChart(BaseShapeTemplate template)
        {
            // The chart is centred on the shape's first anchor time. A shape with no time, such as
            // a horizontal line, spans the whole chart and is left where it is.
            var shape = template.ToChartMdl();
            // Rectangle-like shapes give the first time in their `Time` list, and vertical-line
            // shapes give their single `Time`; any other shape gives null. For example, a shape
            // with times [t1, t2] centres the chart on t1.
            var time = (shape as IParametersRectangle)?.Time?.FirstOrDefault() ?? (shape as IParametersVerticalLine)?.Time;
            // A default `DateTime` is treated like a missing time, so the chart is not moved.
            if (_chart == null || time == null || time == default(System.DateTime))
                return;
            _chart.MakeDateByCenter(time.Value);
            _chart.RefreshChartCtrl();
        }

        /// <summary>
        /// Applies an edited template to the matching shape. When `ChangeShape` succeeds, the chart
        /// is redrawn and the change reported. When it fails, the localized `objectNameIsUsed`
        /// text, formatted with the shape's name, is shown through `ShowMessageBox`, if anyone
        /// handles it, and nothing is redrawn.
        /// </summary>
        private void ObjectSaveChanges(BaseShapeTemplate template)
        {
            var chartMdl = template.ToChartMdl();
            var result = _nevronChartControl.Charts.DataMdl.ChangeShape(chartMdl);
            if (result)
            {
                _chart.RefreshChartCtrl();
                NevronChartControlOnChartPropertiesChanged();
            }
            else
            {
                ShowMessageBox?.Invoke(string.Format(
                    LocalizeDictionary.GetLocalizedString("Strings", "objectNameIsUsed", null), chartMdl.Name));
            }
        }

        #endregion

        #region Colors

        /// <summary>
        /// Restyles all five context menus and reloads their icons, because icon paths come from
        /// theme resources. The current tick chart theme is pushed to the chart only when one
        /// exists.
        /// </summary>
        public override void UpdateTheme()
        {
            _mainContextMenu.UpdateDefaultStyle();
            _shapeContextMenu.UpdateDefaultStyle();
            _alertContextMenu.UpdateDefaultStyle();
            _tradeLineContextMenu.UpdateDefaultStyle();
            _indicatorContextMenu.UpdateDefaultStyle();
            UpdateContextMenuIcons();
            if (_chart != null)
                _nevronChartControl.Charts.UpdateColors(Config.Instance.ThemeConfig.CurrentTickChartTheme);
            // A visible `OctMdl` panel is hidden and shown again so that it reappears after the
            // colour change; a hidden panel stays hidden.
            if (_chart?.StockDataMdl?.OctMdl != null && _chart.StockDataMdl.OctMdl.IsVisible)
            {
                _chart.StockDataMdl.OctMdl.IsVisible = false;
                _chart.StockDataMdl.OctMdl.IsVisible = true;
            }
        }

        /// <summary>
        /// Maps each menu item to the resource key that names its icon; `_miIndicatorsList` and
        /// `_miIndicatorsList2` share one key and so show the same icon. The icons are loaded at
        /// once after the map is built.
        /// </summary>
        private void InitMenuIcons()
        {
            _menuIcons = new Dictionary<MenuItem, string>
            {
                { _miLoadIndicator, "IconIndicatorsStringKey" },
                { _miIndicatorsList, "IconIndicatorsListStringKey" },
                { _miAddChannelsObjects, "IconObjChannelsStringKey" },
                { _miAddEquidistantChannel, "IconObjEquidistantStringKey" },
                { _miAddFibonacciChannel, "IconObjFibonacciStringKey" },
                { _miAddLinearRegressionChannel, "IconObjLinearRegressionStringKey" },
                { _miAddLineObjects, "IconObjLinesStringKey" },
                { _miAddStandardDeviationChannel, "IconObjStandardDeviationStringKey" },
                { _miAddText, "IconObjTextStringKey" },
                { _miAddTrendLineByAngle, "IconObjTrendlineByAngleStringKey" },
                { _miAddAndrewsPitchfork, "IconObjAndrewsPitchforkStringKey" },
                { _miAddCycleLines, "IconObjCycleLinesStringKey" },
                { _miAddFibonacciRetracement, "IconObjRetracementFibonacciStringKey" },
                { _miAddFibonacciTimeZones, "IconObjTimeZonesStringKey" },
                { _miAddFibonacciFan, "IconObjFanFibonacciStringKey" },
                { _miAddFibonacciArcs, "IconObjArcsFibonacciStringKey" },
                { _miAddFibonacciExpansion, "IconObjExpantionFibonacciStringKey" },
                { _miAddGannLine, "IconObjGannLineStringKey" },
                { _miAddGannFan, "IconObjGannFanStringKey" },
                { _miAddGannGrid, "IconObjGannGridStringKey" },
                { _miAddArrowDown, "IconArrowDownStringKey" },
                { _miAddArrowUp, "IconArrowUpStringKey" },
                { _miAddCheckSign, "IconArrowCheckSignStringKey" },
                { _miAddStopSign, "IconArrowStopSignStringKey" },
                { _miAddThumbsDown, "IconArrowThumbsDownStringKey" },
                { _miAddThumbsUp, "IconArrowThumbsUpStringKey" },
                { _miAddArrowObjects, "IconArrowArrowsStringKey" },
                { _miDeleteAllArrows, "IconArrowDeleteAllStringKey" },
                { _miAreaChart, "IconAreaChartStringKey" },
                { _miAutoScroll, "IconChartScrollStringKey" },
                { _miSaveAs, "IconSaveAsPictureStringKey" },
                { _miChartShift, "IconShiftChartEndFromRightStringKey" },
                { _miLinkOcoOrder, "IconLinkStringKey" },
                { _miUnlinkOcoOrder, "IconUnlinkStringKey" },
                { _miUnlinkOcoAndDeleteOrder, "IconUnlinkAndDeleteStringKey" },
                { _miIndicatorProperties, "IconIndicatorsEditStringKey" },
                { _miDeleteIndicator, "IconIndicatorsDeleteStringKey" },
                { _miIndicatorsList2, "IconIndicatorsListStringKey" }
            };

            UpdateContextMenuIcons();
        }

        /// <summary>
        /// Does nothing until `InitMenuIcons` has built the map. For each item, the resource key
        /// must resolve to a string, which names a bitmap in the localized Icons resources. That
        /// bitmap is converted to a WPF `BitmapSource` and set as the item's icon. Items whose key
        /// is missing or not a string keep their current icon.
        /// </summary>
        private void UpdateContextMenuIcons()
        {
            if (_menuIcons == null)
                return;

            foreach (var pair in _menuIcons)
            {
                // Each item is wrapped on its own, so a failure while loading one icon skips only
                // that item and the loop carries on.
                try
                {
                    var current = TryFindResource(pair.Value);
                    if (current is string path)
                    {
                        BitmapSource bitmapSource =
                            BitmapTools.GetBitmapSourceFromHBitmap(
                                LocalizeDictionary.Instance.GetLocalizedObject<Bitmap>("StringsResources", "Icons", path, CultureInfo.CurrentCulture));

                        var image = new System.Windows.Controls.Image { Source = bitmapSource };
                        pair.Key.Icon = image;
                    }
                }
                catch
                {
                }
            }
        }

        #endregion

        #region Quote

        /// <summary>
        /// Exposes the base `SymbolIsAvailable` property as a method, so it can be passed wherever
        /// a method is expected.
        /// </summary>
        private bool SymbolIsAvailable() => base.SymbolIsAvailable;

        /// <summary>
        /// Same method form, for the base `SymbolToolTipRows` property.
        /// </summary>
        private List<ToolTipRow> SymbolToolTipRows() => base.SymbolToolTipRows;

        #endregion
    }
}
