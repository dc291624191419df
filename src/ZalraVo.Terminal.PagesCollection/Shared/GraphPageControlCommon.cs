/*
 * Hosts a chart control in a WPF user control and connects it to the controller, which supplies
 * feed, trading, alert and symbol data. Controller events are subscribed or dropped through the
 * OnlineMode setter. Each handler filters the event to UniqueSymbolName, usually hops onto the
 * Dispatcher, and updates the chart's data model. Orders and net positions become horizontal
 * labeled lines in _nevronOrderLines, and alerts become chart alerts. User actions from the chart
 * and the context menu go the other way: they are re-raised as public events or callbacks that the
 * hosting page handles. Derived classes assign _chart and _nevronOrderLines and override the
 * virtual hooks, so most members here allow either to be null.
 */
using Infragistics.Windows.DockManager;
using Infragistics.Windows.DockManager.Events;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.ControlsLibrary.OctPanel;
using ZalraVo.Terminal.ControlsLibrary.OctPanel.Models;
using ZalraVo.Terminal.Core.ViewModels;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Misc;
using ZalraVo.Terminal.Misc.Extensions;
using ZalraVo.Terminal.PagesCollection.Extensions;
using ZalraVo.Terminal.PagesCollection.ToolBar;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.Settings.Templates;
using ZalraVo.Terminal.WPFNevronChart;
using ZalraVo.Terminal.WPFNevronChart.API;
using ZalraVo.Terminal.WPFNevronChart.Chart;
using ZalraVo.Terminal.WPFNevronChart.Model;
using ZalraVo.Terminal.TradeHistory.ViewModels;
using ZalraVo.Terminal.Common.Storages;
using ZalraVo.Terminal.Common.Reports;
using ZalraVo.Terminal.DataModel.Extensions;
using System.ComponentModel;
using System.IO.Packaging;
using System.Windows.Automation;
using ZalraVo.Terminal.Misc.Events;
using ZalraVo.Terminal.PagesCollection.Shared;
using System.Runtime.CompilerServices;
using StringsResources;
using WPFLocalizeExtension.Engine;
using WPFLocalizeExtension.Extensions;

namespace ZalraVo.Terminal.PagesCollection.Shared
{
	/// <summary>
	/// The Chart type argument is the concrete chart whose DataMdl, Annotations, colors and
	/// settings the handlers read. _chart stays null until a derived class assigns it. Most
	/// handlers and properties return early or fall back to a default while it is null.
	/// </summary>
	public class GraphPageControlCommon<Chart> : UserControl, IToolBarControl where Chart : IBaseChart
	{
		#region Variables

		/// <summary>
		/// Starts with an empty delegate, so SaveChartTemplateToSettings can call Invoke without a
		/// null check. Subscribers receive both the template that was replaced and the new one.
		/// </summary>
		public event EventHandler<ValueChangedEventArgs<ChartTemplate>> ChartTemplateChanged = delegate {};

		/// <summary>
		/// Supplied by the host. OnDefaultVolumesChanged calls it with UniqueSymbolName and reads
		/// ArrVolume and Volume from the returned template.
		/// </summary>
		public delegate OctTemplate GetTradingParametersCallBackHandler(string symbolName);

		public delegate bool IsOrderCanBeLinkedToOcoCallBackHandler(long orderId);

		/// <summary>
		/// Pseudo order id under which both the buy and the sell net position lines are stored. One
		/// RemoveOrderInfo or Activate call with -1 therefore acts on both lines together.
		/// </summary>
		private const long NetPositionOrderId = -1;

		private bool _toolBarVisible;

		/// <summary>
		/// Combined with ToolBarVisible in ChangeToolBarVisibility. The embedded toolbar shows only
		/// while both are true.
		/// </summary>
		protected bool _isFloating;

		/// <summary>
		/// Pairs each context menu item with the resource key used for its header.
		/// CreateContextMenu fills it.
		/// </summary>
		protected List<MenuItemAndHeader> _lstMiH;
		protected MenuItem _miOpen;
		protected MenuItem _miNewOrder;
		protected MenuItem _miOpenChart;
		protected MenuItem _miOpenTickChart;
		protected MenuItem _miDepthOfMarket;
		protected MenuItem _miOpenTNS;
		/// <summary>
		/// Shared by all instances. CreateMenuItem applies it to every item it builds whenever it
		/// is non-null.
		/// </summary>
		protected static Style _menuItemStyle;
		/// <summary>
		/// Holds the order, stop loss, take profit and net position lines, keyed by order id. It
		/// stays null until a derived class sets it, and callers check for null before they add,
		/// remove or activate lines.
		/// </summary>
		protected NevronOrdersGraphParameterLines _nevronOrderLines;

		/// <summary>
		/// Default format, replaced by the constructor and by RefreshSymbolProperties. It is passed
		/// as TextFormat to every price line drawn here.
		/// </summary>
		protected string _symbolFormat = "0.0000";
		/// <summary>
		/// Number of price decimals. GetSlTpProfit derives its points factor from it, for example 5
		/// gives 10^5 = 100000.
		/// </summary>
		protected int _precision = 5;
		/// <summary>
		/// Cached symbol. GetSymbolObj fills it lazily, and RefreshSymbolProperties and
		/// OnSymbolsUpdate overwrite it.
		/// </summary>
		private Symbol _symbol;

		/// <summary>
		/// These four fields and _mainController all refer to the same controller object, each seen
		/// through a different interface.
		/// </summary>
		protected readonly IFeedingData _feedDataCtl;
		protected readonly IFeeding _feedCtl;
		protected readonly IController _mainController;
		protected readonly ITradingData _tradeData;

		protected readonly NevronChartControl _nevronChartControl;

		protected Chart _chart;

		/// <summary>
		/// Backing field for OnlineMode. The setter forces it to false when the feed or trading
		/// interface is missing.
		/// </summary>
		protected bool _onlineMode;

		/// <summary>
		/// Serialises the batch rebuilds in UpdateOrdersInfo and UpdateNetPositions, so two
		/// rebuilds do not interleave their line updates.
		/// </summary>
		private readonly object ordersSyncLock = new object();

		#endregion Variables

		#region Constructors


		/// <summary>
		/// Creates the chart control and makes it this control's content. It attaches four chart
		/// events, which Reset later detaches, and stores the controller under each interface. It
		/// then embeds a toolbar, with some sections hidden, in the chart's toolbar grid.
		/// </summary>
		protected GraphPageControlCommon(IController controller, string uniqueSymbolName, string displaySymbolName, bool isDisplayNameEmpty, string symbolFormat, int precision, string localStoragePath)
		{
			_nevronChartControl = new NevronChartControl { HorizontalAlignment = HorizontalAlignment.Stretch, VerticalAlignment = VerticalAlignment.Stretch };
			AddChild(_nevronChartControl);

			_nevronChartControl.PrinterSettingsChanged += NevronChartControlOnPrinterSettingsChanged;
			_nevronChartControl.Chart_KeyUpEvent += ProcessChart_KeyUpEvent;
			_nevronChartControl.ShowOctSettingsForSymbolRequest += OnShowOctSettingsForSymbolRequest;
			_nevronChartControl.AlertChanged += OnAlertChanged;

			_feedCtl = controller;
			_mainController = controller;
			_feedDataCtl = controller;
			_tradeData = controller;
			UniqueSymbolName = uniqueSymbolName;
			DisplaySymbolName = displaySymbolName;
			IsDisplayNameEmpty = isDisplayNameEmpty;

			_symbolFormat = symbolFormat;
			_precision = precision;

			LocalStoragePath = localStoragePath;

			LocalToolBar = new ToolBarControl();
			LocalToolBar.HideSomeToolbars();
			LocalToolBar.historyToolBar.Visibility = Visibility.Collapsed;
			_nevronChartControl.grdToolBar.Children.Add(LocalToolBar);

			// Goes through the setter so that ChangeToolBarVisibility runs. Because _isFloating is
			// still false at this point, the toolbar ends up collapsed until the pane floats.
			ToolBarVisible = true;
		}

		#endregion Constructors

		#region Layout

		/// <summary>
		/// Runs when an alert line is moved on the chart. It finds the controller alert with the
		/// same Guid, copies the new condition price into it and sends it back through ModifyAlert.
		/// A Guid with no matching alert is ignored.
		/// </summary>
		private void OnAlertChanged(ChartAlert chartAlert)
		{
			var alert = _mainController.GetAlerts().FirstOrDefault(a => a.AlertGuid == chartAlert.AlertGuid);
			if (alert != null)
			{
				alert.ConditionPrice = chartAlert.ConditionPrice;
				_mainController.ModifyAlert(alert);
			}
		}

		private void OnShowOctSettingsForSymbolRequest(string symbolName)
		{
			ShowOctSettingsForSymbolRequest?.Invoke(symbolName);
		}

