/*
 * Lays out a stack of chart panes inside one Nevron chart control and keeps them in step with a
 * shared data model. _charts holds every pane with the main price chart at index 0, and each
 * pane's WindowId equals its position, which is how the data model ties indicators and objects to
 * a window. Pane heights are stored as proportions that are meant to add up to 1; UpdateChartSizes
 * turns them into pixel bounds for the visible panes only, and then recomputes grid rectangles.
 * Indicator changes edit DataMdl.Indicators under DataMdl.DataArrSync, usually nested inside
 * ChartsLocker, and then show or hide indicator panes by whether any visible indicator uses their
 * window. Splitter drags are a three-call sequence: IsMouseOnResizeSplitter records the gap under
 * the mouse, and DrawMovingSplitter and ResizeChartsBySplitter then act on it.
 */
using Nevron.Chart;
using Nevron.Chart.WinForm;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Linq;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Settings.Templates;
using ZalraVo.Terminal.WPFNevronChart.Extensions;
using ZalraVo.Terminal.WPFNevronChart.Chart;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Logger;

namespace ZalraVo.Terminal.WPFNevronChart.Model
{
    /// <summary>
    /// Keeps the invariant _charts[i].WindowId == i; after any removal or reorder,
    /// UpdateChartsWindowId restores it, and the data model is shifted to match in the same call.
    /// </summary>
    public class ChartCollection
    {
        /// <summary>
        /// Guards _charts, _visibleCharts and _lastSplitterId. C# lock is re-entrant for the same
        /// thread, so methods here can call one another while it is already held.
        /// </summary>
        internal readonly object ChartsLocker = new object();
        private NChartControl _chartControl;
        private List<BaseChart> _charts; //первый — главный чарт с ценами-датами для окна терминала; остальные — чарты индикаторов
        /// <summary>
        /// Same order as _charts but only panes with Visible set. When no pane is hidden,
        /// RebuildVisibleChartsListUnsafe makes this the very same list instance as _charts, so
        /// layout code always works through this field.
        /// </summary>
        private List<BaseChart> _visibleCharts = new List<BaseChart>();
        /// <summary>
        /// When true, every indicator pane is shown even if none of its indicators is visible.
        /// </summary>
        private bool _showAllChartWindowsMode = false;

        /// <summary>
        /// Index into _visibleCharts of the upper pane of the splitter gap last found under the
        /// mouse, or -1 when the mouse was over no gap.
        /// </summary>
        private int _lastSplitterId;
        /// <summary>
        /// Smallest pixel height either pane keeps while a splitter is dragged.
        /// </summary>
        private const int _minChartHeight = 10;
        /// <summary>
        /// Pixels the drawn splitter sits above the cursor.
        /// </summary>
        private const int _splitterShiftUp = 2;
        /// <summary>
        /// Pixel height of the splitter bar drawn during a drag.
        /// </summary>
        private const int _splitterH = 3;

