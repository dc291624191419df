/*
 * Keeps chart toolbar buttons in the same state across the main window toolbar and at most one
 * toolbar that belongs to the current chart control. Each write-only property loops over the
 * stored toolbars and sets the same button's IsEnabled or IsChecked on every one, so a caller
 * assigns one value and both toolbars follow. The constructor stores the main toolbar first, and
 * it stays stored. Assigning ChartControl drops any other entry and adds the new control's local
 * toolbar when it has one. A toolbar added later is not brought into line with earlier values, so
 * its buttons match only after the next assignments.
 */
using System.Collections.Generic;
using System.Windows.Controls.Primitives;
using ZalraVo.Terminal.PagesCollection.Shared;
using ZalraVo.Terminal.PagesCollection.ToolBar;

namespace ZalraVo.Terminal
{
    public class ToolBarManager
    {
        /// <summary>
        /// Index 0 is the main toolbar; index 1, when present, is the current chart control's local
        /// toolbar. Only the constructor and ChartControl add entries, so the list holds one or two
        /// items.
        /// </summary>
        private List<TollBarCommon> _lstToolBar;

        /// <summary>
        /// Write-only: assigning replaces the chart-specific toolbar, and there is no getter to
        /// read which control is current.
        /// </summary>
        public IToolBarControl ChartControl
        {
            set //control from wich we will subscribe on different buttons
            {
                for (var i = _lstToolBar.Count - 1; i > 0; i--) //save mainWindowToolBar and remove all other
                    _lstToolBar.RemoveAt(i);
                // A null control, or one without a local toolbar, leaves only the main toolbar.
                // The stored periodicity controller may be null, which CurrentPeriodicity allows
                // for.
                if (value != null && value.LocalToolBar != null)
                {
                    _lstToolBar.Add(new TollBarCommon
                    {
                        ToolBar = value.LocalToolBar,
                        PeriodicityCtrlr = value.PeriodicityTBController
                    });
                }
            }
        }

        public ToolBarManager(ToolBarControl mainToolBar, PeriodicityToolBarController periodicityController)
        {
            _lstToolBar = new List<TollBarCommon>();
            _lstToolBar.Add(new TollBarCommon {ToolBar = mainToolBar, PeriodicityCtrlr = periodicityController});
            ChartControl = null; //to remove localToolBar buttons from same collection elements
            // This runs while the list holds only the main toolbar, so only that toolbar's
            // new-interval button starts disabled. A local toolbar added later through
            // ChartControl keeps its own state until GraphNewIntervalButtonIsEnabled is assigned.
            DisableQuoteHistoryButtonsIfFdk2();
        }

        /// <summary>
        /// Disables the new-interval button on every stored toolbar, with no condition checked. The
        /// constructor is its only caller here.
        /// </summary>
        private void DisableQuoteHistoryButtonsIfFdk2()
        {
            foreach (var tb in _lstToolBar)
            {
                tb.ToolBar.toolBarGraphNewIntervalButton.IsEnabled = false;
            }
        }

        /// <summary>
        /// Like every property in this class, this one has no getter, so callers must keep track of
        /// the state they set.
        /// </summary>
        public bool GraphNewIntervalButtonIsEnabled
        {
            set
            {
                foreach (var tb in _lstToolBar)
                {
                    tb.ToolBar.toolBarGraphNewIntervalButton.IsEnabled = value;
                }
            }
        }

        public bool DepthOfMarketIsEnabled
        {
            set
            {
                foreach (var tb in _lstToolBar)
                {
                    tb.ToolBar.depthOfMarketButton.IsEnabled = value;
                }
            }
        }

        /// <summary>
        /// Drives toolBarTradingButton; look for that button name, not the property name, when
        /// tracing which control changes.
        /// </summary>
        public bool NewOrderIsEnabled
        {
            set
            {
                foreach (var tb in _lstToolBar)
                {
                    tb.ToolBar.toolBarTradingButton.IsEnabled = value;
                }
            }
        }

