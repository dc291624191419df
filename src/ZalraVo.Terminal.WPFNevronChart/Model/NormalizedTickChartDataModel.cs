/*
 * Tick chart model whose X values are absolute DateTime ticks, not positions, so the visible X
 * range always spans chartClientWidth * TickPerPixel time ticks and BeginIndex marks the first
 * source tick inside it. Navigation methods move _axisRangeX and BeginIndex together and then call
 * FillDataArrays, which copies the ticks from BeginIndex up to the range end into the X, bid and
 * ask arrays and sets NeedToUpdateChart. Scroll and Zoom also return a ReceiveTickData time window
 * when the view nears the edge of the loaded ticks, so more data can be fetched. Cursor lookups
 * read those arrays under DataArrSync, and an array position i always maps back to source tick
 * BeginIndex.Id + i.
 */
using Nevron.GraphicsCore;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.WPFNevronChart.API;

namespace ZalraVo.Terminal.WPFNevronChart.Model
{
    public class NormalizedTickChartDataModel : TickChartDataModel
    {
        /// <summary>
        /// One grid line every 32 pixels, expressed in time ticks: at 10000 ticks per pixel (1 ms)
        /// the step is 320000 ticks, or 32 ms.
        /// </summary>
        public override long GridStepByX
        {
            get { return 32 * _zoomInfo.TickPerPixel; }
        }

        /// <summary>
        /// True when any of the three arrays is null or has no elements; all three must be filled
        /// for the data to count.
        /// </summary>
        public bool IsDataArrEmpty
        {
            get { return ArAsk == null || ArBid == null || ArXval == null || ArAsk.Length < 1 || ArBid.Length < 1 || ArXval.Length < 1; }
        }

        public NormalizedTickChartDataModel()
        {
            _zoomInfo = new TickNormalizedZoomInfo(32);
            _xCursorLabelTimeFormat = TimeCommon.TimeOutputFormatWithMs;
            ResetDataArrays();
        }

        /// <summary>
        /// Sealed, so the call from this class's constructor always runs this version. With no
        /// ticks yet, the X range defaults to one minute starting at the current local time, so the
        /// axis has a valid range to label.
        /// </summary>
        protected sealed override void ResetDataArrays()
        {
            base.ResetDataArrays();
            DateTime time = DateTime.Now;
            _axisRangeX = new NRange1DD(time.Ticks, time.AddMinutes(1).Ticks);
            NeedToUpdateXLabels = true;
        }

        /// <summary>
        /// Re-aligns BeginIndex with the source after it changes: an unset index (-1) starts at the
        /// first tick, a still-matching index is kept, and otherwise the index is found again by
        /// time.
        /// </summary>
        protected override void CorrectBeginIndex(int chartClientWidth)
        {
            IList<EasyTick> collSource = (Source as IList<EasyTick>);
            if (collSource == null || collSource.Count < 1)
            {
                return;
            }
            if (BeginIndex.Id == -1)
            {
                BeginIndex = new TickIndex(0, collSource);
                // The range starts at the first tick and covers the chart width: 800 px at 10000
                // ticks per pixel gives 8000000 ticks (0.8 s).
                _axisRangeX = new NRange1DD(BeginIndex.Time, BeginIndex.Time + chartClientWidth * _zoomInfo.TickPerPixel);
                NeedToUpdateXLabels = true;
                return;
            }
            else if (BeginIndex.Id >= 0 && BeginIndex.Id < collSource.Count)
            {
                // The stored index still points at a tick with the same time, so the range and
                // index are kept unchanged.
                if (collSource[BeginIndex.Id].Time == BeginIndex.Time)
                {
                    return;
                }
            }
            // The stored time is located again in the source, since the old index no longer refers
            // to the same tick.
            int id = CalcSubs.FindIndexByTime(collSource, BeginIndex.Time);
            BeginIndex = new TickIndex(id, collSource);
            // If the visible range begins before the found tick, the search is repeated over
            // indexes 0..BeginIndex.Id for AxisRangeX.Begin, so ticks that fall inside the left
            // part of the range are not dropped.
            if (AxisRangeX.Begin < BeginIndex.Time && BeginIndex.Id > 0)
            {
                id = CalcSubs.FindIndexByTime(collSource, 0, BeginIndex.Id, AxisRangeX.Begin, false);
                BeginIndex = new TickIndex(id, collSource);
            }
            // At either end of the source the range is re-anchored to start exactly at that tick's
            // time, and labels are rebuilt.
            if (BeginIndex.Id == 0 || BeginIndex.Id == collSource.Count - 1)
            {
                _axisRangeX = new NRange1DD(BeginIndex.Time, BeginIndex.Time + chartClientWidth * _zoomInfo.TickPerPixel);
                NeedToUpdateXLabels = true;
            }
        }

