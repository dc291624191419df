/*
 * Keeps a lock-guarded list of chart alerts keyed by AlertGuid, with add-or-replace, removal,
 * lookup and snapshot enumeration. GetAlertUnderCursor hit-tests the cursor against those alerts
 * on whichever chart lies under the cursor. A separate SelectedAlert, which the lock does not
 * cover, carries the point of an alert being moved. ChangeActiveAlertValue updates that point, and
 * DrawSelectedAlert then paints the line there on the chart whose grid contains it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Nevron.Chart.WinForm;
using ZalraVo.Terminal.WPFNevronChart.Chart;

namespace ZalraVo.Terminal.WPFNevronChart.Model
{
    public class AlertsModel : IEnumerable<ChartAlert>
    {
        /// <summary>
        /// Alerts in insertion order, guarded by _alertsLocker; adding only through AddReplace
        /// keeps one entry per AlertGuid.
        /// </summary>
        private List<ChartAlert> _alerts;
        /// <summary>
        /// Not guarded by the lock; DrawSelectedAlert reads it and ChangeActiveAlertValue updates
        /// it.
        /// </summary>
        public ActiveChartAlert SelectedAlert { get; set; }
        private object _alertsLocker = new object();

        public AlertsModel()
        {
            lock (_alertsLocker)
            {
                _alerts = new List<ChartAlert>();
            }
        }

        public ChartAlert GetByGuid(string alertGuid)
        {
            lock (_alertsLocker)
            {
                return _alerts.FirstOrDefault(a => a.AlertGuid == alertGuid);
            }
        }

        /// <summary>
        /// Overwrites in place the first alert with the same AlertGuid, keeping its position, or
        /// else appends. With guids [a, b], adding another b replaces index 1 and Count stays 2.
        /// </summary>
        public void AddReplace(ChartAlert chartAlert)
        {
            lock (_alertsLocker)
            {
                for (int i = 0; i < _alerts.Count; i++)
                {
                    if (_alerts[i].AlertGuid == chartAlert.AlertGuid)
                    {
                        _alerts[i] = chartAlert;
                        return;
                    }
                }
                _alerts.Add(chartAlert);
            }
        }
        /// <summary>
        /// Matches by AlertGuid, not by reference, so a different instance with the same guid
        /// removes the stored one; nothing happens if no guid matches.
        /// </summary>
        public void Remove(ChartAlert chartAlert)
        {
            lock (_alertsLocker)
            {
                for (int i = 0; i < _alerts.Count; i++)
                {
                    if (_alerts[i].AlertGuid == chartAlert.AlertGuid)
                    {
                        _alerts.RemoveAt(i);
                        return;
                    }
                }
            }
        }
        public void Clear()
        {
            lock (_alertsLocker)
            {
                _alerts.Clear();
            }
        }

        public int Count
        {
            get
            {
                lock (_alertsLocker)
                    return _alerts.Count;
            }
        }

        public ChartAlert this[int index]
        {
            get
            {
                lock (_alertsLocker)
                {
                    // An out-of-range index yields null rather than throwing.
                    if (index >= 0 && index < _alerts.Count)
                    {
                        return _alerts[index];
                    }
                    return null;
                }
            }
        }

        /// <summary>
        /// The enumerator walks a copy of the list taken under the lock, so a caller iterating
        /// while another thread adds or removes alerts does not see those changes.
        /// </summary>
        public IEnumerator<ChartAlert> GetEnumerator()
        {
            lock (_alertsLocker)
            {
                return _alerts.ToList().GetEnumerator();
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public ChartAlert GetAlertUnderCursor(System.Drawing.Point cursorPt, NChartControl chartControl, ChartCollection charts)
        {
            lock (_alertsLocker)
            {
                // Skips hit-testing when there are no alerts or trade levels are hidden.
                if (_alerts.Count == 0 || charts.DataMdl.ShowTradeLevels == false)
                {
                    return null;
                }

                int i = charts.GetChartIdByCursorPos(chartControl, cursorPt);
                // -1 means the cursor is over no chart.
                if (i == -1)
                {
                    return null;
                }

                var checkPts = BaseDataModel.CreateRectAroundPt(cursorPt, false); //create rect - to check if the cursorPt contains in this rect.

                // The first alert in list order that reports a hit wins, so earlier-added alerts
                // take priority where lines overlap.
                foreach (ChartAlert alert in _alerts)
                {
                    if (alert.IsAlertUnderCursor(checkPts, chartControl, charts[i], i))
                        return alert;
                }
            }
            return null;
        }

        public void DrawSelectedAlert(BaseChart chart, ChartAlert alert, Graphics g)
        {
            // Takes the line colour from the alert argument and the position from
            // SelectedAlert.CursorPt.
            if (SelectedAlert != null && SelectedAlert.IsPtInGridRect(chart.GridRect)) //need to draw active alert
            {
                using (Pen pen = new Pen(alert.LineColor, ChartAlert.LineWidth)
                {
                    DashStyle = ChartAlert.LineDashStyle
                })
                using (SolidBrush br = new SolidBrush(alert.LineColor))
                    ChartLabel.DrawAlertLine(pen, br, g, SelectedAlert.CursorPt, chart.GridRect, null);
            }
        }

        public void ChangeActiveAlertValue(System.Drawing.Point pt)
        {
            // Moves only the selected alert's point, not the stored list; the change appears on
            // the next DrawSelectedAlert.
            if (SelectedAlert != null)
            {
                SelectedAlert.CursorPt = pt;
            }
        }
    }
}