		/// <summary>
		/// This and the next four helpers only forward to host-supplied events. With no subscriber
		/// nothing happens, and GetLoadedChartTemplate returns null.
		/// </summary>
		protected void ApplyPropsToAllCharts(ChartTemplate chartProps)
		{
			ApplyTemplateToAllAction?.Invoke(chartProps);
		}

		protected void SaveChartTemplate(ChartTemplate chartTemplate)
		{
			SaveChartTemplateAction?.Invoke(chartTemplate);
		}

		protected void LoadChartTemplate()
		{
			LoadChartTemplateAction?.Invoke();
		}

		protected void RemoveChartTemplate(string templateName)
		{
			RemoveChartTemplateAction?.Invoke(templateName);
		}

		protected ChartTemplate GetLoadedChartTemplate(bool loadToAllChartsVisibility = true)
		{
			return GetLoadedChartTemplateFunc?.Invoke(loadToAllChartsVisibility);
		}

		private void ProcessChart_KeyUpEvent(Key key)
		{
			Chart_KeyUpEvent?.Invoke(key);
		}

		/// <summary>
		/// The following events are raised for the hosting page, mostly by forwarding methods
		/// further down. Each one carries this chart's state or its symbol name.
		/// </summary>
		public event Action<bool, bool> ZoomButtonsEnableChanged;

		public event Action<CursorModes> CrossHairToolBarButtonCheckedChanged;

		public event Action<bool> OnlineModeChanged;

		public event Action<bool> AutoScrollChanged;

		public event Action<bool> RightShiftChanged;

		public event Action<bool, bool, bool, bool> ChartTypeChanged;

		public event Action<string[]> CursorCandleChanged;

		public event Action<string> PeriodChanged;

		public event Action<string, bool, OrderSide, OrderType, decimal, decimal> CallOrderDialog;

		public event Action<string> MakeScreenShot;

		public event Action<string> OpenDepthOfMarketWnd;

		public event Action<string> OpenBarChart;

		public event Action<string> OpenTickChart;

		public event Action<string> OpenTNS;

		public event Action<Key> Chart_KeyUpEvent;

		public event Action<string, bool, OneClickTradingModes> ChangeToOctModeRequest;

		public event Action<string> ShowOctSettingsForSymbolRequest;

		public event Action<ChartTemplate> ApplyTemplateToAllAction;

		public event Action<ChartTemplate> SaveChartTemplateAction;

		public event Action LoadChartTemplateAction;

		public event Action<string> RemoveChartTemplateAction;

		/// <summary>
		/// Declared as a Func event. If several handlers are attached, only the value returned by
		/// the last one reaches GetLoadedChartTemplate.
		/// </summary>
		public event Func<bool, ChartTemplate> GetLoadedChartTemplateFunc;

		public event Action IndicatorsRestarted;

		#region OCT callbacks

		/// <summary>
		/// One-click-trading actions on the chart arrive in the OCT_ methods below. The methods
		/// pass them on to the host through these events, and the host performs the order
		/// operations.
		/// </summary>
		public event NewOrderRequestHandler NewOrderRequest;
		public event OrderViewModel.CloseModifyOrderHandler CloseOrderPressed;
		public event OrderViewModel.CloseModifyOrderHandler ResetTakeProfitPressed;
		public event OrderViewModel.CloseModifyOrderHandler ResetStopLossPressed;
		public event OrderViewModel.ModifyOrderHandler ModifyOrderRequest;
		public event OrderViewModel.ShowModifyOrCloseOrderDialogHandler ShowModifyOrderDialogRequest;
		public event OrderViewModel.ShowModifyOrCloseOrderDialogHandler LinkOcoOrderRequestEvent;
		public event OrderViewModel.ShowModifyOrCloseOrderDialogHandler UnlinkOcoOrderRequestEvent;
		public event OrderViewModel.ShowModifyOrCloseOrderDialogHandler UnlinkOcoAndDeleteOrderRequestEvent;

		public GetTradingParametersCallBackHandler GetTradingParametersCallBack { get; set; }
		public IsOrderCanBeLinkedToOcoCallBackHandler IsOrderCanBeLinkedToOcoCallBack { get; set; }

		/// <summary>
		/// Returns whatever the host's handler returns, or null when no handler is attached. The
		/// event receives UniqueSymbolName as its symbol.
		/// </summary>
		protected string OCT_NewOrderRequest(string symbolName, bool isBuy, bool isDoubleClick, decimal volume, decimal price)
		{
			return NewOrderRequest?.Invoke(UniqueSymbolName, isBuy, isDoubleClick, volume, price);
		}

		protected void OCT_CloseOrderPressed(Order order, bool isDblCkick)
		{
			CloseOrderPressed?.Invoke(order, isDblCkick);
		}

		protected void OCT_ResetTakeProfitPressed(Order order, bool isDblCkick)
		{
			ResetTakeProfitPressed?.Invoke(order, isDblCkick);
		}

		protected void OCT_ResetStopLossPressed(Order order, bool isDblCkick)
		{
			ResetStopLossPressed?.Invoke(order, isDblCkick);
		}

		protected void ChangeOctMode(bool isOctVisible, OneClickTradingModes octMode)
		{
			ChangeToOctModeRequest?.Invoke(UniqueSymbolName, isOctVisible, octMode);
		}

		protected void OCT_ModifyOrderRequest(Order order, double newValue, bool isPendingPrice, bool isSl, bool isTp, bool isMoveSlTpAtOnce)
		{
			ModifyOrderRequest?.Invoke(order, newValue, isPendingPrice, isSl, isTp, isMoveSlTpAtOnce);
		}

		protected void OCT_ShowModifyOrderDialogRequest(Order order)
		{
			ShowModifyOrderDialogRequest?.Invoke(order);
		}

		protected void OCT_LinkOcoOrderRequest(Order order)
		{
			LinkOcoOrderRequestEvent?.Invoke(order);
		}

		protected void OCT_UnlinkOcoOrderRequest(Order order)
		{
			UnlinkOcoOrderRequestEvent?.Invoke(order);
		}

		protected void OCT_UnlinkOcoAndDeleteOrderRequest(Order order)
		{
			UnlinkOcoAndDeleteOrderRequestEvent?.Invoke(order);
		}
		
		#endregion OCT callbacks

		/// <summary>
		/// Default no-op. Derived charts override the toolbar hooks they support.
		/// </summary>
		public virtual void ToolBarPlusPressed()
		{
		}

		public virtual void ToolBarMinusPressed()
		{
		}

		/// <summary>
		/// Detaches only the four chart-control handlers attached in the constructor. Controller
		/// subscriptions are dropped separately, by setting OnlineMode to false.
		/// </summary>
		public virtual void Reset()
		{
			if (_nevronChartControl != null)
			{
				_nevronChartControl.PrinterSettingsChanged -= NevronChartControlOnPrinterSettingsChanged;
				_nevronChartControl.Chart_KeyUpEvent -= ProcessChart_KeyUpEvent;
				_nevronChartControl.ShowOctSettingsForSymbolRequest -= OnShowOctSettingsForSymbolRequest;
				_nevronChartControl.AlertChanged -= OnAlertChanged;
			}
		}

		/// <summary>
		/// This toolbar property and the chart-type properties below read false and ignore writes
		/// unless a derived chart overrides them.
		/// </summary>
		public virtual bool ToolBarAutoScroll
		{
			get => false; set { }
		}

		/// <summary>
		/// Reads Cursor when the chart or its settings are missing. Writing routes through the
		/// chart's own toolbar-button handler, so the chart state and its button stay in step, and
		/// does nothing while _chart is null.
		/// </summary>
		public CursorModes CursorMode
		{
			get => _chart?.ChartSettings?.CursorMode ?? CursorModes.Cursor;
			set { _chart?.CursorToolBarButtonCheckChange(value); }
		}

		public virtual bool ToolBarShiftChartFromRight
		{
			get => false; set { }
		}

		public virtual bool ToolBarBarChart
		{
			get => false; set { }
		}

		public virtual bool ToolBarStockChart
		{
			get => false; set { }
		}

		public virtual bool ToolBarLineChart
		{
			get => false; set { }
		}

		public virtual bool ToolBarAreaChart
		{
			get => false; set { }
		}

		public virtual void UndoDeleteObject()
		{
		}

		public virtual void RemoveAllArrows()
		{
		}

		public virtual bool ToolBarPlusEnabled => false;

		public virtual bool ToolBarMinusEnabled => false;

		public bool ToolBarVisible
		{
			get => _toolBarVisible;
			set { _toolBarVisible = value; ChangeToolBarVisibility(); }
		}

		public bool IsDisplayNameEmpty { get; set; }

		public ToolBarControl LocalToolBar { get; set; }

		public PeriodicityToolBarController PeriodicityTBController { get; set; }