        /// <summary>
        /// Besides the four chart-type buttons, this also toggles the shift-from-right button and
        /// the draw-object buttons.
        /// </summary>
        public bool BarButtonsIsEnabled
        {
            set
            {
                foreach (var tb in _lstToolBar)
                {
                    var barButton = tb.ToolBar.toolBarBarChartButton;
                    var candleButton = tb.ToolBar.toolBarCandleChartButton;
                    var lineButton = tb.ToolBar.toolBarLineChartButton;
                    var areaButton = tb.ToolBar.toolBarAreaChartButton;
                    var shiftButton = tb.ToolBar.toolBarShiftChartFromRightButton;
                    areaButton.IsEnabled =
                        lineButton.IsEnabled = candleButton.IsEnabled = barButton.IsEnabled = shiftButton.IsEnabled = value;
                    // CursorButtonsIsEnabled also calls EnableDrawObjectButtons, so the
                    // draw-object buttons end up in the state of whichever of the two properties
                    // was assigned last.
                    tb.ToolBar.EnableDrawObjectButtons(value);
                }
            }
        }

        /// <summary>
        /// Plus and minus each have their own property, and nothing here ties their states
        /// together.
        /// </summary>
        public bool PlusButtonIsEnabled
        {
            set
            {
                foreach (var tb in _lstToolBar)
                {
                    tb.ToolBar.toolBarPlusButton.IsEnabled = value;
                }
            }
        }

        public bool MinusButtonIsEnabled
        {
            set
            {
                foreach (var tb in _lstToolBar)
                {
                    tb.ToolBar.toolBarMinusButton.IsEnabled = value;
                }
            }
        }

        public bool CursorButtonsIsEnabled
        {
            set
            {
                foreach (var tb in _lstToolBar)
                {
                    // Cursor and cross-hair share one enabled state but keep separate checked
                    // states.
                    tb.ToolBar.toolBarCursorButton.IsEnabled = tb.ToolBar.toolBarCrossHairButton.IsEnabled = value;
                    tb.ToolBar.EnableDrawObjectButtons(value);
                }
            }
        }

        public bool AutoScrollButtonIsEnabled
        {
            set
            {
                foreach (var tb in _lstToolBar)
                {
                    tb.ToolBar.toolBarAutoScrollButton.IsEnabled = value;
                }
            }
        }

        /// <summary>
        /// Sets only the checked state; whether the button can be clicked is set separately through
        /// AutoScrollButtonIsEnabled.
        /// </summary>
        public bool AutoScrollButtonIsChecked
        {
            set
            {
                foreach (var tb in _lstToolBar)
                {
                    tb.ToolBar.toolBarAutoScrollButton.IsChecked = value;
                }
            }
        }

        /// <summary>
        /// BarButtonsIsEnabled toggles this same button, so assigning either property changes its
        /// enabled state.
        /// </summary>
        public bool ShiftChartFromRightButtonIsEnabled
        {
            set
            {
                foreach (var tb in _lstToolBar)
                {
                    tb.ToolBar.toolBarShiftChartFromRightButton.IsEnabled = value;
                }
            }
        }

        public bool ShiftChartFromRightButtonIsChecked
        {
            set
            {
                foreach (var tb in _lstToolBar)
                {
                    tb.ToolBar.toolBarShiftChartFromRightButton.IsChecked = value;
                }
            }
        }

        /// <summary>
        /// Cross-hair and cursor checked states are set independently: checking one does not
        /// uncheck the other here, and UncheckAllToolBarCursorButtons clears both.
        /// </summary>
        public bool CrossHairButtonIsChecked
        {
            set
            {
                foreach (var tb in _lstToolBar)
                {
                    tb.ToolBar.toolBarCrossHairButton.IsChecked = value;
                }
            }
        }

        public bool CursorButtonIsChecked
        {
            set
            {
                foreach (var tb in _lstToolBar)
                {
                    tb.ToolBar.toolBarCursorButton.IsChecked = value;
                }
            }
        }

        /// <summary>
        /// The vertical-line, horizontal-line and trendline properties each check two buttons per
        /// toolbar, a plain one and a variant ending in 2. The draw properties further down set
        /// only a variant ending in 2.
        /// </summary>
        public bool DrawVerticalLineButtonIsChecked
        {
            set
            {
                foreach (var tb in _lstToolBar)
                {
                    tb.ToolBar.toolBarDrawVerticalLine.IsChecked = tb.ToolBar.toolBarDrawVerticalLine2.IsChecked = value;
                }
            }
        }

