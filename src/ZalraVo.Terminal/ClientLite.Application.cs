/*
 * Part of the main trading window, covering order, chart-drawing, quote-history and pane-closing
 * actions. It reuses a single floating modify-order pane and re-initialises it for each order, and
 * maps chart shape choices to a cursor mode plus a checked toolbar button. It places pending
 * orders, asking for confirmation first when one-click trading requires it. It runs the
 * quote-history dialog and opens a tick or bar chart from the result, keeping one controller per
 * local storage path until no open chart uses that path. It closes content panes, marking chart
 * panes as closed by the user before the Close command runs and then raising the IsFullModeEnabled
 * change.
 */
using ZalraVo.Terminal.Common.Interfaces;
using System.Windows;
using ZalraVo.Terminal.Common.BusinessObjects;
using System;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.News.Views;
using ZalraVo.Terminal.Misc.Extensions;
using Infragistics.Windows.DockManager;
using System.Collections.Generic;
using System.Windows.Controls;
using ZalraVo.Terminal.PagesCollection.OrderDialog;
using System.Linq;
using ZalraVo.Terminal.ViewModels;
using System.Globalization;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.DataModel.Extensions;
using ZalraVo.Terminal.Settings.Configs;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal
{
    public partial class ClientLite : Window
    {
        public PagesCollection.OrderDialog.ModifyOrderContentPane ModifyOrderPane
        {
            get
            {
                // Recomputed on every read: takes the main dock manager's panes in activation
                // order and returns the first modify-order pane, or null when none is open.
                var panes = mainDockingManager.GetPanes(PaneNavigationOrder.ActivationOrder);
                return panes.OfType<PagesCollection.OrderDialog.ModifyOrderContentPane>().FirstOrDefault();
            }
        }

        /// <summary>
        /// Reuses the modify-order pane found by ModifyOrderPane instead of adding another. The
        /// optional flags and newPrice (0 by default) are passed unchanged to Init, along with the
        /// controller and the window's callbacks.
        /// </summary>
        private void OpenModifyOrderWindow(Order order, bool isPendingPrice = false, bool isSl = false, bool isTp = false, decimal newPrice = 0, bool isSelectLinkOcoTab = false)
        {
            bool isAdd = false;
            ModifyOrderContentPane modifyOrderWindow;
            // A null result means no modify-order pane is open, so a new control and pane are
            // built and isAdd records that the pane must still be docked.
            if (ModifyOrderPane == null)
            {
                var modifyOrderControl = new ModifyOrderControl();
                modifyOrderWindow = new ModifyOrderContentPane(modifyOrderControl);
                isAdd = true;
            }
            else
            {
                modifyOrderWindow = ModifyOrderPane;
                // The existing pane's view finishes its current dialog, passing false, before Init
                // loads the new order into the same pane.
                modifyOrderWindow.View.FinishDialog(false);
            }

            // Init runs on both paths, so a new pane is filled before it is added to the dock
            // manager and a reused one is refilled in place.
            modifyOrderWindow.Init(order, _controller, GetDefaultTradeParameters, CheckTraderAvailability, OpenModifyOrderDlg, ViewModel.OnAddFundsRequested, isPendingPrice, isSl, isTp, newPrice, isSelectLinkOcoTab);

            // Only a newly created pane is wrapped in a SplitPane and added; a reused pane is
            // already in the dock manager. FloatingOnly makes the new split pane start as a
            // floating window.
            if (isAdd)
            {
                var splitPane = new SplitPane();
                splitPane.Panes.Add(modifyOrderWindow);
                XamDockManager.SetInitialLocation(splitPane, InitialPaneLocation.FloatingOnly);
                mainDockingManager.Panes.Add(splitPane);
            }

            // Activation happens on both paths, so a reused pane is brought forward as well.
            modifyOrderWindow.Activate();
        }

        private void DrawObjectModeSelected(Settings.Templates.ShapeTemplates.ShapeType shapeType)
        {
            // Clears every drawing button first, so only the button set in the matching case below
            // stays checked. A shape type with no case leaves all buttons unchecked and the cursor
            // mode unchanged.
            UncheckAllToolBarCursorButtons();

            // Each case sets the active chart's cursor mode and checks the toolbar flag for the
            // same shape. This method reads _activeWindowWithToolBarcontrol without the null check
            // used by the undo and remove-arrows handlers.
            switch (shapeType)
            {
                case Settings.Templates.ShapeTemplates.ShapeType.VerticalLine:
                    _activeWindowWithToolBarcontrol.CursorMode = WPFNevronChart.API.CursorModes.DrawVerticalLine;
                    _toolBarManager.DrawVerticalLineButtonIsChecked = true;
                    break;
                case Settings.Templates.ShapeTemplates.ShapeType.HorizontalLine:
                    _activeWindowWithToolBarcontrol.CursorMode = WPFNevronChart.API.CursorModes.DrawHorizontalLine;
                    _toolBarManager.DrawHorizontalLineButtonIsChecked = true;
                    break;
                case Settings.Templates.ShapeTemplates.ShapeType.TrendLine:
                    _activeWindowWithToolBarcontrol.CursorMode = WPFNevronChart.API.CursorModes.DrawTrendline;
                    _toolBarManager.DrawTrendlineButtonIsChecked = true;
                    break;
                case Settings.Templates.ShapeTemplates.ShapeType.TrendLineByAngle:
                    _activeWindowWithToolBarcontrol.CursorMode = WPFNevronChart.API.CursorModes.DrawTrendlineByAngle;
                    _toolBarManager.DrawTrendlineByAngleButtonIsChecked = true;
                    break;
                case Settings.Templates.ShapeTemplates.ShapeType.FibonacciChannel:
                    // FibonacciChannel checks the DrawFibonacciButtonIsChecked flag; no separately
                    // named channel flag is used.
                    _activeWindowWithToolBarcontrol.CursorMode = WPFNevronChart.API.CursorModes.DrawFibonacciChannel;
                    _toolBarManager.DrawFibonacciButtonIsChecked = true;
                    break;
                case Settings.Templates.ShapeTemplates.ShapeType.LinearRegressionChannel:
                    _activeWindowWithToolBarcontrol.CursorMode = WPFNevronChart.API.CursorModes.DrawLinearRegressionChannel;
                    _toolBarManager.DrawLinearRegressionButtonIsChecked = true;
                    break;
                case Settings.Templates.ShapeTemplates.ShapeType.EquidistantChannel:
                    _activeWindowWithToolBarcontrol.CursorMode = WPFNevronChart.API.CursorModes.DrawEquidistantChannel;
                    _toolBarManager.DrawEquidistantButtonIsChecked = true;
                    break;
                case Settings.Templates.ShapeTemplates.ShapeType.StandardDeviationChannel:
                    _activeWindowWithToolBarcontrol.CursorMode = WPFNevronChart.API.CursorModes.DrawStandardDeviationChannel;
                    _toolBarManager.DrawStandardDeviationButtonIsChecked = true;
                    break;
                case Settings.Templates.ShapeTemplates.ShapeType.Rectangle:
                    _activeWindowWithToolBarcontrol.CursorMode = WPFNevronChart.API.CursorModes.DrawRectangle;
                    _toolBarManager.DrawRectangleButtonIsChecked = true;
                    break;
                case Settings.Templates.ShapeTemplates.ShapeType.Triangle:
                    _activeWindowWithToolBarcontrol.CursorMode = WPFNevronChart.API.CursorModes.DrawTriangle;
                    _toolBarManager.DrawTriangleButtonIsChecked = true;
                    break;
                case Settings.Templates.ShapeTemplates.ShapeType.Ellipse:
                    _activeWindowWithToolBarcontrol.CursorMode = WPFNevronChart.API.CursorModes.DrawEllipse;
                    _toolBarManager.DrawEllipseButtonIsChecked = true;
                    break;
                case Settings.Templates.ShapeTemplates.ShapeType.ThumbsUp:
                    _activeWindowWithToolBarcontrol.CursorMode = WPFNevronChart.API.CursorModes.DrawThumbsUp;
                    _toolBarManager.DrawThumbsUpButtonIsChecked = true;
                    break;
                case Settings.Templates.ShapeTemplates.ShapeType.ThumbsDown:
                    _activeWindowWithToolBarcontrol.CursorMode = WPFNevronChart.API.CursorModes.DrawThumbsDown;
                    _toolBarManager.DrawThumbsDownButtonIsChecked = true;
                    break;
                case Settings.Templates.ShapeTemplates.ShapeType.ArrowUp:
                    _activeWindowWithToolBarcontrol.CursorMode = WPFNevronChart.API.CursorModes.DrawArrowUp;
                    _toolBarManager.DrawArrowUpButtonIsChecked = true;
                    break;
                case Settings.Templates.ShapeTemplates.ShapeType.ArrowDown:
                    _activeWindowWithToolBarcontrol.CursorMode = WPFNevronChart.API.CursorModes.DrawArrowDown;
                    _toolBarManager.DrawArrowDownButtonIsChecked = true;
                    break;
                case Settings.Templates.ShapeTemplates.ShapeType.StopSign:
                    _activeWindowWithToolBarcontrol.CursorMode = WPFNevronChart.API.CursorModes.DrawStopSign;
                    _toolBarManager.DrawStopSignButtonIsChecked = true;
                    break;
                case Settings.Templates.ShapeTemplates.ShapeType.CheckSign:
                    _activeWindowWithToolBarcontrol.CursorMode = WPFNevronChart.API.CursorModes.DrawCheckSign;
                    _toolBarManager.DrawCheckSignButtonIsChecked = true;
                    break;
                case Settings.Templates.ShapeTemplates.ShapeType.LeftPriceLabel:
                    _activeWindowWithToolBarcontrol.CursorMode = WPFNevronChart.API.CursorModes.DrawLeftPriceLabel;
                    _toolBarManager.DrawLeftPriceLabelButtonIsChecked = true;
                    break;
                case Settings.Templates.ShapeTemplates.ShapeType.RightPriceLabel:
                    _activeWindowWithToolBarcontrol.CursorMode = WPFNevronChart.API.CursorModes.DrawRightPriceLabel;
                    _toolBarManager.DrawRightPriceLabelButtonIsChecked = true;
                    break;
                case Settings.Templates.ShapeTemplates.ShapeType.AndrewsPitchfork:
                    _activeWindowWithToolBarcontrol.CursorMode = WPFNevronChart.API.CursorModes.DrawAndrewsPitchfork;
                    _toolBarManager.DrawAndrewsPitchforkButtonIsChecked = true;
                    break;
                case Settings.Templates.ShapeTemplates.ShapeType.CycleLines:
                    _activeWindowWithToolBarcontrol.CursorMode = WPFNevronChart.API.CursorModes.DrawCycleLines;
                    _toolBarManager.DrawCycleLinesButtonIsChecked = true;
                    break;
                case Settings.Templates.ShapeTemplates.ShapeType.Text:
                    _activeWindowWithToolBarcontrol.CursorMode = WPFNevronChart.API.CursorModes.DrawText;
                    _toolBarManager.DrawTextButtonIsChecked = true;
                    break;
                case Settings.Templates.ShapeTemplates.ShapeType.TextLabel:
                    _activeWindowWithToolBarcontrol.CursorMode = WPFNevronChart.API.CursorModes.DrawTextLabel;
                    _toolBarManager.DrawTextLabelButtonIsChecked = true;
                    break;
                case Settings.Templates.ShapeTemplates.ShapeType.FibonacciRetracement:
                    _activeWindowWithToolBarcontrol.CursorMode = WPFNevronChart.API.CursorModes.DrawFibonacciRetracement;
                    _toolBarManager.DrawFibonacciRetracementButtonIsChecked = true;
                    break;
                case Settings.Templates.ShapeTemplates.ShapeType.FibonacciTimeZones:
                    _activeWindowWithToolBarcontrol.CursorMode = WPFNevronChart.API.CursorModes.DrawFibonacciTimeZones;
                    _toolBarManager.DrawFibonacciTimeZonesButtonIsChecked = true;
                    break;
                case Settings.Templates.ShapeTemplates.ShapeType.FibonacciFan:
                    _activeWindowWithToolBarcontrol.CursorMode = WPFNevronChart.API.CursorModes.DrawFibonacciFan;
                    _toolBarManager.DrawFibonacciFanButtonIsChecked = true;
                    break;
                case Settings.Templates.ShapeTemplates.ShapeType.FibonacciArcs:
                    _activeWindowWithToolBarcontrol.CursorMode = WPFNevronChart.API.CursorModes.DrawFibonacciArcs;
                    _toolBarManager.DrawFibonacciArcsButtonIsChecked = true;
                    break;
                case Settings.Templates.ShapeTemplates.ShapeType.FibonacciExpansion:
                    _activeWindowWithToolBarcontrol.CursorMode = WPFNevronChart.API.CursorModes.DrawFibonacciExpansion;
                    _toolBarManager.DrawFibonacciExpansionButtonIsChecked = true;
                    break;
                case Settings.Templates.ShapeTemplates.ShapeType.GannLine:
                    _activeWindowWithToolBarcontrol.CursorMode = WPFNevronChart.API.CursorModes.DrawGannLine;
                    _toolBarManager.DrawGannLineButtonIsChecked = true;
                    break;
                case Settings.Templates.ShapeTemplates.ShapeType.GannFan:
                    _activeWindowWithToolBarcontrol.CursorMode = WPFNevronChart.API.CursorModes.DrawGannFan;
                    _toolBarManager.DrawGannFanButtonIsChecked = true;
                    break;
                case Settings.Templates.ShapeTemplates.ShapeType.GannGrid:
                    _activeWindowWithToolBarcontrol.CursorMode = WPFNevronChart.API.CursorModes.DrawGannGrid;
                    _toolBarManager.DrawGannGridButtonIsChecked = true;
                    break;
            }
        }

        private void OnChart_SaveDefaultShape(Settings.Templates.ShapeTemplates.BaseShapeTemplate shapeTemplate)
        {
            // The template is stored in the in-memory default shapes config before
            // SaveDefaultShapes runs, so the saved defaults include it.
            Config.Instance.DefaultShapesConfig.UpdateDefaultShape(shapeTemplate);
            Config.Instance.SaveDefaultShapes();
        }

        private void UndoDeleteChartObject()
        {
            // Does nothing when no chart with a toolbar is active.
            _activeWindowWithToolBarcontrol?.UndoDeleteObject();
        }

        private void RemoveAllArrowsModeSelected()
        {
            // Same guard as the undo handler: with no active chart the request is ignored.
            if (_activeWindowWithToolBarcontrol != null)
            {
                _activeWindowWithToolBarcontrol.RemoveAllArrows();
            }
        }

        private void ChartOnShowMessageBox(string text)
        {
            // The warning box is owned by this window and takes its title from the localized
            // "appTitle" string.
            MessageBox.Show(this, text, LocalizeDictionary.GetLocalizedString("Strings", "appTitle", null), MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        private void CreatePendingOrder(string uniqueSymbolName, OrderSide orderSide, OrderType orderType, decimal price, decimal volume)
        {
            // Looks up the symbol by its unique name, passing true as the second argument. The lot
            // quantity is converted to volume units only for the close-only check below; the order
            // request itself still receives the original volume.
            var symbol = _controller.GetSymbolsDataStorage().Get(uniqueSymbolName, true);
            var volumeLots = symbol.LotQtyToVolume(volume);
            bool isSymbolCloseOnly = _controller.CheckIsSymbolCloseOnlyModeForNewOrder(uniqueSymbolName, orderType, false, orderSide, volumeLots);

            // In confirmTradeRequest mode the user confirms before the availability check and the
            // request. In every other mode the availability check and request run straight away.
            switch (Config.OneClickTrading)
            {
                case OneClickTradingModes.confirmTradeRequest:
                    // When the disclaimer has to be shown, it is shown and the order is dropped;
                    // the user must start the action again.
                    if (NeedShowDisclaimer())
                    {
                        ShowDisclaimer();
                        return;
                    }
                    // The side and type are joined into one phrase, for example Buy and Limit give
                    // "Buy Limit". Volume uses the symbol's volume format in the invariant
                    // culture. The price uses the symbol's format, falling back to an
                    // invariant-culture ToString when that yields null.
                    var formatedString = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrAreYouSureToOpenNewOrder", null),
                        $"{orderSide} {orderType}", volume.ToString(symbol?.VolumeFormat(), CultureInfo.InvariantCulture), symbol?.DisplayName, symbol?.PriceToFormatString(price) ?? price.ToString(CultureInfo.InvariantCulture));

                    if (ConfirmTradeRequest(formatedString))
                    {
                        // A false result from the availability check, which also gets the
                        // close-only result computed above, ends the method without sending the
                        // request.
                        if (!CheckTraderAvailability(uniqueSymbolName, true, false,
                                                     checkIsCloseOnly: isSymbolCloseOnly))
                            return;

                        _octManager.PendingOrderRequest(uniqueSymbolName, orderSide, orderType, price, volume);
                    }
                    break;
                default:
                    {
                        if (!CheckTraderAvailability(uniqueSymbolName, true, false,
                                                     checkIsCloseOnly: isSymbolCloseOnly))
                            return;

                        _octManager.PendingOrderRequest(uniqueSymbolName, orderSide, orderType, price, volume);
                    }
                    break;
            }
        }

        #region Quote history request logic

        private void OnSelectIntervalButton_Click(object sender, RoutedEventArgs e)
        {
            // Server quote history: the dialog opens without a local storage path.
            OnQuoteHistoryButtonClick();
        }

        private void OnLocalQuoteHistoryButton_Click(object sender, RoutedEventArgs e)
        {
            // Local-file quote history: the dialog is given the stored local path and lets the
            // user change it.
            OnQuoteHistoryButtonClick(true);
        }

        private void OnQuoteHistoryButtonClick(bool isLocalQuoteHistory = false)
        {
            // The current time in the configured trade time kind is the dialog's starting date.
            var now = Common.TimeCommon.Now(Config.Instance.Trading.TradeTimeKind);
            var quoteHistoryDialog = new PagesCollection.DateRangeChooser(now, _controller?.GetSymbolsDataStorage(), isLocalQuoteHistory) { Owner = this };
            if (isLocalQuoteHistory)
            {
                quoteHistoryDialog.LocalStoragePath = Config.Instance.History.LocalQuoteHistoryPath;
            }

            // A periodicity on the toolbar makes the dialog default to bars with that period;
            // otherwise it defaults to ticks. Enum.Parse throws if the toolbar string is not a
            // BarPeriod name.
            if (_guiPeriodicityToolBarController.CurrentPeriodicity != null)
            {
                var periodicity = (BarPeriod)Enum.Parse(typeof(BarPeriod), _guiPeriodicityToolBarController.CurrentPeriodicity);

                quoteHistoryDialog.Period = periodicity.ToString();
                quoteHistoryDialog.DisplayAsBars = true;
            }
            else
            {
                quoteHistoryDialog.DisplayAsBars = false;
            }

            // Only server history loads the symbol list and preselects the symbol chosen in the
            // trading state.
            if (!isLocalQuoteHistory)
            {
                var symbols = _controller.GetSymbolsList();
                quoteHistoryDialog.SetSymbols(symbols);
                quoteHistoryDialog.SelectSymbol(Config.Instance.TradingState.SelectedSymbol);
            }
            // The dialog returns a nullable bool, and only true opens a chart; false or null
            // leaves the result unused.
            bool? result = quoteHistoryDialog.RunDiallog();

            // For server history the path stays empty and the storage type stays Ntfs, and both
            // are passed to the chart-opening calls.
            var localStoragePath = string.Empty;
            HistoryStorageType localStorageType = HistoryStorageType.Ntfs;
            //save
            if (isLocalQuoteHistory)
            {
                // The local path is written back to the config even when the dialog is cancelled,
                // so the next local-history dialog starts with the path last shown.
                Config.Instance.History.LocalQuoteHistoryPath = quoteHistoryDialog.LocalStoragePath;
                localStoragePath = quoteHistoryDialog.LocalStoragePath;
                localStorageType = quoteHistoryDialog.LocalStorageType;
            }

            if (result.HasValue && result.Value)
            {
                now = quoteHistoryDialog.SelectedDateTime;

                if (quoteHistoryDialog.DisplayAsBars)
                {
                    // The period string chosen in the dialog is parsed back into a BarPeriod for
                    // the bar chart.
                    OpenNewNumberedBarsChartPage(quoteHistoryDialog.UniqueSymbolName, now, false, (BarPeriod)Enum.Parse(typeof(BarPeriod), quoteHistoryDialog.Period),
                        localStoragePath: localStoragePath, localStorageType: localStorageType);
                }
                else
                {
                    OpenNewTickChartPage(quoteHistoryDialog.UniqueSymbolName, now, false, localStoragePath: localStoragePath, localStorageType: localStorageType);
                }
            }

            // Reset runs after both confirmed and cancelled dialogs.
            quoteHistoryDialog.Reset();
        }

        #endregion

        /// <summary>
        /// Null or empty paths use the main controller. Any other path gets one cached controller
        /// built over a model initialised with that path and storage type. The cache key is the
        /// path alone, so a later call with the same path but another storage type gets the
        /// controller made with the first type.
        /// </summary>
        private IController GetController(string localStoragePath, HistoryStorageType localStorageType = HistoryStorageType.Ntfs)
        {
            if (string.IsNullOrEmpty(localStoragePath))
            {
                return _controller;
            }

            if (!_LocalStorageControllers.ContainsKey(localStoragePath))
            {
                var model = new ZalraVo.Terminal.DataModel.Model();
                model.Initialize(null, localStoragePath, localStorageType);
                _LocalStorageControllers.Add(localStoragePath, new Controller.MainController(model));
                Logger.LoggerClass.Instance.DebugFormat(Logger.LogSource.UI, "Create local storage FDK, path = {0}", localStoragePath);
            }

            return _LocalStorageControllers[localStoragePath];
        }

        /// <summary>
        /// Runs for a closing chart. The controller cached for its local path is logged out and
        /// removed only when no other chart pane in dockingManager uses the same path. For example,
        /// two charts on one path keep the controller when the first closes, and release it when
        /// the second closes. If GetContentPanes returns null, nothing is released.
        /// </summary>
        private void DeleteLocalStorageController(PagesCollection.Shared.IToolBarControl graphCtrlToDel)
        {
            var contentPanes = dockingManager.GetContentPanes();
            if (contentPanes != null)
            {
                var key = graphCtrlToDel.LocalStoragePath;
                var isNeededToDelete = true;

                foreach (var pane in contentPanes)
                {
                    var graphCtrl = pane.Content as PagesCollection.Shared.IToolBarControl;
                    if (graphCtrl != null)
                    {
                        // Equals skips the chart being closed, so it does not count as a remaining
                        // user of its own path.
                        if (!graphCtrl.Equals(graphCtrlToDel))
                        {
                            if (graphCtrl.LocalStoragePath == key)
                            {
                                isNeededToDelete = false;
                                break;
                            }
                        }
                    }
                }

                if (isNeededToDelete)
                {
                    if (_LocalStorageControllers != null && _LocalStorageControllers.ContainsKey(key))
                    {
                        // LogOutRequest(false) runs before the entry is cleared and removed from
                        // the cache.
                        _LocalStorageControllers[key].LogOutRequest(false);
                        _LocalStorageControllers[key] = null;
                        _LocalStorageControllers.Remove(key);
                        Logger.LoggerClass.Instance.DebugFormat(Logger.LogSource.UI, "Delete local storage FDK, path = {0}", key);
                    }
                }
            }
        }

        #region Close content panes

        private void CloseContentPaneByUser(ContentPane contentPane)
        {
            if (contentPane != null)
            {
                var graphModel = contentPane.Content as PagesCollection.Shared.IToolBarControl;
                // The flag is set before Close runs, so close handling can tell a user close from
                // one made by the program.
                if (graphModel != null) graphModel.IsClosedByUser = true;
                contentPane.ExecuteCommand(ContentPaneCommands.Close);
            }
            // Raised even when contentPane is null.
            RaisePropertyChanged(nameof(IsFullModeEnabled));
        }

        private void CloseAllButThisContentPaneByUser(ContentPane contentPane)
        {
            if (contentPane != null)
            {
                // Every other chart pane is marked as closed by the user; non-chart panes are
                // closed by the command without a flag.
                var panes = dockingManager.GetContentPanes();
                if (panes != null)
                {
                    foreach (var pane in panes)
                    {
                        if (pane != contentPane)
                        {
                            var graphModel = pane.Content as PagesCollection.Shared.IToolBarControl;
                            if (graphModel != null) graphModel.IsClosedByUser = true;
                        }
                    }
                }

                // Goes through the window's ExecuteCommand helper rather than calling the pane's
                // method directly as CloseContentPaneByUser does.
                ExecuteCommand(contentPane, ContentPaneCommands.CloseAllButThis);
            }

            RaisePropertyChanged(nameof(IsFullModeEnabled));
        }

        private void CloseAllChartsByUser()
        {
            CloseAllCharts(isClosedByUser: true);
        }

        /// <summary>
        /// With isOnlyLocalStorage false, every chart pane is closed; with true, only charts whose
        /// history comes from a local file. Panes that are not charts are left open. IsClosedByUser
        /// is assigned, not only set, so a false argument clears any earlier true value.
        /// </summary>
        private void CloseAllCharts(bool isOnlyLocalStorage = false, bool isClosedByUser = false)
        {
            var contentPanes = dockingManager.GetContentPanes();
            if (contentPanes != null)
            {
                // Walks from the end, so indices already visited stay valid if closing a pane
                // removes it from this list.
                for (int i = contentPanes.Count - 1; i >= 0; i--)
                {
                    var graphModel = contentPanes[i].Content as PagesCollection.Shared.IToolBarControl;
                    if (graphModel != null)
                    {
                        if (!isOnlyLocalStorage || graphModel.IsGetHistoryFromLocalFile)
                        {
                            graphModel.IsClosedByUser = isClosedByUser;
                            contentPanes[i].ExecuteCommand(ContentPaneCommands.Close);
                        }
                    }
                }

            }

            RaisePropertyChanged(nameof(IsFullModeEnabled));
        }

        private void CloseAllDepthOfMarkets()
        {
            // Uses mainDockingManager, unlike the chart methods above. Panes are matched by the
            // depth-of-market name prefix rather than by content type, and no IsFullModeEnabled
            // change is raised here.
            var panes = mainDockingManager.GetContentPanes();
            if (panes != null)
            {
                // Walks backwards for the same reason as CloseAllCharts.
                for (int i = panes.Count - 1; i >= 0; i--)
                {
                    if (panes[i].Name.StartsWith(ProfileManager.DepthOfMarketWndPrefix))
                    {
                        panes[i].ExecuteCommand(ContentPaneCommands.Close);
                    }
                }
            }
        }

        #endregion
    }
}
