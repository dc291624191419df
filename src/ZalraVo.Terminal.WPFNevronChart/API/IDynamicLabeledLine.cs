/*
 * Describes a labeled chart line bound to a value and an order id. It carries text, colors, font,
 * dash style and an axis label, plus side and order-kind flags. It draws itself, hit tests itself
 * and checks its close button. It is also disposable, cloneable and tooltip-updatable.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Nevron.Chart.WinForm;
using System.Windows.Media;
using ZalraVo.Terminal.WPFNevronChart.Model;
using Nevron.Chart;
using ZalraVo.Terminal.WPFNevronChart.Shapes;
using System.Windows;
using ZalraVo.Terminal.WPFNevronChart.Chart;

namespace ZalraVo.Terminal.WPFNevronChart.API
{
    /// <summary>
    /// Because it is IDisposable, holders should Dispose lines they drop. ICloneable.Clone returns
    /// object, so results need a cast.
    /// </summary>
    public interface IDynamicLabeledLine : 
        IDisposable, 
        ICloneable,
        IToolTipUpdatable
    {
        bool IsShow { get; set; }

        long OrderId { get; }

        string Text { get; set; }
        double Value { get; set; }

        double VolumeInQty { get; set; }

        /// <summary>
        /// The WPF Media color members have no getter. Only LineColor and TextColor, typed
        /// System.Drawing.Color, can be read.
        /// </summary>
        System.Windows.Media.Color LineColorMedia { set; }
        System.Drawing.Color LineColor { get; set; }
        System.Windows.Media.Color TextColorMedia { set; }
        System.Drawing.Color TextColor { get; set; }
        string TextFormat { get; set; }

        ChartLabel AxisLabel { get; set; }
        Font TextFont { get; set; }

        System.Drawing.Drawing2D.DashStyle LineStyle { get; set; }

        bool IsLimitOrStop { get; set; }
        bool OneCancelsTheOtherFlag { get; set; }
        bool IsMarketLevel { get; set; }

        /// <summary>
        /// IsMarketBuy and IsSlOrTp are get-only, unlike the settable IsBuy, IsSl and IsTp beside
        /// them.
        /// </summary>
        bool IsMarketBuy { get; }
        bool IsBuy { get; set; }

        OrderTypes InitialOrderType { get; set; }
        bool IsSlOrTp { get; }
        bool IsSl { get; set; }
        bool IsTp { get; set; }

        void Draw(NChartControl chartControl, BaseChart chart, System.Drawing.Graphics g, BaseDataModel dm);

        /// <summary>
        /// Needs the grid rectangle, stock chart and data model as well as the mouse point.
        /// IsLineUnderCursor takes only an array of view points.
        /// </summary>
        bool IsPtOnCloseButtonRect(NChartControl chartControl, StockChart stockChart, IStockChartDataModel stockDM, System.Drawing.Rectangle gridRect, System.Drawing.Point mousePt);

        bool IsLineUnderCursor(System.Drawing.Point[] arViewPt);

        bool CanDrag { get; }
        bool IsDrawCloseButton { get; set; }
    }
}