        public bool DrawHorizontalLineButtonIsChecked
        {
            set
            {
                foreach (var tb in _lstToolBar)
                {
                    tb.ToolBar.toolBarDrawHorizontalLine.IsChecked = tb.ToolBar.toolBarDrawHorizontalLine2.IsChecked =
                        value;
                }
            }
        }

        public bool DrawTrendlineButtonIsChecked
        {
            set
            {
                foreach (var tb in _lstToolBar)
                {
                    tb.ToolBar.toolBarDrawTrendline.IsChecked = tb.ToolBar.toolBarDrawTrendline2.IsChecked = value;
                }
            }
        }

        public bool DrawTrendlineByAngleButtonIsChecked
        {
            set
            {
                foreach (var tb in _lstToolBar)
                {
                    tb.ToolBar.toolBarDrawTrendlineByAngle2.IsChecked = value;
                }
            }
        }

        /// <summary>
        /// Sets toolBarDrawFibonacci2, a separate button from the retracement, time-zones, fan,
        /// arcs and expansion buttons handled below.
        /// </summary>
        public bool DrawFibonacciButtonIsChecked
        {
            set
            {
                foreach (var tb in _lstToolBar)
                {
                    tb.ToolBar.toolBarDrawFibonacci2.IsChecked = value;
                }
            }
        }

        public bool DrawLinearRegressionButtonIsChecked
        {
            set
            {
                foreach (var tb in _lstToolBar)
                {
                    tb.ToolBar.toolBarDrawLinearRegression2.IsChecked = value;
                }
            }
        }

        public bool DrawEquidistantButtonIsChecked
        {
            set
            {
                foreach (var tb in _lstToolBar)
                {
                    tb.ToolBar.toolBarDrawEquidistant2.IsChecked = value;
                }
            }
        }

        public bool DrawStandardDeviationButtonIsChecked
        {
            set
            {
                foreach (var tb in _lstToolBar)
                {
                    tb.ToolBar.toolBarDrawStandardDeviation2.IsChecked = value;
                }
            }
        }

        public bool DrawGannLineButtonIsChecked
        {
            set
            {
                foreach (var tb in _lstToolBar)
                {
                    tb.ToolBar.toolBarDrawGannLine2.IsChecked = value;
                }
            }
        }

        public bool DrawGannFanButtonIsChecked
        {
            set
            {
                foreach (var tb in _lstToolBar)
                {
                    tb.ToolBar.toolBarDrawGannFan2.IsChecked = value;
                }
            }
        }

        public bool DrawGannGridButtonIsChecked
        {
            set
            {
                foreach (var tb in _lstToolBar)
                {
                    tb.ToolBar.toolBarDrawGannFan2.IsChecked = value;
                }
            }
        }

        public bool DrawFibonacciRetracementButtonIsChecked
        {
            set
            {
                foreach (var tb in _lstToolBar)
                {
                    tb.ToolBar.toolBarDrawFibonacciRetracement2.IsChecked = value;
                }
            }
        }

        public bool DrawFibonacciTimeZonesButtonIsChecked
        {
            set
            {
                foreach (var tb in _lstToolBar)
                {
                    tb.ToolBar.toolBarDrawFibonacciTimeZones2.IsChecked = value;
                }
            }
        }

        public bool DrawFibonacciFanButtonIsChecked
        {
            set
            {
                foreach (var tb in _lstToolBar)
                {
                    tb.ToolBar.toolBarDrawFibonacciFan2.IsChecked = value;
                }
            }
        }

        public bool DrawFibonacciArcsButtonIsChecked
        {
            set
            {
                foreach (var tb in _lstToolBar)
                {
                    tb.ToolBar.toolBarDrawFibonacciArcs2.IsChecked = value;
                }
            }
        }

        public bool DrawFibonacciExpansionButtonIsChecked
        {
            set
            {
                foreach (var tb in _lstToolBar)
                {
                    tb.ToolBar.toolBarDrawFibonacciExpansion2.IsChecked = value;
                }
            }
        }