        /// <summary>
        /// Shifts the view forward to follow new ticks, only when AutoScrollToLastPos is set or
        /// autoScrollAnyWay forces it.
        /// </summary>
        protected override void AutoScroll(IList<EasyTick> tickSource, int chartClientWidth, bool autoScrollAnyWay = false)
        {
            if (chartClientWidth < 0)
            {
                return;
            }
            if (AutoScrollToLastPos | autoScrollAnyWay)
            {
                long axisRangePoints = chartClientWidth * _zoomInfo.TickPerPixel;
                long sourceTime = tickSource.Last().Time;
                // Distance in ticks from the range start to the newest tick; it is compared with a
                // fraction of the window width given by _xAxisDataPopulationLimit.
                long autoScrollOutRange = sourceTime - (long)_axisRangeX.Begin;
                long autoScrollPopulationLimit = (long)(axisRangePoints * _xAxisDataPopulationLimit);
                long autoScrollOffset = (long)(axisRangePoints * _xAxisDataOffsetPos);
                
                // Scrolls once the newest tick passes that fraction and there are at least two
                // ticks. The new range begins at sourceTime minus _xAxisDataOffsetPos of the
                // window (held in timeEnd), so the newest tick lands at that fraction of the
                // width: with a window of 1000 and an offset factor of 0.5, a last tick at 5000
                // gives the range 4500..5500.
                if (autoScrollOutRange > autoScrollPopulationLimit && tickSource.Count > 1)
                {
                    long timeEnd = sourceTime - autoScrollOffset;
                    var id = CalcSubs.FindIndexByTime(tickSource, BeginIndex.Id, timeEnd, false);
                    BeginIndex = new TickIndex(id, tickSource);
                    _axisRangeX = new NRange1DD(timeEnd, timeEnd + axisRangePoints);
                    NeedToUpdateXLabels = true;
                }
            }
        }

        protected override void FillDataArrays(IList<EasyTick> tickSource, int chartClientWidth)
        {
            // Number of ticks to copy: the index of the tick at the range end minus BeginIndex.Id
            // plus one; an end index of 25 with BeginIndex 10 gives 16.
            int count = CalcSubs.FindIndexByTime(tickSource, BeginIndex.Id, AxisRangeX.End, true) - BeginIndex.Id + 1;
            FillYvalArrays(tickSource, count);
            FillXValArray(tickSource, count);
            NeedToUpdateChart = true;
        }

        protected override void FillXValArray(IList<EasyTick> tickSource, int tickCount)
        {
            // The array is rebuilt at exactly tickCount entries; entry posId holds the raw time of
            // source tick BeginIndex.Id + posId.
            _arXValMain = new double[tickCount];
            for (int i = BeginIndex.Id; i < BeginIndex.Id + tickCount; i++)
            {
                int posId = i - BeginIndex.Id;
                _arXValMain[posId] = tickSource[i].Time;
            }
            // Online, the last X and latest time follow the newest source tick on every fill,
            // which is why UpdateLastValue does nothing online.
            if (IsOnline)
            {
                LastX = tickSource.Last().Time;
                _latestTime = tickSource.Last().Time;
            }
        }

        /// <summary>
        /// X positions already are DateTime ticks, so the conversion is a direct cast; the flags
        /// are ignored and the result is always true.
        /// </summary>
        public override bool GetTimeByPosOnXAxis(double xAxisPos, out DateTime time, bool isCalcOutrange = false, bool isRoundToBorder = false)
        {
            time = new DateTime((long)xAxisPos);
            return true;
        }

