/*
 * Draws order and position levels on a chart grid as labeled lines, either horizontal at a price
 * or vertical at a time given in ticks. DynamicLabeledLine.Draw maps Value to view coordinates,
 * paints the line, its axis label, an optional close button and a caption, and stores the view
 * point in _ptView. IsLineUnderCursor later hit-tests against that stored point, so its answer
 * reflects the most recent Draw. SelectedMarketLine is a working copy used while dragging. It
 * follows the cursor, decides whether a market level becomes a T/P or an S/L, and moves attached
 * S/L and T/P lines by the same offset.
 */
using Nevron.Chart.WinForm;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Text;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.WPFNevronChart.API;
using ZalraVo.Terminal.WPFNevronChart.Model;

namespace ZalraVo.Terminal.WPFNevronChart.Chart
{
    public class DynamicLabeledLine : IDynamicLabeledLine
    {
        public DashStyle LineStyle { get; set; }
        /// <summary>
        /// Selects the Draw branch; a value other than Vertical or Horizontal draws nothing.
        /// </summary>
        private PositionLineType _posLineType;
        protected string _text;
        private Color _lineColor;
        protected Font _textFont;
        /// <summary>
        /// View position from the last Draw, or (-1,-1) when Value fell outside the axis range;
        /// read by IsLineUnderCursor.
        /// </summary>
        private Point _ptView;
        private const string _closeBtnSymbol = "x";

        public long OrderId { get; private set; }

        /// <summary>
        /// Leaves AxisLabel null, so the LineColor and TextFont setters have no label to update.
        /// </summary>
        protected DynamicLabeledLine()
        {
        }

        /// <summary>
        /// Only a DynamicLabeledLine source is copied; any other implementation yields all
        /// defaults. IsLadder and OneCancelsTheOtherFlag are not carried over and start false.
        /// </summary>
        public DynamicLabeledLine(IDynamicLabeledLine inputLine)
        {
            if (inputLine is DynamicLabeledLine line)
            {
                _posLineType = line._posLineType;
                Value = line.Value;
                VolumeInQty = line.VolumeInQty;
                _text = line._text;
                OrderId = line.OrderId;
                IsBuy = line.IsBuy;

                // AxisLabel is still null here, so the setter does not touch the label; the cloned
                // label keeps the source label's own colour.
                LineColor = line.LineColor;
                // The font is cloned so that each copy can dispose its own font in Dispose.
                TextFont = (Font)line.TextFont?.Clone();
                TextColor = line.TextColor;
                IsShow = line.IsShow;
                LineStyle = line.LineStyle;
                IsLimitOrStop = line.IsLimitOrStop;
                InitialOrderType = line.InitialOrderType;
                IsMarketLevel = line.IsMarketLevel;
                IsSl = line.IsSl;
                IsTp = line.IsTp;
                TextFormat = line.TextFormat;

                // The source's AxisLabel must be non-null; Dispose sets it to null.
                AxisLabel = (ChartLabel)line.AxisLabel.Clone();

                IsDrawCloseButton = line.IsDrawCloseButton;
            }
        }

        public DynamicLabeledLine(PositionLineType posLineType, double value, string text,
            long orderId, bool isBuy = false)
        {
            OrderId = orderId;
            IsLimitOrStop = false;
            InitialOrderType = OrderTypes.Market;
            IsMarketLevel = false;
            IsSl = false;
            IsTp = false;

            IsShow = true;

            _posLineType = posLineType;
            Value = value;
            _text = text;
            LineColor = Color.Black;
            TextColor = Color.Black;
            TextFormat = "";
            LineStyle = DashStyle.Solid;
            // Created after LineColor was assigned, so the label's BackColor is set here
            // explicitly.
            AxisLabel = new ChartLabel() { BackColor = LineColor };
            IsBuy = isBuy;
        }

        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        public double Value { get; set; }

        public double VolumeInQty { get; set; }

        public System.Windows.Media.Color LineColorMedia { set { LineColor = CalcSubs.ConvertToSystemDrawingColor(value); } }

        /// <summary>
        /// Keeps the axis label background in step with the line colour.
        /// </summary>
        public Color LineColor
        {
            get { return _lineColor; }
            set
            {
                _lineColor = value;
                if (AxisLabel != null)
                    AxisLabel.BackColor = value;
            }
        }

        public Color TextColor { get; set; }

        public System.Windows.Media.Color TextColorMedia { set { TextColor = CalcSubs.ConvertToSystemDrawingColor(value); } }

        public string TextFormat { get; set; }

        public bool IsShow { get; set; }

        public ChartLabel AxisLabel { get; set; }

        /// <summary>
        /// The same Font instance is handed to the axis label.
        /// </summary>
        public Font TextFont
        {
            get { return _textFont; }
            set
            {
                _textFont = value;
                if (AxisLabel != null)
                    AxisLabel.LabelFont = value;
            }
        }

