/*
 * Defines the contract shared by the chart controls. It covers events for cursor mode, zoom-button
 * enablement and auto-scroll, color and font settings, the annotations layer and the data model,
 * zooming, and centering on a date. It also covers grid visibility, settings, restrictions and
 * template, and refreshing the data model.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Media;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Settings.Templates;
using ZalraVo.Terminal.WPFNevronChart.Chart;
using ZalraVo.Terminal.WPFNevronChart.Model;
using Color = System.Windows.Media.Color;

namespace ZalraVo.Terminal.WPFNevronChart.API
{
    public interface IBaseChart
    {
        event Action<CursorModes> EnableCrossHair;
        event Action<bool, bool> ZoomButtonsEnableChanged;
        event Action<bool> AutoScrollChanged;

        Func<double, string> VolumeToString { get; set; }
        /// <summary>
        /// BackChartColor, ForeColor and GridLineColor have no getter. Through the Color alias
        /// every color member here is a WPF Media color, while AxisLabelFont is a System.Drawing
        /// Font.
        /// </summary>
        Color BackChartColor { set; }
        Color BackAxesColor { get; set; }
        Color ForeColor { set; }
        Color GridLineColor { set; }
        Color MarketLevelsColor { get; set; }
        Color StopLevelsColor { get; set; }
        Color LimitLevelsColor { get; set; }

        Font AxisLabelFont { get; set; }

        IAnnotations Annotations { get; set; }
        BaseDataModel DataMdl { get; }
        bool HotKeyEnabled { get; set; }
        void FillChartWithDataTillAutoScrollPos();
        void MakeDateByCenter(DateTime centerDt);

        /// <summary>
        /// The bool picks the direction, named isZoomIn, and the call returns a ReceiveData value.
        /// </summary>
        ReceiveData Zoom(bool isZoomIn);
        void CursorToolBarButtonCheckChange(CursorModes cursorMode);

        void RefreshChartCtrl();

        void Clear();
        bool GetTimeByCenterScreen(out DateTime dtCenter);

        void NeedToUpdateGridVisibility(bool isVisible);

        CommonChartSettings ChartSettings { get; set; }
        ChartRestrictions Restrictions { get; set; }

        /// <summary>
        /// All three parameters are optional, so UpdateDataModel() passes null change args and
        /// false for both flags.
        /// </summary>
        void UpdateDataModel(NotifyCollectionChangedEventArgs e = null, bool fillChartWithDataTillAutoScrollPos = false, bool isNeedToUpdateXLabels = false);

        ZalraVo.Terminal.Settings.Templates.ChartTemplate ChartPropps { get; set; }

        bool ShowTradeLevels { get; set; }

        void UpdateColors(ZalraVo.Terminal.Settings.Templates.ChartColorScheme colorScheme);

        int UpdateInterval { get; set; }
    }
}