		public bool IsFloating
		{
			get => _isFloating;
			set { _isFloating = value; ChangeToolBarVisibility(); }
		}

		/// <summary>
		/// For example, a floating pane with ToolBarVisible true shows the toolbar. A docked pane
		/// hides it whatever ToolBarVisible says.
		/// </summary>
		protected void ChangeToolBarVisibility()
		{
			LocalToolBar.Visibility = IsFloating && ToolBarVisible ? Visibility.Visible : Visibility.Collapsed;
		}

		#region ContextMenu

		public virtual void OnFeedDisconnected()
		{
		}

		public bool IsClosedByUser { get; set; }

		/// <summary>
		/// Builds the menu items and records each one with its header key. Open gets no click
		/// handler and serves as a submenu for new order, chart, tick chart and time-and-sales.
		/// </summary>
		protected virtual void CreateContextMenu()
		{
			_lstMiH = new List<MenuItemAndHeader>();

			_miOpen = CreateMenuItem("open", StringsResources.Icons.Open.ToBitmapSource(), null);
			_lstMiH.Add(new MenuItemAndHeader {Mi = _miOpen, Header = "open"});

			_miNewOrder = CreateMenuItem("newOrder", StringsResources.Icons.icon_neworder.ToBitmapSource(), MiNewOrderOnClick, false, "F9");
			_lstMiH.Add(new MenuItemAndHeader { Mi = _miNewOrder, Header = "newOrder" });

			_miOpenChart = CreateMenuItem("chartWindow", null, MiOpenChartClick);
			_lstMiH.Add(new MenuItemAndHeader { Mi = _miOpenChart, Header = "chartWindow" });

			_miOpenTickChart = CreateMenuItem("tickChart", null, MiOpenTickChartClick);
			_lstMiH.Add(new MenuItemAndHeader { Mi = _miOpenTickChart, Header = "tickChart" });

			_miDepthOfMarket = CreateMenuItem("depthOfMarket", StringsResources.Icons.icon_depth_of_market.ToBitmapSource(), MiDepthOfMarketClick, false, "Alt+B");
			_lstMiH.Add(new MenuItemAndHeader { Mi = _miDepthOfMarket, Header = "depthOfMarket" });

			_miOpenTNS = CreateMenuItem("tns", null, MiOpenTnsClick);
			_lstMiH.Add(new MenuItemAndHeader { Mi = _miOpenTNS, Header = "tns" });

			_miOpen.Items.Add(_miNewOrder);
			_miOpen.Items.Add(_miOpenChart);
			_miOpen.Items.Add(_miOpenTickChart);
			_miOpen.Items.Add(_miOpenTNS);
		}

		/// <summary>
		/// The menu path always asks for a market buy dialog, not pending, with zero price and zero
		/// volume. The host's CallOrderDialog handler decides what to prefill.
		/// </summary>
		private void MiNewOrderOnClick(object sender, RoutedEventArgs routedEventArgs)
		{
			NevronChartControlOnCallOrderDialog(UniqueSymbolName, false, OrderSide.Buy, OrderType.Market, 0, 0);
		}

		private void MiOpenChartClick(object sender, RoutedEventArgs routedEventArgs)
		{
			OpenBarChart?.Invoke(UniqueSymbolName);
		}

		private void MiOpenTickChartClick(object sender, RoutedEventArgs routedEventArgs)
		{
			OpenTickChart?.Invoke(UniqueSymbolName);
		}

		private void MiDepthOfMarketClick(object sender, RoutedEventArgs routedEventArgs)
		{
			OpenDepthOfMarketWnd?.Invoke(UniqueSymbolName);
		}

		private void MiOpenTnsClick(object sender, RoutedEventArgs routedEventArgs)
		{
			OpenTNS?.Invoke(UniqueSymbolName);
		}

		/// <summary>
		/// The header is looked up in the "Strings" resource dictionary unless getLocalizedString
		/// is false, in which case the key is used as the text. An empty key leaves the header
		/// unset. The bitmap is wrapped in an Image, optionally styled. The shared _menuItemStyle
		/// and the optional name are applied last.
		/// </summary>
		protected static MenuItem CreateMenuItem(string strDictItem, BitmapSource bmpSrc = null, RoutedEventHandler onClickDelegate = null, bool isCheckable = false, string inputGestureText = null, bool getLocalizedString = true, string itemName = null, Style imageStyle = null)
		{
			var newMenuItem = new MenuItem { IsCheckable = isCheckable };

			if (!string.IsNullOrEmpty(strDictItem))
				newMenuItem.Header = getLocalizedString ? LocalizeDictionary.GetLocalizedString("Strings", strDictItem, null) : strDictItem;

			if (onClickDelegate != null)
				newMenuItem.Click += onClickDelegate;

			if (!string.IsNullOrEmpty(inputGestureText))
				newMenuItem.InputGestureText = inputGestureText;

			if (bmpSrc != null)
			{
				var img = new Image { Source = bmpSrc };
				
				if (imageStyle != null)
					img.Style = imageStyle;

				newMenuItem.Icon = img;
			}

			if (_menuItemStyle != null)
				newMenuItem.Style = _menuItemStyle;

			if (!string.IsNullOrEmpty(itemName))
				newMenuItem.Name = itemName;

			return newMenuItem;
		}

		protected static void InitResourceDictionary()
		{
		}

		#endregion ContextMenu

		public string UniqueSymbolName { get; protected set; }

		public string DisplaySymbolName { get; protected set; }

		/// <summary>
		/// True only when the controller is available and its symbol storage returns a symbol for
		/// UniqueSymbolName.
		/// </summary>
		protected bool SymbolIsAvailable
		{
			get
			{
				var ctrl = _feedCtl as IController;

				if (ctrl != null)
				{
					var symbol = ctrl.GetSymbolsDataStorage()?.Get(UniqueSymbolName);
					return symbol != null;
				}
				return false;
			}
		}

		/// <summary>
		/// Returns an empty list when the symbol is unknown. Any exception thrown while building
		/// the rows is swallowed and also gives an empty list.
		/// </summary>
		protected List<ToolTipRow> SymbolToolTipRows
		{
			get
			{
				try
				{
					var ctrl = _feedCtl as IController;
					if (ctrl != null)
					{
						var symbol = ctrl.GetSymbolsDataStorage()?.Get(UniqueSymbolName);
						if (symbol != null)
						{
							var sessionInfo = ctrl.GetTradeSessionInfo()?.LatestSessionInfo;
							return symbol.SymbolSessionStatusToolTipRows(sessionInfo);
						}
					}
				}
				catch
				{
				}
				return new List<ToolTipRow>();
			}
		}

		/// <summary>
		/// Builds the tooltip lines for a stop loss or take profit dragged to slTpPrice. Lines are
		/// added only when an account exists. The first line shows the profit in the configured
		/// display mode, and a second line shows the distance in points. An exception anywhere is
		/// swallowed, so the result can hold zero, one or two lines.
		/// </summary>
		protected SlTpProfit GetSlTpProfit(long orderId, decimal slTpPrice)
		{
			var slTpInfoData = new SlTpProfit();

			try
			{
				var acc = _mainController.GetAccountInfo();
				if (acc == null)
					return slTpInfoData;

				var profitLossDisplayMode = Config.Instance.Trading.ProfitLossDisplayMode;

				// The controller's read lock is held only for the order lookup. All later
				// arithmetic works on the retrieved order.
				_mainController.GetLockRoot().ReadLock();
				var ord = _mainController.GetOrderData(orderId);
				_mainController.GetLockRoot().ReadUnlock();

				// For example, precision 5 gives 100000, so a difference of 0.0050 is 500 points.
				var pipFactor = Math.Pow(10, _precision);
				// The sign is flipped for sells, so a gain is positive for every side in every
				// mode.
				var priceDif = ord.Side == OrderSide.Buy ? slTpPrice - ord.Price.Value : ord.Price.Value - slTpPrice;
				string pointsInfoLine;

				switch (profitLossDisplayMode)
				{
					// Passes amount × price difference as Volume, in the symbol's profit currency,
					// with conversion to the balance currency. GetAssetRates receives the rate as
					// a one-element sequence, and the code then reads assetRate.Profit from the
					// same object.
					case ProfitLossDisplayMode.InDepositCurrency:
						var assetRate = new AssetRate
						{
							UniqueSymbolName = ord.Symbol.UniqueName,
							CalculateProfit = true,
							ConvertXToZ = false,
							Currency = ord.Symbol.ProfitCurrency,
							RateToAsset = acc.BalanceCurrency,
							Volume = (double)(ord.Amount * priceDif)
						};

						_mainController.GetAssetRates(assetRate.Yield());

						var slTp = (decimal)assetRate.Profit;

						var balCur = $"{slTp.ToString(Currency.GetFormatByPrecision(acc.BalanceCurrencyPrecision), CultureInfo.InvariantCulture)} {acc.BalanceCurrency}";
						slTpInfoData.InfoLines.Add($"{LocalizeDictionary.GetLocalizedString("Strings", "profit", null)}: {balCur}");
						break;
					case ProfitLossDisplayMode.InPercent:
						// Example for a buy at 1.1000 with target 1.1050: 1.1050 / 1.1000 − 1 ≈
						// 0.004545, × 100 = 0.4545, floored to 2 places gives 0.45%.
						var percent = ord.Side == OrderSide.Buy ? (slTpPrice / ord.Price.Value) - 1 : 1 - (slTpPrice / ord.Price.Value);
						percent = RoundingTools.Floor(percent * 100, 2);
						slTpInfoData.InfoLines.Add($"{LocalizeDictionary.GetLocalizedString("Strings", "profit", null)}: {percent}%");
						break;
					case ProfitLossDisplayMode.InPoints:
						// Shows amount × price difference in the profit currency, formatted with
						// the balance currency's precision. For example, amount 10000 × 0.0050 =
						// 50.
						var profitInAsset = ord.Amount * priceDif;
						var asset = $"{profitInAsset.ToString(Currency.GetFormatByPrecision(acc.BalanceCurrencyPrecision), CultureInfo.InvariantCulture)} {ord.Symbol.ProfitCurrency}";
						slTpInfoData.InfoLines.Add($"{LocalizeDictionary.GetLocalizedString("Strings", "profit", null)}: {asset}");
						break;
				}

				// Added for every mode. With the 1.1000 to 1.1050 buy and precision 5: 0.0050 ×
				// 100000 = 500. A sell with the same prices gives −500.
				pointsInfoLine = Math.Round(priceDif * (decimal)pipFactor).ToString(CultureInfo.InvariantCulture);
				slTpInfoData.InfoLines.Add($"{LocalizeDictionary.GetLocalizedString("Strings", "points", null)}: {pointsInfoLine}");
			}
			catch
			{
			}
			return slTpInfoData;
		}