        public bool IsLimitOrStop { get; set; }

        public bool OneCancelsTheOtherFlag { get; set; }

        public bool IsLadder { get; set; }

        public OrderTypes InitialOrderType { get; set; }

        public bool IsMarketLevel { get; set; }

        public bool IsSlOrTp { get { return IsSl || IsTp; } }

        public bool IsMarketBuy { get { return IsMarketLevel && IsBuy; } }

        public bool IsSl { get; set; }

        public bool IsTp { get; set; }

        public bool IsBuy { get; set; }

        /// <summary>
        /// Ladder lines are never draggable. A market level needs a positive OrderId, so a market
        /// level with OrderId 0 is draggable only if it is also S/L or T/P. Limit, stop, S/L and
        /// T/P lines qualify without that check.
        /// </summary>
        public bool CanDrag { get { return !IsLadder && (((IsMarketLevel && OrderId > 0) || IsLimitOrStop) || IsSlOrTp); } }

        public bool IsDrawCloseButton { get; set; } = true;

        
        /// <summary>
        /// A hidden line returns before _ptView is touched, so hit-tests keep using the previous
        /// position.
        /// </summary>
        public virtual void Draw(NChartControl chartControl, BaseChart chart, Graphics g, BaseDataModel dm)
        {
            if (!IsShow)
                return;

            Rectangle gridRc = chart.GridRect;
            double dblVal;

            switch (_posLineType)
            {
                case PositionLineType.Vertical:

                    // For vertical lines Value holds DateTime ticks; the data model maps them to
                    // an X coordinate, which is compared against AxisRangeX in those units.
                    dblVal =  dm.GetXCoordinateByTime(Value);

                    if (double.IsNaN(dblVal) || dblVal < dm.AxisRangeX.Begin || dblVal > dm.AxisRangeX.End)
                    {
                        _ptView = new Point(-1, -1);
                        return;
                    }
                    _ptView = CalcSubs.ConvertPtToView(chartControl, chart, new Nevron.GraphicsCore.NVector2DD(dblVal, 0d));

                    // Only lines whose X falls within the grid are painted; the label is anchored
                    // at the bottom end.
                    if (_ptView.X >= gridRc.Left && _ptView.X <= gridRc.Right)
                    {
                        Point pt1 = new Point(_ptView.X, gridRc.Top);
                        Point pt2 = new Point(_ptView.X, gridRc.Bottom);

                        // The vertical pen ignores LineStyle and draws solid.
                        using (Pen gridPen = new Pen(LineColor))
                            g.DrawLine(gridPen, pt1, pt2);

                        if (AxisLabel != null)
                        {
                            // Value is truncated to whole ticks. An empty TextFormat gives the
                            // default DateTime pattern in the invariant culture.
                            var dateTime = new DateTime((long)Value);
                            AxisLabel.DrawVerticalLineLabel(g, pt2, dateTime.ToString(TextFormat, CultureInfo.InvariantCulture), gridRc);
                        }
                    }
                    break;

                case PositionLineType.Horizontal:
                    // Horizontal Value is in Y-axis units and is checked directly against
                    // AxisRangeY.
                    if (double.IsNaN(Value) || Value < dm.AxisRangeY.Begin || Value > dm.AxisRangeY.End)
                    {
                        _ptView = new Point(-1, -1);
                        return;
                    }

                    _ptView = CalcSubs.ConvertPtToView(chartControl, chart, new Nevron.GraphicsCore.NVector2DD(0d, Value));

                    if (_ptView.Y >= gridRc.Top && _ptView.Y <= gridRc.Bottom)
                    {
                        Point pt1 = new Point(gridRc.Left, _ptView.Y);
                        Point pt2 = new Point(gridRc.Right, _ptView.Y);

                        using (Pen gridPen = new Pen(LineColor) 
                        {
                            DashStyle = LineStyle
                        })
                            g.DrawLine(gridPen, pt1, pt2);

                        if (AxisLabel != null)
                        {
                            // The price label is anchored at the right grid edge and the close
                            // button at the left edge. IsPtOnCloseButtonRect uses that same
                            // left-edge point.
                            AxisLabel.DrawHorizontalLineLabel(g, pt2, Value.ToString(TextFormat, CultureInfo.InvariantCulture), gridRc);

                            if ((IsMarketLevel || IsSlOrTp) && IsDrawCloseButton)
                                AxisLabel.DrawHorizontalLineCloseButtonRect(g, pt1, _closeBtnSymbol);
                        }

                        if (!string.IsNullOrEmpty(_text))
                        {
                            // pt1 is a local copy, so shifting it moves only the caption 13 px
                            // right, clear of the close button already drawn.
                            pt1.X += 13;
                            using (Brush foreBrush = new SolidBrush(TextColor))
                                g.DrawString(_text, _textFont, foreBrush, pt1, SetOfAnnotations.StrFrmtLabel);
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Fields are set to null after disposal, so a second call does nothing.
        /// </summary>
        public void Dispose()
        {
            if (_textFont != null)
            {
                _textFont.Dispose();
                _textFont = null;
            }

            if (AxisLabel != null)
            {
                AxisLabel.Dispose();
                AxisLabel = null;
            }
        }

        /// <summary>
        /// Recomputes the point from Value rather than using _ptView, then pins X to the grid's
        /// left edge to match where Draw placed the button. AxisLabel must not have been disposed.
        /// </summary>
        public bool IsPtOnCloseButtonRect(NChartControl chartControl, StockChart stockChart,
            IStockChartDataModel stockDM, Rectangle gridRect, Point mousePt)
        {
            if (IsMarketLevel || IsSlOrTp)
            {
                Point ptView = CalcSubs.ConvertPtToView(chartControl, stockChart, new Nevron.GraphicsCore.NVector2DD(0d, Value));
                ptView.X = gridRect.Left;
                return AxisLabel.IsPtOnCloseButtonRect(ptView, mousePt);
            }
            else
                return false;
        }

        /// <summary>
        /// arViewPt[0] and arViewPt[1] are the top and bottom of a cursor band. With _ptView.Y =
        /// 120 and a band of 115..125 this returns true. The Y &gt;= 0 test rejects the (-1,-1)
        /// off-axis marker.
        /// </summary>
        public bool IsLineUnderCursor(Point[] arViewPt)
        {
            if (IsMarketLevel || IsSlOrTp)
                if (_ptView.Y >= 0 && arViewPt[0].Y <= _ptView.Y && _ptView.Y <= arViewPt[1].Y)
                    return true;

            return false;
        }


        /// <summary>
        /// Always returns a plain DynamicLabeledLine, even when called on a SelectedMarketLine.
        /// </summary>
        public object Clone()
        {
            return new DynamicLabeledLine(this);
        }

        /// <summary>
        /// isBuy true with "0.5" gives "Buy 0.5".
        /// </summary>
        public static string GetNetPositionOrderText(bool isBuy, string posVolume)
        {
            return $"{IsBuySellToString(isBuy)} {posVolume}";
        }

        private static string IsBuySellToString(bool isBuy)
        {
            return isBuy ? "Buy" : "Sell";
        }

        /// <summary>
        /// Order 42, sell, "1.0" gives "#42 Sell 1.0".
        /// </summary>
        public static string GetPositionOrderText(long orderId, bool isBuy, string posVolume)
        {
            return $"#{orderId.ToString()} {IsBuySellToString(isBuy)} {posVolume}";
        }

        /// <summary>
        /// OCO takes priority over ladder, and ladder over OTA. If the localized lookup returns
        /// null or empty, no suffix is added, e.g. "#7 Buy Limit 2".
        /// </summary>
        public static string GetPendingOrderText(long orderId, bool isBuy, string orderType, bool isOco, bool isLadder, bool isOta, string posVolume)
        {
            string typeAppendix;

            if (isOco)
                typeAppendix = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "oco", null);
            else if (isLadder)
                typeAppendix = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "ladder", null);
            else if (isOta)
                typeAppendix = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "ota", null);
            else
                typeAppendix = string.Empty;

            if (string.IsNullOrEmpty(typeAppendix))
                return $"#{orderId.ToString()} {IsBuySellToString(isBuy)} {orderType} {posVolume}";
            else
                return $"#{orderId.ToString()} {IsBuySellToString(isBuy)} {orderType} {typeAppendix} {posVolume}";
        }

        /// <summary>
        /// Order 15, sell, T/P with Limit gives "#15 Sell Limit T/P"; with Market it gives "#15
        /// Sell T/P". OrderId 0 drops the number, leaving a leading space.
        /// </summary>
        public static string GetTpSlOrderText(long orderId, bool isBuy, bool isTp, OrderTypes orderType)
        {
            StringBuilder builder = new StringBuilder();
            if (orderId != 0)
            {
                builder.Append($"#{orderId.ToString()}");
            }
            if (orderType == OrderTypes.Limit || orderType == OrderTypes.Stop || orderType == OrderTypes.StopLimit)
                builder.Append($" {IsBuySellToString(isBuy)} {orderType} {(isTp ? "T/P" : "S/L")}");
            else
            {
                builder.Append($" {IsBuySellToString(isBuy)} {(isTp ? "T/P" : "S/L")}");
            }

            return builder.ToString();
        }
    }

