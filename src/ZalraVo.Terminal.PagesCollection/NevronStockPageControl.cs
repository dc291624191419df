/*
 * Holds the state and settings of a stock chart page: the menu items and context menus it keeps,
 * the events it raises, and properties that read from or write to the hosted chart and its data
 * models. Most getters check `_chart` and its models for null first, so an unloaded chart reports
 * defaults: an UNDEF period, false flags and bar generation enabled. Setters pass changes on.
 * GraphPeriod reloads the chart through SetParameters, OnlineMode reaches the history controller
 * and the data model, and IsAutoScroll refreshes the model. ViewTime sets the history controller's
 * scroll target and moves a vertical marker line. IsIndicatorsExist, IsObjectsExist and
 * IsUndoObjectExists read `_chart` without null checks, so they need a loaded chart.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Serialization;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Misc;
using ZalraVo.Terminal.PagesCollection.CacheControllers;
using ZalraVo.Terminal.PagesCollection.SelectItemDialog;
using ZalraVo.Terminal.PagesCollection.Shared;
using ZalraVo.Terminal.Settings;
using ZalraVo.Terminal.Settings.Templates.ShapeTemplates;
using ZalraVo.Terminal.SymbolProperties;
using ZalraVo.Terminal.WPFNevronChart.Model;

namespace ZalraVo.Terminal.PagesCollection
{
    public sealed partial class NevronStockPageControl : GraphPageControl<EasyPairBar, WPFNevronChart.API.IStockChart>
    {
        #region Fields

        /// <summary>
        /// The ViewTime setter uses this controller without a null check, so it must be assigned
        /// before ViewTime is set.
        /// </summary>
        private NevronHistoryStockController _hcCtl;
        /// <summary>
        /// Created on the first ViewTime assignment made while `_isAddViewLine` is true, then
        /// reused and moved on later assignments.
        /// </summary>
        private WPFNevronChart.API.IDynamicLabeledLine _nevronViewtimeLine;
        /// <summary>
        /// Gates the marker line in ViewTime. The GraphPeriod setter clears it before a reload, so
        /// later ViewTime assignments only store the time and scroll target until it is set again.
        /// </summary>
        private bool _isAddViewLine;
        private DateTime _viewTime;
        private SelectItemWnd _selectLineToCloseWnd;
        private MenuItem _miMainTradeOperation;
        private MenuItem _miTrading;
        private MenuItem _miLimitTradeOperation;
        private MenuItem _miStopTradeOperation;
        private MenuItem _miAddAlertBid;
        private MenuItem _miAddAlertAsk;
        private MenuItem _miNewOrder2;
        private MenuItem _miOneClickTradingMainItem;
        private MenuItem _miConfirmTradeRequest;
        private MenuItem _miOneClickTrading;
        private MenuItem _miDoubleClickTrading;
        private MenuItem _miChartType;
        private MenuItem _miBarChart;
        private MenuItem _miCandleSticks;
        private MenuItem _miLineChart;
        private MenuItem _miAreaChart;
        private MenuItem _miLoadIndicator;
        private MenuItem _miIndicatorsList;
        private MenuItem _miAddObject;
        private MenuItem _miAddLineObjects;
        private MenuItem _miAddChannelsObjects;
        private MenuItem _miAddFibonacciObjects;
        private MenuItem _miAddGannObjects;
        private MenuItem _miAddShapeObjects;
        private MenuItem _miAddArrowObjects;
        private MenuItem _miAddVerticalLine;
        private MenuItem _miAddHorizontalLine;
        private MenuItem _miAddTrendLine;
        private MenuItem _miAddTrendLineByAngle;
        private MenuItem _miAddFibonacciChannel;
        private MenuItem _miAddLinearRegressionChannel;
        private MenuItem _miAddEquidistantChannel;
        private MenuItem _miAddStandardDeviationChannel;
        private MenuItem _miAddRectangle;
        private MenuItem _miAddTriangle;
        private MenuItem _miAddEllipse;
        private MenuItem _miAddAndrewsPitchfork;
        private MenuItem _miAddCycleLines;
        private MenuItem _miAddText;
        private MenuItem _miAddTextLabel;
        private MenuItem _miAddFibonacciRetracement;
        private MenuItem _miAddFibonacciTimeZones;
        private MenuItem _miAddFibonacciFan;
        private MenuItem _miAddFibonacciArcs;
        private MenuItem _miAddFibonacciExpansion;
        private MenuItem _miAddGannLine;
        private MenuItem _miAddGannFan;
        private MenuItem _miAddGannGrid;
        private MenuItem _miAddThumbsUp;
        private MenuItem _miAddThumbsDown;
        private MenuItem _miAddArrowUp;
        private MenuItem _miAddArrowDown;
        private MenuItem _miAddStopSign;
        private MenuItem _miAddCheckSign;
        private MenuItem _miAddLeftPriceLabel;
        private MenuItem _miAddRightPriceLabel;
        private MenuItem _miDeleteAllArrows;
        private MenuItem _miShapeUndoDelete2;
        private MenuItem _miObjectsList;
        private MenuItem _miHistogram;
        private MenuItem _miShowHistogram;
        private MenuItem _miRefreshChart;
        private MenuItem _miBid;
        private MenuItem _miAsk;
        private MenuItem _miAverage;
        private MenuItem _miBidAsk;
        private MenuItem[] _arMiPeriod;
        private MenuItem _miViewingOptions;
        private MenuItem _miChartShift;
        private MenuItem _miAutoScroll;
        private MenuItem _miShowOhlc;
        private MenuItem _miShowBidPriceLine;
        private MenuItem _miShowAskPriceLine;
        private MenuItem _miShowPeriodSeparators;
        private MenuItem _miGrid;
        private MenuItem _miShowTradeLevels;
        private MenuItem _miZoomIn;
        private MenuItem _miZoomOut;
        private Separator _miShowToolBarSeparator;
        private MenuItem _miShowToolBar;
        private MenuItem _miSaveAs;
        private MenuItem _miProperties;
        private MenuItem _miVolumes;
        private MenuItem _miShowTickVolumes;
        private MenuItem _miShowTradeVolumes;
        private MenuItem _miShowNoVolumes;
        private MenuItem _miVolumeMode_BarType;
        private MenuItem _miVolumeMode_Stacking;
        private MenuItem _miTemplates;
        private MenuItem _miSaveTemplate;
        private MenuItem _miLoadTemplate;
        private MenuItem _miRemoveTemplate;
        private MenuItem _miPrintPreview;
        private MenuItem _miPrint;
        private MenuItem _miPrintSetup;

        private MenuItem _miShapeProperties;
        private MenuItem _miShapeObjectsList;
        private MenuItem _miShapeDelete;
        private MenuItem _miShapeDeleteAllSelected;
        private MenuItem _miShapeUnselectAll;
        private MenuItem _miShapeUnselect;
        private MenuItem _miShapeUndoDelete;

        private TextBlock _txtTradeLineContextMenuHeader;
        private MenuItem _miModifyOrCancelOrder;
        private MenuItem _miLinkOcoOrder;
        private MenuItem _miUnlinkOcoOrder;
        private MenuItem _miUnlinkOcoAndDeleteOrder;
        private MenuItem _miCloseOrder;

        private MenuItem _miAlertModify;
        private MenuItem _miAlertDelete;
        private MenuItem _miAlertDisable;

        private MenuItem _miIndicatorProperties;
        private MenuItem _miDeleteIndicator;
        private MenuItem _miDeleteIndicatorWindow;
        private MenuItem _miIndicatorsList2;

        private ContextMenu _mainContextMenu;
        private ContextMenu _shapeContextMenu;
        private ContextMenu _alertContextMenu;
        private ContextMenu _tradeLineContextMenu;
        private ContextMenu _indicatorContextMenu;

        private Dictionary<MenuItem, string> _menuIcons;
        #endregion

        #region Events

        public event Action ActivePaneChanged;
        public event AlertModifyHandler ModifyAlertEvent;
        public event Action<BaseShapeTemplate> SaveShapeDefaultSettings;
        #endregion

        #region Properties

        public BarPeriod GraphPeriod
        {
            get
            {
                // With no chart or stock data model loaded, the period reports UNDEF rather than
                // throwing.
                if (_chart?.StockDataMdl != null)
                    return _chart.StockDataMdl.Periodicity;

                return BarPeriod.UNDEF;
            }
            set
            {
                // Reloads only when no model is loaded or the period really changes, so assigning
                // the current period does nothing.
                if (_chart?.StockDataMdl == null || _chart.StockDataMdl.Periodicity != value)
                {
                    // Cleared before the reload so the marker line is not moved while the new
                    // period's data is loading.
                    _isAddViewLine = false;
                    SetParameters(UniqueSymbolName, value, Name, true, ChartProps);
                }
            }
        }

        public override string Title
        {
            get
            {
                // Falls back to UniqueSymbolName when the display name is null or empty. The
                // result is "symbol, period" followed by LocalHistoryTitle.
                var symbol = string.IsNullOrEmpty(DisplaySymbolName) ? UniqueSymbolName : DisplaySymbolName;
                return $"{symbol}, {GraphPeriod}{LocalHistoryTitle}";
            }
        }

        public override bool OnlineMode
        {
            get { return base.OnlineMode; }
            set
            {
                // The base value is stored first, then copied to the history controller and to the
                // data model, each only if it exists.
                base.OnlineMode = value;

                if (_hcCtl != null)
                    _hcCtl.IsOnline = value;

                if (_chart != null && _chart.DataMdl != null)
                    _chart.DataMdl.IsOnline = value;
            }
        }

        public bool IsAutoScroll
        {
            // Reports false when no data model is loaded, whatever the chart's own flag holds.
            get { return _chart != null && _chart.DataMdl != null && _chart.IsAutoScroll; }
            set
            {
                if (_chart != null && _chart.DataMdl != null)
                {
                    _chart.IsAutoScroll = value;
                    // Refreshes the data model after the flag changes so the new scrolling mode
                    // takes effect.
                    _chart.UpdateDataModel(null, false, false);
                }
            }
        }

        private DateTime ViewTime
        {
            get { return _viewTime; }
            set
            {
                _viewTime = value;

                // Set on every assignment, even when there is no chart or the marker line is
                // disabled.
                _hcCtl.ScrollToOnReady = value;

                if (_chart != null && _isAddViewLine)
                {
                    if (_nevronViewtimeLine == null)
                    {
                        // Starts at value 0 with empty text. Its position is set just below, and
                        // TextFormat controls how the time is shown on its label.
                        _nevronViewtimeLine = new WPFNevronChart.Chart.DynamicLabeledLine(WPFNevronChart.Chart.PositionLineType.Vertical, 0, string.Empty, 0, false)
                        {
                            LineColor = System.Drawing.Color.Red,
                            TextFormat = TimeCommon.TickGraphTimeOutputFormat
                        };
                        _chart.Annotations.AddDynamicLine(_nevronViewtimeLine);
                    }

                    // The line's value is the time in DateTime ticks.
                    _nevronViewtimeLine.Value = value.Ticks;
                    // Turns off the model's scroll to the last position so it does not move the
                    // view away from the marked time.
                    _chart.DataMdl.AutoScrollToLastPos = false;
                }
            }
        }

        public bool IsOctVisible
        {
            // True only when the chart, the stock model and its OCT model all exist and the OCT
            // model is visible.
            get { return _chart != null && (_chart.StockDataMdl != null) && (_chart.StockDataMdl.OctMdl != null) && (_chart.StockDataMdl.OctMdl.IsVisible); }
        }

        public bool IsOctVwap
        {
            get { return _chart != null && (_chart.StockDataMdl != null) && (_chart.StockDataMdl.OctMdl != null) && (_chart.StockDataMdl.OctMdl.IsVWAP); }
        }

        public bool IsHistogramVisible
        {
            get
            {
                var dataMdl = _chart?.DataMdl;
                // Only the model is null-checked. Histogram and its Props are read directly.
                return dataMdl != null && dataMdl.Histogram.Props.IsVisible;
            }
        }

        /// <summary>
        /// `&amp;&amp;` binds tighter than `||`, so this is true when OCT is visible in VWAP mode,
        /// or when the histogram is visible in any OCT state.
        /// </summary>
        public bool IsL2Require => IsOctVisible && IsOctVwap || IsHistogramVisible;

        private bool IsEnableBarGeneration
        {
            get
            {
                // A missing model, or one that is not a StockChartDataModel, counts as bar
                // generation enabled, so it does not by itself require a quote subscription.
                if (_chart?.DataMdl is StockChartDataModel dataMdl)
                    return dataMdl.IsEnableBarGeneration;
                return true;
            }
        }

        /// <summary>
        /// Quotes are needed if OCT is visible in any mode, if the histogram is visible, or if the
        /// chart does not build its own bars.
        /// </summary>
        public bool IsQuoteSubscriptionRequire => IsOctVisible || IsHistogramVisible || !IsEnableBarGeneration;

        /// <summary>
        /// Any() makes an empty indicator collection count the same as a null one.
        /// </summary>
        public bool IsIndicatorsExist => _chart.StockDataMdl.Indicators != null && _chart.StockDataMdl.Indicators.Any();

        /// <summary>
        /// Reads `_chart.DataMdl` directly, so it throws when no chart or model is loaded.
        /// </summary>
        public bool IsObjectsExist => _chart.DataMdl.Shapes != null && _chart.DataMdl.Shapes.Count > 0;

        /// <summary>
        /// Reports whether the shapes collection can undo a deletion. A null collection counts as
        /// nothing to undo.
        /// </summary>
        public bool IsUndoObjectExists => _chart.DataMdl.Shapes != null && _chart.DataMdl.Shapes.IsUndoExists;

        #endregion
    }
}