		/// <summary>
		/// False when the controller is unavailable. Otherwise the controller decides for
		/// UniqueSymbolName.
		/// </summary>
		protected bool IsLastSymbol
		{
			get
			{
				var ctrl = _feedCtl as IController;
				return ctrl != null && ctrl.GetIsLastSymbol(UniqueSymbolName);
			}
		}

		/// <summary>
		/// Falls back to Enabled when the controller or the symbol is not found.
		/// </summary>
		protected TradingMode SymbolTradingMode
		{
			get
			{
				var ctrl = _feedCtl as IController;
				if (ctrl != null)
				{
					var symbol = ctrl.GetSymbolsDataStorage()?.Get(UniqueSymbolName);
					if (symbol != null)
					{
						return symbol.TradingMode; 
					}
				}
				return TradingMode.Enabled;
			}
		}

		/// <summary>
		/// Caches the first lookup. If the symbol is not found, the null result is not cached, and
		/// the next call looks it up again.
		/// </summary>
		protected Symbol GetSymbolObj()
		{
			if (_symbol == null)
			{
				var ctrl = _feedCtl as IController;
				_symbol = ctrl?.GetSymbolsDataStorage().Get(UniqueSymbolName);
			}
			return _symbol;
		}


		/// <summary>
		/// Determines whether history should be loaded from local storage or not.
		/// Default value: False.
		/// </summary>
		public bool IsGetHistoryFromLocalFile => !string.IsNullOrEmpty(LocalStoragePath);


		/// <summary>
		/// Full path to local stored history file.
		/// </summary>
		public string LocalStoragePath { get; set; }

		/// <summary>
		/// Looks the symbol up by name, also trying display names when IsDisplayNameEmpty is false.
		/// If that fails, it scans every stored symbol for a matching DisplayName and adopts that
		/// symbol's unique name. If nothing matches it uses Symbol.Default, which leaves
		/// DisplaySymbolName unchanged but still supplies the format and precision.
		/// </summary>
		protected void RefreshSymbolProperties(string uniqueSymbolName)
		{
			UniqueSymbolName = uniqueSymbolName;

			var ctrl = _feedCtl as IController;

			if (ctrl != null)
			{
				var attemptByDisplayName = !IsDisplayNameEmpty;

				var symbol = ctrl.GetSymbolsDataStorage().Get(uniqueSymbolName, attemptByDisplayName);

				if (symbol == null)
				{
					// This second pass lets a display name passed in as uniqueSymbolName resolve
					// to the real symbol. UniqueSymbolName is then rewritten to the symbol's
					// unique name.
					symbol = _mainController.GetSymbolsDataStorage().Values.OfType<Symbol>().FirstOrDefault(s => s.DisplayName == uniqueSymbolName);

					if (symbol != null)
						UniqueSymbolName = symbol.UniqueName;
					else
						symbol = Symbol.Default;
				}

				if (symbol != Symbol.Default)
					DisplaySymbolName = symbol.DisplayName;

				_symbolFormat = symbol.PriceFormat;
				_precision = symbol.Precision;
				_symbol = symbol;
			}
		}

		/// <summary>
		/// The bitmap comes straight from the embedded chart control.
		/// </summary>
		public System.Drawing.Bitmap ToBitmap()
		{
			return _nevronChartControl.ToBitmap();
		}

		public virtual string Title => string.Empty;

		public string LocalHistoryTitle { get; set; }

