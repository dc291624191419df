/*
 * Keeps one indicator output line for a chart: its display settings, its time-sorted points and
 * the price alerts attached to it. The constructor and Update take their settings from an
 * AlgoOutputDescriptor. Points arrive either in one batch through InitPoints or as pending updates
 * that UpdatePoints pulls from the proxy set by UpdateOutputSeriesProxy. Every point change runs
 * under a lock on the point list, and alerts are checked against the newest point. Afterwards
 * SeriesDataUpdated is raised, and any alerts that fired are reported on a thread-pool task
 * through IndicatorAlertActivatedEvent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZalraVo.Algo.Domain;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.AlgoCommon.Extensions;
using ZalraVo.Terminal.WPFNevronChart.AlgoIndicators.ChartHost;
using System.Windows.Media;

namespace ZalraVo.Terminal.WPFNevronChart.Model
{
    public class AlgoIndicatorLine
    {
        #region Protected

        /// <summary>
        /// Points keyed by time, so the SortedList keeps them in ascending order and Last() is
        /// always the newest. The list also serves as the lock object for every read and write of
        /// the points.
        /// </summary>
        private readonly SortedList<DateTime, AlgoOutputPoint> _points = new SortedList<DateTime, AlgoOutputPoint>();
        /// <summary>
        /// Scratch set of alert guids that fired during one batch; the set removes duplicates when
        /// several points in a batch trip the same alert.
        /// </summary>
        private readonly HashSet<string> _activatedAlerts = new HashSet<string>();
        /// <summary>
        /// Set only through UpdateOutputSeriesProxy; while it is null, UpdatePoints does nothing.
        /// </summary>
        private AlgoOutputSeriesProxy _outputSeriesProxy;
        private int? _windowId;

        public event ChartIndicatorWindowIdEventHandler WindowIdChangedEvent;
        public event SeriesDataUpdatedHandler SeriesDataUpdated;
        /// <summary>
        /// Receives the guids of the alerts that fired, joined by newlines, and is raised on a
        /// thread-pool thread.
        /// </summary>
        public event SeriesDataUpdatedHandler IndicatorAlertActivatedEvent;

        #endregion

        #region Public Fields

        public AlgoIndicatorLine()
        {
        }

        public AlgoIndicatorLine(AlgoOutputDescriptor descriptor, string seriesName)
        {
            Id = descriptor.Id;
            Name = descriptor.DisplayName;
            ErrorCode = descriptor.ErrorCode;
            SeriesName = seriesName;

            // Type honours the descriptor's visibility, while DefaultType is computed as if the
            // line were visible, so DefaultType is the type to go back to.
            Type = descriptor.PlotType.ToChartPlotType(descriptor.Visibility);
            DefaultType = descriptor.PlotType.ToChartPlotType(true);
            // A marker series is always drawn as symbols, overriding the plot type above. A base
            // type that is neither of the two known names leaves DataType at its default.
            if (descriptor.DataSeriesBaseTypeFullName == "ZalraVo.Algo.Api.Marker")
            {
                DataType = IndicatorOutputDataType.Marker;
                Type = IndicatorLineTypes.Symbols;
                DefaultType = IndicatorLineTypes.Symbols;
            }
            else if (descriptor.DataSeriesBaseTypeFullName == "System.Double")
                DataType = IndicatorOutputDataType.Double;

            Color = descriptor.DefaultColorArgb.ToChartColor();
            Width = descriptor.DefaultThickness.ToChartLineWidths();
            Style = descriptor.DefaultLineStyle.ToChartLineStyle();
            PointShape = IndicatorPointShapes.Bar;
            MarkerSize = IndicatorMarkerSizes.Small;
            WindowId = descriptor.Target.ToOutputWindowId();
            DefaultWindowId = descriptor.Target.ToOutputWindowId();
        }

        public string Id { get; set; }
        public IndicatorOutputDataType DataType { get; set; }
        public string Name { get; set; }
        public AlgoPropertyErrorCode ErrorCode { get; set; }
        public string SeriesName { get; set; }
        public IndicatorLineTypes Type { get; set; }
        public IndicatorLineTypes DefaultType { get; private set; }
        public System.Windows.Media.Color Color { get; set; }
        public IndicatorLineWidths Width { get; set; }
        public IndicatorLineStyles Style { get; set; }
        public IndicatorPointShapes PointShape { get; set; }
        public IndicatorMarkerSizes MarkerSize { get; set; }

        public int? WindowId
        {
            get { return _windowId; }
            set
            {
                // Null and 0 both read as 0 here, so switching between them stores the new value
                // but raises no event.
                var prevValue = _windowId.GetValueOrDefault();
                var newValue = value.GetValueOrDefault();
                _windowId = value;

                if (prevValue != newValue)
                    WindowIdChangedEvent?.Invoke(new ChartIndicatorWindowIdEventArgs { 
                        LineId = this.Id, WindowId = newValue
                    });
            }
        }
        public int DefaultWindowId { get; private set; }
        /// <summary>
        /// Returns the SortedList's live values view, not a copy, so later point updates show
        /// through it.
        /// </summary>
        public IList<AlgoOutputPoint> Points =>  _points.Values;
        public List<LocalIndicatorAlert> Alerts { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Refreshes only the descriptor-derived values and the Default* properties. The
        /// user-chosen Type, Color, width, style and WindowId are left as they are.
        /// </summary>
        public void Update(AlgoOutputDescriptor descriptor)
        {
            Name = descriptor.DisplayName;
            ErrorCode = descriptor.ErrorCode;
            DefaultType = descriptor.PlotType.ToChartPlotType(true);
            if (descriptor.DataSeriesBaseTypeFullName == "ZalraVo.Algo.Api.Marker")
            {
                DataType = IndicatorOutputDataType.Marker;
                DefaultType = IndicatorLineTypes.Symbols;
            }
            else if (descriptor.DataSeriesBaseTypeFullName == "System.Double")
                DataType = IndicatorOutputDataType.Double;
            DefaultWindowId = descriptor.Target.ToOutputWindowId();
        }

        public void CopyFrom(AlgoIndicatorLine fromLine)
        {
            Type = fromLine.Type;
            Color = fromLine.Color;
            Width = fromLine.Width;
            Style = fromLine.Style;
            PointShape = fromLine.PointShape;
            MarkerSize = fromLine.MarkerSize;
            // Goes through the WindowId setter, so WindowIdChangedEvent fires if the window
            // actually changes.
            WindowId = fromLine.WindowId;
        }

        public void UpdateOutputSeriesProxy(AlgoOutputSeriesProxy outputSeriesProxy)
        {
            _outputSeriesProxy = outputSeriesProxy;
        }

        public void UpdatePoints(BarPeriod barPeriod)
        {
            try
            {
                // The field is read once into a local so that a concurrent UpdateOutputSeriesProxy
                // cannot swap it between the null check and its use.
                var outputSerieseProxy = _outputSeriesProxy;
                if (outputSerieseProxy == null)
                    return;

                var updates = outputSerieseProxy.TakePendingUpdates();
                if (updates.Count > 0)
                {
                    var hasNewPoints = false;
                    // Starts each batch with no fired alerts.
                    _activatedAlerts.Clear();

                    var tradeTimeKind = Config.Instance.Trading.TradeTimeKind;
                    // The same conversion flag is applied to every point in the batch, both for
                    // removals and for stored points.
                    var useTimezoneConversion = barPeriod.IsTimezoneAdjustmentRequired();

                    lock (_points)
                    {
                        foreach (var seriesUpdate in updates)
                        {
                            switch (seriesUpdate.UpdateAction)
                            {
                                case DataSeriesUpdate.Types.Action.Append:
                                case DataSeriesUpdate.Types.Action.Update:
                                    // This continue moves to the next update in the foreach, so an
                                    // empty Append or Update does not set hasNewPoints.
                                    if (seriesUpdate.Points.Count <= 0)
                                        continue;

                                    foreach (var point in seriesUpdate.Points)
                                    {
                                        // NaN or infinity in an Append or Update means the point
                                        // at that time is deleted. Removing a missing key does
                                        // nothing.
                                        if (double.IsNaN(point.Value) || double.IsInfinity(point.Value))
                                        {
                                            // The removal only finds the point if this time equals
                                            // the key that ToTerminal produced when the point was
                                            // stored.
                                            var time = useTimezoneConversion
                                                ? new DateTime(point.Time, DateTimeKind.Utc).UtcToTimeKind(tradeTimeKind)
                                                : new DateTime(point.Time, DateTimeKind.Utc);
                                            _points.Remove(time);
                                        }
                                        else
                                        {
                                            var terminalPoint = point.Unpack().ToTerminal(tradeTimeKind, useTimezoneConversion);
                                            _points[terminalPoint.Time] = terminalPoint;

                                            // Alerts are checked only when the written point is
                                            // the newest one. With points at 10:00 and 10:01,
                                            // rewriting 10:00 checks nothing, while adding 10:02
                                            // checks the alerts against its value.
                                            if (terminalPoint.Time == _points.Keys.Last())
                                                CheckAlerts(terminalPoint.Value, _activatedAlerts);
                                        }
                                    }
                                    // Deletions count too, so the chart also refreshes when a
                                    // batch only removes points.
                                    hasNewPoints = true;
                                    break;
                                case DataSeriesUpdate.Types.Action.Reset:
                                    // Reset rebuilds the series from the points in this update.
                                    // With no points it leaves the series empty and checks no
                                    // alert.
                                    _points.Clear();
                                    foreach (var wirePoint in seriesUpdate.Points)
                                    {
                                        if (!double.IsNaN(wirePoint.Value) && !double.IsInfinity(wirePoint.Value))
                                        {
                                            var terminalPoint = wirePoint.Unpack().ToTerminal(tradeTimeKind, useTimezoneConversion);
                                            _points[terminalPoint.Time] = terminalPoint;
                                        }
                                    }
                                    // After the rebuild, alerts are checked once, against the
                                    // newest surviving value only.
                                    if (_points.Count > 0)
                                        CheckAlerts(_points.Values.Last().Value, _activatedAlerts);
                                    hasNewPoints = true;
                                    break;
                            }
                        }
                    }

                    // Both events are raised outside the lock, so handlers that read Points do not
                    // run while the lock is held.
                    if (hasNewPoints)
                        SeriesDataUpdated?.Invoke(SeriesName);

                    if (_activatedAlerts.Count > 0)
                    {
                        SendIndicatorAlertActivatedEvent(JoinToString(_activatedAlerts));
                        _activatedAlerts.Clear();
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown. Updates applied before the failure
                // stay in the list, and no event is raised for them.
                LoggerClass.Instance.Error(LogSource.Indicator, $"Failed to update output points for series '{SeriesName}': {ex}");
            }
        }

        /// <summary>
        /// Unlike UpdatePoints, these points are stored with their times as given, without any
        /// timezone conversion.
        /// </summary>
        public void InitPoints(List<AlgoOutputPoint> outputPoints)
        {
            try
            {
                // A null list leaves the points untouched and raises no event; an empty list
                // clears them and still raises SeriesDataUpdated.
                if (outputPoints == null)
                    return;

                _activatedAlerts.Clear();

                lock (_points)
                {
                    _points.Clear();
                    foreach (var point in outputPoints)
                    {
                        if (!double.IsNaN(point.Value) && !double.IsInfinity(point.Value))
                        {
                            // If two points share a time, the later one in the list wins.
                            _points[point.Time] = point;
                        }
                    }

                    if (_points.Count > 0)
                        CheckAlerts(_points.Values.Last().Value, _activatedAlerts);
                }

                SeriesDataUpdated?.Invoke(SeriesName);

                if (_activatedAlerts.Count > 0)
                {
                    SendIndicatorAlertActivatedEvent(JoinToString(_activatedAlerts));
                    _activatedAlerts.Clear();
                }
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Error(LogSource.Indicator, $"Failed to init output points for series '{SeriesName}': {ex}");
            }
        }

        /// <summary>
        /// Looks up an existing alert whose Guid equals the incoming AlertGuid. A match is replaced
        /// in place, keeping its position; otherwise the alert is appended, and the list is created
        /// on first use.
        /// </summary>
        public void AddReplaceAlert(Alert alert)
        {
            var alertIndex = -1;
            if (Alerts != null)
                alertIndex = Alerts.FindIndex(al => al.Guid == alert.AlertGuid);

            LocalIndicatorAlert newAlert;
            if (alertIndex >= 0)
            {
                newAlert = alert.ToLocalIndicatorAlert();
                Alerts[alertIndex] = newAlert;
            }
            else
            {
                if (Alerts == null)
                    Alerts = new List<LocalIndicatorAlert>();

                newAlert = alert.ToLocalIndicatorAlert();
                Alerts.Add(newAlert);
            }

            // A new or changed alert is tested right away against the current last point, instead
            // of waiting for the next update.
            ForceCheckAlert(newAlert);
        }

        public void RemoveAlert(ChartAlert chartAlert)
        {
            if (Alerts != null)
            {
                // Matches the line's alert Guid against the chart alert's IndicatorGuid; only the
                // first match is removed.
                var alertIndex = Alerts.FindIndex(al => al.Guid == chartAlert.IndicatorGuid);
                if (alertIndex >= 0)
                    Alerts.RemoveAt(alertIndex);
            }
        }

        #endregion

        #region Helpers

        private void ForceCheckAlert(LocalIndicatorAlert alert)
        {
            var success = false;

            // Only the read of the last value is locked; the event is sent after the lock is
            // released.
            lock (_points)
            {
                if (_points.Values.Count > 0)
                    success = CheckAlert(alert, _points.Values.Last().Value);
            }

            if (success)
                SendIndicatorAlertActivatedEvent(alert.Guid);
        }

        /// <summary>
        /// A null or empty Alerts list checks nothing. Every alert that passes is added to the
        /// caller's set.
        /// </summary>
        private void CheckAlerts(double y, HashSet<string> activatedAlerts)
        {
            if (Alerts?.Count > 0)
            {
                foreach (var alert in Alerts)
                {
                    if (CheckAlert(alert, y))
                        Join(activatedAlerts, alert.Guid);
                }
            }
        }

        /// <summary>
        /// Disabled alerts and alerts already activated never fire. The check itself changes no
        /// alert state.
        /// </summary>
        private bool CheckAlert(LocalIndicatorAlert alert, double y)
        {
            if (!alert.IsEnableAndNotActivated)
                return false;

            switch (alert.Condition)
            {
                // The strict and inclusive conditions differ only at equality: with alert.Value 50
                // and y 50, LowerThan is false but EqualsOrLowerThan is true. Any other condition
                // value falls through to false.
                case LocalIndicatorConditions.LowerThan:
                    if (y < alert.Value)
                        return true;
                    break;
                case LocalIndicatorConditions.EqualsOrLowerThan:
                    if (y <= alert.Value)
                        return true;
                    break;
                case LocalIndicatorConditions.HigherThan:
                    if (y > alert.Value)
                        return true;
                    break;
                case LocalIndicatorConditions.EqualsOrHigherThan:
                    if (y >= alert.Value)
                        return true;
                    break;
            }

            return false;
        }

        private static void Join(HashSet<string> activatedAlerts, string guid)
        {
            activatedAlerts.Add(guid);
        }

        private static string JoinToString(IEnumerable<string> activatedAlerts)
        {
            // Guids come out in the set's enumeration order, one per line.
            return string.Join(Environment.NewLine, activatedAlerts);
        }

        private void SendIndicatorAlertActivatedEvent(string activatedAlerts)
        {
            // The event runs on a thread-pool task that the caller does not wait for, so handler
            // exceptions never reach the catch blocks in UpdatePoints or InitPoints.
            Task.Run(() => IndicatorAlertActivatedEvent?.Invoke(activatedAlerts));
        }

        #endregion
    }
}
