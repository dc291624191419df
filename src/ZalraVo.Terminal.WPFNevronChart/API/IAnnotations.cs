/*
 * Defines the chart's annotation layer. It keeps a list of dynamic labeled lines and a set of
 * last-value lines, colors for the market, stop and limit levels, main and small wait images, and
 * a tool image. It also tracks the symbol's trading mode and session status, paints everything in
 * one Draw call, answers hit tests against the mouse point, and copies its contents into another
 * instance.
 */
using Nevron.Chart;
using Nevron.Chart.WinForm;
using System.Collections.Generic;
using System.Drawing;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.WPFNevronChart.Chart;
using ZalraVo.Terminal.WPFNevronChart.Model;

namespace ZalraVo.Terminal.WPFNevronChart.API
{
    public interface IAnnotations
    {
        Font AxisLabelFont { get; set; }

        void AddDynamicLine(IDynamicLabeledLine entryLine);
        void RemoveDynamicLine(IDynamicLabeledLine slLine);
        void SetDynamicLabeledLineVisibility(bool isVisible);

        /// <summary>
        /// These three setters take System.Drawing.Color. CreateSelectedMarketLine below takes a
        /// System.Windows.Media.Color, and the two types do not convert implicitly.
        /// </summary>
        void ChangeMarketLevelLineColor(System.Drawing.Color color);
        void ChangeStopLevelLineColor(System.Drawing.Color color);
        void ChangeLimitLevelLineColor(System.Drawing.Color color);

        void AddLastValueLine(IDynamicLabeledLine lastValLine);
        void RemoveAllLastValueLines();

        void Draw(NChartControl chartControl, BaseChart chart, System.Drawing.Graphics g, BaseDataModel dm);

        /// <summary>
        /// The main and small wait images each have a set, add and remove trio, so the bitmap is
        /// supplied separately from showing it. Only the small image takes an alignment when added.
        /// </summary>
        void SetMainWaitImage(System.Drawing.Bitmap bitmap);
        void AddMainWaitImage();
        void RemoveMainWaitImage();

        void SetSmallWaitImage(Bitmap bitmap);
        void AddSmallWaitImage(System.Drawing.ContentAlignment alignment);
        void RemoveSmallWaitImage();

        void SetToolImage(Bitmap bitmap);
        bool ChangeSymbolTradingMode(TradingMode tradingMode);
        bool ChangeSymbolSessionStatus(SymbolSessionStatus symbolSessionStatus);
        bool IsCursorOnSymbolStatus(System.Drawing.Point mousePt, NChartControl chartControl, BaseChart chart);
        bool AnimationRunning { get; }

        void Clear();
        /// <summary>
        /// Copies from this instance into the argument, which is another IAnnotations.
        /// </summary>
        void CopyAnnotationsTo(IAnnotations annotations);

        List<IDynamicLabeledLine> LstDynamicLabeledLine { get; }

        bool IsCursorOnCloseButton(NChartControl chartControl, StockChart stockChart, IStockChartDataModel stockDM, Point mousePt);
        List<IDynamicLabeledLine> GetAllLinesToClose(NChartControl chartControl, StockChart stockChart, IStockChartDataModel stockDM, Point mousePt);
        /// <summary>
        /// Takes an array of view points, matching IDynamicLabeledLine.IsLineUnderCursor, and
        /// returns a single line rather than a list.
        /// </summary>
        IDynamicLabeledLine GetLineUnderCursor(Point[] arViewPt, BaseDataModel dm);

        ISelectedMarketLine CreateSelectedMarketLine(IDynamicLabeledLine line, BaseDataModel dm, System.Windows.Media.Color stopLevelsColor);
    }
}
