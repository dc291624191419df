/*
 * Hooks into Nevron panel painting so that, once a panel has been painted, the annotations are
 * drawn on top with the same GDI+ graphics and listeners are told through OnAfterPaintFinished.
 */
using ZalraVo.Terminal.WPFNevronChart.API;
using Nevron.Chart.WinForm;
using System.Drawing;
using Nevron.Chart;

namespace ZalraVo.Terminal.WPFNevronChart.Chart
{
    public class ChartPaintCallBack : INPaintCallback
    {
        private readonly NChartControl _nChartCtrl;
        private readonly BaseChart _chart;
        private readonly IAnnotations _annotations;

        public ChartPaintCallBack(NChartControl nChartCtrl, BaseChart chart, IAnnotations annotations)
        {
            _nChartCtrl = nChartCtrl;
            _chart = chart;
            _annotations = annotations;
        }

        internal event System.Action OnAfterPaintFinished;

        public void OnAfterPaint(Nevron.Chart.NPanel panel, NPanelPaintEventArgs eventArgs)
        {
            Graphics g = eventArgs.Graphics.DeviceGraphics;
            // Without device graphics nothing is drawn and OnAfterPaintFinished is not raised for
            // this paint.
            if (g == null)
                return;

            _annotations.Draw(_nChartCtrl, _chart, g, _chart.DataMdl);

            if (OnAfterPaintFinished != null)
                OnAfterPaintFinished();
        }

        /// <summary>
        /// Nothing is needed before painting.
        /// </summary>
        public void OnBeforePaint(Nevron.Chart.NPanel panel, NPanelPaintEventArgs eventArgs)
        {
        }
    }
}