		/// <summary>
		/// The getter returns a clone, so callers can edit it without changing the chart, and
		/// returns null before charts exist. The setter stores a clone of the value, resets the
		/// data model and raises ChartTemplateChanged with the old and new templates. A null value
		/// or a missing chart is ignored.
		/// </summary>
		public ChartTemplate ChartProps
		{
			get { return _nevronChartControl?.Charts != null ? (ChartTemplate)_nevronChartControl.Charts.ChartProps.Clone() : null; }
			set
			{
				if (_chart != null && value != null)
				{
					var oldTemplate = _nevronChartControl.Charts.ChartProps;
					_nevronChartControl.Charts.ChartProps = (ChartTemplate)value.Clone();
					_chart.UpdateDataModel(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
					SaveChartTemplateToSettings(oldTemplate, value);
				}
			}
		}

		/// <summary>
		/// Write-only twin of the ChartProps setter that also refreshes the chart control.
		/// ChartTemplateChanged receives the caller's object, not the stored clone.
		/// </summary>
		public ChartTemplate AllChartsProps
		{
			set
			{
				if (_chart != null && value != null)
				{
					var oldTemplate = _nevronChartControl.Charts.ChartProps;
					_nevronChartControl.Charts.ChartProps = (ChartTemplate)value.Clone();
					_chart.UpdateDataModel(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
					_nevronChartControl.RefreshChartControl();
					SaveChartTemplateToSettings(oldTemplate, value);
				}
			}
		}

		protected void SaveChartTemplateToSettings(ChartTemplate oldTemplate, ChartTemplate newTemplate)
		{
			ChartTemplateChanged.Invoke(this, new ValueChangedEventArgs<ChartTemplate>(oldTemplate, newTemplate));
		}

		/// <summary>
		/// Every controller subscription is removed first and is added back only when the new value
		/// is true. Setting true twice therefore leaves one registration per handler, not two.
		/// OnlineModeChanged reports the value actually stored, which is false when the trading or
		/// feed interface is missing.
		/// </summary>
		public virtual bool OnlineMode
		{
			get { return _onlineMode; }
			set
			{
				_onlineMode = value;

				if (_feedDataCtl == null || _tradeData == null)
				{
					_onlineMode = false;
				}
				else
				{
					_tradeData.UnsubscribeOnOrdersUpdate(OnOrdersChangedEventReceived);
					_tradeData.UnsubscribeOnNetPositionsUpdate(OnTradingNetPositionsUpdate);
					_mainController.UnsubscribeOnExecutionReport(OnExecutionReportReceived);
					_mainController.UnsubscribeOnVolumeInLotsChanged(OnVolumeInLotsChanged);
					_mainController.UnsubscribeOnConnectionStatusUpdate(OnConnectionStatusChanged);
					_mainController.UnsubscribeOnDefaultVolumesChanged(OnDefaultVolumesChanged);
					_mainController.UnsubscribeOnOctSettingsChanging(OnOctSettingsChanged);
					_mainController.UnsubscribeOnAlertsUpdate(OnAlertsUpdate);
					// Both the regular and the service alert streams feed the same OnAlertsUpdate
					// handler.
					_mainController.UnsubscribeOnServiceAlertsUpdate(OnAlertsUpdate);
					_mainController.UnsubscribeOnSymbolsUpdate(OnSymbolsUpdate);
					_mainController.UnsubscribeOnSlippageControlProfileChanged(OnSlippageControlProfileChanged);
					_mainController.UnsubscribeOnThemeChanging(OnThemeChanging);
					_mainController.UnsubscribeOnAccountInfo(OnAccountInfo);
					_mainController.UnsubscribeOnTradeSessionUpdate(OnTradeSessionUpdate);
					_mainController.UnsubscribeOnLevel2DepthChanged(OnLevel2DepthChanged);
					_mainController.UnsubscribeOnSymbolSentimentsEvent(OnSymbolSentiments);
					_mainController.UnsubscribeOnSplitEvent(OnSplitEvent);

					if (_onlineMode)
					{
						// Subscribe calls mirror the Unsubscribe list above one for one. A handler
						// added to one list needs the matching entry in the other.
						_tradeData.SubscribeOnOrdersUpdate(OnOrdersChangedEventReceived);
						_tradeData.SubscribeOnNetPositionsUpdate(OnTradingNetPositionsUpdate);
						_mainController.SubscribeOnExecutionReport(OnExecutionReportReceived);
						_mainController.SubscribeOnVolumeInLotsChanged(OnVolumeInLotsChanged);
						_mainController.SubscribeOnConnectionStatusUpdate(OnConnectionStatusChanged);
						_mainController.SubscribeOnDefaultVolumesChanged(OnDefaultVolumesChanged);
						_mainController.SubscribeOnOctSettingsChanging(OnOctSettingsChanged);
						_mainController.SubscribeOnAlertsUpdate(OnAlertsUpdate);
						_mainController.SubscribeOnServiceAlertsUpdate(OnAlertsUpdate);
						_mainController.SubscribeOnSymbolsUpdate(OnSymbolsUpdate);
						_mainController.SubscribeOnSlippageControlProfileChanged(OnSlippageControlProfileChanged);
						_mainController.SubscribeOnThemeChanging(OnThemeChanging);
						_mainController.SubscribeOnAccountInfo(OnAccountInfo);
						_mainController.SubscribeOnTradeSessionUpdate(OnTradeSessionUpdate);
						_mainController.SubscribeOnLevel2DepthChanged(OnLevel2DepthChanged);
						_mainController.SubscribeOnSymbolSentimentsEvent(OnSymbolSentiments);
						_mainController.SubscribeOnSplitEvent(OnSplitEvent);
					}
				}

				if (OnlineModeChanged != null)
					OnlineModeChanged(_onlineMode);
			}
		}

		private void OnThemeChanging(object sender, EventArgs e)
		{
			_nevronChartControl?.InitToolTip();
		}

		/// <summary>
		/// Reports for other symbols are dropped. Only a stock chart data model has the
		/// one-click-trading model that consumes them.
		/// </summary>
		private void OnExecutionReportReceived(ExecutionReport executionReport)
		{
			if (executionReport.Order.Symbol?.UniqueName != UniqueSymbolName)
				return;

			var stockChart = _chart.DataMdl as StockChartDataModel;
			if (stockChart != null)
				stockChart.OctMdl.ExecutionReportReceived(executionReport);
		}

		public virtual void UpdateLanguage()
		{
			(_chart.DataMdl as StockChartDataModel)?.OctMdl.UpdateSymbol();
		}

		#endregion Layout

		#region Events


		/// <summary>
		/// Add and Change redraw the matching orders. Remove and RemoveAll delete lines by order
		/// id. Orders for other symbols are skipped. The data model is updated once after the whole
		/// batch, even when nothing matched.
		/// </summary>
		private void OnOrdersChangedEventReceived(List<ItemsUpdatedEventArgs<Order>> lstArgs)
		{
			if (_chart != null)
			{
				foreach (ItemsUpdatedEventArgs<Order> args in lstArgs)
				{
					switch (args.Action)
					{
						case UpdateAction.Add:
						case UpdateAction.Change:
							if (args.NewItems != null)
							{
								foreach (Order ord in args.NewItems.Where(o => o.Symbol?.UniqueName == UniqueSymbolName))
									UpdateOrderInfo(ord);
							}
							break;
						case UpdateAction.Remove:
						case UpdateAction.RemoveAll:

							if (args.OldItems != null)
							{
								foreach (Order ord in args.OldItems.Where(o => o.Symbol?.UniqueName == UniqueSymbolName))
									RemoveOrderInfo(ord.OrderId);
							}
							break;
					}
				}
				_chart.UpdateDataModel();
			}
		}

		/// <summary>
		/// Remove acts only on positions for this symbol, while RemoveAll clears the net position
		/// lines unconditionally. The chart is only flagged as needing an update, and the redraw
		/// happens later.
		/// </summary>
		private void OnTradingNetPositionsUpdate(List<ItemsUpdatedEventArgs<NetPosition>> lstPos)
		{
			if (_chart == null)
				return;

			bool isUpdated = false;
			
			foreach (ItemsUpdatedEventArgs<NetPosition> args in lstPos)
			{
				switch (args.Action)
				{
					case UpdateAction.Add:
					case UpdateAction.Change:
						foreach (NetPosition ord in args.NewItems)
						{
							if (ord.Symbol.UniqueName != UniqueSymbolName)
								continue;

							UpdateNetPosition(ord);
							isUpdated = true;
						}
						break;

					case UpdateAction.Remove:
						foreach (NetPosition ord in args.OldItems)
						{
							if (ord.Symbol.UniqueName != UniqueSymbolName)
								continue;

							RemoveOrderInfo(NetPositionOrderId);
							isUpdated = true;
						}
						break;

					case UpdateAction.RemoveAll:
						RemoveOrderInfo(NetPositionOrderId);
						isUpdated = true;
						break;
				}
			}

			if (isUpdated)
				_chart.DataMdl.NeedToUpdateChart = true;
		}

		/// <summary>
		/// Existing net position lines are removed first, so a position that shrinks to one side
		/// leaves no stale line. For example, buy volume 2 with a price and sell volume 0 draws
		/// only the buy line. Both lines are activated together at the end.
		/// </summary>
		private void UpdateNetPosition(NetPosition position)
		{
			if (_nevronOrderLines == null)
				return;

			RemoveOrderInfo(NetPositionOrderId);

			if (position.BuyVolume > 0 && position.BuyPrice.HasValue)
			{
				string ttLabel = DynamicLabeledLine.GetNetPositionOrderText(true, position.Symbol.VolumeToLotQtyFormatString(position.BuyVolume));

				AddDynamicLabeledLine((double)position.BuyPrice.Value, position.BuyVolume, true, ttLabel, NevronOrdersGraphParameterLines.OrderLineParameterType.NetPositionBuy);
			}

			if (position.SellVolume > 0 && position.SellPrice.HasValue)
			{
				string ttLabel = DynamicLabeledLine.GetNetPositionOrderText(false, position.Symbol.VolumeToLotQtyFormatString(position.SellVolume));

				AddDynamicLabeledLine((double)position.SellPrice.Value, position.SellVolume, false, ttLabel, NevronOrdersGraphParameterLines.OrderLineParameterType.NetPositionSell);
			}

			_nevronOrderLines.Activate(NetPositionOrderId);
		}

		private void AddDynamicLabeledLine(double price, double volumeInQty, bool isBuy, string text,
			NevronOrdersGraphParameterLines.OrderLineParameterType lineParameterType)
		{
			// Only stock charts get a close button on market-level lines.
			var isDrawCloseButton = _chart != null && _chart is StockChart;
			var line = new DynamicLabeledLine(PositionLineType.Horizontal, price, text, NetPositionOrderId, isBuy)
			{
				VolumeInQty = volumeInQty,
				LineColorMedia = _chart.MarketLevelsColor,
				TextColorMedia = _chart.MarketLevelsColor,
				TextFormat = _symbolFormat,
				IsMarketLevel = true,
				IsShow = _chart.DataMdl.ShowTradeLevels,
				IsDrawCloseButton = isDrawCloseButton
			};

			_nevronOrderLines.AddLine(NetPositionOrderId, lineParameterType, line);
		}

		/// <summary>
		/// Lines are deactivated before removal for the given id. Removing -1 clears the net
		/// position lines.
		/// </summary>
		protected void RemoveOrderInfo(long orderId)
		{
			if (_nevronOrderLines != null)
			{
				_nevronOrderLines.DeActivate(orderId);
				_nevronOrderLines.Removelines(orderId);
			}
		}

		/// <summary>
		/// Draws the main price line for an order, plus take profit and stop loss lines when
		/// present, all under the order's id. For example, a new buy limit order with both a take
		/// profit and a stop loss gets three lines. isActivate false lets a batch caller activate
		/// everything once at the end.
		/// </summary>
		protected void UpdateOrderInfo(Order changedOrder, bool isActivate = true)
		{
			string line;
			double value;
			var isClosable = false;
			var isLimitOrStop = false;

			// && binds tighter than ||. The filled test therefore removes lines only for pending
			// or position orders, while a missing price, a second OTA order or an OBD order always
			// removes them.
			if (!changedOrder.Price.HasValue || changedOrder.Status == OrderStatus.Filled && (changedOrder.IsPending || changedOrder.IsPosition) || changedOrder.IsSecondOrderInOta || changedOrder.IsObd)
			{
				RemoveOrderInfo(changedOrder.OrderId);
				return;
			}
			// Orders in any status other than New keep whatever lines they already have. This
			// return comes before the removal below.
			if (changedOrder.Status != OrderStatus.New)
				return;

			RemoveOrderInfo(changedOrder.OrderId);

			line = string.Empty;

			// A stop-limit order is drawn at its stop price. If it has none, its lines stay
			// removed and nothing is drawn.
			if (changedOrder.Type == OrderType.StopLimit)
			{
				if (!changedOrder.StopPrice.HasValue)
					return;

				value = (double)changedOrder.StopPrice.Value;
			}
			else
			{
				value = (double)changedOrder.Price.Value;
			}

			// The close button is drawn only on stock charts and never on the first order of an
			// OTA pair.
			isClosable = _chart != null && _chart is StockChart && !changedOrder.IsFirstOrderInOta;

			var lotQtyFormat = changedOrder.Symbol.VolumeToLotQtyFormatString(changedOrder.Amount);
			// Pending orders get a dashed line and a pending label. Positions get a solid line. An
			// order that is neither keeps an empty label.
			if (changedOrder.IsPending)
			{
				line = DynamicLabeledLine.GetPendingOrderText(changedOrder.OrderId, changedOrder.Side == OrderSide.Buy, changedOrder.GetOrderType().ToString(), changedOrder.OneCancelsTheOtherFlag,
					changedOrder.IsLadder, changedOrder.IsFirstOrderInOta, lotQtyFormat);
				isLimitOrStop = true;
			}
			else if (changedOrder.IsPosition)
			{
				line = DynamicLabeledLine.GetPositionOrderText(changedOrder.OrderId, changedOrder.Side == OrderSide.Buy, lotQtyFormat);
			}

			if (_nevronOrderLines != null)
			{
				var ttLabel = new DynamicLabeledLine(PositionLineType.Horizontal, value, line, changedOrder.OrderId, changedOrder.Side == OrderSide.Buy)
				{
					VolumeInQty = (double)changedOrder.Amount,
					LineColorMedia = _chart.MarketLevelsColor,
					TextColorMedia = _chart.MarketLevelsColor,
					TextFormat = _symbolFormat,
					IsLimitOrStop = isLimitOrStop,
					InitialOrderType = changedOrder.GetOrderType().ToChartOrderType(),
					LineStyle = isLimitOrStop ? DashStyle.Dash : DashStyle.Solid,
					IsMarketLevel = true,
					OneCancelsTheOtherFlag = changedOrder.OneCancelsTheOtherFlag,
					IsLadder = changedOrder.IsLadder,
					IsShow = _chart.DataMdl.ShowTradeLevels,
					IsDrawCloseButton = isClosable,
				};

				_nevronOrderLines.AddLine(changedOrder.OrderId, NevronOrdersGraphParameterLines.OrderLineParameterType.Default, ttLabel);

				// A null or zero take profit draws no line, and stop-limit orders never get take
				// profit or stop loss lines. The take profit line uses the limit-level color and
				// is always dashed.
				if (changedOrder.TakeProfit != null && changedOrder.TakeProfit != 0 && changedOrder.Type != OrderType.StopLimit)
				{
					line = DynamicLabeledLine.GetTpSlOrderText(changedOrder.OrderId, changedOrder.Side == OrderSide.Buy, true, changedOrder.GetOrderType().ToChartOrderType());

					ttLabel = new DynamicLabeledLine(PositionLineType.Horizontal, (double)changedOrder.TakeProfit.Value, line, changedOrder.OrderId, false)
					{
						LineColorMedia = _chart.LimitLevelsColor,
						TextColorMedia = _chart.LimitLevelsColor,
						TextFormat = _symbolFormat,
						LineStyle = DashStyle.Dash,
						IsTp = true,
						IsShow = _chart.DataMdl.ShowTradeLevels,
						IsDrawCloseButton = isClosable
					};

					_nevronOrderLines.AddLine(changedOrder.OrderId, NevronOrdersGraphParameterLines.OrderLineParameterType.TakeProfit, ttLabel);
				}

				// The same rules as the take profit line apply, but the stop loss line uses the
				// stop-level color.
				if (changedOrder.StopLoss != null && changedOrder.StopLoss != 0 && changedOrder.Type != OrderType.StopLimit)
				{
					line = DynamicLabeledLine.GetTpSlOrderText(changedOrder.OrderId, changedOrder.Side == OrderSide.Buy, false, changedOrder.GetOrderType().ToChartOrderType());

					ttLabel = new DynamicLabeledLine(PositionLineType.Horizontal, (double)changedOrder.StopLoss.Value, line, changedOrder.OrderId, false)
					{
						LineColorMedia = _chart.StopLevelsColor,
						TextColorMedia = _chart.StopLevelsColor,
						TextFormat = _symbolFormat,
						LineStyle = DashStyle.Dash,
						IsSl = true,
						IsShow = _chart.DataMdl.ShowTradeLevels,
						IsDrawCloseButton = isClosable
					};

					_nevronOrderLines.AddLine(changedOrder.OrderId, NevronOrdersGraphParameterLines.OrderLineParameterType.StopLoss, ttLabel);
				}

				if (isActivate)
					_nevronOrderLines.Activate(changedOrder.OrderId);
			}
		}

		/// <summary>
		/// Clears every line, including net position lines. It then re-adds each order without
		/// activation under the sync lock, and activates the whole set once with a null id.
		/// </summary>
		protected void UpdateOrdersInfo(IEnumerable<Order> symbolOrders)
		{
			if (_nevronOrderLines != null)
				_nevronOrderLines.RemoveAllLines();

			lock (ordersSyncLock)
			{
				foreach (Order ord in symbolOrders)
					UpdateOrderInfo(ord, isActivate: false);
			}

			if (_nevronOrderLines != null)
				_nevronOrderLines.Activate(null);

			Console.WriteLine("Placed {0} orders", symbolOrders.Count());
		}

		protected void UpdateNetPositions(NetPosition symbolPosition)
		{
			lock (ordersSyncLock)
			{
				if (symbolPosition != null)
				{
					UpdateNetPosition(symbolPosition);
				}
			}
		}

		/// <summary>
		/// Takes a snapshot of this symbol's orders and net position under the trading read lock,
		/// then draws outside it. Net positions are drawn only on net-accounting accounts.
		/// SetTradingParameters runs even when no account is available.
		/// </summary>
		protected void UpdateOrders()
		{
			if (_tradeData != null)
			{
				var acc = _tradeData.GetAccountInfo();
				if (acc != null)
				{
					List<Order> ordersList;
					NetPosition np;

					_tradeData.GetLockRoot().ReadLock();
					ordersList = _tradeData.GetOrders().Where(o => o.Symbol?.UniqueName == UniqueSymbolName).ToList();
					np = UniqueSymbolName != null ? _tradeData.GetNetPositions().GetOrDefault(UniqueSymbolName) : null;
					_tradeData.GetLockRoot().ReadUnlock();

					UpdateOrdersInfo(ordersList);
					if (acc.AccountingType == AccountingType.Net)
						UpdateNetPositions(np);
				}

				SetTradingParameters();
			}
		}

		/// <summary>
		/// Copies only alerts that the chart can show and that belong to this symbol. An
		/// indicator-change alert is added only when its chart name equals Name, and it also goes
		/// into the indicators only when the name equals chartName.
		/// </summary>
		protected void UpdateAlerts(string chartName)
		{
			if (_mainController != null)
			{
				foreach (var alert in _mainController.GetAlerts())
				{
					if (alert.AlertType.ToChartAlertType() != ChartAlertType.Other && alert.UniqueSymbolName == UniqueSymbolName)
					{
						if (alert.AlertType == AlertType.ChartIndicatorChange && alert.AlertChartIndicatorChange?.ChartName != Name)
						{
							continue;
						}
						_chart.DataMdl.Alerts.AddReplace(alert.ToChartAlert());

						if (alert.AlertType == AlertType.ChartIndicatorChange
						    && alert.AlertChartIndicatorChange?.ChartName == chartName)
						{
							_chart.DataMdl.Indicators.AddReplaceAlert(alert);
						}
					}
				}
			}
		}

		/// <summary>
		/// Marshals onto the UI thread, reloads alerts for this chart's Name and then notifies the
		/// host.
		/// </summary>
		protected void OnIndicatorsRestarted()
		{
			Dispatcher.BeginInvoke(new Action(() =>
			{
				UpdateAlerts(Name);
				IndicatorsRestarted?.Invoke();
			}));
		}

		/// <summary>
		/// Trading parameters are refreshed only when the trading side connects, not when the feed
		/// side does.
		/// </summary>
		private void OnConnectionStatusChanged(object sender, ConnectionStatusEventArgs e)
		{
			Dispatcher.BeginInvoke(new Action(() =>
				{
					if (e.State == ConnectionState.Connected && e.EventSource == ClientSide.Trading)
					{
						SetTradingParameters();
					}
				}));
		}

		public virtual void SetTradingParameters()
		{
		}

		/// <summary>
		/// Lot-volume changes alter the line labels, so all order lines are rebuilt.
		/// </summary>
		private void OnVolumeInLotsChanged(object sender, EventArgs eventArgs)
		{
			UpdateOrders();
		}

		/// <summary>
		/// Applies only to this symbol and only to stock charts. A null template from the host
		/// leaves the volumes unchanged.
		/// </summary>
		private void OnDefaultVolumesChanged(object sender, DefaultVolumesEventArgs e)
		{
			if (e.UniqueSymbolName != UniqueSymbolName)
				return;

			var stockChart = _chart?.DataMdl as StockChartDataModel;

			if (stockChart != null)
			{
				var octTemplate = GetTradingParametersCallBack(UniqueSymbolName);
				if (octTemplate != null)
					stockChart.OctMdl.SetVolumes(octTemplate.ArrVolume, octTemplate.Volume);
			}
		}

		protected bool IsCashAccount
		{
			get
			{
				var acc = _mainController.GetAccountInfo();
				return acc != null && acc.AccountingType == AccountingType.Cash;
			}
		}

		/// <summary>
		/// A profile flagged as apply-to-all updates this chart even when it belongs to another
		/// symbol.
		/// </summary>
		private void OnOctSettingsChanged(object sender, SymbolProfileEventArgs e)
		{
			if (e.SymbolProfile.UniqueSymbolName == UniqueSymbolName || e.IsApplyToAll)
				(_chart?.DataMdl as StockChartDataModel)?.OctMdl.UpdateOctSettings(e.SymbolProfile);
		}

		/// <summary>
		/// Runs on the UI thread. When the controller is available, propChanged is always set, so
		/// every symbols update refreshes the header, the symbol properties and the chart.
		/// Exceptions inside are swallowed.
		/// </summary>
		private void OnSymbolsUpdate(SymbolListReport symbolsListReport)
		{
			if (symbolsListReport?.Symbols == null)
				return;

			Dispatcher.BeginInvoke(new Action(() =>
			{
				try
				{
					bool propChanged = false;
					bool chartRefreshNeeded = false;

					var ctrl = _feedCtl as IController;
					if (ctrl != null)
					{
						var symbol = ctrl.GetSymbolsDataStorage().Get(UniqueSymbolName);
						_symbol = symbol;
						if (symbol != null && DisplaySymbolName != symbol.DisplayName)
						{
							if (_chart?.DataMdl != null)
								_chart.DataMdl.DisplaySymbolName = symbol.DisplayName;	
						}

						RefreshSymbolProperties(UniqueSymbolName);
						SetContentPaneHeader();

						propChanged = true;
					}

					if (_chart?.Annotations != null)
						chartRefreshNeeded = _chart.Annotations.ChangeSymbolTradingMode(SymbolTradingMode);

					if (propChanged || chartRefreshNeeded)
						_chart.RefreshChartCtrl();
				}
				catch
				{
				}
			}), System.Windows.Threading.DispatcherPriority.Normal);
		}

		private void OnSlippageControlProfileChanged(object sender, SlippageControlProfileEventArgs e)
		{
			if (e == null || e.UniqueSymbolName != UniqueSymbolName)
				return;

			Dispatcher.BeginInvoke(new Action(() =>
			{
				(_chart.DataMdl as StockChartDataModel)?.OctMdl?.UpdateSlippage(e.SlippageControlProfile);
			}), System.Windows.Threading.DispatcherPriority.Normal);
		}

		/// <summary>
		/// Refreshes the one-click-trading model's account data. The cash-account flag is written
		/// only when it actually differs.
		/// </summary>
		private void OnAccountInfo(AccountInfo prevAccountInfo, AccountInfo accountInfo)
		{
			Dispatcher.BeginInvoke(new Action(() =>
			{
				var chart = _chart.DataMdl as StockChartDataModel;
				var octMdl = chart?.OctMdl;

				if (octMdl != null)
				{
					octMdl.UpdateAccountInfo();
					var accountCash = IsCashAccount;

					if (octMdl.IsCashAccount != accountCash)
						octMdl.IsCashAccount = accountCash;
				}
			}));
		}

		/// <summary>
		/// Bar generation defaults to enabled when the symbol or its status group is not found.
		/// ChangeSubscriptionDepth runs only when the flag flips. For example, if it was true and
		/// the group disables generation, it becomes false and the depth is recalculated once.
		/// </summary>
		private void OnTradeSessionUpdate(object sender, SessionInfoEventArgs e)
		{
			Dispatcher.BeginInvoke(new Action(() =>
			{
				var isBarGenerationEnabled = true;

				var ctrl = _feedCtl as IController;
				if (ctrl != null)
				{
					var symbol = ctrl.GetSymbolsDataStorage()?.Get(UniqueSymbolName);
					if (symbol != null)
					{
						var statusGr = e.Info?.StatusGroups?.Find(g => g.StatusGroupId == symbol.StatusGroupId);
						if (statusGr != null)
						{
							if (_chart.Annotations.ChangeSymbolSessionStatus(statusGr.DisabledFeatures.GetClientSymbolSessionStatus()))
								_chart.RefreshChartCtrl();
							isBarGenerationEnabled = statusGr.DisabledFeatures.IsBarGenerationEnabled(IsLastSymbol);
						}
					}
				}

				var stockChart = _chart.DataMdl as StockChartDataModel;

				if (stockChart != null)
				{
					var isChartUpdated = !(stockChart.IsEnableBarGeneration == isBarGenerationEnabled);
					stockChart.IsEnableBarGeneration = isBarGenerationEnabled;

					if (isChartUpdated)
						ChangeSubscriptionDepth();
				}
			}));
		}

		/// <summary>
		/// Returns null when the symbol, the session info or a matching status group is missing.
		/// </summary>
		protected StatusGroupInfo GetGraphSymbolStatusGroupInfo()
		{
			var ctrl = _mainController;
			if (ctrl != null)
			{
				var symbol = ctrl.GetSymbolsDataStorage()?.Get(UniqueSymbolName);
				if (symbol != null)
				{
					return ctrl.GetTradeSessionInfo()?.LatestSessionInfo?.StatusGroups?.Find(g => g.StatusGroupId == symbol.StatusGroupId);
				}
			}
			return null;
		}

		/// <summary>
		/// Add and Replace put qualifying alerts on the chart and into the indicators. An alert
		/// that no longer qualifies is removed by Guid if the chart still shows it. Remove deletes
		/// by Guid, and Reset clears everything. The data model is updated only when the chart's
		/// alert list changed, so clearing indicator alerts alone does not trigger an update.
		/// </summary>
		private void OnAlertsUpdate(NotifyCollectionChangedEventArgs e)
		{
			Dispatcher.BeginInvoke(new Action(() =>
			{
				if (_chart?.DataMdl == null)
					return;

				bool updateChart = false;
				Alert alert;

				switch (e.Action)
				{
					case NotifyCollectionChangedAction.Add:
					case NotifyCollectionChangedAction.Replace:
					{
						foreach (var newAlert in e.NewItems)
						{
							alert = (Alert)newAlert;
							if (alert != null)
							{
								var chartAlert = alert.AlertType.ToChartAlertType();
								var isIndicatorChanged = alert.AlertType == AlertType.ChartIndicatorChange && alert.AlertChartIndicatorChange?.ChartName == Name;
								if (chartAlert != ChartAlertType.Other && alert.UniqueSymbolName == UniqueSymbolName
								    && (alert.AlertType != AlertType.ChartIndicatorChange || isIndicatorChanged))
								{
									_chart.DataMdl.Alerts.AddReplace(alert.ToChartAlert());
									updateChart = true;

									_chart.DataMdl.Indicators.AddReplaceAlert(alert);
								}
								else
								{
									var oldAlert = _chart.DataMdl.Alerts.GetByGuid(alert.AlertGuid);
									if (oldAlert != null)
									{
										_chart.DataMdl.Alerts.Remove(oldAlert);
										updateChart = true;
										if (oldAlert.AlertType == ChartAlertType.ChartIndicatorChange)
										{
											_chart.DataMdl.Indicators.RemoveAlert(oldAlert);
										}
									}
								}
							}
						}
						break;
					}
					case NotifyCollectionChangedAction.Remove:
					{
						foreach (var oldAlert in e.OldItems)
						{
							alert = (Alert)oldAlert;
							var chartAlert = _chart.DataMdl.Alerts.GetByGuid(alert.AlertGuid);
							if (chartAlert != null)
							{
								_chart.DataMdl.Alerts.Remove(chartAlert);
								updateChart = true;

								if (alert.AlertType == AlertType.ChartIndicatorChange && alert.AlertChartIndicatorChange?.ChartName == Name)
								{
									_chart.DataMdl.Indicators.RemoveAlert(chartAlert);
								}
							}
						}
						break;
					}
					case NotifyCollectionChangedAction.Reset:
					{
						if (_chart.DataMdl.Alerts.Count > 0)
						{
							_chart.DataMdl.Alerts.Clear();
							updateChart = true;
						}

						if (_chart.DataMdl.Indicators.Count > 0)
						{
							_chart.DataMdl.Indicators.ClearAllAlerts();
						}

						break;
					}
				}

				if (updateChart)
					_chart.UpdateDataModel();
			}), System.Windows.Threading.DispatcherPriority.Normal);
		}

		#endregion Events

		#region Initialization

		/// <summary>
		/// Default no-op. Derived charts build the chart and assign _chart here.
		/// </summary>
		protected virtual void InitNevronGraph(BarPeriod period, ChartTemplate chartProps = null)
		{
		}

		/// <summary>
		/// These forwarders re-raise chart-control notifications as this control's public events.
		/// Each one does nothing when no subscriber is attached.
		/// </summary>
		protected void NevronChartOnZoomButtonsEnableChanged(bool isZoomMinusEnabled, bool isZoomPlusEnabled)
		{
			if (ZoomButtonsEnableChanged != null)
				ZoomButtonsEnableChanged(isZoomMinusEnabled, isZoomPlusEnabled);
		}

		protected void NevronChartOnCrossHairToolBarButtonCheckedChanged(CursorModes cursorMode)
		{
			if (CrossHairToolBarButtonCheckedChanged != null)
				CrossHairToolBarButtonCheckedChanged(cursorMode);
		}

		protected void NevronChartOnAutoScrollChanged(bool isChecked)
		{
			if (AutoScrollChanged != null)
				AutoScrollChanged(isChecked);
		}

		protected void NevronChartOnRightShiftChanged(bool isChecked)
		{
			if (RightShiftChanged != null)
				RightShiftChanged(isChecked);
		}

		protected void NevronChartOnChartTypeChanged(bool barIsChecked, bool stockIsChecked, bool lineIsChecked, bool areaIsChecked)
		{
			ChartTypeChanged?.Invoke(barIsChecked, stockIsChecked, lineIsChecked, areaIsChecked);
		}

		protected void NevronChartOnCursorCandleChanged(string[] strings)
		{
			if (CursorCandleChanged != null)
				CursorCandleChanged(strings);
		}

		/// <summary>
		/// A click on the chart activates the docking pane that hosts this control, when there is
		/// one.
		/// </summary>
		protected void NevronChartControlOnMouseLeftButtonClick()
		{
			var cp = Parent as Infragistics.Windows.DockManager.ContentPane;
			if (cp != null)
				cp.Activate();
		}

		protected void NevronChartControlOnPeriodChanged(string periodName)
		{
			if (PeriodChanged != null)
				PeriodChanged(periodName);
		}

		protected void NevronChartControlOnCallOrderDialog(string symbolName, bool isPendingOrder, OrderSide orderSide, OrderType orderType, decimal price, decimal volume)
		{
			CallOrderDialog?.Invoke(symbolName, isPendingOrder, orderSide, orderType, price, volume);
		}

		protected void NevronChartControlMakeScreenShot(string fileName)
		{
			MakeScreenShot?.Invoke(fileName);
		}

		/// <summary>
		/// Does nothing until the control sits inside a docking content pane.
		/// </summary>
		protected void SetContentPaneHeader()
		{
			var cp = Parent as Infragistics.Windows.DockManager.ContentPane;
			if (cp == null)
				return;

			cp.SetHeaderWithUnderscope(Title);
		}

		public virtual void ClearSource()
		{
		}

		#endregion Initialization

		/// <summary>
		/// A missing scroll-sensitivity setting falls back to 1.
		/// </summary>
		public virtual void OptionsChanged()
		{
			if (_chart != null && _chart.DataMdl != null)
			{
				_chart.DataMdl.ScrollSensitivity = Config.Instance.Chart.ScrollSensitivity ?? 1;
				_chart.UpdateDataModel();
			}
		}

		public virtual void ChangeSubscriptionDepth()
		{
		}

		/// <summary>
		/// Print, print preview and print setup all go through Print, so all three share the same
		/// configured printer, orientation and color settings.
		/// </summary>
		public void PrintChart()
		{
			Print((owner, printerSettings) => _nevronChartControl.PrintChart(owner, printerSettings));
		}

		public void PrintPreviewChart()
		{
			Print((owner, printerSettings) => _nevronChartControl.PrintPreviewChart(owner, printerSettings));
		}

		public void PrintSetupChart()
		{
			Print((owner, printerSettings) => _nevronChartControl.PrintSetupChart(owner, printerSettings));
		}

		/// <summary>
		/// Skipped until the chart has a data model. The color flag is pushed to the model before
		/// printing. The printer name is set only when one is configured, so otherwise the system
		/// default is used. Orientation defaults to portrait, and the dialog owner is the main
		/// window.
		/// </summary>
		private void Print(Action<Window, System.Drawing.Printing.PrinterSettings> f)
		{
			if (_nevronChartControl == null || _chart?.DataMdl == null)
				return;

			var isColor = Config.Instance.Chart.ColorPrint ?? false;
			_chart.DataMdl.IsColorPrint = isColor;

			var printerSettings = new System.Drawing.Printing.PrinterSettings();

			if (!string.IsNullOrEmpty(Config.Instance.Chart.PrinterName))
			{
				printerSettings.PrinterName = Config.Instance.Chart.PrinterName;
			}

			printerSettings.DefaultPageSettings.Landscape = Config.Instance.Chart.PageSettingsLandscape ?? false;

			f.Invoke(Application.Current.MainWindow, printerSettings);
		}

		/// <summary>
		/// Stores the printer and orientation chosen in the chart's dialog, so the next Print call
		/// starts from them.
		/// </summary>
		private void NevronChartControlOnPrinterSettingsChanged(string printerName, bool pageSettingsLandscape)
		{
			Config.Instance.Chart.PrinterName = printerName;
			Config.Instance.Chart.PageSettingsLandscape = pageSettingsLandscape;
		}

		/// <summary>
		/// Returns a clone of the live chart template when charts exist. Otherwise it uses the
		/// built-in default, falling back to a clone of the configured default template when that
		/// is null.
		/// </summary>
		protected ChartTemplate GetInitialChartProperties()
		{
			var chartTemplate = ChartTemplate.GetDefaultTemplate();

			if (_nevronChartControl?.Charts != null)
				return (ChartTemplate)_nevronChartControl.Charts.ChartProps.Clone();

			if (chartTemplate == null)
				chartTemplate = (ChartTemplate)Config.Instance.Chart.DefaultTemplate.Clone();

			return chartTemplate;
		}

		public virtual void OnDropSymbol(string symbolName)
		{
		}

		public virtual void UpdateTheme()
		{
		}

		/// <summary>
		/// Ignored until a chart exists.
		/// </summary>
		public void ChangeUpdateInterval(int interval)
		{
			if (_chart != null)
				_chart.UpdateInterval = interval;
		}

		/// <summary>
		/// Any level-2 depth change leads to a recalculation of the subscription depth.
		/// </summary>
		private void OnLevel2DepthChanged(object sender, Level2DepthEventArgs e)
		{
			ChangeSubscriptionDepth();
		}

		private void OnSymbolSentiments(object sender, EventArgs e)
		{
			var stockChart = _chart.DataMdl as StockChartDataModel;
			if (stockChart != null)
				stockChart.OctMdl.UpdateSentimentSlider();
		}

		/// <summary>
		/// Runs on the UI thread. The chart source is cleared only when the split lists this symbol
		/// among those it affects.
		/// </summary>
		private void OnSplitEvent(Split split)
		{
			Dispatcher?.BeginInvoke(new Action(() =>
			{
				var splittedSymbols = split.GetAffectedQHSymbols();
				if (splittedSymbols != null && splittedSymbols.Contains(UniqueSymbolName))
					ClearSource();
			}), System.Windows.Threading.DispatcherPriority.Normal);
		}

		/// <summary>
		/// Pairs a menu item with the resource key of its header, as recorded in _lstMiH.
		/// </summary>
		protected class MenuItemAndHeader
		{
			internal MenuItem Mi { get; set; }

			internal string Header { get; set; }
		}
	}
}
