/*
 * Shows a WPF tooltip for the chart once the mouse has rested on one point for half a second. Init
 * records the cursor point and restarts the timer. When the timer fires, the text is fetched from
 * the data model, and the tooltip opens only if the cursor has not moved. Update refreshes the
 * open tooltip's text for the object it was built from, and Reset closes the tooltip and forgets
 * that object.
 */
using System;
using Nevron.Chart.WinForm;
using System.Timers;
using System.Windows.Controls;
using ZalraVo.Terminal.WPFNevronChart.Model;
using System.Drawing;
using Nevron.Chart;
using ZalraVo.Terminal.WPFNevronChart.API;

namespace ZalraVo.Terminal.WPFNevronChart.Chart
{
    public class ChartToolTip : IDisposable
    {
        private ToolTip _tt;
        private System.Timers.Timer _timer;
        private NChartControl _nChartCtrl;
        private ChartCollection _charts;
        private Point _cursorPt;
        internal BaseDataModel _dm;
        private IToolTipUpdatable _toolTipUpdatableObj;

        public ChartToolTip(NChartControl nChartCtrl, ChartCollection charts, BaseDataModel dm)
        {
            _nChartCtrl = nChartCtrl;
            _charts = charts;
            _dm = dm;
            // SynchronizingObject makes Elapsed run on the chart control's thread, so the handler
            // can call PointToClient on the control.
            _timer = new System.Timers.Timer(500) {SynchronizingObject = _nChartCtrl};
            _timer.Elapsed += ToolTipTimer_Elapsed;
            _tt = new ToolTip();
            TextBlock tb = new TextBlock();
            _tt.Content = tb;
        }

        private string ToolTipMessage
        {
            set
            {
                var tb = _tt?.Content as TextBlock;
                if (tb != null)
                {
                    tb.Text = value;
                }
            }
        }

        public void Reset()
        {
            _toolTipUpdatableObj = null;
            if (_timer != null)
                _timer.Stop();
            if (_tt != null)
                _tt.IsOpen = false;
        }

        public void Init(System.Drawing.Point cursorPt)
        {
            // A repeat call for the same point returns early, so a stream of move events at one
            // point does not keep restarting the delay.
            if (_dm == null || !_dm.ToolTipEnabled || _cursorPt == cursorPt) return;
            Reset();
            _cursorPt = cursorPt;
            _timer.Start();
        }

        public void Update()
        {
            if (_toolTipUpdatableObj == null || !_tt.IsOpen || _dm == null || !_dm.ToolTipEnabled) return;
            string tipText = _dm.GetToolTipByObj(_toolTipUpdatableObj, _charts.MainChart);
            ToolTipMessage = tipText;
        }

        private void ToolTipTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Reset stops the timer, so each Init yields at most one tooltip attempt.
            Reset();
            if (_dm == null || !_dm.ToolTipEnabled) return;
            var curPt = _nChartCtrl.PointToClient(System.Windows.Forms.Cursor.Position);
            // Comparing against the stored point cancels the tooltip if the mouse moved during the
            // delay.
            if (_cursorPt != curPt) return;
            string tipText = _dm.GetToolTipInfo(_cursorPt, _nChartCtrl, _charts, out _toolTipUpdatableObj); 
            if (!string.IsNullOrEmpty(tipText))
            {
                var newPt = _cursorPt;
                newPt.Offset(0, 20);

                ToolTipMessage = tipText;
                _tt.IsOpen = true;
            }
        }

        public void Dispose()
        {
            _nChartCtrl = null;
            _charts = null;
            _dm = null;
            if (_timer != null)
            {
                _timer.Stop();
                _timer.Dispose();
            }
            _tt = null;
        }
    }
}