        public bool DrawRectangleButtonIsChecked
        {
            set
            {
                foreach (var tb in _lstToolBar)
                {
                    tb.ToolBar.toolBarDrawRectangle2.IsChecked = value;
                }
            }
        }

        public bool DrawTriangleButtonIsChecked
        {
            set
            {
                foreach (var tb in _lstToolBar)
                {
                    tb.ToolBar.toolBarDrawTriangle2.IsChecked = value;
                }
            }
        }

        public bool DrawEllipseButtonIsChecked
        {
            set
            {
                foreach (var tb in _lstToolBar)
                {
                    tb.ToolBar.toolBarDrawEllipse2.IsChecked = value;
                }
            }
        }

        public bool DrawThumbsUpButtonIsChecked
        {
            set
            {
                foreach (var tb in _lstToolBar)
                {
                    tb.ToolBar.toolBarDrawThumbsUp2.IsChecked = value;
                }
            }
        }

        public bool DrawThumbsDownButtonIsChecked
        {
            set
            {
                foreach (var tb in _lstToolBar)
                {
                    tb.ToolBar.toolBarDrawThumbsDown2.IsChecked = value;
                }
            }
        }

        public bool DrawArrowUpButtonIsChecked
        {
            set
            {
                foreach (var tb in _lstToolBar)
                {
                    tb.ToolBar.toolBarDrawArrowUp2.IsChecked = value;
                }
            }
        }

        public bool DrawArrowDownButtonIsChecked
        {
            set
            {
                foreach (var tb in _lstToolBar)
                {
                    tb.ToolBar.toolBarDrawArrowDown2.IsChecked = value;
                }
            }
        }

        public bool DrawStopSignButtonIsChecked
        {
            set
            {
                foreach (var tb in _lstToolBar)
                {
                    tb.ToolBar.toolBarDrawStopSign2.IsChecked = value;
                }
            }
        }

        public bool DrawCheckSignButtonIsChecked
        {
            set
            {
                foreach (var tb in _lstToolBar)
                {
                    tb.ToolBar.toolBarDrawCheckSign2.IsChecked = value;
                }
            }
        }

        /// <summary>
        /// Left and right price labels are separate buttons with separate properties, so checking
        /// one leaves the other as it was.
        /// </summary>
        public bool DrawLeftPriceLabelButtonIsChecked
        {
            set
            {
                foreach (var tb in _lstToolBar)
                {
                    tb.ToolBar.toolBarDrawLeftPriceLabel2.IsChecked = value;
                }
            }
        }

        public bool DrawRightPriceLabelButtonIsChecked
        {
            set
            {
                foreach (var tb in _lstToolBar)
                {
                    tb.ToolBar.toolBarDrawRightPriceLabel2.IsChecked = value;
                }
            }
        }

        public bool DrawTextButtonIsChecked
        {
            set
            {
                foreach (var tb in _lstToolBar)
                {
                    tb.ToolBar.toolBarDrawText2.IsChecked = value;
                }
            }
        }

        public bool DrawTextLabelButtonIsChecked
        {
            set
            {
                foreach (var tb in _lstToolBar)
                {
                    tb.ToolBar.toolBarDrawTextLabel2.IsChecked = value;
                }
            }
        }

        public bool DrawCycleLinesButtonIsChecked
        {
            set
            {
                foreach (var tb in _lstToolBar)
                {
                    tb.ToolBar.toolBarDrawCycleLines2.IsChecked = value;
                }
            }
        }

        public bool DrawAndrewsPitchforkButtonIsChecked
        {
            set
            {
                foreach (var tb in _lstToolBar)
                {
                    tb.ToolBar.toolBarDrawAndrewsPitchfork2.IsChecked = value;
                }
            }
        }

