/*
 * Turns a list of EasyTick bid/ask quotes into plot arrays for a window of ticks that starts at
 * BeginIndex, placing tick i at x = i * XValueStep. SourceChanged fixes BeginIndex, then
 * UpdateDataArrays auto-scrolls if needed and FillDataArrays refills the bid, ask and x arrays
 * together with the Y range. Scroll, GoToHome, GoToEnd and Zoom move BeginIndex or change
 * XValueStep and refill the same arrays. Scroll also returns a bounded time window for fetching
 * more ticks when the view nears either end. The arrays are read and written under the DataArrSync
 * lock, and XValueStep comes from TickNoNormalizedZoomInfo.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using Nevron.Chart;
using Nevron.Chart.WinForm;
using Nevron.GraphicsCore;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.WPFNevronChart.API;

namespace ZalraVo.Terminal.WPFNevronChart.Model
{
    public class TickChartDataModel : BaseDataModel, ITickChartDataModel
    {
        /// <summary>
        /// Falls back to the base title unless the chart is extended or shows the last tick time,
        /// and also while no data has been filled.
        /// </summary>
        public override string GetTitleByWindowId(int windowId, Func<double, string> volumeToString)
        {
            lock (DataArrSync)
            {
                if (!IsExtendedTickChart && !IsShowLastTickTime)
                    return base.GetTitleByWindowId(windowId, volumeToString); //this invoke is necessary - call overloaded method
                if (_arAsk.Length < 1 || _arBid.Length < 1 || _arXValMain.Length < 1)
                    return base.GetTitleByWindowId(windowId, volumeToString);

                bool isEmptyTime = double.IsNaN(_latestTime);
                bool isEmptyBid = double.IsNaN(LastBid);
                bool isEmptyAsk = double.IsNaN(LastAsk);

                // _latestTime holds DateTime ticks stored as a double, so it is cast back to long
                // here.
                string lastTicksTime = isEmptyTime ? string.Empty : new DateTime((long)_latestTime).ToString(TimeCommon.TickGraphTimeOutputFormat);
                string lastBid = isEmptyBid ? string.Empty : LastBid.ToString(YLabelFormat, System.Globalization.CultureInfo.InvariantCulture);
                string lastAsk = isEmptyAsk ? string.Empty : LastAsk.ToString(YLabelFormat, System.Globalization.CultureInfo.InvariantCulture);
                string title;

                // The last tick time takes priority over bid/ask. If any value is still NaN, the
                // title is just the symbol name; otherwise it shows name, bid, ask and time.
                if (IsShowLastTickTime && !isEmptyTime)
                {
                    title = $"{DisplaySymbolName}, {lastTicksTime}";
                }
                else if (isEmptyTime || isEmptyBid || isEmptyAsk)
                {
                    title = $"{DisplaySymbolName}";
                }
                else
                {
                    title = $"{DisplaySymbolName}, {lastBid}, {lastAsk}, {lastTicksTime}";
                }
                return title;
            }
        }

        public bool IsExtendedTickChart { get; set; }
        public bool IsShowLastTickTime { get; set; }
        public IZoomInfo ZoomInfo => _zoomInfo;
        protected double[] _arBid;
        public double[] ArBid => _arBid;
        public double LastBid { get; protected set; }
        protected double[] _arAsk;
        public double[] ArAsk => _arAsk;
        public double LastAsk { get; protected set; }
        /// <summary>
        /// Caps the span of every data request built in the DefineNeedToReceiveData methods at one
        /// hour.
        /// </summary>
        private static TimeSpan _oneHour = new TimeSpan(1, 0, 0);  //is necessary to reduce received required data for increase scroll easily
        /// <summary>
        /// Distance in x-axis units between neighbouring ticks; its initial value 2 matches the
        /// default zoom id 7 in TickNoNormalizedZoomInfo.
        /// </summary>
        private int XValueStep;
        protected double _latestTime;        // time is needed to fast updating title with last tick time for non extended chart type
        public double LastX { get; protected set; }
        public override long GridStepByX => 32;

        public TickChartDataModel()
        {
            _zoomInfo = new TickNoNormalizedZoomInfo();
            ResetDataArrays();
            XValueStep = 2;

            _xAxisFirstLabelTimeFormat = TimeCommon.DateOutputFormat;
            _xAxisLabelTimeFormat = TimeCommon.TimeOutputFormat;
            _xCursorLabelTimeFormat = _xAxisLabelTimeFormat;
            _toolTipDateTimeFormat = TimeCommon.TimeOutputFormatWithMs;
        }

        /// <summary>
        /// NaN marks "no value yet", which the title code checks before formatting.
        /// </summary>
        protected override void ResetDataArrays()
        {
            base.ResetDataArrays();
            _arBid = new double[0];
            _arAsk = new double[0];
            LastBid = double.NaN;
            LastAsk = double.NaN;
            LastX = double.NaN;
            _latestTime = double.NaN;
        }
        /// <summary>
        /// When the source is empty and data was shown before, the arrays are cleared. Forcing
        /// BeginIndex.Id to -1 makes CorrectBeginIndex restart at tick 0, and the flag then forces
        /// an auto-scroll to the end.
        /// </summary>
        public override void SourceChanged(NotifyCollectionChangedEventArgs e, int chartClientWidth, bool fillChartWithDataTillAutoScrollPos = false)
        {
            if (Source == null || Source.Count < 1 || chartClientWidth < 0)
            {
                if (Source != null && Source.Count == 0 && _arXValMain.Length != 0)
                    ResetDataArrays();
                return;
            }
            if (fillChartWithDataTillAutoScrollPos)
                BeginIndex.Id = -1;

            CorrectBeginIndex(chartClientWidth);
            // Scroll sets a negative axis start when it hits the left edge; once the window no
            // longer starts at tick 0, the range is reset to 0..width.
            if (BeginIndex.Id > 0 && _axisRangeX.Begin < 0)
                //for normal update of main axisX view port
                SetXAxisRange(chartClientWidth);

            UpdateDataArrays(e, chartClientWidth, fillChartWithDataTillAutoScrollPos);
        }

        /// <summary>
        /// Keeps the window pinned to the same tick when older ticks are inserted in front of it.
        /// The stored index is kept only if the tick there still has the stored time; otherwise the
        /// index is searched again by that time.
        /// </summary>
        protected virtual void CorrectBeginIndex(int chartClientWidth)
        {
            var tickSource = Source as IList<EasyTick>;
            if (tickSource == null || tickSource.Count < 1)
                return;

            if (BeginIndex.Id == -1)                // this new tickSource
            {
                BeginIndex = new TickIndex(0, tickSource);
                return;
            }
            if (BeginIndex.Id >= 0 && BeginIndex.Id < tickSource.Count && tickSource[BeginIndex.Id].Time == BeginIndex.Time)
                return;
            var newBeginIndex = CalcSubs.FindIndexByTime(tickSource, (double)BeginIndex.Time); //new ticks was added in history
            BeginIndex = new TickIndex(newBeginIndex, tickSource);
        }

        protected override void UpdateDataArrays(NotifyCollectionChangedEventArgs e, int chartClientWidth, bool autoScrollAnyWay = false)
        {
            var tickSource = Source as IList<EasyTick>;
            if (tickSource == null || tickSource.Count < 1)
                return;
            lock (DataArrSync)
            {
                AutoScroll(tickSource, chartClientWidth, autoScrollAnyWay);
                FillDataArrays(tickSource, chartClientWidth);
            }
        }
        protected virtual void AutoScroll(IList<EasyTick> tickSource, int chartClientWidth, bool autoScrollAnyWay = false)
        {
            if (AutoScrollToLastPos || autoScrollAnyWay)
            {
                // Number of ticks allowed after BeginIndex before the view jumps. For instance,
                // with width 800, step 2 and a limit of 0.9, count is 360.
                int count = (int)(chartClientWidth * _xAxisDataPopulationLimit / XValueStep);
                if (tickSource.Count - BeginIndex.Id > count)
                {
                    NeedToUpdateXLabels = true;
                    int offsetCur = (int)(chartClientWidth * _xAxisDataOffsetPos / XValueStep);
                    // Places the last tick at the data offset fraction of the width. An index
                    // outside the list falls back to 0.
                    int newBeginId = tickSource.Count - offsetCur;
                    if (newBeginId < 0 || newBeginId >= tickSource.Count)
                        newBeginId = 0;
                    BeginIndex = new TickIndex(newBeginId, tickSource);
                }
            }
        }
        protected virtual void FillDataArrays(IList<EasyTick> tickSource, int chartClientWidth)
        {
            // One screen of ticks plus two, capped by the ticks left after BeginIndex. With width
            // 800 and step 2 this is 402, but only 100 if just 100 ticks remain.
            int tickCount = Math.Min(chartClientWidth / XValueStep + 2, tickSource.Count - BeginIndex.Id);
            FillYvalArrays(tickSource, tickCount);
            FillXValArray(tickSource, tickCount);
            NeedToUpdateChart = true;
        }
        protected void FillYvalArrays(IList<EasyTick> tickSource, int tickCount)
        {
            // Arrays are reallocated only when the window length changes.
            if (_arBid == null || _arBid.Length != tickCount)
                _arBid = new double[tickCount];
            if (_arAsk == null || _arAsk.Length != tickCount)
                _arAsk = new double[tickCount];

            // Min and max are taken over bid and ask together, skipping missing quotes, which are
            // stored as NaN.
            double minVal = double.MaxValue;
            double maxVal = double.MinValue;
            for (int i = BeginIndex.Id; i < BeginIndex.Id + tickCount; i++)
            {
                var ind = i - BeginIndex.Id;
                if (!tickSource[i].Bid.HasValue)
                    _arBid[ind] = double.NaN;
                else
                {
                    _arBid[ind] = (double)tickSource[i].Bid;
                    minVal = Math.Min(minVal, _arBid[ind]);
                    maxVal = Math.Max(maxVal, _arBid[ind]);
                }
                if (!tickSource[i].Ask.HasValue)
                    _arAsk[ind] = double.NaN;
                else
                {
                    _arAsk[ind] = (double)tickSource[i].Ask;
                    minVal = Math.Min(minVal, _arAsk[ind]);
                    maxVal = Math.Max(maxVal, _arAsk[ind]);
                }
            }
            // A flat range is widened by 10^(1-Precision) on each side; Precision 5 gives ±0.0001.
            // If no quote was present at all, the sentinels stay apart and the range becomes NaN.
            if (minVal == maxVal)
            {
                double increment = Math.Pow(10, -Precision + 1);
                minVal = minVal - increment;
                maxVal = maxVal + increment;
            }
            else if (minVal == double.MaxValue || maxVal == double.MinValue)
            {
                minVal = double.NaN;
                maxVal = double.NaN;
            }
            MinY = minVal;
            MaxY = maxVal;
            // The last bid/ask are refreshed only for online data, always from the newest tick
            // rather than the window.
            if (IsOnline)
            {
                LastBid = tickSource.Last().Bid ?? double.NaN;
                LastAsk = tickSource.Last().Ask ?? double.NaN;
            }
        }

        protected virtual void FillXValArray(IList<EasyTick> tickSource, int tickCount)
        {
            if (_arXValMain == null || _arXValMain.Length != tickCount)
                _arXValMain = new double[tickCount];
            // X values are positions relative to the window start, not times.
            for (int i = 0; i < _arXValMain.Length; i++)
                _arXValMain[i] = i * XValueStep;
            if (IsOnline)
            {
                LastX = _arXValMain.Last();
                _latestTime = tickSource.Last().Time;
            }
        }

        public override bool GetTimeByPosOnXAxis(double x, out DateTime time, bool isCalcOutrange = false,
            bool isRoundToBorder = false)
        {
            bool res = false;
            // On failure the out time is today's date and the result is false.
            time = DateTime.Today;
            var tickSource = Source as IList<EasyTick>;
            int indBeg = GetTickIdByX(x);
            if (tickSource != null && indBeg >= 0 && indBeg < tickSource.Count)
            {
                time = new DateTime(tickSource[indBeg].Time);
                res = true;
            }
            return res;
        }
        public override bool GetShiftedTimeByPosOnXAxis(double x, out DateTime time, int shift)
        {
            bool res = false;
            time = DateTime.Today;
            var tickSource = Source as IList<EasyTick>;
            int indBeg = GetTickIdByX(x);
            int ind = indBeg + shift;
            if (tickSource != null && ind >= 0 && ind < tickSource.Count)
            {
                time = new DateTime(tickSource[ind].Time);
                res = true;
            }
            return res;
        }

        public override bool GetItemByCursorPos(double x, out string bidAsk, out string volume)
        {
            bidAsk = string.Empty;
            volume = string.Empty;
            lock (DataArrSync)
            {
                int indBeg = GetTickIdByX(x);
                var source = Source as IList<EasyTick>;
                if (source != null && indBeg >= 0 && indBeg < source.Count)
                {
                    var bid = source[indBeg].Bid;
                    var ask = source[indBeg].Ask;
                    bidAsk = string.Format(_BidAskToStrFormat, bid == null ? string.Empty : ((double)bid).ToString(YLabelFormat, System.Globalization.CultureInfo.InvariantCulture), ask == null ? string.Empty : ((double)ask).ToString(YLabelFormat, System.Globalization.CultureInfo.InvariantCulture));
                    volume = string.Format(_BidAskToStrFormat, source[indBeg].BidVolume == null ? string.Empty : Math.Round((double)source[indBeg].BidVolume).ToString(System.Globalization.CultureInfo.InvariantCulture), source[indBeg].AskVolume == null ? string.Empty : Math.Round((double)source[indBeg].AskVolume).ToString(System.Globalization.CultureInfo.InvariantCulture));
                }
            }
            // Always returns true, even when the cursor index is outside the source and both
            // strings stay empty.
            return true;
        }
        /// <summary>
        /// Maps an x position to a source index. Math.Round rounds halves to even, so with step 2,
        /// x=5 gives 2 and x=7 gives 4, each offset by BeginIndex.
        /// </summary>
        private int GetTickIdByX(double x)
        {
            return (int)Math.Round(x / XValueStep, 0) + BeginIndex.Id;
        }

        public override void SetNearestPtByCursor(NVector2DD cursorScalePt)
        {
            if (!IsExtendedTickChart)
                return;
            // A cursor right of the last plotted tick clears the nearest point.
            if (_arXValMain == null || _arXValMain.Length < 1 || cursorScalePt.X > _arXValMain.Last())
            {
                CursorNearesPt.Reset();
                return;
            }
            lock (DataArrSync)
            {
                int i = GetTickIdByX(cursorScalePt.X) - BeginIndex.Id;
                if (i >= 0 && i < _arXValMain.Length)
                {
                    var diffBid = Math.Abs(cursorScalePt.Y - _arBid[i]);
                    var diffAsk = Math.Abs(cursorScalePt.Y - _arAsk[i]);
                    // Snaps to whichever of bid or ask is closer to the cursor's Y value.
                    NVector2DD pt = new NVector2DD { X = _arXValMain[i], Y = diffBid < diffAsk ? _arBid[i] : _arAsk[i] };
                    CursorNearesPt.Update(i, pt);
                }
                else CursorNearesPt.Reset();
            }
        }

        public override string GetToolTipInfo(System.Drawing.Point cursorPt, NChartControl nChartCtrl, ChartCollection _charts, out IToolTipUpdatable ttUpdatableObj)
        {
            ttUpdatableObj = null;
            if (!IsExtendedTickChart)
                return null;

            // A symbol status tooltip, when present, takes priority over data tooltips.
            string symbolToolTipStatus = GetSymbolStatusToolTip(cursorPt, nChartCtrl, _charts.MainChart);
            if (!String.IsNullOrEmpty(symbolToolTipStatus))
                return symbolToolTipStatus;

            NVector2DD[] arScalePt;
            if (!ConvertCursorPtToArScalePt(cursorPt, nChartCtrl, _charts[0], out arScalePt))
                return string.Empty;

            lock (DataArrSync)
            {
                // The first two converted points bound a hit box, and the third gives the x used
                // to find the nearest tick.
                if (_arXValMain == null || _arXValMain.Length < 1 || arScalePt[2].X > _arXValMain.Last())
                    return string.Empty;
                int ind = CalcSubs.FindNearestIndexByVal(_arXValMain, arScalePt[2].X, isFindActiveRange: false, isExcludeOutrange: false);
                if (ind < 0)
                    return string.Empty;
                int indLeft = CalcSubs.FindNearestIndexByVal(_arXValMain, arScalePt[0].X, findFirstIndFromStart: true, isFindActiveRange: false);
                int indRight = CalcSubs.FindNearestIndexByVal(_arXValMain, arScalePt[1].X, findFirstIndFromStart: false, isFindActiveRange: true);
                // A box spanning more than 20 ticks collapses to the single nearest index.
                if (indRight - indLeft > 20)
                {
                    indLeft = indRight = ind;
                }

                double minX = Math.Min(arScalePt[0].X, arScalePt[1].X);
                double maxX = Math.Max(arScalePt[0].X, arScalePt[1].X);
                double minY = Math.Min(arScalePt[0].Y, arScalePt[1].Y);
                double maxY = Math.Max(arScalePt[0].Y, arScalePt[1].Y);

                for (int i = indLeft; i <= indRight; i++)
                {
                    // Bid is tested before ask, so bid wins when both lie inside the box.
                    if (minX <= _arXValMain[ind] && _arXValMain[ind] <= maxX && minY <= _arBid[ind] && _arBid[ind] <= maxY)
                    {
                        return CreateToolTipString(isBid: true, id: ind);
                    }
                    if (minX <= _arXValMain[ind] && _arXValMain[ind] <= maxX && minY <= _arAsk[ind] && _arAsk[ind] <= maxY)
                    {
                        return CreateToolTipString(isBid: false, id: ind);
                    }
                }
                return string.Empty;
            }
        }

        private string CreateToolTipString(bool isBid, int id)
        {
            lock (DataArrSync)
            {
                string nameParam;
                double value;
                StringBuilder sb = new StringBuilder();
                var tickSource = Source as IList<EasyTick>;
                if (tickSource != null && tickSource.Count > 0)
                {
                    // id is relative to the window; adding BeginIndex gives the position in the
                    // source list.
                    int ind = BeginIndex.Id + id;
                    if (ind >= 0 && ind < tickSource.Count)
                    {
                        sb.Append($"Time:\t{new DateTime(tickSource[ind].Time).ToString(_toolTipDateTimeFormat)}");
                        sb.Append(Environment.NewLine);

                        if (isBid)
                        {
                            nameParam = "Bid";
                            value = _arBid[id];
                        }
                        else
                        {
                            nameParam = "Ask";
                            value = _arAsk[id];
                        }
                        sb.Append($"{nameParam}:\t{value.ToString(YLabelFormat, System.Globalization.CultureInfo.InvariantCulture)}");
                        sb.Append(Environment.NewLine);
                        // A missing volume becomes NaN and is printed as such.
                        value = isBid ? tickSource[ind].BidVolume ?? double.NaN : tickSource[ind].AskVolume ?? double.NaN;
                        sb.Append($"Volume:\t{value}");
                    }
                }
                return sb.ToString();
            }
        }

        protected override void SetXAxisRange(int chartClientWidth)
        {
            _axisRangeX = new NRange1DD(0, chartClientWidth);
        }

        public override bool Scroll(int chartClientWidth, int diffX, ref ReceiveData receiveData, bool isScrollPage = false)
        {
            // Defaults to an empty request, which is what reaches the caller when no fetch is
            // needed.
            ReceiveTickData isScrRData = new ReceiveTickData();

            // The scaled shift is truncated to int, so a small drag can become 0 and the call then
            // returns false.
            diffX = (int)(diffX * ScrollSensitivity);        //is necessary correct sesitivity
            var tickSource = Source as IList<EasyTick>;
            if (tickSource == null || tickSource.Count < 1 || diffX == 0 || chartClientWidth < 0 || tickSource[0].Time == 0)
                return false;
            bool isChanged = false;
            NeedToUpdateXLabels = true;
            lock (DataArrSync)
            {
                int newBeginId;
                if (isScrollPage)
                {
                    // A page scroll moves by one screen of ticks plus one; otherwise
                    // diffX/XValueStep ticks, so diffX 10 at step 2 moves 5 ticks.
                    var tickCount = chartClientWidth / XValueStep + 1;
                    newBeginId = BeginIndex.Id + Math.Sign(diffX) * tickCount;
                }
                else
                    newBeginId = BeginIndex.Id + diffX / XValueStep;

                if (diffX > 0)
                {
                    if (_axisRangeX.Begin < 0)            //for correct scrolling, in the beginning diagram axisX start position is negative.
                        SetXAxisRange(chartClientWidth);

                    //correct pos to the most right area
                    int offsetCur = (int)(chartClientWidth * _xAxisDataOffsetPos / XValueStep);
                    // Same end limit as GoToEnd, so scrolling right never goes past the
                    // auto-scroll position.
                    int scrollLimit = tickSource.Count - offsetCur;
                    if (newBeginId > scrollLimit)
                        newBeginId = scrollLimit < 0 ? 0 : scrollLimit;

                    if (!AutoScrollToLastPos && !IsOnline)
                        DefineNeedToReceiveDataFromEnd(tickSource, newBeginId, chartClientWidth, out isScrRData);
                }
                else
                {
                    if (newBeginId < 0)
                    {
                        newBeginId = 0;
                        // At the left edge the axis is shifted by -64 units, leaving a gap before
                        // the first tick.
                        _axisRangeX = new NRange1DD(-64, chartClientWidth - 64);
                    }
                    DefineNeedToReceiveDataFromBegin(tickSource, newBeginId, chartClientWidth, out isScrRData);
                }
                // receiveData is assigned whether or not the position changed; only the return
                // value reports movement.
                isChanged = BeginIndex.Id != newBeginId;
                BeginIndex = new TickIndex(newBeginId, tickSource);
                FillDataArrays(tickSource, chartClientWidth);
                receiveData = isScrRData;
            }
            return isChanged;
        }

        //for getting additional required data
        private void DefineNeedToReceiveDataFromBegin(IList<EasyTick> tickSource, int newBeginId, int chartClientWidth, out ReceiveTickData receiveData)
        {
            //x2 is necessary for increase scroll
            int tickCount = chartClientWidth / XValueStep;
            // Fires when the window starts within two screens of the first tick. The request
            // covers four times the current screen's time span back from the first tick, capped at
            // one hour; a 30 s screen asks for 120 s.
            if (newBeginId < tickCount * 2)
            {
                //calculate time period for placing data after received data
                int tickEndCur = Math.Min(newBeginId + tickCount, tickSource.Count - 1);
                long timeDiff = tickSource[tickEndCur].Time - tickSource[newBeginId].Time;
                DateTime startReceiveTime = new DateTime(tickSource[0].Time - timeDiff * 4);
                DateTime endReceiveTime = new DateTime(tickSource[0].Time);
                if (endReceiveTime - startReceiveTime > _oneHour)
                    startReceiveTime = endReceiveTime - _oneHour;
                receiveData = new ReceiveTickData(startReceiveTime, endReceiveTime);
            }
            else receiveData = new ReceiveTickData();
        }
        private void DefineNeedToReceiveDataFromEnd(IList<EasyTick> tickSource, int newBeginId, int chartClientWidth, out ReceiveTickData receiveData)
        {
            //x3 is necessary for increase scroll
            int tickCountTwo = chartClientWidth / XValueStep;
            // Fires when fewer than three screens of ticks remain after the window start. The
            // request reaches forward from the last tick by four screen spans, capped at one hour.
            if (newBeginId + tickCountTwo * 3 > tickSource.Count)
            {
                //calculate time period for placing data after received data
                int tickEndCur = Math.Min(newBeginId + tickCountTwo, tickSource.Count - 1);
                long timeDiff = tickSource[tickEndCur].Time - tickSource[newBeginId].Time;
                DateTime startReceiveTime = new DateTime(tickSource.Last().Time);
                DateTime endReceiveTime = new DateTime(tickSource.Last().Time + timeDiff * 4);
                if (endReceiveTime - startReceiveTime > _oneHour)
                    endReceiveTime = startReceiveTime + _oneHour;
                receiveData = new ReceiveTickData(startReceiveTime, endReceiveTime);
            }
            else receiveData = new ReceiveTickData();
        }

        public override void GoToHome(int chartClientWidth)
        {
            var tickSource = Source as IList<EasyTick>;
            if (tickSource == null || tickSource.Count < 1 || chartClientWidth < 0)
                return;
            //main is needed correct BeginId
            if (BeginIndex.Id != 0)
            {
                NeedToUpdateXLabels = true;
                BeginIndex = new TickIndex(0, tickSource);
                FillDataArrays(tickSource, chartClientWidth);
            }
        }
        public override void GoToEnd(int chartClientWidth)
        {
            var tickSource = Source as IList<EasyTick>;
            if (tickSource == null || tickSource.Count < 1 || chartClientWidth < 0)
                return;
            // Uses the same end position as AutoScroll, clamped at 0 for short lists.
            int offsetCur = (int)(chartClientWidth * _xAxisDataOffsetPos / XValueStep);
            int newBeginId = tickSource.Count - offsetCur;
            if (newBeginId < 0)
                newBeginId = 0;
            if (BeginIndex.Id != newBeginId)
            {
                NeedToUpdateXLabels = true;
                BeginIndex = new TickIndex(newBeginId, tickSource);
                FillDataArrays(tickSource, chartClientWidth);
            }
        }
        public override bool Zoom(int chartClientWidth, bool isZoomIn, out ReceiveData receiveData, out bool isZoomMinusEnabled, out bool isZoomPlusEnabled)
        {
            receiveData = new ReceiveTickData();
            // Both enable flags are true when nothing happens, and are updated even if the width
            // is negative.
            isZoomMinusEnabled = true;
            isZoomPlusEnabled = true;
            var tickSource = Source as IList<EasyTick>;
            if (tickSource == null || tickSource.Count < 1 || !CanZoom)
                return false;

            var res = isZoomIn ? _zoomInfo.ZoomIn() : _zoomInfo.ZoomOut();
            isZoomPlusEnabled = _zoomInfo.ZoomInEnabled;
            isZoomMinusEnabled = _zoomInfo.ZoomOutEnabled;

            if (chartClientWidth < 0)
                return false;
            //main is needed correct BeginId
            if (res)
            {
                NeedToUpdateXLabels = true;
                lock (DataArrSync)
                {
                    // BeginIndex is left as is, so zooming keeps the left edge fixed and changes
                    // only the spacing.
                    XValueStep = ((TickNoNormalizedZoomInfo)ZoomInfo).XValueStep;
                    FillDataArrays(tickSource, chartClientWidth);
                }
            }
            return res;
        }

        public override double GetXCoordinateByTime(double xVal, bool isCalcOutrange = false, bool isRoundToBorder = false)
        {
            var source = Source as IList<EasyTick>;
            if (source == null || source.Count < 1)
                return double.NaN;
            int ind = CalcSubs.FindIndexByTime(source, xVal);
            // Converts the found index into a window-relative x position; a negative index gives
            // NaN unless out-of-range positions are requested.
            double pos = (ind - BeginIndex.Id) * XValueStep;
            if (isCalcOutrange)
                return pos;
            if (ind >= 0)
                return pos;
            return double.NaN;
        }
        internal BaseDataModel Copy(bool isNormalizedXAxis)
        {
            // The copy shares the same Source but builds its own zoom info, so it starts at the
            // default zoom level and step. Scrolling and zooming are always enabled on it.
            TickChartDataModel res = isNormalizedXAxis
                ? new NormalizedTickChartDataModel()
                : new TickChartDataModel();
            res.IsExtendedTickChart = IsExtendedTickChart;
            res.YLabelFormat = YLabelFormat;
            res.UniqueSymbolName = UniqueSymbolName;
            res.DisplaySymbolName = DisplaySymbolName;
            res.Precision = Precision;
            res.AutoScrollToLastPos = AutoScrollToLastPos;
            res.IsOnline = IsOnline;
            res.CanScroll = true;
            res.CanZoom = true;
            res.ToolTipEnabled = ToolTipEnabled;
            res.Source = Source;
            return res;
        }
        public override string GetPrintTitle()
        {
            StringBuilder title = new StringBuilder();
            title.Append($"{DisplaySymbolName}");

            // Appends the visible x range formatted as date and time.
            title.Append(GetActiveRangeByX(TimeCommon.DateTimeOutputFormat));
            return title.ToString();
        }
    }


    /// <summary>
    /// Maps nine zoom ids to tick spacings from 32 down to 1, starting at id 7 with spacing 2.
    /// ZoomIn lowers the id, which widens the spacing.
    /// </summary>
    public class TickNoNormalizedZoomInfo : IZoomInfo
    {
        private static int _defaultZoomId = 7;
        private static int[] _arZoom = new[] { 32, 16, 12, 10, 8, 6, 4, 2, 1 };
        private static float[] _arMarkerSize = new[] { 6f, 5f, 4f, 3f, 2f };
        public TickNoNormalizedZoomInfo()
        {
        }
        private int _curZoomId = _defaultZoomId;
        public long TickPerPixel { get; }
        public long MaxTickPerPixel { get; }
        /// <summary>
        /// Only ids 0 to 3 get a marker size (6, 5, 4, 3); any other id gives 0.
        /// </summary>
        public float MarkerSize => _curZoomId >= 0 && _curZoomId < _arMarkerSize.Length - 1
            ? _arMarkerSize[_curZoomId]
            : 0;

        /// <summary>
        /// The cursor sticks to points only while markers are drawn.
        /// </summary>
        public bool IsCursorSticked => MarkerSize > 0;

        public bool ZoomIn()
        {
            if (_curZoomId == 0)
                return false;
            _curZoomId--;
            return true;
        }

        public bool ZoomOut()
        {
            if (_curZoomId == _arZoom.Length - 1)
                return false;
            _curZoomId++;
            return true;
        }

        public bool ZoomInEnabled => _curZoomId > 0;
        public bool ZoomOutEnabled => _curZoomId < _arZoom.Length - 1;

        public int CurrentZoomId
        {
            get { return _curZoomId; }
            set
            {
                if (value < 0)
                    _curZoomId = 0;
                else
                {
                    if (value >= _arZoom.Length)
                        _curZoomId = _arZoom.Length - 1;
                    else
                        _curZoomId = value;
                }
            }
        }
        public int XValueStep => _arZoom[_curZoomId];

        public void CopySettingsTo(ref IZoomInfo zoomInfo)
        {
            // Copies through the setter, so the target clamps the id to its own range.
            zoomInfo.CurrentZoomId = CurrentZoomId;
        }
    }
}
