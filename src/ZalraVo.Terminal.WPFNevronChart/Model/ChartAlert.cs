/*
 * Keeps one price alert for a chart window, draws its dashed line with a bell image, hit-tests
 * that line and builds its tooltip text. Line style is held in static fields shared by every
 * alert, and the colour depends only on whether the alert is an indicator-change alert. An alert
 * is drawn or hit only while it is enabled, is not a time-equals alert and has a price inside the
 * chart's current Y range. ActiveChartAlert copies an alert together with a cursor point, so the
 * price can be set from where the pointer is while the alert is being placed or dragged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Xml.Serialization;
using WPFLocalizeExtension.Engine;
using Nevron.Chart.WinForm;
using Nevron.GraphicsCore;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.WPFNevronChart.Chart;

namespace ZalraVo.Terminal.WPFNevronChart.Model
{
    public class ChartAlert
    {
        public ChartAlert()
        {

        }

        /// <summary>
        /// Copies every property of the given alert, so a copy can be edited without touching the
        /// stored alert.
        /// </summary>
        public ChartAlert(ChartAlert alert)
        {
            this.AlertGuid = alert.AlertGuid;
            this.AlertType = alert.AlertType;
            this.IsEnabled = alert.IsEnabled;
            this.ConditionPrice = alert.ConditionPrice;
            this.AlertCondition = alert.AlertCondition;
            this.AlertActions = alert.AlertActions;
            this.IndicatorAlertStr = alert.IndicatorAlertStr;
            this.WindowId = alert.WindowId;
            this.IndicatorGuid = alert.IndicatorGuid;
            this.LineId = alert.LineId;
        }

        #region Private members
        /// <summary>
        /// These static settings are shared by all alerts, so changing one restyles every alert
        /// line on the next draw.
        /// </summary>
        internal static Color QuoteAlertLineColor = Color.Red;
        internal static Color IndicatorAlertLineColor = Color.FromArgb(0, 153, 255);
        internal static float LineWidth = 1;
        internal static DashStyle LineDashStyle = DashStyle.Dash;
        internal Color LineColor => AlertType != ChartAlertType.ChartIndicatorChange ? QuoteAlertLineColor : IndicatorAlertLineColor;
        #endregion

        #region Props
        public string AlertGuid { get; set; }

        public ChartAlertType AlertType { get; set; }

        public bool IsEnabled { get; set; }

        public decimal ConditionPrice { get; set; }
        
        public ChartAlertConditions AlertCondition { get; set; }

        public ChartAlertActions AlertActions { get; set; }

        public string IndicatorAlertStr { get; set; }

        public int WindowId { get; set; }

        public string IndicatorGuid { get; set; }

        public string LineId { get; set; }

        /// <summary>
        /// Time-equals alerts have no price level, so they are never drawn, hit or given a tooltip,
        /// and disabled alerts are hidden as well.
        /// </summary>
        private bool IsAlertVisible => this.AlertCondition != ChartAlertConditions.TimeEquals && this.IsEnabled;
        #endregion

        #region Methods

        public void Draw(NChartControl chartControl, BaseChart chart, Graphics g, BaseDataModel dm, Rectangle gridRect, Image redBellBitmap, Image blueBellBitmap)
        {
            // Skipped when the price is outside the visible Y range, because converting it would
            // put the line outside the grid.
            if (IsAlertVisible == false || this.ConditionPrice < (decimal)chart.AxisRangeY.Begin || this.ConditionPrice > (decimal)chart.AxisRangeY.End)
                return;

            var image = AlertType == ChartAlertType.ChartIndicatorChange ? blueBellBitmap : redBellBitmap;
            // Only the Y of the converted point is needed, so X is passed as 0.
            CalcSubs.ConvertCoordsToView(chartControl, chart, new NVector2DD[] { new NVector2DD(0, (double)this.ConditionPrice) }, out Point[] arViewPt);

            using (var pen = new Pen(LineColor, LineWidth) { DashStyle = LineDashStyle })
            {
                using (var brush = new SolidBrush(LineColor))
                {
                    ChartLabel.DrawAlertLine(pen, brush, g, arViewPt[0], gridRect, image);
                }
            }
        }

        public bool IsAlertUnderCursor(Point[] arrPt, NChartControl chartControl, BaseChart chart, int chartId)
        {
            // Unlike Draw, this also requires the alert to belong to the window being tested.
            if (IsAlertVisible == false || this.ConditionPrice < (decimal)chart.AxisRangeY.Begin || this.ConditionPrice > (decimal)chart.AxisRangeY.End || this.WindowId != chartId)
                return false;

            var alertLineRightBorder = chart.GridRect.Right;
            var arViewPt = CalcSubs.ConvertPtToView(chartControl, chart, new NVector2DD((double)0, (double)this.ConditionPrice));

            // arrPt[0] and arrPt[1] act as the top-left and bottom-right of the cursor box. A hit
            // needs the alert's screen Y inside the box's vertical span and the box to overlap the
            // segment ending at the grid's right edge, AlertLineLength pixels long.
            return arrPt[0].Y <= arViewPt.Y && arViewPt.Y <= arrPt[1].Y && arrPt[1].X >= alertLineRightBorder - ChartLabel.AlertLineLength && arrPt[0].X <= alertLineRightBorder;
        }


        public string GetToolTip(string yLabelFormat)
        {
            if (IsAlertVisible)
            {
                // The invariant culture keeps the decimal separator the same as in the chart's Y
                // labels, whatever the user's locale is.
                var priceStr = this.ConditionPrice.ToString(yLabelFormat, CultureInfo.InvariantCulture);
                if (AlertType == ChartAlertType.ChartIndicatorChange)
                    return $@"{IndicatorAlertStr} {priceStr}{Environment.NewLine}{GetActionsString()}";

                // Quote alerts use the localized description of their condition as the prefix,
                // while indicator alerts use IndicatorAlertStr.
                return $@"{LocalizeDictionary.GetLocalizedString("Strings", this.AlertCondition.GetAttributeOfType<DescriptionAttribute>().Description, null)} {priceStr}{Environment.NewLine}{GetActionsString()}";
            }
            return string.Empty;
        }

        private string GetActionsString()
        {
            var actionsList = new List<string>();
            // AlertActions is treated as a set of flags: each defined action whose bits are all
            // set is listed, and None is left out so it is not listed for every alert. For
            // example, an alert with two action flags set gives their two localized names joined
            // as "A, B". No flags give an empty string.
            foreach (ChartAlertActions action in Enum.GetValues(typeof(ChartAlertActions)))
            {
                if (action != ChartAlertActions.None && ((this.AlertActions & action) == action))
                {
                    actionsList.Add(LocalizeDictionary.GetLocalizedString("Strings", action.GetAttributeOfType<DescriptionAttribute>().Description, null));
                }
            }
            return string.Join(", ", actionsList);
        }

        #endregion
    }

    public class ActiveChartAlert : ChartAlert
    {
        #region Props
        public Point CursorPt
        {
            get;
            set;
        }
        #endregion

        /// <summary>
        /// Keeps the cursor point in screen pixels. ConditionPrice stays the copied value until
        /// ConvertPtToPrice is called.
        /// </summary>
        public ActiveChartAlert(ChartAlert alert, Point pt) : base(alert)
        {
            this.CursorPt = pt;
        }

        #region Methods
        public void ConvertPtToPrice(NChartControl chartControl, BaseChart chart)
        {
            var pt = CalcSubs.ConvertPtToScale2D(chartControl, chart, CursorPt);
            // Rounds the price to the chart's label precision by formatting it and parsing it
            // back. For example, with a format of F2, a Y of 101.23456 becomes "101.23" and then
            // 101.23.
            this.ConditionPrice = (decimal)double.Parse(pt.Y.ToString(chart.YLabelFormat, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
        }

        public bool IsPtInGridRect(Rectangle gridRect)
        {
            // Checks only the vertical range, with both edges included, because an alert is a
            // horizontal level across the grid.
            return (CursorPt.Y >= gridRect.Top && CursorPt.Y <= gridRect.Bottom);
        }
        #endregion
    }

}