    /// <summary>
    /// A drag copy of a line. It starts from the copy constructor and does not draw its own close
    /// button.
    /// </summary>
    public class SelectedMarketLine : DynamicLabeledLine, ISelectedMarketLine
    {
        public int Precision { get; set; }

        /// <summary>
        /// Must be set before use: its Value is the baseline for IsChanged and the Draw offset, and
        /// its IsMarketBuy decides T/P versus S/L.
        /// </summary>
        public IDynamicLabeledLine MarketLine { get; set; }

        public IDynamicLabeledLine SlLine { get; set; }

        /// <summary>
        /// Positions of the S/L and T/P lines when the drag began; each Draw recomputes SlLine and
        /// TpLine from these.
        /// </summary>
        public IDynamicLabeledLine BaseSlLine { get; set; }

        public IDynamicLabeledLine TpLine { get; set; }

        public IDynamicLabeledLine BaseTpLine { get; set; }

        public bool IsChanged { get; private set; }

        public SelectedMarketLine(IDynamicLabeledLine line) : base(line)
        {
            IsDrawCloseButton = false;
        }

        /// <summary>
        /// For a market buy at 100, a value of 105 or exactly 100 is T/P and 95 is S/L. Any other
        /// reference line counts as a sell, where 95 is T/P and 100 is S/L.
        /// </summary>
        private bool IsMarketLineTransformsToTp
        {
            get
            {
                if (MarketLine.IsMarketBuy)
                    return Value >= MarketLine.Value;
                else
                    return Value < MarketLine.Value;
            }
        }

