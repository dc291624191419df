/*
 * Builds bar-chart pages and the docking panes that hold them, and supplies the option menu those
 * panes show. CreateBarsChart resolves a controller for the requested history source, reads the
 * symbol's price format and precision, picks a window name, creates a NevronStockPageControl and
 * routes its events to ClientLite handlers. The returned chart is not shown until
 * CreateBarsChartPage wraps it in a ContentPane and places it in a tab group. GetTradingParameters
 * is handed to every chart as a callback and builds an OctTemplate from the symbol and config.
 * DocContentOnOptionsMenuOpening replaces each pane's option menu with items chosen by pane
 * content and location.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using Infragistics.Windows.DockManager;
using System.Windows;
using System.Windows.Shell;
using WPFLocalizeExtension.Engine;
using WPFLocalizeExtension.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.ControlsLibrary.OctPanel.Models;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.Comparers;
using ZalraVo.Terminal.Core.ViewModels;
using ZalraVo.Terminal.DataModel.Extensions;
using ZalraVo.Terminal.Misc;
using ZalraVo.Terminal.Misc.Converters;
using ZalraVo.Terminal.Misc.Extensions;
using ZalraVo.Terminal.Misc.Helpers;
using ZalraVo.Terminal.PagesCollection;
using ZalraVo.Terminal.PagesCollection.Shared;
using ZalraVo.Terminal.Settings;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.Settings.Profiles;
using ZalraVo.Terminal.Settings.Templates;
using ZalraVo.Terminal.Settings.Templates.ShapeTemplates;
using ZalraVo.Terminal.WPFNevronChart;
using ZalraVo.Terminal.WPFNevronChart.API;

namespace ZalraVo.Terminal
{
    partial class ClientLite
    {
        /// <summary>
        /// Only period, isAddViewLine, chartProps, name and the storage arguments are optional; a
        /// non-empty name overrides the generated window name.
        /// </summary>
        private ZalraVo.Terminal.PagesCollection.NevronStockPageControl CreateBarsChart(string uniqueSymbolName, string displaySymbolName, bool isDisplayNameEmpty, DateTime startTime, bool isOnline, BarPeriod period = BarPeriod.UNDEF, bool isAddViewLine = false, ChartTemplate chartProps = null, string name = null, string localStoragePath = "", HistoryStorageType localStorageType = HistoryStorageType.Ntfs)
        {
            // Every later lookup in this method, including the symbol, goes through the controller
            // returned for this storage path and type, not necessarily _controller.
            var controller = GetController(localStoragePath, localStorageType);

            // A null or empty path gives an empty suffix; any other path adds the local history
            // suffix to the title.
            var localHistoryTitle = string.IsNullOrEmpty(localStoragePath) ? string.Empty : ", local history";

            // The symbol is dereferenced right away, so a null result here would throw a
            // NullReferenceException on the next line.
            var symbol = controller.GetSymbolsDataStorage().Get(uniqueSymbolName, true);
            var symbolDisplayFormat = symbol.PriceFormat;
            var symbolDigits = symbol.Precision;

            string uniqueName;
            // IsNullOrEmpty means an empty name is treated the same as no name, and the generated
            // name is used.
            if (!string.IsNullOrEmpty(name))
                uniqueName = name;
            else
                uniqueName = ProfileManager.GetWindowUniqueName(ProfileManager.BarChartWndPrefix, uniqueSymbolName);

            // The two callbacks are set in the initializer, so they are already in place when
            // SetTradingParameters runs below.
            var chart = new ZalraVo.Terminal.PagesCollection.NevronStockPageControl(controller, uniqueSymbolName, displaySymbolName, isDisplayNameEmpty, isOnline, symbolDisplayFormat, symbolDigits, period, startTime, isAddViewLine, chartProps, localStoragePath, uniqueName)
            {
                LocalHistoryTitle = localHistoryTitle,
                GetTradingParametersCallBack = GetTradingParameters,
                IsOrderCanBeLinkedToOcoCallBack = IsOrderCanBeLinkedToOcoPair
            };

            chart.SetTradingParameters();
            // CreateBarsChartPage copies chart.Name to the pane, so this value also names the
            // hosting pane.
            chart.Name = uniqueName;

            // Events are attached with +=, so running this wiring twice on one chart would call
            // each handler twice.
            chart.ChartTemplateChanged += OnChartPage_ChartTemplateChanged;
            chart.Chart_KeyUpEvent += ChartOnKeyUp;
            chart.AddObjectButtonClick += DrawObjectModeSelected;
            chart.RemoveAllArrowsButtonClick += RemoveAllArrowsModeSelected;
            chart.ShowMessageBox += ChartOnShowMessageBox;
            chart.ActivePaneChanged += OnActivePaneChanged;
            chart.CursorCandleChanged += ChartOnCursorCandleChanged;
            chart.ApplyTemplateToAllAction += ApplyTemplateToAllCharts;

            // Alert edits and default shape settings are handled by the same handlers the alerts
            // grid and shape tools use.
            chart.ModifyAlertEvent += OnAlertsGrid_ModifyAlert;
            chart.SaveShapeDefaultSettings += OnChart_SaveDefaultShape;

            // Template save, load and delete requests from the chart reuse the main menu template
            // handlers.
            chart.SaveChartTemplateAction += Menu_ChartSaveTemplateClick;
            chart.LoadChartTemplateAction += Menu_ChartLoadTemplateClick;
            chart.RemoveChartTemplateAction += ChartDeleteTemplateClick;
            chart.GetLoadedChartTemplateFunc += ChartOnGetLoadedChartTemplate;

            // Requests to open other windows for a symbol go to the same openers used elsewhere in
            // ClientLite.
            chart.CallOrderDialog += ActiveWindowWithToolBarcontrolOnCallOrderDialog;
            chart.MakeScreenShot += ActiveWindowWithToolBarcontrolOnMakeScreenShot;
            chart.OpenDepthOfMarketWnd += ActiveChartOnShowDepthOfMarketWnd;
            chart.OpenBarChart += OpenStockChartBySymbol;
            chart.OpenTickChart += OpenTickChartBySymbol;
            chart.OpenTNS += OpenTNSBySymbol;

            // One-click trading actions from the chart are routed to the shared OCT handlers.
            chart.ChangeToOctModeRequest += ActiveChart_OnChangeToOctModeRequest;
            chart.ShowOctSettingsForSymbolRequest += ActiveChart_OnShowOctSettingsForSymbolRequest;
            chart.NewOrderRequest += OCT_NewOrderRequest;
            chart.CloseOrderPressed += OCT_CloseOrder;
            chart.ResetStopLossPressed += OCT_ResetStopLoss;
            chart.ResetTakeProfitPressed += OCT_ResetTakeProfit;
            chart.ModifyOrderRequest += OCT_ModifyOrderRequest;

            // Order modify and OCO link or unlink requests reuse the orders grid handlers.
            chart.ShowModifyOrderDialogRequest += OnOrdersGrid_ModifyOrderPressedEvent;
            chart.LinkOcoOrderRequestEvent += OnLinkOcoOrderRequest;
            chart.UnlinkOcoOrderRequestEvent += OnOrdersGrid_UnlinkOcoEvent;
            chart.UnlinkOcoAndDeleteOrderRequestEvent += OnOrdersGrid_UnlinkOcoAndDeleteEvent;

            chart.PeriodicityTBController.PeriodictySelectedEvent += ToolBarPeriodicityController_PeriodictySelectedEvent;

            // The chart's own toolbar is wired through the same method used for other toolbars.
            SubscribeToToolBarEvents(chart.LocalToolBar);

            chart.ChangeSubscriptionDepth();

            // The interval is returned by ChangeChartsUpdateInterval and then applied to this
            // chart.
            var ms = ChangeChartsUpdateInterval(true);
            chart.ChangeUpdateInterval(ms);

            return chart;
        }
        /// <summary>
        /// Returns null when the symbol is not found in _controller's storage, so callers must
        /// handle a null template.
        /// </summary>
        public OctTemplate GetTradingParameters(string symbolName)
        {
            var symbol = _controller.GetSymbolsDataStorage().Get(symbolName, false);
            if (symbol == null)
                return null;

            decimal defVolume = 0;
            decimal[] arrVolumeToModel;
            decimal[] arrVolume;
            // symbolName is passed by ref, so the name given to GetLastSymbolName below is
            // whatever this call leaves in it.
            GetDefaultTradeParameters(ref symbolName, ref defVolume, out arrVolume, out arrVolumeToModel);
            var slippageProfile = Config.GetSlippageControlProfile(symbol);

            var octTemplate = new OctTemplate
            {
                Volume = defVolume,
                ArrVolume = arrVolume,
                MinTradeVolume = symbol.VolumeToLotQty((decimal)symbol.MinTradeVolume),
                MaxTradeVolume = symbol.VolumeToLotQty((decimal)symbol.MaxTradeVolume),
                TradeAmountStep = symbol.VolumeToLotQty((decimal)symbol.TradeAmountStep),
                IsEnabled = Config.IsOctEnabled,
                LastSymbolName = _controller.GetLastSymbolName(symbolName, true),
                ContractSize = symbol.ContractSize,
                VolumeFormat = symbol.VolumeFormat(),
                Digits = symbol.Precision,
                SymbolPriceFormat = symbol.PriceFormat,
                Symbol = symbol,
                SlippageType = slippageProfile.SlippageType,
                IsDefaultSlippageForMarket = slippageProfile.IsDefaultSlippageForMarket,
                SlippageForMarket = slippageProfile.SlippageForMarket
            };
            return octTemplate;
        }
        /// <summary>
        /// Placement order: the given tab group, else the tab group of the last content pane, else
        /// mainTabPane.
        /// </summary>
        ContentPane CreateBarsChartPage(NevronStockPageControl chart, bool activate = true, TabGroupPane tabGroupPane = null)
        {
            // WPF requires Name to be a valid identifier, so a chart name that is not one makes
            // this line throw ArgumentException. RemovePane takes the pane out of the layout when
            // it is closed.
            var pane = new ContentPane { Name = chart.Name, Content = chart, CloseAction = PaneCloseAction.RemovePane, AllowDocking = false };
            pane.SetHeaderWithUnderscope(chart.Title);
            // Stays false when no usable tab group is found, which sends the pane to mainTabPane.
            var atLeastOneTabGroupPaneExist = false;
            if (tabGroupPane == null)
            {
                var panes = dockingManager.GetContentPanes();
                if (panes != null && panes.Count > 0)
                {
                    // The last pane in the list is the one used, whatever its activation state. It
                    // is activated before the new pane is added next to it.
                    var lastActivePane = panes.LastOrDefault();
                    if (lastActivePane != null)
                    {
                        lastActivePane.Activate();
                        // A pane whose parent is not a TabGroupPane, such as a floating one,
                        // leaves this null and the fallback below applies.
                        tabGroupPane = lastActivePane.Parent as TabGroupPane;
                        if (tabGroupPane != null)
                        {
                            tabGroupPane.Items.Add(pane);
                            atLeastOneTabGroupPaneExist = true;
                        }
                    }
                }
            }
            else
            {
                tabGroupPane.Items.Add(pane);
                atLeastOneTabGroupPaneExist = true;
            }
            if (!atLeastOneTabGroupPaneExist)
            {
                mainTabPane.Items.Add(pane);
            }
            // Closing is raised before Closed, so OnBarPageControlClosing runs before
            // DocContentOnClosed.
            pane.ExecutedCommand += ContentPaneOnExecutedCommand;
            pane.OptionsMenuOpening += DocContentOnOptionsMenuOpening;
            pane.Closing += OnBarPageControlClosing;
            pane.Closed += DocContentOnClosed;

            // Callers can pass false to build a pane without moving focus to it.
            if (activate)
                pane.Activate();

            // Sets the help keyword that the Help helper associates with chart window panes.
            Help.SetKeyword(pane, "chartWindow");

            return pane;
        }
        /// <summary>
        /// Builds the whole option menu on each opening, so the items always reflect the pane's
        /// current location.
        /// </summary>
        void DocContentOnOptionsMenuOpening(object sender, Infragistics.Windows.DockManager.Events.PaneOptionsMenuOpeningEventArgs e)
        {
            var cp = e.Source as ContentPane;
            if (cp == null)
                return;

            // The library's default items are removed first, so only the items added below appear.
            e.Items.Clear();

            // One MenuItem style key is shared by every item. If no such style
            // exists, the items fall back to the default look.
            var style = typeof(MenuItem);

            // The Open submenu and its separator are added only when the pane holds a bar chart.
            var chart = cp.Content as NevronStockPageControl;
            if (chart != null)
            {
                var addIsolatedChart = new MenuItem();
                addIsolatedChart.Header = LocalizeDictionary.GetLocalizedString("Strings", "open", null);
                var OpenChartImage = new Image { Source = StringsResources.Icons.Open.ToBitmapSource() };
                addIsolatedChart.Icon = OpenChartImage;
                addIsolatedChart.SetResourceReference(StyleProperty, style);
                // Each submenu entry carries the chart's UniqueSymbolName in Tag, so its click
                // handler knows which symbol to open. The variable addNewOrder is reused for every
                // entry.
                var addNewOrder = new MenuItem();
                addNewOrder.Header = LocalizeDictionary.GetLocalizedString("Strings", "newOrder", null);
                // InputGestureText is display text only and does not bind the key.
                addNewOrder.InputGestureText = "F9";
                var NewOrderImage = new Image { Source = StringsResources.Icons.icon_neworder.ToBitmapSource() };
                addNewOrder.Icon = NewOrderImage;
                addNewOrder.Tag = chart.UniqueSymbolName;
                addNewOrder.Click += OnBarChartClickNewOrder;
                addNewOrder.SetResourceReference(StyleProperty, style);
                addIsolatedChart.Items.Add(addNewOrder);
                addNewOrder = new MenuItem();
                addNewOrder.Header = LocalizeDictionary.GetLocalizedString("Strings", "chartWindow", null);
                addNewOrder.Tag = chart.UniqueSymbolName;
                addNewOrder.Click += OnBarChartClickShowBarChart;
                addNewOrder.SetResourceReference(StyleProperty, style);
                addIsolatedChart.Items.Add(addNewOrder);
                addNewOrder = new MenuItem();
                addNewOrder.Header = LocalizeDictionary.GetLocalizedString("Strings", "tickChart", null);
                addNewOrder.Tag = chart.UniqueSymbolName;
                addNewOrder.Click += OnBarChartClickShowTickChart;
                addNewOrder.SetResourceReference(StyleProperty, style);
                addIsolatedChart.Items.Add(addNewOrder);
                addNewOrder = new MenuItem();
                addNewOrder.Header = LocalizeDictionary.GetLocalizedString("Strings", "tns", null);
                addNewOrder.Tag = chart.UniqueSymbolName;
                addNewOrder.Click += OnBarChartClickShowTNS;
                addNewOrder.SetResourceReference(StyleProperty, style);
                addIsolatedChart.Items.Add(addNewOrder);
                e.Items.Add(addIsolatedChart);

                e.Items.Add(new Separator());
            }

            // Close commands appear for any pane. Each lambda captures cp, so it acts on the pane
            // whose menu was opened.
            var closeContMenuItem = new MenuItem();
            closeContMenuItem.Header = LocalizeDictionary.GetLocalizedString("Strings", "close", null);
            closeContMenuItem.InputGestureText = "Ctrl+F4";
            closeContMenuItem.Click += (o, args) => CloseContentPaneByUser(cp);
            closeContMenuItem.SetResourceReference(StyleProperty, style);
            e.Items.Add(closeContMenuItem);

            closeContMenuItem = new MenuItem();
            closeContMenuItem.Header = LocalizeDictionary.GetLocalizedString("Strings", "closeAll", null);
            closeContMenuItem.InputGestureText = "Ctrl+W";
            closeContMenuItem.Click += (o, args) => CloseAllChartsByUser();
            closeContMenuItem.SetResourceReference(StyleProperty, style);
            e.Items.Add(closeContMenuItem);

            closeContMenuItem = new MenuItem();
            closeContMenuItem.Header = LocalizeDictionary.GetLocalizedString("Strings", "closeAllButThis", null);
            closeContMenuItem.Click += (o, args) => CloseAllButThisContentPaneByUser(cp);
            closeContMenuItem.SetResourceReference(StyleProperty, style);
            e.Items.Add(closeContMenuItem);

            e.Items.Add(new Separator());

            // A floating pane gets Attach; a pane in any other location gets Detach.
            if (cp.PaneLocation == PaneLocation.Floating)
            {
                closeContMenuItem = new MenuItem();
                closeContMenuItem.Header = LocalizeDictionary.GetLocalizedString("Strings", "attach", null);
                closeContMenuItem.Click += (o, args) => AttachContentPane(cp);
                closeContMenuItem.SetResourceReference(StyleProperty, style);
                e.Items.Add(closeContMenuItem);
            }
            else
            {
                closeContMenuItem = new MenuItem();
                closeContMenuItem.Header = LocalizeDictionary.GetLocalizedString("Strings", "detach", null);
                closeContMenuItem.Click += (o, args) => DetachContentPane(cp);
                closeContMenuItem.SetResourceReference(StyleProperty, style);
                e.Items.Add(closeContMenuItem);
            }

            // Attach All appears for every pane, whatever its location.
            closeContMenuItem = new MenuItem();
            closeContMenuItem.Header = LocalizeDictionary.GetLocalizedString("Strings", "attachAll", null);
            closeContMenuItem.InputGestureText = "Alt+R";
            closeContMenuItem.Click += AttachAllClick;
            closeContMenuItem.SetResourceReference(StyleProperty, style);
            e.Items.Add(closeContMenuItem);


            // Tab group moves are offered only for panes in the document area.
            if (cp.PaneLocation == PaneLocation.Document)
            {
                e.Items.Add(new Separator());

                closeContMenuItem = new MenuItem();
                closeContMenuItem.Header = LocalizeDictionary.GetLocalizedString("Strings", "moveToNewHorizontalTabGroup", null);
                closeContMenuItem.Click += (o, args) => ExecuteCommand(cp, ContentPaneCommands.MoveToNewHorizontalGroup);
                closeContMenuItem.SetResourceReference(StyleProperty, style);
                e.Items.Add(closeContMenuItem);

                closeContMenuItem = new MenuItem();
                closeContMenuItem.Header = LocalizeDictionary.GetLocalizedString("Strings", "moveToNewVerticalTabGroup", null);
                closeContMenuItem.Click += (o, args) => ExecuteCommand(cp, ContentPaneCommands.MoveToNewVerticalGroup);
                closeContMenuItem.SetResourceReference(StyleProperty, style);
                e.Items.Add(closeContMenuItem);

                closeContMenuItem = new MenuItem();
                closeContMenuItem.Header = LocalizeDictionary.GetLocalizedString("Strings", "moveToNextGroup", null);
                closeContMenuItem.Click += (o, args) => ExecuteCommand(cp, ContentPaneCommands.MoveToNextGroup);
                closeContMenuItem.SetResourceReference(StyleProperty, style);
                e.Items.Add(closeContMenuItem);

                closeContMenuItem = new MenuItem();
                closeContMenuItem.Header = LocalizeDictionary.GetLocalizedString("Strings", "moveToPreviousGroup", null);
                closeContMenuItem.Click += (o, args) => ExecuteCommand(cp, ContentPaneCommands.MoveToPreviousGroup);
                closeContMenuItem.SetResourceReference(StyleProperty, style);
                e.Items.Add(closeContMenuItem);
            }
        }
    }
}