        /// <summary>
        /// Chained assignment evaluates right to left and passes the same false to each setter, so
        /// every listed cursor and draw-object button is unchecked on every stored toolbar. A draw
        /// property missing from this chain stays checked after the call.
        /// </summary>
        public void UncheckAllToolBarCursorButtons()
        {
            CursorButtonIsChecked = CrossHairButtonIsChecked = DrawVerticalLineButtonIsChecked = DrawHorizontalLineButtonIsChecked =
                DrawTrendlineButtonIsChecked = DrawTrendlineByAngleButtonIsChecked = DrawFibonacciButtonIsChecked =
                    DrawLinearRegressionButtonIsChecked = DrawEquidistantButtonIsChecked = DrawStandardDeviationButtonIsChecked = DrawGannLineButtonIsChecked =
                        DrawGannFanButtonIsChecked = DrawGannGridButtonIsChecked = DrawFibonacciRetracementButtonIsChecked = DrawFibonacciTimeZonesButtonIsChecked =
                            DrawFibonacciFanButtonIsChecked = DrawFibonacciArcsButtonIsChecked = DrawFibonacciExpansionButtonIsChecked =
                                DrawRectangleButtonIsChecked = DrawTriangleButtonIsChecked =
                                    DrawEllipseButtonIsChecked =
                                        DrawThumbsUpButtonIsChecked = DrawThumbsDownButtonIsChecked =
                                            DrawArrowUpButtonIsChecked = DrawArrowDownButtonIsChecked =
                                                DrawStopSignButtonIsChecked = DrawCheckSignButtonIsChecked =
                                                    DrawLeftPriceLabelButtonIsChecked = DrawRightPriceLabelButtonIsChecked =
                                                        DrawTextButtonIsChecked = DrawTextLabelButtonIsChecked =
                                                            DrawCycleLinesButtonIsChecked = DrawAndrewsPitchforkButtonIsChecked = false;
        }

        /// <summary>
        /// Each of these four properties sets one chart-type button; SetBarCandleLineChecked sets
        /// all four at once.
        /// </summary>
        public bool BarChartButtonIsChecked
        {
            set
            {
                foreach (var tb in _lstToolBar)
                {
                    tb.ToolBar.toolBarBarChartButton.IsChecked = value;
                }
            }
        }

        public bool CandleChartButtonIsChecked
        {
            set
            {
                foreach (var tb in _lstToolBar)
                {
                    tb.ToolBar.toolBarCandleChartButton.IsChecked = value;
                }
            }
        }

        public bool LineChartButtonIsChecked
        {
            set
            {
                foreach (var tb in _lstToolBar)
                {
                    tb.ToolBar.toolBarLineChartButton.IsChecked = value;
                }
            }
        }

        public bool AreaChartButtonIsChecked
        {
            set
            {
                foreach (var tb in _lstToolBar)
                {
                    tb.ToolBar.toolBarAreaChartButton.IsChecked = value;
                }
            }
        }

        /// <summary>
        /// Sets all four chart-type buttons in one pass per toolbar, so a caller can check one and
        /// uncheck the rest with a single call. The stockIsChecked argument drives the candle
        /// button.
        /// </summary>
        public void SetBarCandleLineChecked(bool barIsChecked, bool stockIsChecked, bool lineIsChecked,
            bool areaIsChecked)
        {
            foreach (var tb in _lstToolBar)
            {
                tb.ToolBar.toolBarBarChartButton.IsChecked = barIsChecked;
                tb.ToolBar.toolBarCandleChartButton.IsChecked = stockIsChecked;
                tb.ToolBar.toolBarLineChartButton.IsChecked = lineIsChecked;
                tb.ToolBar.toolBarAreaChartButton.IsChecked = areaIsChecked;
            }
        }

        /// <summary>
        /// Passes the periodicity as given to each toolbar's controller and skips entries without
        /// one, which can happen for a chart control's local toolbar.
        /// </summary>
        public string CurrentPeriodicity
        {
            set
            {
                foreach (var tb in _lstToolBar)
                {
                    if (tb.PeriodicityCtrlr != null)
                    {
                        tb.PeriodicityCtrlr.CurrentPeriodicity = value;
                    }
                }
            }
        }

        /// <summary>
        /// Pairs a toolbar with its periodicity controller, so periodicity updates reach the
        /// controller that serves that toolbar.
        /// </summary>
        internal class TollBarCommon
        {
            internal ToolBarControl ToolBar { get; set; }
            internal PeriodicityToolBarController PeriodicityCtrlr { get; set; }
        }
    }
}