        /// <summary>
        /// Returns false with empty strings when there is no data or the cursor lies right of the
        /// last X value. Otherwise it formats the nearest tick's bid and ask and its bid and ask
        /// volumes, and returns true even if no index was found.
        /// </summary>
        public override bool GetItemByCursorPos(double x, out string bidAsk, out string volume)
        {
            bidAsk = string.Empty;
            volume = string.Empty;
            if (_arXValMain == null || _arXValMain.Length < 1 || x > _arXValMain.Last())
            {
                return false;
            }
            lock (DataArrSync)
            {
                // Nearest X entry to the cursor; the bid and ask arrays share its index because
                // they are filled from the same ticks.
                int nearestArrIndex = CalcSubs.FindNearestIndexByVal(_arXValMain, x);
                if (nearestArrIndex >= 0 && nearestArrIndex < _arXValMain.Length)
                {
                    bidAsk = string.Format(_BidAskToStrFormat, 
                        _arBid[nearestArrIndex].ToString(YLabelFormat, CultureInfo.InvariantCulture),
                        _arAsk[nearestArrIndex].ToString(YLabelFormat, CultureInfo.InvariantCulture));
                    IList<EasyTick> collSource = (Source as IList<EasyTick>);
                    if (collSource != null && collSource.Count > 0)
                    {
                        // The array index is offset by BeginIndex.Id to reach the same tick in the
                        // full source, where the volumes are kept.
                        int indexOnSrc = BeginIndex.Id + nearestArrIndex;
                        if (indexOnSrc >= 0 && indexOnSrc < collSource.Count)
                        {
                            volume = string.Format(_BidAskToStrFormat,
                                collSource[indexOnSrc].BidVolume, 
                                collSource[indexOnSrc].AskVolume);
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Snaps the cursor to the nearest tick by X, then to whichever of bid or ask is closer in
        /// Y; the nearest point is reset when there is no data or the cursor is past the last tick.
        /// </summary>
        public override void SetNearestPtByCursor(NVector2DD cursorScalePt)
        {
            if (_arXValMain == null || _arXValMain.Length < 1 || cursorScalePt.X > _arXValMain.Last())
            {
                CursorNearesPt.Reset();
                return;
            }
            lock (DataArrSync)
            {
                var nearestArrIndex = CalcSubs.FindNearestIndexByVal(_arXValMain, cursorScalePt.X);
                if (nearestArrIndex >= 0 && nearestArrIndex < _arXValMain.Length)
                {
                    // Ties go to the ask because the comparison is strict: with Y 1.1003, bid
                    // 1.1000 and ask 1.1010, the differences are 0.0003 and 0.0007, so the bid is
                    // chosen.
                    double diffBid = Math.Abs(cursorScalePt.Y - _arBid[nearestArrIndex]);
                    double diffAsk = Math.Abs(cursorScalePt.Y - _arAsk[nearestArrIndex]);
                    NVector2DD nearestPt = new()
                    {
                        X = _arXValMain[nearestArrIndex],
                        Y = diffBid < diffAsk ? _arBid[nearestArrIndex] : _arAsk[nearestArrIndex]
                    };
                    CursorNearesPt.Update(nearestArrIndex, nearestPt);
                    return;
                }
                CursorNearesPt.Reset();
            }
        }

        /// <summary>
        /// Keeps the range start and recomputes only the end from the current width, so a resize
        /// extends or trims the right side.
        /// </summary>
        protected override void SetXAxisRange(int chartClientWidth)
        {
            long axisRangeTicks = chartClientWidth * _zoomInfo.TickPerPixel;
            _axisRangeX.End = _axisRangeX.Begin + axisRangeTicks;
        }

        public override bool Scroll(int chartClientWidth, int diffX, ref ReceiveData receiveData, bool isScrollPage = false)
        {
            var currReceiveData = new ReceiveTickData();
            // The scaled delta is truncated to int: 3 pixels at sensitivity 0.25 becomes 0, and
            // the call then returns false with nothing moved.
            diffX = (int)(diffX * ScrollSensitivity);
            IList<EasyTick> collSource = (Source as IList<EasyTick>);
            if (collSource == null || collSource.Count < 1 || diffX == 0 || chartClientWidth < 0)
            {
                return false;
            }
            NeedToUpdateXLabels = true;
            lock (DataArrSync)
            {
                long axisRangeTicks = chartClientWidth * _zoomInfo.TickPerPixel;
                // The furthest-right allowed range start: the newest tick minus
                // _xAxisDataOffsetPos of the window, the same start that GoToEnd uses.
                long prevScrollEnd = (long)((collSource.Last().Time) - (axisRangeTicks * _xAxisDataOffsetPos));
                long scrollBegin;
                // A page scroll moves by one whole window in the direction of diffX; a normal
                // scroll moves by diffX pixels times TickPerPixel.
                if (isScrollPage)
                {
                    scrollBegin = (long)_axisRangeX.Begin + (Math.Sign(diffX) * axisRangeTicks);
                }
                else
                {
                    scrollBegin = (long)(_axisRangeX.Begin + (diffX * _zoomInfo.TickPerPixel));
                }
                int indexByBegin;
                if (diffX > 0)
                {
                    // After a backward scroll has left a margin before the first tick, scrolling
                    // forward snaps the start back to that tick.
                    if (BeginIndex.Id == 0 && _axisRangeX.Begin < BeginIndex.Time)
                    {
                        scrollBegin = BeginIndex.Time;
                        indexByBegin = 0;
                    }
                    else if (prevScrollEnd < scrollBegin)
                    {
                        // Forward scrolling is clamped at the end position; if the data is shorter
                        // than that offset, the start falls back to the first tick.
                        scrollBegin = prevScrollEnd;
                        indexByBegin = CalcSubs.FindIndexByTime(collSource, 0, scrollBegin);
                        if (scrollBegin < collSource[0].Time)
                        {
                            scrollBegin = collSource[0].Time;
                            indexByBegin = 0;
                        }
                    }
                    else
                    {
                        indexByBegin = CalcSubs.FindIndexByTime(collSource, 0, scrollBegin);
                    }
                    // Only when not following live data is it checked whether ticks beyond the new
                    // right edge need loading.
                    if (!AutoScrollToLastPos && !IsOnline)
                    {
                        long xAxisEnd = scrollBegin + axisRangeTicks;
                        DefineNeedToReceiveDataFromEnd(collSource, indexByBegin, axisRangeTicks, xAxisEnd, out currReceiveData);
                    }
                }
                else
                {
                    if (scrollBegin < collSource[0].Time)
                    {
                        // Scrolling back past the data leaves a blank margin of 64 pixels' width
                        // before the first tick, and the start index stays 0.
                        scrollBegin = collSource[0].Time - (64 * _zoomInfo.TickPerPixel);
                        indexByBegin = 0;
                    }
                    else
                    {
                        indexByBegin = CalcSubs.FindIndexByTime(collSource, 0, scrollBegin);
                    }
                    // Every backward scroll checks whether older history should be requested.
                    DefineNeedToReceiveDataFromBegin(collSource, indexByBegin, axisRangeTicks, out currReceiveData);
                }
                // Range and index are set together before the refill, since FillDataArrays reads
                // both.
                _axisRangeX = new NRange1DD(scrollBegin, scrollBegin + axisRangeTicks);
                BeginIndex = new TickIndex(indexByBegin, collSource);
                FillDataArrays(collSource, chartClientWidth);
            }
            // The request window is returned outside the lock; it is the parameterless
            // ReceiveTickData when nothing needs loading.
            receiveData = currReceiveData;
            return true;
        }

        /// <summary>
        /// Requests older ticks when the range start is less than three window widths after the
        /// first loaded tick. The window runs from four widths before that tick up to it: with a
        /// width of 8000000 ticks and a start 20000000 after the first tick, it asks for
        /// first-32000000..first.
        /// </summary>
        private void DefineNeedToReceiveDataFromBegin(IList<EasyTick> tickSource, int beginId, long xAxisRange, out ReceiveTickData receiveData)
        {
            if (tickSource[beginId].Time - tickSource[0].Time < xAxisRange * 3)
            {
                DateTime from = new DateTime(tickSource[0].Time - (xAxisRange * 4));
                DateTime to = new DateTime(tickSource[0].Time);
                receiveData = new ReceiveTickData(from, to);
                return;
            }
            receiveData = new ReceiveTickData();
        }

        private void DefineNeedToReceiveDataFromEnd(IList<EasyTick> tickSource, int beginId, long xAxisRange, long xAxisEnd, out ReceiveTickData receiveData)
        {
            // Index of the tick at the right edge, searched from beginId with the same flag that
            // FillDataArrays uses for the range end.
            int id = CalcSubs.FindIndexByTime(tickSource, beginId, xAxisEnd, true);
            // If fewer than three window widths of ticks remain after the right edge, the next
            // four widths after the newest tick are requested.
            if (tickSource.Last().Time - tickSource[id].Time < xAxisRange * 3)
            {
                DateTime from = new DateTime(tickSource.Last().Time);
                DateTime to = new DateTime(tickSource.Last().Time + (xAxisRange * 4));
                receiveData = new ReceiveTickData(from, to);
                return;
            }
            receiveData = new ReceiveTickData();
        }

        public override void GoToHome(int chartClientWidth)
        {
            IList<EasyTick> collSource = (Source as IList<EasyTick>);
            if (collSource == null || collSource.Count < 1 || chartClientWidth < 0)
            {
                return;
            }
            // Index 0 counts as already home, even when the range starts inside the margin left
            // before the first tick; in that case nothing changes.
            if (BeginIndex.Id != 0)
            {
                NeedToUpdateXLabels = true;
                long axisRangeTicks = chartClientWidth * _zoomInfo.TickPerPixel;
                // Unlike a backward scroll, going home adds no margin; the range starts exactly at
                // the first tick.
                long scrollBegin = collSource[0].Time;
                _axisRangeX = new NRange1DD(scrollBegin, scrollBegin + axisRangeTicks);
                BeginIndex = new TickIndex(0, collSource);
                FillDataArrays(collSource, chartClientWidth);
            }
        }

        public override void GoToEnd(int chartClientWidth)
        {
            IList<EasyTick> collSource = (Source as IList<EasyTick>);
            if (collSource == null || collSource.Count < 1 || chartClientWidth < 0)
            {
                return;
            }
            long axisRangeTicks = chartClientWidth * _zoomInfo.TickPerPixel;
            // Places the newest tick at _xAxisDataOffsetPos of the width; when the data is shorter
            // than that, the start snaps to the first tick.
            long scrollBegin = (long)(collSource.Last().Time - (axisRangeTicks * _xAxisDataOffsetPos));
            int indexByBegin = CalcSubs.FindIndexByTime(collSource, 0, scrollBegin);
            if (scrollBegin < collSource[0].Time)
            {
                scrollBegin = collSource[0].Time;
                indexByBegin = 0;
            }
            // The comparison is by index only, so the range and arrays are refilled only when the
            // start tick changes.
            if (BeginIndex.Id != indexByBegin)
            {
                NeedToUpdateXLabels = true;
                _axisRangeX = new NRange1DD(scrollBegin, scrollBegin + axisRangeTicks);
                BeginIndex = new TickIndex(indexByBegin, collSource);
                FillDataArrays(collSource, chartClientWidth);
            }
        }

        /// <summary>
        /// Returns false with both enable flags true when there is no data or zooming is not
        /// allowed. Otherwise the flags come from the zoom state, even when the width is negative.
        /// </summary>
        public override bool Zoom(int chartClientWidth, bool isZoomIn, out ReceiveData receiveData, out bool isZoomMinusEnabled, out bool isZoomPlusEnabled)
        {
            receiveData = new ReceiveTickData();
            isZoomMinusEnabled = true;
            isZoomPlusEnabled = true;
            IList<EasyTick> collSource = (Source as IList<EasyTick>);
            if (collSource == null || collSource.Count < 1 || !CanZoom)
            {
                return false;
            }
            bool isZoom = isZoomIn ? _zoomInfo.ZoomIn() : _zoomInfo.ZoomOut();
            isZoomPlusEnabled = _zoomInfo.ZoomInEnabled;
            isZoomMinusEnabled = _zoomInfo.ZoomOutEnabled;

            if (chartClientWidth < 0)
            {
                return false;
            }
            if (isZoom)
            {
                NeedToUpdateXLabels = true;
                lock (DataArrSync)
                {
                    // The zoom keeps the left edge fixed; a start before the first tick is reset
                    // to a 64-pixel margin at the new scale.
                    if (_axisRangeX.Begin < collSource[0].Time)
                    {
                        _axisRangeX.Begin = collSource[0].Time - (64 * _zoomInfo.TickPerPixel);
                    }
                    DefineNeedToReceiveDataFromBeginIfZoom(collSource, chartClientWidth, out receiveData);
                    // The end is recomputed only after the zoom level has changed TickPerPixel, so
                    // the window matches the new scale.
                    long axisRangeTicks = chartClientWidth * _zoomInfo.TickPerPixel;
                    _axisRangeX.End = _axisRangeX.Begin + axisRangeTicks;
                    FillDataArrays(collSource, chartClientWidth);
                }
            }
            return isZoom;
        }

        /// <summary>
        /// Asks, one time only, for enough history before the first tick to fill two screens at the
        /// widest zoom, when the loaded span is shorter than that.
        /// </summary>
        private void DefineNeedToReceiveDataFromBeginIfZoom(IList<EasyTick> tickSource, int chartClientWidth, out ReceiveData receiveData)
        {
            // Two screens at maximum ticks per pixel: 800 px at 100000 ticks per pixel gives
            // 160000000 ticks (16 s).
            long requestedTicksForPx = chartClientWidth * _zoomInfo.MaxTickPerPixel * 2;
            // Once the flag is set, this method returns the parameterless ReceiveTickData.
            if (!_isDataFromBeginIfZoomRequestedOnce)
            {
                if (tickSource.Last().Time - tickSource[0].Time < requestedTicksForPx)
                {
                    DateTime from = new DateTime(tickSource[0].Time - requestedTicksForPx);
                    DateTime to = new DateTime(tickSource[0].Time);
                    receiveData = new ReceiveTickData(from, to);
                    _isDataFromBeginIfZoomRequestedOnce = true;
                    return;
                }
            }
            receiveData = new ReceiveTickData();
        }

        public override void MakeDateByCenter(int chartClientWidth, DateTime centerDate)
        {
            IList<EasyTick> collSource = (Source as IList<EasyTick>);
            if (collSource == null || collSource.Count < 1 || chartClientWidth < 0)
            {
                return;
            }
            NeedToUpdateXLabels = true;

            lock (DataArrSync)
            {
                long axisRangeTicks = chartClientWidth * _zoomInfo.TickPerPixel;
                // Centers the window on the date using integer halving: with a range of 8000000
                // the start is center minus 4000000. The range is not clamped to the data.
                _axisRangeX.Begin = centerDate.Ticks - axisRangeTicks / 2;
                _axisRangeX.End = _axisRangeX.Begin + axisRangeTicks;

                // BeginIndex follows the new start so that FillDataArrays copies from the right
                // tick.
                int indexByBegin = CalcSubs.FindIndexByTime(collSource, 0, _axisRangeX.Begin);
                BeginIndex = new TickIndex(indexByBegin, collSource);

                FillDataArrays(collSource, chartClientWidth);
            }
        }

        internal void UpdateLastValue(int chartClientWidth, EasyTick tick)
        {
            // Online, FillXValArray already tracks the newest tick, so only the offline mode takes
            // the value from here.
            if (IsOnline || chartClientWidth < 0)
            {
                return;
            }
            lock (DataArrSync)
            {
                // A missing bid or ask becomes NaN, not zero; the arrays are not refilled, only a
                // redraw is flagged.
                LastBid = tick.Bid ?? double.NaN;
                LastAsk = tick.Ask ?? double.NaN;
                LastX = tick.Time;
                _latestTime = tick.Time;
            }
            NeedToUpdateChart = true;
        }

        /// <summary>
        /// X coordinates are time ticks themselves, so the time is returned unchanged.
        /// </summary>
        public override double GetXCoordinateByTime(double xVal, bool isCalcOutrange = false, bool isRoundToBorder = false)
        {
            return xVal;
        }
    }
}