        /// <summary>
        /// Index 0 is always the price chart. After Cleare empties the list, this indexer throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public BaseChart MainChart {
            get {
                lock (ChartsLocker) {
                    return _charts[0];
                }
            }
        }
        /// <summary>
        /// The bottom visible pane, whose grid rectangle GetChartModeOnMouseDown uses to find the
        /// axis areas to its right and below it.
        /// </summary>
        public BaseChart LastVisibleChart {
            get {
                lock (ChartsLocker) {
                    if (_visibleCharts.Count > 0) {
                        return _visibleCharts[_visibleCharts.Count - 1];
                    }
                    return null;
                }
            }
        }
        /// <summary>
        /// Indicator panes built in the IndicWindows setter receive this same model, so all panes
        /// read one data set.
        /// </summary>
        public BaseDataModel DataMdl { get { return MainChart.DataMdl; } }
        /// <summary>
        /// The getter stamps a fresh pane-layout snapshot from IndicWindows onto the main chart's
        /// template before returning it.
        /// </summary>
        public virtual ChartTemplate ChartProps
        {
            get
            {
                ChartTemplate tmplt = MainChart.ChartPropps;
                tmplt.IndicatorWindows = IndicWindows;
                return tmplt;
            }
            // Order matters: panes are rebuilt from value.IndicatorWindows first and indicators
            // loaded after, so their series can attach to the new windows. Props are then pushed
            // to every pane, newly created ones included. If the restrictions disallow indicators,
            // current panes and indicators stay as they are.
            set
            {
                lock (ChartsLocker)
                {
                    if (MainChart.Restrictions.IsShowIndicators)
                    {
                        IndicWindows = value.IndicatorWindows;
                        if (value.Indicators != null)
                        {
                            UpdateIndicators(value.Indicators);
                        }
                    }
                    foreach (BaseChart chart in _charts)
                    {
                        chart.ChartPropps = value;
                    }
                    // Shapes are always cleared, but only reloaded from the template when objects
                    // are allowed, so a disallowed template leaves the chart with no shapes.
                    DataMdl.Shapes.Cleare();
                    if (MainChart.Restrictions.IsShowObjects)
                    {
                        DataMdl.Shapes = value.Objects.ToChartMdl(DataMdl);
                    }
                    DataMdl.Histogram.Props.CopyFrom(value.Histogram.ToChartMdl());
                }
            }
        }
        /// <summary>
        /// Pushes one colour scheme to every pane, hidden ones included.
        /// </summary>
        public virtual void UpdateColors(ChartColorScheme colorScheme)
        {
            lock (ChartsLocker)
            {
                foreach (BaseChart chart in _charts)
                {
                    chart.UpdateColors(colorScheme);
                }   
            }     
        }
        public IndicatorWindows IndicWindows
        {
            // Builds one entry per pane, main chart included as WindowId 0. Y-axis limits are
            // rounded to DataMdl.Precision decimals, for example 1.23456 with precision 2 becomes
            // 1.23. When _charts is null the result is an empty collection.
            get
            {
                lock (ChartsLocker)
                {
                    IndicatorWindows indWins = new IndicatorWindows();
                    if (_charts != null)
                    {
                        lock (DataMdl.DataArrSync)
                        {
                            for (int i = 0; i < _charts.Count; i++)
                            {
                                indWins.Add(new IndicatorWindow()
                                {
                                    Guid = _charts[i].ChartGuid,
                                    WindowId = i,
                                    Height = _charts[i].HeightInProportions,
                                    IsFixedMinimumEnabled = _charts[i].CustomYAxisMinMax.IsFixedMinimumEnabled,
                                    FixedMinimum = (decimal)System.Math.Round(_charts[i].CustomYAxisMinMax.ActualMinimum, DataMdl.Precision),
                                    IsFixedMaximumEnabled = _charts[i].CustomYAxisMinMax.IsFixedMaximumEnabled,
                                    FixedMaximum = (decimal)System.Math.Round(_charts[i].CustomYAxisMinMax.ActualMaximum, DataMdl.Precision),
                                    OutputSeries = _charts[i].IndicatorSeries
                                });
                            }
                            return indWins;
                        }
                    }
                    return indWins;
                }
            }
            // Tears down every indicator pane and builds value.Count - 1 new ones; value[0]
            // describes the main chart, which is kept and only gets its height and series list. A
            // null value leaves just the main chart. Nothing happens when the current snapshot
            // already equals value.
            set
            {
                if (IndicWindows.Equals(value))
                {
                    return;
                }
                lock (ChartsLocker)
                {
                    // Clear and delete all charts except main chart
                    for (int i = 1; i < _charts.Count; i++)
                    {
                        _charts[i].Clear();
                    }
                    // Nevron panel 0 holds the main chart, and indicator panels are added in
                    // _charts order, so panels after the first belong to the indicator panes
                    // removed above.
                    while (_chartControl.Panels.Count > 1)
                    {
                        _chartControl.Panels.RemoveAt(1); // remove all panels, except first
                    }
                    _charts.RemoveRange(1, _charts.Count - 1);

                    // Create new charts
                    if (value != null)
                    {
                        // Starts at 1 because value[0] is the main chart, which already exists.
                        for (int i = 1; i < value.Count; i++)
                        {
                            // ChartProps is read here, so its snapshot reflects the panes added so
                            // far in this loop.
                            IndicatorChart chart = new IndicatorChart(_chartControl, DataMdl, NevronChartControl.ScreenEnlargeKoef, ChartProps)
                            {
                                WindowId = _charts.Count
                            };
                            chart.CustomYAxisMinMax.InitFrom(value[i]);
                            _charts.Add(chart);
                        }
                    }

                    // Called before the panels are attached so each new pane's x-axis flag is set
                    // while _charts is complete.
                    ChartCountChanged();

                    // initialize charts
                    if (value != null)
                    {
                        for (int i = 1; i < value.Count; i++)
                        {
                            if (i < _charts.Count)
                            {
                                _chartControl.Panels.Add(_charts[i]);
                            }
                        }
                        lock (DataMdl.DataArrSync) {
                            for (int i = 0; i < value.Count; i++) {
                                if (i < _charts.Count) {
                                    // Heights are copied as given; UpdateChartSizes below rescales
                                    // them if their sum is not 1.
                                    _charts[i].HeightInProportions = value[i].Height;
                                    // A missing series list becomes an empty one so panes never
                                    // hold null here.
                                    _charts[i].IndicatorSeries = value[i].OutputSeries ?? new List<string>();
                                }
                            }
                        }
                    }

                    // Recomputes pixel bounds and grid rectangles for the new pane set.
                    UpdateChartSizes(_chartControl, 0);
                }       
            }
        }
        /// <summary>
        /// Linear scan of every indicator's output lines; returns the first indicator holding a
        /// line equal to line, or null when none does.
        /// </summary>
        public AlgoIndicator GetIndicatorByIndicatorLine(AlgoIndicatorLine line)
        {
            lock (DataMdl.DataArrSync)
            {
                foreach (AlgoIndicator algoInd in DataMdl.Indicators)
                {
                    foreach (AlgoIndicatorLine outLine in algoInd.OutputLines)
                    {
                       if (outLine == line) {return algoInd;}
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// The given chart becomes the main chart with WindowId 0. Its three request events are
        /// hooked here and unhooked in Cleare.
        /// </summary>
        public ChartCollection(NChartControl chartControl, BaseChart chart) {
            lock (ChartsLocker) {
                _chartControl = chartControl;
                chart.WindowId = 0;
                _charts = new List<BaseChart> { chart };
                MainChart.UpdateChartRequest += UpdateCharts;
                MainChart.UpdateGridVisibilityRequest += UpdateGridVisibility;
                MainChart.ResizeYLabelShiftRequest += UpdateYLabelShift;

                RebuildVisibleChartsListUnsafe();
            }
        }

        /// <summary>
        /// Runs a second UpdateCharts after RecalcGridRects so that update sees grid rectangles
        /// computed from the layout of the first pass.
        /// </summary>
        public void UpdateAndRecalculateGrids() { UpdateCharts(); RecalcGridRects(); UpdateCharts(); }

        /// <summary>
        /// Redraws every pane under both locks and then resets the model's update flags, so the
        /// flags are cleared only after all panes have seen them. The control refresh runs after
        /// ChartsLocker is released.
        /// </summary>
        public void UpdateCharts()
        {
            lock (ChartsLocker)
            {
                // LockParent is called only when UnlockParent also exists, so a parent lock is
                // never taken without a matching release.
                if (MainChart.LockParent != null && MainChart.UnlockParent != null)
                {
                    MainChart.LockParent();
                }
                lock (DataMdl.DataArrSync)
                {
                    for (int i = 0; i < _charts.Count; i++)
                    {
                        _charts[i].UpdateChart();
                    }
                    DataMdl.ResetUpdateFlags();
                }
                if (MainChart.UnlockParent != null)
                {
                    MainChart.UnlockParent();
                }
            }

            MainChart.RefreshChartCtrl();
        }

        /// <summary>
        /// Each pane recomputes its Y-label shift. The redraw and grid recomputation that follow
        /// let the grid rectangles reflect the new shift.
        /// </summary>
        private void UpdateYLabelShift()
        {
            lock (ChartsLocker) {
                for (int i = 0; i < _charts.Count; i++) {
                    _charts[i].UpdateYLabelShift();
                }
            }

            UpdateCharts();
            RecalcGridRects();
        }

        /// <summary>
        /// Applies one grid-visibility flag to every pane, hidden ones included.
        /// </summary>
        private void UpdateGridVisibility(bool isVisible)
        {
            lock (ChartsLocker)
            {
                foreach (BaseChart chart in _charts)
                {
                    chart.ChangeGridVisibility(isVisible);
                }
            }
        }

        /// <summary>
        /// The new pane takes WindowId = current count and the main chart's props. When at least
        /// two panes are visible, existing heights are normalised, the new pane gets 1/(n+1) for n
        /// visible panes, and the others shrink by (1 - 1/(n+1)). For example, with main at 1 and
        /// one new pane, n = 2: the new pane gets 1/3 and main 2/3.
        /// </summary>
        public void Add(BaseChart chart, NChartControl chartControl) {
            lock (ChartsLocker) {
                if (_charts == null) { _charts = new List<BaseChart>(); }
                chart.WindowId = _charts.Count;
                chart.ChartPropps = MainChart.ChartPropps;
                _charts.Add(chart);

                RebuildVisibleChartsListUnsafe();
                if (_visibleCharts.Count > 1) {
                    CorrectChartSizesAboutHeightSum();
                    double newHeight = 1 / (double)(_visibleCharts.Count + 1);
                    double newMainChartHeight = 1 - newHeight;
                    // Stops before the last visible entry, which is the new chart when it is
                    // visible.
                    for (int i = 0; i < _visibleCharts.Count - 1; i++) {
                        _visibleCharts[i].HeightInProportions = _visibleCharts[i].HeightInProportions * newMainChartHeight;
                    }
                    chart.HeightInProportions = newHeight;
                    AddExternalHeightToMainChart();
                }

                ChartCountChanged();

                chartControl.Panels.Add(chart);
                UpdateChartSizes(chartControl, 0);
            }
        }

        /// <summary>
        /// Removes the pane, drops every model object tied to its window, and lowers higher window
        /// ids by one. UpdateChartsWindowId then renumbers the panes so model ids and pane
        /// positions still line up.
        /// </summary>
        public void Remove(BaseChart chart, NChartControl chartControl) {
            lock (ChartsLocker) {
                if (_charts != null) {
                    _charts.Remove(chart);
                    RebuildVisibleChartsListUnsafe();
                    ChartCountChanged();
                    chart.Clear();
                    DataMdl.RemoveAllByWindowId(chart.WindowId);
                    DataMdl.DecreaseWindowIdIfHigher(chart.WindowId);
                    UpdateChartsWindowId();
                }

                // Heights of the remaining visible panes are rescaled to add up to 1 again.
                IncreaseChartHeightIfRemoveOne();

                UpdateChartSizes(chartControl, 0);
            }
        }

        /// <summary>
        /// Walks the incoming non-main windows in order against the current ones from index 1. At
        /// the first Guid mismatch at position p, it moves the pane at p + 1 up to p. Example:
        /// current [main, A, B, C], input [main, A, C, B]: A matches, C differs from B at p = 2, so
        /// C moves from 3 to 2. Returns p + 1, or -1 when the orders agree.
        /// </summary>
        public int Switch2Charts(IEnumerable<IndicatorWindow> inputIndicatorWindows) {
            lock (ChartsLocker) {
                int inputIndiWindsCount = 1;
                IndicatorWindows myIndiWinds = IndicWindows;
                int desiredChartWindowId = -1;

                foreach (IndicatorWindow ind in inputIndicatorWindows) {
                    if (ind.WindowId != 0) {
                        if (inputIndiWindsCount < myIndiWinds.Count && ind.Guid != myIndiWinds[inputIndiWindsCount].Guid) {
                            desiredChartWindowId = inputIndiWindsCount + 1;
                            break;
                        }
                        inputIndiWindsCount++;
                    }
                }

                // Ids outside the list leave everything unchanged, but the computed id is still
                // returned.
                if (desiredChartWindowId > 1 && desiredChartWindowId < _charts.Count) {
                    BaseChart chart = _charts[desiredChartWindowId];
                    _charts.Remove(chart);
                    _charts.Insert(desiredChartWindowId - 1, chart);
                    // Swaps the window ids stored in the model so indicators follow their pane.
                    DataMdl.Switch2WindowsId(desiredChartWindowId - 1, desiredChartWindowId);

                    RebuildVisibleChartsListUnsafe();
                    UpdateChartsWindowId();
                    ChartCountChanged();
                }
                return desiredChartWindowId;
            }
        }

        /// <summary>
        /// No-op if the mode is already on; otherwise re-evaluates pane visibility.
        /// </summary>
        public void EnableShowAllChartWindowsMode() {
            lock (ChartsLocker) {
                if (_showAllChartWindowsMode)
                    return;
                _showAllChartWindowsMode = true;
                UpdateChartsVisibility();
            }
        }

        /// <summary>
        /// No-op if the mode is already off; otherwise panes with no visible indicator are hidden
        /// again.
        /// </summary>
        public void DisableShowAllChartWindowsMode() {
            lock (ChartsLocker) {
                if (!_showAllChartWindowsMode)
                    return;
                _showAllChartWindowsMode = false;
                UpdateChartsVisibility();
            }
        }

        /// <summary>
        /// Only IndicatorChart panes change visibility; the main chart is never hidden here. A pane
        /// is visible in show-all mode or when a visible indicator for the current bar period uses
        /// its window. Models other than StockChartDataModel use BarPeriod.UNDEF. Layout is redone
        /// only when at least one pane changed.
        /// </summary>
        public void UpdateChartsVisibility() {
            lock (ChartsLocker) {
                lock (DataMdl.DataArrSync) {
                    bool wasChanged = false;
                    var barPeriod = (DataMdl as StockChartDataModel)?.Periodicity ?? BarPeriod.UNDEF;
                    for (int i = _charts.Count - 1; i >= 0; i--) {
                        BaseChart chart = _charts[i];
                        if (chart is IndicatorChart) {
                            var indWinVisibility = _showAllChartWindowsMode || DataMdl.Indicators.IfAnyVisibleIndicatorHasWindowId(chart.WindowId, barPeriod);
                            if (chart.Visible != indWinVisibility) {
                                chart.Visible = indWinVisibility;
                                wasChanged = true;
                            }
                        }
                    }
                    if (wasChanged) {
                        OnChartVisibilityUpdatedUnsafe();
                    }
                }
            }
        }

        /// <summary>
        /// Window 0 (the main chart) and ids outside the list are ignored. A hidden pane is shown
        /// and the layout rebuilt.
        /// </summary>
        internal void EnsureChartVisible(int windowId)
        {
            if (windowId <= 0) {
                return;
            }

            lock (ChartsLocker) {
                if (windowId < 0 || windowId >= _charts.Count) {
                    return;
                }

                var chart = _charts[windowId];
                if (!chart.Visible) {
                    chart.Visible = true;
                    OnChartVisibilityUpdatedUnsafe();
                }
            }
        }

        /// <summary>
        /// Every caller holds ChartsLocker. The method rebuilds the visible list, resets x-axis
        /// flags, and relayouts if a control is attached. It then flags the model so the next
        /// update redraws.
        /// </summary>
        private void OnChartVisibilityUpdatedUnsafe() {
            RebuildVisibleChartsListUnsafe();
            ChartCountChanged();
            if (_chartControl != null) {
                UpdateChartSizes(_chartControl, 0);
            }
            if (_charts.Count > 0) {
                MainChart.DataMdl.NeedToUpdateChart = true;
            }
        }

        /// <summary>
        /// Called only under ChartsLocker. When no pane is hidden it aliases _charts; otherwise it
        /// fills a separate list.
        /// </summary>
        private void RebuildVisibleChartsListUnsafe() {
            if (_charts == null) {
                return;
            }

            if (_charts.Any(c => !c.Visible)) {
                // rebuild visible charts
                if (_visibleCharts == _charts || _visibleCharts == null) {
                    // A new list is needed when _visibleCharts is aliased to _charts, because
                    // Clear would otherwise empty the chart list itself.
                    _visibleCharts = new List<BaseChart>(_charts.Count);
                }
                else {
                    _visibleCharts.Clear();
                }

                foreach (var chart in _charts) {
                    if (chart.Visible) {
                        _visibleCharts.Add(chart);
                    }
                }
            }
            else {
                _visibleCharts = _charts;
            }
        }

        /// <summary>
        /// Renumbers panes from their positions after a removal or reorder.
        /// </summary>
        private void UpdateChartsWindowId() {
            lock (ChartsLocker) {
                for (int i = 0; i < _charts.Count; i++) { _charts[i].WindowId = i; }
            }
        }

        private void ChartCountChanged() {
            ChangeXAxisVisibility();
        }

        /// <summary>
        /// Only the bottom-most visible pane shows the x axis; every pane above it hides it.
        /// Example: [main, A, B hidden] gives B false, A true, main false. If no pane is visible,
        /// all get false.
        /// </summary>
        private void ChangeXAxisVisibility()
        {
            bool isFinded = false;
            for (int i = _charts.Count - 1; i >= 0; i--)
            {
                if (!isFinded)
                {
                    bool visibility = _charts[i].Visible;
                    _charts[i].XAxisVisibility = visibility;
                    isFinded = visibility;
                }
                else
                {
                    _charts[i].XAxisVisibility = false;
                }
            }
        }

        /// <summary>
        /// Unhooks the main chart's events, clears every pane, and drops the control reference.
        /// MainChart and anything using it will throw afterwards because the list is empty.
        /// </summary>
        public void Cleare() {
            lock (ChartsLocker) {
                if (_charts != null) {
                    if (MainChart != null) {
                        MainChart.UpdateChartRequest -= UpdateCharts;
                        MainChart.UpdateGridVisibilityRequest -= UpdateGridVisibility;
                        MainChart.ResizeYLabelShiftRequest -= UpdateYLabelShift;
                    }
                    foreach (BaseChart chart in _charts) {
                        chart.Clear();
                    }
                    _charts.Clear();
                    _chartControl = null;
                }
                _visibleCharts?.Clear();
            }
        }

        /// <summary>
        /// Counts all panes, hidden ones included.
        /// </summary>
        public int Count {
            get {
                lock (ChartsLocker) {
                    return _charts.Count;
                }
            }
        }

        /// <summary>
        /// Index equals WindowId; ids outside the list return null instead of throwing.
        /// </summary>
        public BaseChart this[int windowId] {
            get {
                lock (ChartsLocker) {
                    if (windowId >= 0 && windowId < _charts.Count)
                        return _charts[windowId];
                    return null;
                }
            }
        }

        /// <summary>
        /// Visible indexes differ from WindowId once a pane above is hidden.
        /// </summary>
        public int VisibleChartsCount {
            get {
                lock (ChartsLocker) {
                    return _visibleCharts.Count;
                }
            }
        }

        public BaseChart GetVisibleChartByIndex(int index) {
            lock (ChartsLocker) {
                if (index >= 0 && index < _visibleCharts.Count) {
                    return _visibleCharts[index];
                }
                return null;
            }
        }

        /// <summary>
        /// A single visible pane takes the whole control. Otherwise proportions are normalised and
        /// panes are stacked from the top, each height truncated to whole pixels; for example, a
        /// height of 600 with 0.75 and 0.25 gives 450 at top 0 and 150 at top 450. Grid rectangles
        /// are recomputed afterwards.
        /// </summary>
        public void UpdateChartSizes(NChartControl chartControl, int oldHeight = 0, int[] arChartHeight = null) {
            int width = chartControl.Width;
            int height = chartControl.Height;

            lock (ChartsLocker) {
                if (_visibleCharts.Count == 1) {
                    _visibleCharts[0].UpdateChartSize(width, height);
                }
                else {
                    CorrectChartSizesAboutHeightSum();

                    int prevTop = 0;
                    int curHeight;
                    for (int i = 0; i < _visibleCharts.Count; i++) {
                        curHeight = (int)(height * _visibleCharts[i].HeightInProportions);
                        _visibleCharts[i].UpdateChartSize(width, curHeight, prevTop);
                        prevTop += curHeight;
                    }
                }
                UpdateAndRecalculateGrids();
            }
        }

        /// <summary>
        /// Does nothing for fewer than two visible panes. A sum within 0.1 of 1 lets the main chart
        /// absorb the gap. A sum off by more than the tolerance resets to the default split: main
        /// gets 2/(n+1) and each other pane 1/(n+1). For n = 3 that is 0.5, 0.25, 0.25.
        /// </summary>
        private void CorrectChartSizesAboutHeightSum()
        {
            if (_visibleCharts.Count < 2)
            {
                return;
            }
            double heightSum = _visibleCharts.Sum((chart) => {return chart.HeightInProportions;});
            if (System.Math.Abs(heightSum - 1) < 0.1)
            {
                AddExternalHeightToMainChart();
            }
            if (System.Math.Abs(heightSum - 1) > CalcSubs.DoubleComparationTolerance)
            {
                double newHeight = 1 / (double)(_visibleCharts.Count + 1);
                _visibleCharts[0].HeightInProportions = 2 * newHeight;
                for (int i = 1; i < _visibleCharts.Count; i++)
                {
                    _visibleCharts[i].HeightInProportions = newHeight;
                }
            }
        }


        /// <summary>
        /// Sets the main chart to 1 minus the other visible panes' heights, so the total is exactly
        /// 1. Index 0 of the visible list is expected to be the main chart, since this class hides
        /// only IndicatorChart panes. A non-positive remainder leaves the main chart unchanged.
        /// </summary>
        private void AddExternalHeightToMainChart()
        {
            if (_visibleCharts.Count < 2)
            {
                return;
            }
            double newHeight = 1;
            for (int i = 1; i < _visibleCharts.Count; i++)
            {
                newHeight -= _visibleCharts[i].HeightInProportions;
            }
            if (newHeight > 0)
            {
                MainChart.HeightInProportions = newHeight;
            }
        }

        /// <summary>
        /// Divides every visible height by their sum. For example, after removing one 0.25 pane
        /// from 0.5/0.25/0.25, the sum is 0.75, giving 0.667 and 0.333. An all-zero sum skips
        /// scaling.
        /// </summary>
        private void IncreaseChartHeightIfRemoveOne()
        {
            double heightSum = _visibleCharts.Sum((chart) => {return chart.HeightInProportions;});
            double k = heightSum;
            if (k > 0)
            {
                foreach (BaseChart chart in _visibleCharts)
                {
                    chart.HeightInProportions = chart.HeightInProportions / k;
                }
            }
            AddExternalHeightToMainChart();
        }

        /// <summary>
        /// The splitter zone is the gap between one visible pane's grid bottom and the next pane's
        /// grid top. Rectangle.Contains excludes the far edges, so a zero-height gap never matches.
        /// The matching index is stored for the drag calls that follow.
        /// </summary>
        internal bool IsMouseOnResizeSplitter(NChartControl chartControl, Point pt) {
            lock (ChartsLocker) {
                for (int i = 0; i < _visibleCharts.Count - 1; i++) {
                    Rectangle rect = CalcSubs.GetGridRectViewPort(chartControl, _visibleCharts[i], false);
                    Rectangle rect2 = CalcSubs.GetGridRectViewPort(chartControl, _visibleCharts[i + 1], false);
                    Rectangle intersectRect = Rectangle.FromLTRB(rect.Left, rect.Bottom, rect2.Right, rect2.Top);
                    if (intersectRect.Contains(pt)) {
                        _lastSplitterId = i;
                        return true;
                    }
                }
                _lastSplitterId = -1;
                return false;
            }
        }

        /// <summary>
        /// Draws a bar _splitterH pixels tall, as wide as the upper grid, at the clamped cursor
        /// height. The bar is filled with the main chart's axis back colour and outlined in its
        /// fore colour.
        /// </summary>
        internal void DrawMovingSplitter(NChartControl chartControl, Graphics g) {
            lock (ChartsLocker) {
                if (_lastSplitterId < _visibleCharts.Count - 1) {
                    BaseChart firstChart = _visibleCharts[_lastSplitterId];
                    BaseChart secondChart = _visibleCharts[_lastSplitterId + 1];
                    int gridRectLeft, gridRectWidth;
                    var correctedY = CorrectSplitterYPos(chartControl, firstChart, secondChart, out gridRectLeft, out gridRectWidth); 
                    Rectangle rect = new Rectangle(gridRectLeft, correctedY, gridRectWidth, _splitterH);
                    using (var brush = new SolidBrush(MainChart._backAxesColor)) {
                        g.FillRectangle(brush, rect);
                    }
                    using (var pen = new Pen(MainChart._foreColor)) {
                        g.DrawRectangle(pen, rect);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the WindowId, not the visible index, of the pane whose grid contains the point,
        /// or -1.
        /// </summary>
        internal int GetChartIdByCursorPos(NChartControl chartControl, Point cursorPt) {
            lock (ChartsLocker) {
                for (int i = 0; i < _visibleCharts.Count; i++) {
                    Rectangle rect = CalcSubs.GetGridRectViewPort(chartControl, _visibleCharts[i], false);
                    if (rect.Contains(cursorPt))
                        return _visibleCharts[i].WindowId;
                }
                return -1;
            }
        }

        /// <summary>
        /// The two panes next to the splitter are re-sized around the clamped cursor height,
        /// keeping their combined span from y1 to y2; for example, 0 to 600 split at 450 gives 450
        /// and 150. Proportions for all visible panes are then recomputed from their actual sizes.
        /// </summary>
        internal void ResizeChartsBySplitter(NChartControl chartControl) {
            lock (ChartsLocker) {
                if (_lastSplitterId < _visibleCharts.Count - 1) {
                    BaseChart firstChart = _visibleCharts[_lastSplitterId];
                    BaseChart secondChart = _visibleCharts[_lastSplitterId + 1];
                    int gridRectLeft, gridRectWidth;
                    var correctedY = CorrectSplitterYPos(chartControl, firstChart, secondChart, out gridRectLeft, out gridRectWidth);

                    var y1 = firstChart.Location.Y.Value.Y_ToClient();
                    var y2 = (secondChart.Location.Y.Value + secondChart.Size.Height.Value).Y_ToClient();

                    var newH1 = correctedY - y1;
                    var newH2 = y2 - correctedY;
                    firstChart.UpdateChartSize(chartControl.Width, newH1, y1);
                    secondChart.UpdateChartSize(chartControl.Width, newH2, correctedY);

                    double fullHeight = _visibleCharts.Select((h) => {
                        return h.Size.Height.Value;
                    }).Sum();

                    // Update proportions
                    foreach (var chart in _visibleCharts)
                    {
                        chart.HeightInProportions = chart.Size.Height.Value / fullHeight;
                    }

                    // Lets the main chart absorb the rounding left after the division so the
                    // proportions add up to 1.
                    AddExternalHeightToMainChart();
                    UpdateCharts();
                    RecalcGridRects();
                }
            }
        }

        /// <summary>
        /// Takes the cursor y minus _splitterShiftUp and clamps it so each pane keeps
        /// _minChartHeight pixels. Example: upper top 50, lower bottom 400, cursor at 5 gives 3,
        /// clamped to 60. If the bounds cross, the upper bound wins. The out values give the upper
        /// grid's x span.
        /// </summary>
        private int CorrectSplitterYPos(NChartControl chartControl, BaseChart chart1, BaseChart chart2, out int gridRectLeft, out int gridRectWidth) {
            Rectangle chart1Rect = CalcSubs.GetGridRectViewPort(chartControl, chart1, false);
            Rectangle chart2Rect = CalcSubs.GetGridRectViewPort(chartControl, chart2, false);
            Point scrPt = chartControl.PointToClient(Cursor.Position);
            int correctedY = scrPt.Y - _splitterShiftUp;
            int minY = chart1Rect.Top + _minChartHeight;
            int maxY = chart2Rect.Bottom - _minChartHeight;
            correctedY = correctedY > minY ? correctedY : minY;
            correctedY = correctedY < maxY ? correctedY : maxY;
            gridRectLeft = chart1Rect.Left;
            gridRectWidth = chart1Rect.Width;
            return correctedY;
        }

        /// <summary>
        /// Recomputes each pane's stored grid rectangle, hidden panes included, using the same
        /// parent lock and unlock pattern as UpdateCharts.
        /// </summary>
        public void RecalcGridRects() {
            lock (ChartsLocker) {
                if (MainChart.LockParent != null && MainChart.UnlockParent != null) {
                    MainChart.LockParent();
                }
                lock (DataMdl.DataArrSync) {
                    foreach (BaseChart chart in _charts) {
                        chart.GridRect = CalcSubs.GetGridRectViewPort(_chartControl, chart, true);
                    }
                }
                if (MainChart.UnlockParent != null) {
                    MainChart.UnlockParent();
                }
            }
        }

        /// <summary>
        /// Null is ignored. The new indicator's series are then built on every pane, and panes are
        /// shown or hidden to match its window.
        /// </summary>
        public void AddIndicator(AlgoIndicator indicator)
        {
            if (indicator == null) {
                return;
            }

            lock (ChartsLocker)
            lock (DataMdl.DataArrSync)
            {
                DataMdl.Indicators.Add(indicator);

                UpdateIndicatorstLineSeries();
                UpdateChartsVisibility();
            }
        }

        /// <summary>
        /// Removes every indicator in the pane with this Guid along with its series. Only an
        /// IndicatorChart pane is then removed and returned; the main chart, or an unknown Guid,
        /// returns null.
        /// </summary>
        public BaseChart DeleteIndicatorWindow(NChartControl chartControl, string chartGuid)
        {
            lock (ChartsLocker)
            {
                lock (DataMdl.DataArrSync)
                {
                    int numWindow = GetWindowIdByChartGuid(chartGuid);
                    if (numWindow >= 0 && numWindow < _charts.Count) {
                        DataMdl.Indicators.RemoveAllByWindowId(numWindow);
                        var chart = _charts[numWindow];
                        chart.RemoveAllIndicatorsLineSeries(true);

                        if (chart is IndicatorChart) {
                            Remove(chart, chartControl);
                            return chart;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// An unknown Guid leaves every pane unchanged.
        /// </summary>
        public void UpdateIndicatorWindow(IndicatorWindow indicatorWindow)
        {
            lock (ChartsLocker) {
                int numWindow = GetWindowIdByChartGuid(indicatorWindow.Guid);
                if (numWindow >= 0 && numWindow < _charts.Count) {
                    _charts[numWindow].CustomYAxisMinMax.InitFrom(indicatorWindow);
                }
            }
        }

        /// <summary>
        /// Returns the WindowId of the first pane with this Guid, or -1.
        /// </summary>
        private int GetWindowIdByChartGuid(string chartGuid) {
            lock (ChartsLocker) {
                foreach (var chart in _charts) {
                    if (chart.ChartGuid == chartGuid)
                        return chart.WindowId;
                }
            }
            return -1;
        }

        /// <summary>
        /// Removes the indicator from the model and strips its series from every pane. Any
        /// IndicatorChart pane left with no indicator at all is then removed. Panes are walked
        /// bottom-up so that Remove's renumbering only touches panes already visited.
        /// </summary>
        public IEnumerable<BaseChart> DeleteIndicator(NChartControl chartControl, string indicatorGuid) {
            List<BaseChart> removedCharts = new List<BaseChart>();
            lock (ChartsLocker) {
                lock (DataMdl.DataArrSync) {
                    AlgoIndicator indicator = DataMdl.Indicators.GetByGuid(indicatorGuid);

                    if (indicator != null) {
                        bool removed = DataMdl.Indicators.Remove(indicator);
                        try {
                            for (int i = _charts.Count - 1; i >= 0; i--) {
                                var chart = _charts[i];
                                chart.RemoveIndicatorLineSeries(indicator);
                                if (!DataMdl.Indicators.IfAnyIndicatorHasWindowId(chart.WindowId) && chart is IndicatorChart) {
                                    Remove(chart, chartControl);
                                    removedCharts.Add(chart);
                                }
                            }
                        }
                        finally {
                            // Runs in finally so the queued dispose happens even if pane removal
                            // throws, but only when the model actually removed the indicator.
                            if (removed)
                                DataMdl.Indicators.EnqueueDisposeIndicatorTask(indicator);
                        }
                    }
                }
            }

            return removedCharts;
        }

        /// <summary>
        /// The optional map, keyed by new Guid, goes to each pane so series tied to old ids can be
        /// matched.
        /// </summary>
        public void UpdateIndicatorstLineSeries(Dictionary<string, string> newToOldIndicatorIdMapping = null) {
            lock (ChartsLocker) {
                for (int i = 0; i < _charts.Count; i++) {
                    _charts[i].UpdateIndicatorstLineSeries(newToOldIndicatorIdMapping);
                }
            }
        }

        /// <summary>
        /// Strips every pane's series, clears the model, and reloads each template indicator,
        /// preferring PluginKeyV2 over PluginKey. Indicators with metadata errors are logged and
        /// disposed. A null Load result is skipped. Series and visibility are rebuilt, and then the
        /// model recalculates the indicators.
        /// </summary>
        private void UpdateIndicators(Indicators indicators)
        {
            lock (ChartsLocker)
            {
                lock (DataMdl.DataArrSync)
                {
                    foreach (var chart in _charts)
                        chart.RemoveAllIndicatorsLineSeries(false);
                }
            }

            lock (DataMdl.DataArrSync)
            {
                DataMdl.Indicators.Clear(false);
                AlgoIndicator newIndicator;

                Dictionary<string, string> newToOldGuidDict = null;

                foreach (Indicator ind in indicators)
                {
                    newIndicator = AlgoIndicator.Load(ind.PluginKeyV2?.ToChartMdl() ?? ind.PluginKey?.ToChartMdl(), ind.Name, ind.Guid);

                    if (newIndicator != null) {
                        if (newIndicator.Descriptor.Error == AlgoMetadataErrorCode.NoMetadataError) {
                            newIndicator.CopyFrom(ind.ToChartMdl());
                            DataMdl.Indicators.Add(newIndicator);

                            // Records a Guid change on load; for example, template Guid A loaded
                            // as B stores [B] = A.
                            if (!string.IsNullOrEmpty(ind.Guid) && ind.Guid != newIndicator.IndGuid) {
                                (newToOldGuidDict ?? (newToOldGuidDict = new Dictionary<string, string>()))[newIndicator.IndGuid] = ind.Guid;
                            }
                        }
                        else {
                            LoggerClass.Instance.Warn(LogSource.Chart, $"Failed to load indicator '{ind.Name}' due to metadata errors: {newIndicator.Descriptor.Error}.");
                            newIndicator.Dispose();
                        }
                    }
                }

                UpdateIndicatorstLineSeries(newToOldGuidDict);
                UpdateChartsVisibility();

                if (newToOldGuidDict != null) {
                    // Inverts the map to old-to-new, for example [A] = B, which is the shape the
                    // main chart's notification takes.
                    var newToOldMap = new Dictionary<string, string>();
                    foreach (var pair in newToOldGuidDict) {
                        newToOldMap[pair.Value] = pair.Key;
                    }
                    (MainChart as StockChart)?.OnIndicatorGuidsChanged(newToOldMap);
                }

                DataMdl.UpdateIndicators(true);
            }
        }

        /// <summary>
        /// Null is ignored. Only the pane whose WindowId matches gets the new series list and a
        /// series rebuild.
        /// </summary>
        public void UpdateIndicatorLinePositions(IndicatorWindow indicatorWindow)
        {
            if (indicatorWindow == null) {
                return;
            }

            lock (ChartsLocker) {
                var chart = _charts?.FirstOrDefault(c => c.WindowId == indicatorWindow.WindowId);

                if (chart != null) {
                    lock (DataMdl.DataArrSync) {
                        chart.IndicatorSeries = indicatorWindow.OutputSeries;
                        chart.UpdateIndicatorstLineSeries();
                    }
                }
            }
        }

        /// <summary>
        /// Copies the changes into the model's existing instance found by Guid, so other holders of
        /// that object see them. An unknown Guid does nothing.
        /// </summary>
        public void ChangeIndicator(AlgoIndicator changedIndicator)
        {
            lock (ChartsLocker)
            {
                lock (DataMdl.DataArrSync)
                {
                    AlgoIndicator indicatorToChange = DataMdl.Indicators.GetByGuid(changedIndicator.IndGuid);

                    if (indicatorToChange != null)
                    {
                        indicatorToChange.CopyFrom(changedIndicator);

                        UpdateIndicatorstLineSeries();
                        DataMdl.Indicators.Update(indicatorToChange);
                        UpdateChartsVisibility();
                    }
                }
            }
        }

        public void ChangeIndicatorWindow(IndicatorWindow indicatorWindow)
        {
            if (indicatorWindow != null)
            {
                UpdateIndicatorWindow(indicatorWindow);
            }
        }

        /// <summary>
        /// Hides one output line by setting its type to None. Only the given window's pane rebuilds
        /// series, and ids outside the list skip that step.
        /// </summary>
        public void HideIndicatorLine(string indicatorGuid, string seriesName, int windowId)
        {
            lock (ChartsLocker)
            {
                lock (DataMdl.DataArrSync)
                {
                    AlgoIndicator ind = DataMdl.Indicators.GetByGuid(indicatorGuid);

                    if (ind != null)
                    {
                        AlgoIndicatorLine line = ind.OutputLines.FirstOrDefault(l => l.SeriesName == seriesName);

                        if (line != null)
                        {
                            line.Type = IndicatorLineTypes.None;
                            if (windowId >= 0 && windowId < _charts.Count)
                            {
                                _charts[windowId].UpdateIndicatorstLineSeries();
                            }
                            DataMdl.Indicators.Update(ind);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Restores the line's DefaultType and rebuilds that window's series. The model's Update
        /// runs whenever the indicator is found.
        /// </summary>
        public void ShowIndicatorLine(string indicatorGuid, string seriesName, int windowId)
        {
            lock (ChartsLocker)
            {
                lock (DataMdl.DataArrSync)
                {
                    AlgoIndicator ind = DataMdl.Indicators.GetByGuid(indicatorGuid);

                    if (ind != null)
                    {
                        AlgoIndicatorLine line = ind.OutputLines.FirstOrDefault(l => l.SeriesName == seriesName);

                        if (line != null)
                        {
                            line.Type = line.DefaultType;
                            if (windowId >= 0 && windowId < _charts.Count)
                            {
                                _charts[windowId].UpdateIndicatorstLineSeries();
                            }
                        }
                        DataMdl.Indicators.Update(ind);
                    }
                }
            }
        }

        /// <summary>
        /// The marker series is added to the main chart before the points reach the model.
        /// </summary>
        public void UpdateTradeHistoryAnnotation(List<AlgoOutputPoint> seriesPoints)
        {
            MainChart.AddTradeHistoryMarkerSeries();
            DataMdl.UpdateTradeHistory(seriesPoints);
        }

        /// <summary>
        /// Removes the marker series from the main chart, then clears the trade history in the
        /// model.
        /// </summary>
        public void RemoveTradeHistoryAnnotation()
        {
            MainChart.RemoveTradeHistoryMarkerSeries();
            DataMdl.ClearTradeHistory();
        }

        /// <summary>
        /// A StockChart main chart decides first; any non-Default answer wins. Otherwise later
        /// checks override earlier ones: scrolling if allowed, vertical shifting right of the
        /// bottom grid, then zooming below it if allowed. A point both right of and below the grid
        /// with zoom allowed gives Zooming.
        /// </summary>
        internal ControlMouseDownMode GetChartModeOnMouseDown(NChartControl chartControl, NChart chart, Point pt) {
            lock (ChartsLocker) {
                if (MainChart is StockChart stockChart) {
                    var res = stockChart.GetChartModeOnMouseDown(chartControl, chart, pt);
                    if (res != ControlMouseDownMode.Default) {
                        return res;
                    }
                }
                ControlMouseDownMode mode = ControlMouseDownMode.Default;

                lock (ChartsLocker) {
                    if (DataMdl.CanScroll) {
                        mode = ControlMouseDownMode.Scrolling;
                    }

                    Rectangle rect = CalcSubs.GetGridRectViewPort(chartControl, LastVisibleChart, false);

                    if (pt.X > rect.Right) {
                        mode = ControlMouseDownMode.VerticalShifting;
                    }

                    if (pt.Y > rect.Bottom && DataMdl.CanZoom) {
                        mode = ControlMouseDownMode.Zooming;
                    }
                }

                return mode;
            }
        }
    }
}
