/*
 * Keeps the overlay state of a trading chart and paints it over each chart in a fixed order. Draw
 * is called per chart. The histogram and title are painted on every chart. Trade lines, the wait
 * images, the active-candle frame, the right-side shift marker, the tools triangle and the comment
 * are painted only when the chart is the first one in the control's Charts. Alerts, indicator
 * levels and shapes are painted last on every chart. Two lists of labeled lines share one lock
 * object with the font setter, the drawing code and the cursor hit tests. Trading mode and session
 * status are stored here and rendered inside the title.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Nevron.Chart;
using Nevron.Chart.WinForm;
using Nevron.GraphicsCore;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.WPFNevronChart.API;
using ZalraVo.Terminal.WPFNevronChart.Extensions;
using ZalraVo.Terminal.WPFNevronChart.Model;
using ZalraVo.Terminal.WPFNevronChart.Shapes;

namespace ZalraVo.Terminal.WPFNevronChart.Chart
{
    /// <summary>
    /// The state held here (line lists, wait images, tool image, trading mode and session status)
    /// is shared by every chart passed to Draw, so it is drawn once on the main chart rather than
    /// once per pane.
    /// </summary>
    public class SetOfAnnotations : IAnnotations
    {
        /// <summary>
        /// Near alignment with a Far line alignment puts text to the right of the given point and
        /// above it.
        /// </summary>
        internal static readonly StringFormat StrFrmtLabel = new StringFormat
        {
            Alignment = StringAlignment.Near,
            LineAlignment = StringAlignment.Far
        };

        /// <summary>
        /// Same horizontal anchoring as StrFrmtLabel, but text is centred vertically on the given
        /// y.
        /// </summary>
        internal static readonly StringFormat StrFrmtAxisLabel = new StringFormat
        {
            Alignment = StringAlignment.Near,
            LineAlignment = StringAlignment.Center
        };

        /// <summary>
        /// Lines that are drawn on the main chart and searched by the close-button and cursor hit
        /// tests; the members that touch it under DynamicLabeledLineSync cannot interleave with
        /// each other.
        /// </summary>
        private readonly List<IDynamicLabeledLine> _lstDynamicLabeledLine;
        /// <summary>
        /// Last-value lines; Draw paints them before the dynamic lines, so dynamic lines appear on
        /// top where they overlap.
        /// </summary>
        private readonly List<IDynamicLabeledLine> _lstLastValueLine;
        /// <summary>
        /// Lock shared by the font setter, adding and removing dynamic lines, line drawing and the
        /// hit tests.
        /// </summary>
        private readonly object DynamicLabeledLineSync = new object();
        private Image _toolsImage;
        /// <summary>
        /// Icons keyed by trading mode; a mode with no entry has no icon, and that also hides the
        /// icon slot when the title is laid out.
        /// </summary>
        private Dictionary<TradingMode, Image> _tradingModeImages;
        /// <summary>
        /// Holds the enum default until ChangeSymbolTradingMode is first called.
        /// </summary>
        private TradingMode _symbolTradingMode;
        private SymbolSessionStatus _symbolSessionStatus;
        public WaitAnimatedImg MainWaitImg { get; private set; }
        public WaitAnimatedImg SmallWaitImg { get; private set; }
        private Font _axisLabelFont;

        /// <summary>
        /// Setting the font pushes it to every line in both lists under the lock, so all lines
        /// follow the change even if they were created with another font.
        /// </summary>
        public Font AxisLabelFont
        {
            get { return _axisLabelFont; }
            set
            {
                lock (DynamicLabeledLineSync)
                {
                    _axisLabelFont = value;

                    if(_lstDynamicLabeledLine != null)
                        foreach(var item in _lstDynamicLabeledLine)
                            item.TextFont = _axisLabelFont;

                    if (_lstLastValueLine != null)
                        foreach (var item in _lstLastValueLine)
                            item.TextFont = _axisLabelFont;
                }
            }
        }

        /// <summary>
        /// True if either wait image exists and is visible; false when neither has been set.
        /// </summary>
        public bool AnimationRunning
        {
            get
            {
                bool animationRunning = false;

                if (MainWaitImg != null)
                    animationRunning |= MainWaitImg.Visible;

                if (SmallWaitImg != null)
                    animationRunning |= SmallWaitImg.Visible;

                return animationRunning;
            }
        }

        public List<IDynamicLabeledLine> LstDynamicLabeledLine
        {
            get { return _lstDynamicLabeledLine; }
        }

        /// <summary>
        /// Default label font is Tahoma 8 pt; the trading mode icons are taken from resources here
        /// and disposed by Clear.
        /// </summary>
        public SetOfAnnotations()
        {
            _axisLabelFont = new Font("Tahoma", 8.0f);
            _lstDynamicLabeledLine = new List<IDynamicLabeledLine>();
            _lstLastValueLine = new List<IDynamicLabeledLine>();

            // load images
            _tradingModeImages = new Dictionary<TradingMode, Image>
            {
                { TradingMode.CloseOnly, StringsResources.Icons.close_only_mode16 },
                { TradingMode.BuyOnly, StringsResources.Icons.buy_only_mode16 },
                { TradingMode.LongOnly, StringsResources.Icons.long_only_mode16 },
                { TradingMode.SellOnly, StringsResources.Icons.sell_only_mode16 },
                { TradingMode.ShortOnly, StringsResources.Icons.short_only_mode16 }
            };
        }

        /// <summary>
        /// Unlike AddDynamicLine, this does not give a fontless line the current AxisLabelFont; the
        /// line keeps whatever TextFont it has until AxisLabelFont is set again.
        /// </summary>
        public void AddLastValueLine(IDynamicLabeledLine lastValLine)
        {
            _lstLastValueLine.Add(lastValLine);
        }

        public void RemoveAllLastValueLines()
        {
            _lstLastValueLine.Clear();
        }

        /// <summary>
        /// A line without a font adopts the current axis label font; a line that already has a font
        /// keeps it until the AxisLabelFont setter overwrites it.
        /// </summary>
        public void AddDynamicLine(IDynamicLabeledLine entryLine)
        {
            lock (DynamicLabeledLineSync)
            {
                if (entryLine.TextFont == null)
                    entryLine.TextFont = AxisLabelFont;

                _lstDynamicLabeledLine.Add(entryLine);
            }
        }

        /// <summary>
        /// List.Remove drops only the first equal entry; removing a line that is not in the list
        /// does nothing.
        /// </summary>
        public void RemoveDynamicLine(IDynamicLabeledLine slLine)
        {
            lock (DynamicLabeledLineSync)
            {
                if (_lstDynamicLabeledLine != null)
                    _lstDynamicLabeledLine.Remove(slLine);
            }
        }

        /// <summary>
        /// Only market-level and SL/TP lines are toggled; all other lines keep their IsShow value.
        /// </summary>
        public void SetDynamicLabeledLineVisibility(bool isVisible)
        {
            if (_lstDynamicLabeledLine == null)
                return;

            foreach (IDynamicLabeledLine line in _lstDynamicLabeledLine)
            {
                if (line.IsMarketLevel || line.IsSlOrTp)
                    line.IsShow = isVisible;
            }
        }

        /// <summary>
        /// Recolours both line and text of every market-level line; the stop and limit variants
        /// below do the same for lines flagged IsSl and IsTp.
        /// </summary>
        public void ChangeMarketLevelLineColor(Color color)
        {
            foreach (IDynamicLabeledLine line in _lstDynamicLabeledLine)
            {
                if (line.IsMarketLevel)
                {
                    line.LineColor = color;
                    line.TextColor = color;
                }
            }
        }

        public void ChangeStopLevelLineColor(Color color)
        {
            foreach (IDynamicLabeledLine line in _lstDynamicLabeledLine)
            {
                if (line.IsSl)
                {
                    line.LineColor = color;
                    line.TextColor = color;
                }
            }
        }

        public void ChangeLimitLevelLineColor(Color color)
        {
            foreach (IDynamicLabeledLine line in _lstDynamicLabeledLine)
            {
                if (line.IsTp)
                {
                    line.LineColor = color;
                    line.TextColor = color;
                }
            }
        }

        /// <summary>
        /// The main wait image is centred in the grid; AddMainWaitImage and RemoveMainWaitImage
        /// only toggle its visibility and do nothing until this has been called.
        /// </summary>
        public void SetMainWaitImage(Bitmap bitmap)
        {
            MainWaitImg = new WaitAnimatedImg(bitmap, ContentAlignment.MiddleCenter);
        }

        public void AddMainWaitImage()
        {
            if (MainWaitImg != null)
                MainWaitImg.Visible = true;
        }

        public void RemoveMainWaitImage()
        {
            if (MainWaitImg != null)
                MainWaitImg.Visible = false;
        }

        /// <summary>
        /// Created top-left aligned, but AddSmallWaitImage sets the alignment again each time it is
        /// shown.
        /// </summary>
        public void SetSmallWaitImage(Bitmap bitmap)
        {
            SmallWaitImg = new WaitAnimatedImg(bitmap, ContentAlignment.TopLeft);
        }

        /// <summary>
        /// Alignment is set before Visible, so the next paint already uses the requested corner;
        /// without a prior SetSmallWaitImage this does nothing.
        /// </summary>
        public void AddSmallWaitImage(ContentAlignment alignment)
        {
            if (SmallWaitImg != null)
            {
                SmallWaitImg.Alignment = alignment;
                SmallWaitImg.Visible = true;
            }
        }

        public void RemoveSmallWaitImage()
        {
            if (SmallWaitImg != null)
                SmallWaitImg.Visible = false;
        }

        /// <summary>
        /// Stored without copying; Clear disposes whatever bitmap is held here.
        /// </summary>
        public void SetToolImage(Bitmap bitmap)
        {
            _toolsImage = bitmap;
        }

        /// <summary>
        /// Returns true only when the mode differs from the stored one, e.g. CloseOnly followed by
        /// CloseOnly returns false, so callers can repaint only on a real change.
        /// </summary>
        public bool ChangeSymbolTradingMode(TradingMode tradingMode)
        {
            bool changed = (_symbolTradingMode != tradingMode);
            this._symbolTradingMode = tradingMode;
            return changed;
        }

        /// <summary>
        /// The icon is shown only when statuses are not hidden and the current mode has an entry in
        /// the icon map; after Clear the map is empty, so this returns false.
        /// </summary>
        public bool GetSymbolTradingModeIconVisibility(bool hideStatuses)
        {
            if (hideStatuses)
                return false;
            return this._tradingModeImages != null && this._tradingModeImages.ContainsKey(this._symbolTradingMode);
        }

        /// <summary>
        /// Same change-detection contract as ChangeSymbolTradingMode: true only when the status
        /// value differs.
        /// </summary>
        public bool ChangeSymbolSessionStatus(SymbolSessionStatus symbolSessionStatus)
        {
            bool changed = (this._symbolSessionStatus != symbolSessionStatus);
            this._symbolSessionStatus = symbolSessionStatus;
            return changed;
        }

        /// <summary>
        /// Fill colour of the session status dot; Unknown and any value not listed fall back to
        /// LightGray.
        /// </summary>
        private static Color GetBrushColor(SymbolSessionStatus status)
        {
            switch (status)
            {
                case SymbolSessionStatus.OpenMain:
                    return Color.FromArgb(30, 240, 67);
                case SymbolSessionStatus.OpenAdditional:
                    return Color.FromArgb(255, 236, 0);
                case SymbolSessionStatus.Closed:
                    return Color.FromArgb(255, 81, 81);
                case SymbolSessionStatus.Unknown:
                default:
                    return Color.LightGray;
            }
        }

        /// <summary>
        /// Outline colour paired with GetBrushColor for the same status, with the same LightGray
        /// fallback.
        /// </summary>
        private static Color GetPenColor(SymbolSessionStatus status)
        {
            switch (status)
            {
                case SymbolSessionStatus.OpenMain:
                    return Color.FromArgb(23, 194, 55);
                case SymbolSessionStatus.OpenAdditional:
                    return Color.FromArgb(252, 201, 70);
                case SymbolSessionStatus.Closed:
                    return Color.FromArgb(234, 17, 17);
                case SymbolSessionStatus.Unknown:
                default:
                    return Color.LightGray;
            }
        }

        /// <summary>
        /// Rebuilds the status rectangle from the same inputs DrawTitle uses (icon visibility and
        /// title shift), then offsets it by the grid origin into view coordinates before testing
        /// the point. Any exception yields false.
        /// </summary>
        public bool IsCursorOnSymbolStatus(Point mousePt, NChartControl chartControl, BaseChart chart)
        {
            try
            {
                var gridRect = CalcSubs.GetGridRectViewPort(chartControl, chart, false);
                var symbolDm = chart.DataMdl as StockChartDataModel;
                // The shift is 0 when the chart's data model is not a StockChartDataModel.
                var subsSymbolInfoSizeShift = symbolDm?.OctMdl.GetTitleShift(chart.Restrictions.IsShowOctTools) ?? 0;

                if (chart?._title != null && chart._title.IsVisible && !chart._title.HideStatuses)
                {
                    Rectangle statusRect = chart._title.GetSymbolStatusRectangle(GetSymbolTradingModeIconVisibility(chart._title.HideStatuses), subsSymbolInfoSizeShift);
                    statusRect.Offset(gridRect.X, gridRect.Y);
                    return statusRect.Contains(mousePt);
                }
            }
            catch
            { }
            return false;
        }

        /// <summary>
        /// Later steps paint over earlier ones, so the histogram sits beneath everything and shapes
        /// end up on top.
        /// </summary>
        public void Draw(NChartControl chartControl, BaseChart chart, Graphics g, BaseDataModel dm)
        {
            Rectangle gridRect = CalcSubs.GetGridRectViewPort(chartControl, chart, false);

            DrawHistogram(chartControl, chart, g, dm, gridRect);

            DrawTitle(chartControl, chart, g, dm, gridRect);

            // Reference comparison: only the first chart of the control gets the shared overlays,
            // which keeps them from being drawn once per pane.
            if (chartControl.Charts[0] == chart)
            {
                DrawGrayRectOnLeft(chartControl, chart, g, dm, gridRect);
                DrawDynamicLabeledLines(_lstLastValueLine, chartControl, chart, g, dm);
                DrawDynamicLabeledLines(_lstDynamicLabeledLine, chartControl, chart, g, dm);
                DrawFrameAroundStock(g, dm);
                DrawRightSideShiftSign(chartControl, chart, g, dm, gridRect);
                DrawOctTools(chartControl, chart, g, dm, gridRect);
                if (MainWaitImg != null)
                    MainWaitImg.Draw(g, gridRect, chartControl.Size);
                if (SmallWaitImg != null)
                    SmallWaitImg.Draw(g, gridRect, chartControl.Size);
                DrawComment(chartControl, chart, g, dm, gridRect);
            }

            // These three steps run for every chart; each filters its items by the chart's
            // WindowId.
            DrawAlerts(chartControl, chart, g, dm, gridRect);
            DrawIndicatorLevels(chartControl, chart, g, dm, gridRect);
            DrawShapes(chartControl, chart, g, dm, gridRect);
        }

        /// <summary>
        /// Alerts are drawn only for stock models with trade levels shown, and only those whose
        /// WindowId matches the chart; an alert that throws is skipped so the rest still draw.
        /// </summary>
        private void DrawAlerts(NChartControl chartControl, BaseChart chart, Graphics g, BaseDataModel dm, Rectangle gridRect)
        {
            if (dm is IStockChartDataModel && dm.ShowTradeLevels)
            {
                foreach (ChartAlert item in dm.Alerts)
                {
                    if (item.WindowId == chart.WindowId)
                    {
                        try
                        {
                            item.Draw(chartControl, chart, g, dm, gridRect,
                                global::ZalraVo.Terminal.WPFNevronChart.Properties.Resources.red_bell,
                                global::ZalraVo.Terminal.WPFNevronChart.Properties.Resources.blue_bell);
                        }
                        catch { }
                    }
                }
            }
        }

        /// <summary>
        /// Shades the empty area left of the first data point. Example: if the axis begin maps to
        /// view x 100 and ArXval[0] to 160, the rectangle keeps the grid's left, top and height and
        /// becomes 60 px wide, filled in gray with alpha 50.
        /// </summary>
        private void DrawGrayRectOnLeft(NChartControl chartControl, NChart chart, Graphics g, BaseDataModel dm, Rectangle gridRect)
        {
            // With no data points there is nothing to measure from, so nothing is shaded.
            if (dm.ArXval.Length > 0)
            {
                if (dm.AxisRangeX.Begin < dm.ArXval[0])
                {
                    NVector2DD[] ptArray = new NVector2DD[2];
                    ptArray[0] = new NVector2DD(dm.AxisRangeX.Begin, 0);
                    ptArray[1] = new NVector2DD(dm.ArXval[0], 0);
                    Point[] arViewPt;
                    CalcSubs.ConvertCoordsToView(chartControl, chart, ptArray, out arViewPt);
                    gridRect.Width = Math.Abs(arViewPt[1].X - arViewPt[0].X);

                    using (Brush brushSemiGray = new SolidBrush(Color.FromArgb(50, Color.Gray)))
                        g.FillRectangle(brushSemiGray, gridRect);
                }
            }
        }

        /// <summary>
        /// The lock is held while drawing, so the locked members cannot change the list in the
        /// middle of the enumeration.
        /// </summary>
        private void DrawDynamicLabeledLines(List<IDynamicLabeledLine> lstLine, NChartControl chartControl, BaseChart chart, Graphics g, BaseDataModel dm)
        {
            lock (DynamicLabeledLineSync)
            {
                if (lstLine != null && lstLine.Count > 0)
                    foreach (IDynamicLabeledLine line in lstLine)
                        line.Draw(chartControl, chart, g, dm);
            }
        }

        private void DrawFrameAroundStock(Graphics g, BaseDataModel dm)
        {
            var stock = dm as IStockChartDataModel;

            if (stock != null)
            {
                var rect = stock.ActiveCandleRect;

                // The active-candle frame is shown only in the candle view and only when a
                // candle rect is set.
                if (!rect.IsEmpty && stock.ChartView == ChartViewEnum.Stock)
                {
                    // A 2-pixel pen in the model's active candle colour.
                    using (var pen = new Pen(stock.ActiveCandleColor, 2))
                        g.DrawRectangle(pen, rect);
                }
            }
        }

        /// <summary>
        /// Returns at the first unmet condition: a stock model with a RightSideShift, an
        /// interactive chart and OCT tools shown. Otherwise it fills the shift triangle.
        /// </summary>
        private void DrawRightSideShiftSign(NChartControl chartControl, BaseChart chart, Graphics g, BaseDataModel dm, Rectangle gridRect)
        {
            var symbolDataModel = dm as IStockChartDataModel;

            if (symbolDataModel == null)
                return;

            if (symbolDataModel.RightSideShift == null)
                return;

            if (!chart.Restrictions.IsInteractive)
                return;

            if (!chart.Restrictions.IsShowOctTools)
                return;

            // A null result means there is no triangle to show, for example when the marker is off
            // screen.
            var triangle = symbolDataModel.RightSideShift.GetTriangleCoords(chartControl, chart);

            if (triangle == null)
                return;

            g.FillPolygon(Brushes.Gray, triangle);

            // While the shift is being dragged, a vertical guide runs through the triangle's third
            // vertex across the full grid height, so the coordinates must have at least three
            // points.
            if (symbolDataModel.RightSideShift.IsChanging)
            {
                var start = new Point(triangle[2].X, gridRect.Top);
                var end = new Point(triangle[2].X, gridRect.Bottom);

                g.DrawLine(Pens.Gray, start, end);
            }
        }

        /// <summary>
        /// Paints the title text, the session status dot and the trading mode icon, all offset by
        /// the grid origin and clipped to the grid rectangle.
        /// </summary>
        private void DrawTitle(NChartControl chartControl, BaseChart chart, Graphics g, BaseDataModel dm, Rectangle gridRect)
        {
            if (chart?._title == null || !chart._title.IsVisible)
                return;

            var symbolDm = chart.DataMdl as StockChartDataModel;
            int subsSymbolInfoSizeShift = 0;
            if (symbolDm != null)
                subsSymbolInfoSizeShift = symbolDm.OctMdl.GetTitleShift(chart.Restrictions.IsShowOctTools);

            // Whether the icon is drawn also changes the text and status positions, so it is
            // passed to every layout call below.
            bool drawTradeState = GetSymbolTradingModeIconVisibility(chart._title.HideStatuses);

            // The clip stops long titles from spilling past the grid; the finally block resets it
            // after the status drawing.
            g.Clip = new Region(gridRect);

            using (Brush brushTitle = new SolidBrush(chart._foreColor))
            {
                Point txtLocPt = chart._title.GetTextLocationPoint(drawTradeState, subsSymbolInfoSizeShift);
                g.DrawString(dm.GetTitleByWindowId(chart.WindowId, chart.VolumeToString), chart._title.TitleFont, brushTitle, gridRect.X + txtLocPt.X, gridRect.Y + txtLocPt.Y, ChartTitle._stringFormat);
            }

            try
            {
                // When statuses are hidden the dot is skipped, but the icon branch below is
                // already off because drawTradeState is false.
                if (!chart._title.HideStatuses)
                {
                    using (Brush symbolStatus = new SolidBrush(GetBrushColor(this._symbolSessionStatus)))
                    using (Pen penStatus = new Pen(GetPenColor(this._symbolSessionStatus)))
                    {
                        var rect = chart._title.GetSymbolSessionStatusRectangle(drawTradeState, subsSymbolInfoSizeShift);
                        rect.Offset(gridRect.X, gridRect.Y);
                        g.FillEllipse(symbolStatus, rect);
                        g.DrawEllipse(penStatus, rect);
                    }
                }

                Image symbolTradingModeIcon;
                if (drawTradeState && this._tradingModeImages != null && this._tradingModeImages.TryGetValue(this._symbolTradingMode, out symbolTradingModeIcon))
                {
                    var tradeStateIconLocationPoint = chart._title.GetTradeStateIconLocationPoint(subsSymbolInfoSizeShift);

                    // The icon is scaled to 12 by 12 pixels whatever the size of the resource
                    // image.
                    g.DrawImage(symbolTradingModeIcon,
                        gridRect.X + tradeStateIconLocationPoint.X,
                        gridRect.Y + tradeStateIconLocationPoint.Y, 12, 12);
                }
            }
            catch (Exception) { }
            finally
            {
                g.ResetClip();
            }
        }

        /// <summary>
        /// Same gating as the right-side shift marker: a stock model with an OctMdl, an interactive
        /// chart and OCT tools enabled. It fills the tools triangle in the chart's fore colour and,
        /// when the OCT model is visible and a tool image was set, draws that image, all clipped to
        /// the grid.
        /// </summary>
        private void DrawOctTools(NChartControl chartControl, BaseChart chart, Graphics g, BaseDataModel dm, Rectangle gridRect)
        {
            if (!(dm is IStockChartDataModel symbolDataModel))
                return;

            if (symbolDataModel.OctMdl == null)
                return;

            if (!chart.Restrictions.IsInteractive)
                return;

            if (!chart.Restrictions.IsShowOctTools)
                return;

            g.Clip = new Region(gridRect);
            Point[] arPt = symbolDataModel.OctMdl.GetTriangleCoords();
            using (Brush octToolBrush = new SolidBrush(chart._foreColor))
                g.FillPolygon(octToolBrush, arPt);

            if ((symbolDataModel.OctMdl.IsVisible) && (_toolsImage != null))
                g.DrawImage(_toolsImage, symbolDataModel.OctMdl.GetToolImgCoord());
            g.ResetClip();
        }

        /// <summary>
        /// The comment is drawn at the fixed view position (5, 20) and is not offset by the grid
        /// rectangle.
        /// </summary>
        private void DrawComment(NChartControl chartControl, BaseChart chart, Graphics g, BaseDataModel dm, Rectangle gridRect)
        {
            if (!String.IsNullOrEmpty(dm.Comment))
            {
                using (Brush brushTitle = new SolidBrush(chart._foreColor))
                    g.DrawString(dm.Comment, chart.AxisLabelFont, brushTitle, 5, 20);
            }
        }

        /// <summary>
        /// Each indicator's levels are read under its read lock. When HasNewLevels is set, each
        /// level carries its own WindowId; otherwise the indicator's WindowId decides for all of
        /// its levels.
        /// </summary>
        private void DrawIndicatorLevels(NChartControl chartControl, BaseChart chart, Graphics g, BaseDataModel dm, Rectangle gridRect)
        {
            foreach (var ind in dm.Indicators)
            {
                using (ind.GetReadLock())
                {
                    var isNewLevelStore = ind.HasNewLevels;
                    foreach (var level in ind.Levels)
                    {
                        if (isNewLevelStore ? level.WindowId == chart.WindowId : ind.WindowId == chart.WindowId)
                            ShapeIndicatorLevels.DrawIndicatorLevel(level, chartControl, chart, g, gridRect);
                    }
                }
            }
        }

        /// <summary>
        /// Draws the model's shapes, then the shape currently being created, then the shapes owned
        /// by indicators, all through the same filters in DrawShape.
        /// </summary>
        private void DrawShapes(NChartControl chartControl, BaseChart chart, Graphics g, BaseDataModel dm, Rectangle gridRect)
        {
            var symbolDM = dm as StockChartDataModel;

            foreach (ShapeBase shape in dm.Shapes)
            {
                DrawShape(shape, chartControl, chart, g, dm, symbolDM, gridRect);
            }
            dm.Shapes.DrawTempShape(chartControl, chart, g, dm, gridRect);

            foreach (var indicator in dm.Indicators)
            {
                foreach (var shape in indicator.DrawableObjects.Shapes)
                {
                    DrawShape(shape, chartControl, chart, g, dm, symbolDM, gridRect);
                }
            }
        }

        private void DrawShape(ShapeBase shape, NChartControl chartControl, BaseChart chart, Graphics g, BaseDataModel dm, StockChartDataModel stockDm, Rectangle gridRect)
        {
            if (shape == null)
                return;

            // Vertical lines are drawn in every window regardless of WindowId; every other shape
            // only in its own window.
            if (shape.WindowId != chart.WindowId && !(shape is ShapeVerticalLine))
                return;

            // The periodicity filter applies only to stock models; other models draw every shape
            // that passes the window check.
            if(stockDm != null && !shape.IsVisibleByPeriodicity(stockDm.Periodicity))
                return;

            try
            {
                shape.Draw(chartControl, chart, g, dm, gridRect, false);
            }
            catch { /* we catch exceptions here because we don't want to crash graphic engine if something going wronq in there */ }
        }

        /// <summary>
        /// The histogram is drawn only for stock models on charts whose WindowId is 0 or less.
        /// </summary>
        private void DrawHistogram(NChartControl chartControl, BaseChart chart, Graphics g, BaseDataModel dm, Rectangle gridRect)
        {
            var symbolDM = dm as StockChartDataModel;

            if (chart.WindowId > 0 || symbolDM == null)
                return;

            try
            {
                dm.Histogram.Draw(chartControl, chart, g, symbolDM, gridRect);
            }
            catch { /* we catch exceptions here because we don't want to crash graphic engine if something going wronq in there */ }
        }

        /// <summary>
        /// Empties both line lists, then disposes the tool image, every icon and the wait images.
        /// Nothing in this class refills the icon map, so no trading mode icons are shown
        /// afterwards.
        /// </summary>
        public void Clear()
        {
            if (_lstDynamicLabeledLine != null)
                _lstDynamicLabeledLine.Clear();

            if (_lstLastValueLine != null)
                _lstLastValueLine.Clear();

            if (_toolsImage != null)
            {
                _toolsImage.Dispose();
                _toolsImage = null;
            }
            if (_tradingModeImages != null)
            {
                foreach (var icon in _tradingModeImages.Values)
                    icon.Dispose();

                _tradingModeImages.Clear();
            }

            if (MainWaitImg != null)
                MainWaitImg.Clear();

            if (SmallWaitImg != null)
                SmallWaitImg.Clear();
        }

        /// <summary>
        /// Copies clones of the dynamic lines, so the target gets its own instances, along with the
        /// trading mode and session status. Last-value lines and images are not copied. Any
        /// exception ends the copy silently, so a line that fails to clone leaves a partial copy.
        /// </summary>
        public void CopyAnnotationsTo(IAnnotations annotations)
        {
            try
            {
                if (LstDynamicLabeledLine != null)
                    foreach (IDynamicLabeledLine line in LstDynamicLabeledLine)
                        annotations.AddDynamicLine((IDynamicLabeledLine)line.Clone());
                // Both change calls return flags that are ignored here; only the stored values
                // matter to the target.
                annotations.ChangeSymbolTradingMode(this._symbolTradingMode);
                annotations.ChangeSymbolSessionStatus(this._symbolSessionStatus);
            }
            catch { }
        }

        /// <summary>
        /// Returns true at the first line that draws a close button whose rectangle contains the
        /// point.
        /// </summary>
        public bool IsCursorOnCloseButton(NChartControl chartControl, StockChart stockChart, IStockChartDataModel stockDM, Point mousePt)
        {
            Rectangle gridRect = CalcSubs.GetGridRectViewPort(chartControl, stockChart, false);
            lock (DynamicLabeledLineSync)
            {
                if (_lstDynamicLabeledLine != null && _lstDynamicLabeledLine.Count > 0)
                    foreach (IDynamicLabeledLine line in _lstDynamicLabeledLine)
                        if (line.IsDrawCloseButton && line.IsPtOnCloseButtonRect(chartControl, stockChart, stockDM, gridRect, mousePt))
                            return true;
            }
            return false;
        }

        /// <summary>
        /// Unlike IsCursorOnCloseButton, this collects every matching line, so overlapping close
        /// buttons return several lines; the result is empty when none match.
        /// </summary>
        public List<IDynamicLabeledLine> GetAllLinesToClose(NChartControl chartControl, StockChart stockChart, IStockChartDataModel stockDM, Point mousePt)
        {
            List<IDynamicLabeledLine> list = new List<IDynamicLabeledLine>();
            Rectangle gridRect = CalcSubs.GetGridRectViewPort(chartControl, stockChart, false);
            lock (DynamicLabeledLineSync)
            {
                if (_lstDynamicLabeledLine != null && _lstDynamicLabeledLine.Count > 0)
                    foreach (IDynamicLabeledLine line in _lstDynamicLabeledLine)
                        if (line.IsDrawCloseButton && line.IsPtOnCloseButtonRect(chartControl, stockChart, stockDM, gridRect, mousePt))
                            list.Add(line);
            }
            return list;
        }

        /// <summary>
        /// Returns the first line under the cursor in list order, or null when the list is empty or
        /// trade levels are hidden.
        /// </summary>
        public IDynamicLabeledLine GetLineUnderCursor(Point[] arViewPt, BaseDataModel dm)
        {
            lock (DynamicLabeledLineSync)
            {
                // If trading is unavaliable we do nothig on any level click
                if (_lstDynamicLabeledLine != null && _lstDynamicLabeledLine.Count > 0 && dm.ShowTradeLevels)
                    return _lstDynamicLabeledLine.Find((IDynamicLabeledLine line) => { return line.IsLineUnderCursor(arViewPt); });
            }
            return null;
        }

        /// <summary>
        /// Builds the selection state for a clicked line. For a limit or stop market line it
        /// attaches preview copies of that order's SL and TP lines with the close button off,
        /// keeping the originals as BaseSlLine and BaseTpLine; if several match, the last one wins.
        /// Any other market line is restyled as a dashed line in stopLevelsColor.
        /// </summary>
        public ISelectedMarketLine CreateSelectedMarketLine(IDynamicLabeledLine line, BaseDataModel dm, System.Windows.Media.Color stopLevelsColor)
        {
            lock (DynamicLabeledLineSync)
            {
                ISelectedMarketLine selectedLine = new SelectedMarketLine(line);
                selectedLine.Precision = dm.Precision;
                if (line.IsMarketLevel)
                {
                    selectedLine.MarketLine = line;
                    if (line.IsLimitOrStop)
                    {
                        foreach (IDynamicLabeledLine dynamicLine in _lstDynamicLabeledLine)
                            if (dynamicLine.OrderId == line.OrderId && dynamicLine.IsSl)
                            {
                                selectedLine.SlLine = new DynamicLabeledLine(dynamicLine) { IsDrawCloseButton = false };
                                selectedLine.BaseSlLine = dynamicLine;
                            }
                            else if (dynamicLine.OrderId == line.OrderId && dynamicLine.IsTp)
                            {
                                selectedLine.TpLine = new DynamicLabeledLine(dynamicLine) { IsDrawCloseButton = false };
                                selectedLine.BaseTpLine = dynamicLine;
                            }
                    }
                    else
                    {
                        selectedLine.LineColorMedia = stopLevelsColor;
                        selectedLine.TextColorMedia = stopLevelsColor;
                        selectedLine.LineStyle = DashStyle.Dash;
                    }
                }
                else
                {
                    foreach (IDynamicLabeledLine dynamicLine in _lstDynamicLabeledLine)
                        if (dynamicLine.OrderId == line.OrderId && dynamicLine.IsMarketLevel)
                        {
                            selectedLine.MarketLine = dynamicLine;
                            break;
                        };
                }
                return selectedLine;
            }
        }
    }
}
