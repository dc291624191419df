/*
 * Contract for a chart toolbar host. It has settable state properties for auto scroll, right
 * shift, chart type flags, online mode, cursor mode, template and visibility. Alongside them are
 * events that report changes or ask for actions such as order dialogs, screenshots, market depth
 * and other windows. It also has methods for zoom, printing, bitmap export and feed events.
 * Implementers raise the events, and subscribers act on them.
 */
using System;
using System.Windows.Input;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Settings.Templates;
using ZalraVo.Terminal.WPFNevronChart.API;

namespace ZalraVo.Terminal.PagesCollection.Shared
{
    public interface IToolBarControl
    {
        event Action<bool, bool> ZoomButtonsEnableChanged;
        event Action<CursorModes> CrossHairToolBarButtonCheckedChanged;
        event Action<bool> OnlineModeChanged;
        event Action<bool> AutoScrollChanged;
        event Action<bool> RightShiftChanged;
        event Action<bool, bool, bool, bool> ChartTypeChanged;
        event Action<string[]> CursorCandleChanged;
        event Action<string> PeriodChanged;
        /// <summary>
        /// The arguments are positional and unnamed, with the two decimals last, so handlers must
        /// agree on which decimal is which.
        /// </summary>
        event Action<string, bool, OrderSide, OrderType, decimal, decimal> CallOrderDialog;
        event Action<string> MakeScreenShot;
        event Action<string> OpenDepthOfMarketWnd;
        event Action<string> OpenBarChart;
        event Action<string> OpenTickChart;
        event Action<string> OpenTNS;
        event Action<Key> Chart_KeyUpEvent;
        event Action<string, bool, OneClickTradingModes> ChangeToOctModeRequest;
        event Action<string> ShowOctSettingsForSymbolRequest;

        event Action<ChartTemplate> ApplyTemplateToAllAction;
        event Action<ChartTemplate> SaveChartTemplateAction;
        event Action LoadChartTemplateAction;
        event Action<string> RemoveChartTemplateAction;
        event Action IndicatorsRestarted;
        /// <summary>
        /// This event has a Func type. Invoking it with several subscribers returns only the last
        /// subscriber's ChartTemplate, and with no subscribers it is null, so invoking it without a
        /// check throws.
        /// </summary>
        event Func<bool, ChartTemplate> GetLoadedChartTemplateFunc;

        void ToolBarPlusPressed();
        void ToolBarMinusPressed();

        bool ToolBarAutoScroll { get; set; }
        CursorModes CursorMode { get; set; }

        void UndoDeleteObject();
        void RemoveAllArrows();

        bool ToolBarShiftChartFromRight { get; set; }

        bool ToolBarBarChart { get; set; }
        bool ToolBarStockChart { get; set; }
        bool ToolBarLineChart { get; set; }
        bool ToolBarAreaChart { get; set; }

        bool OnlineMode { get; set; }
        bool ToolBarPlusEnabled { get; }
        bool ToolBarMinusEnabled { get; }

        System.Drawing.Bitmap ToBitmap();

        string LocalStoragePath { get; set; }

        ChartTemplate ChartProps { get; set; }

        string UniqueSymbolName { get; }
        string DisplaySymbolName { get; }

        void ClearSource();

        void PrintChart();
        void PrintPreviewChart();
        void PrintSetupChart();

        bool IsGetHistoryFromLocalFile { get; }

        void OptionsChanged();
        string Title { get; }

        /// <summary>
        /// Both properties are settable, so a host can swap the toolbar and the periodicity
        /// controller after construction.
        /// </summary>
        ToolBar.ToolBarControl LocalToolBar { get; set; }
        PeriodicityToolBarController PeriodicityTBController { get; set; }

        /// <summary>
        /// Its handler returns a string, so with several subscribers only the last result reaches
        /// the code that raises it.
        /// </summary>
        event NewOrderRequestHandler NewOrderRequest;
        /// <summary>
        /// The close, reset take profit and reset stop loss events share one handler type from
        /// OrderViewModel.
        /// </summary>
        event Core.ViewModels.OrderViewModel.CloseModifyOrderHandler CloseOrderPressed;
        event Core.ViewModels.OrderViewModel.CloseModifyOrderHandler ResetTakeProfitPressed;
        event Core.ViewModels.OrderViewModel.CloseModifyOrderHandler ResetStopLossPressed;
        event Core.ViewModels.OrderViewModel.ModifyOrderHandler ModifyOrderRequest;
        /// <summary>
        /// The modify dialog event and the three OCO link and unlink events share
        /// ShowModifyOrCloseOrderDialogHandler.
        /// </summary>
        event Core.ViewModels.OrderViewModel.ShowModifyOrCloseOrderDialogHandler ShowModifyOrderDialogRequest;
        event Core.ViewModels.OrderViewModel.ShowModifyOrCloseOrderDialogHandler LinkOcoOrderRequestEvent;
        event Core.ViewModels.OrderViewModel.ShowModifyOrCloseOrderDialogHandler UnlinkOcoOrderRequestEvent;
        event Core.ViewModels.OrderViewModel.ShowModifyOrCloseOrderDialogHandler UnlinkOcoAndDeleteOrderRequestEvent;

        bool ToolBarVisible { get; set; }
        bool IsFloating { get; set; }

        void OnFeedDisconnected();
        void OnDropSymbol(string symbolName);
        void UpdateTheme();
        void ChangeUpdateInterval(int interval);

        bool IsClosedByUser { get; set; }
    }

    /// <summary>
    /// The parameters are positional: the symbol name, the buy flag and the double-click flag, then
    /// volume before price, with a string returned.
    /// </summary>
    public delegate string NewOrderRequestHandler(string symbolName, bool isBuy, bool isDoubleClick, decimal volume, decimal price);
}