        /// <summary>
        /// Only the Y of the converted cursor point is used.
        /// </summary>
        public void ChangeValue(
            NChartControl chartControl, 
            BaseChart chart, 
            Point cursorPt)
        {
            var curVal = CalcSubs.ConvertPtToScale2D(chartControl, chart, cursorPt);
            Value = curVal.Y;
            IsChanged = System.Math.Abs(MarketLine.Value - Value) > double.Epsilon;
        }

        /// <summary>
        /// Converts a plain market level into T/P or S/L according to where it now sits; limit,
        /// stop and existing S/L or T/P lines are left unchanged.
        /// </summary>
        public void FixModification()
        {
            if (IsMarketLevel && !IsLimitOrStop)
            {
                IsMarketLevel = false;
                IsTp = IsMarketLineTransformsToTp;
                IsSl = !IsTp;
            }
        }

        /// <summary>
        /// Existing S/L and T/P lines keep their kind, while a market level is previewed as
        /// whichever kind it would become.
        /// </summary>
        public void ChangeLineLabel(System.Windows.Media.Color slColor,
            System.Windows.Media.Color tpColor, SlTpProfit slTpProfit)
        {
            if (IsSlOrTp)
                ChangeTpSlLineLabel(IsTp, slColor, tpColor, slTpProfit);
            else if (IsMarketLevel && !IsLimitOrStop)
                ChangeTpSlLineLabel(IsMarketLineTransformsToTp, slColor, tpColor, slTpProfit);
        }

        private void ChangeTpSlLineLabel(bool isTp, System.Windows.Media.Color slColor,
            System.Windows.Media.Color tpColor, SlTpProfit slTpProfit)
        {
            if (isTp)
            {
                LineColorMedia = tpColor;
                TextColorMedia = tpColor;
            }
            else
            {
                LineColorMedia = slColor;
                TextColorMedia = slColor;
            }

            if (slTpProfit != null)
            {
                // Side and order type come from MarketLine, not from this line's own IsBuy.
                var sb = new StringBuilder(GetTpSlOrderText(OrderId, MarketLine.IsMarketBuy, isTp, MarketLine.InitialOrderType));
                foreach (var infoLine in slTpProfit.InfoLines)
                    sb.Append($", {infoLine}");
                _text = sb.ToString();
            }
            else
                _text = (isTp ? WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "t_p", null)
                              : WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "s_l", null)) ?? "";
        }

        public bool IsMoveSlTpAtOnce { get { return SlLine != null || TpLine != null; } }
        
        /// <summary>
        /// Drawing updates SlLine.Value and TpLine.Value on every call. Example: market at 100
        /// dragged to 103 with a base S/L at 95 moves the S/L to 98. The matching Base line must be
        /// set whenever SlLine or TpLine is.
        /// </summary>
        public override void Draw(NChartControl chartControl, BaseChart chart, Graphics g, BaseDataModel dm)
        {
            base.Draw(chartControl, chart, g, dm);

            if (IsMoveSlTpAtOnce)
            {
                var diff = Value - MarketLine.Value;

                if (SlLine != null)
                {
                    SlLine.Value = BaseSlLine.Value + diff;
                    SlLine.Draw(chartControl, chart, g, dm);
                }

                if (TpLine != null)
                {
                    TpLine.Value = BaseTpLine.Value + diff;
                    TpLine.Draw(chartControl, chart, g, dm);
                }
            }
        }
    }
}
