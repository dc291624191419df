/*
 * Handles the trading window's keyboard shortcuts and the alert workflow started from the alerts
 * grid. Create, modify and toggle requests open modal dialogs and then pass the result to the
 * controller, which holds the alert list. While an alert editor is open, the window subscribes to
 * its events so that choosing a chart in an indicator alert highlights that chart's docked pane.
 * The subscription is removed and the highlight cleared once the editor closes. Switching an order
 * or calendar alert on first checks that its order or events still exist, and asks the user
 * whether to enable or remove the alert if they do not.
 */
namespace ZalraVo.Terminal
{
    using Infragistics.Windows.Controls;
    using Infragistics.Windows.DockManager;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using ZalraVo.Terminal.Common;
    using ZalraVo.Terminal.Common.BusinessObjects;
    using ZalraVo.Terminal.Common.Extensions;
    using ZalraVo.Terminal.Common.Interfaces;
    using ZalraVo.Terminal.Misc.Extensions;
    using ZalraVo.Terminal.PagesCollection;
    using ZalraVo.Terminal.PagesCollection.Alerts;
    using ZalraVo.Terminal.PagesCollection.Shared;
    using ZalraVo.Terminal.Settings.Configs;
    using ZalraVo.Terminal.Settings.Profiles;
    using ZalraVo.Terminal.ViewModels;
    using WPFLocalizeExtension.Engine;

    public partial class ClientLite : IQuoteSubscriber, IBarSubscriber, INotifyPropertyChanged
    {
        /// <summary>
        /// The first branch needs no modifiers at all, so for example Shift+F9 matches none of the
        /// single-key shortcuts. Each later branch compares the full modifier set for equality, so
        /// extra held modifiers make that shortcut not match.
        /// </summary>
        private void WindowTraderClientLiteKeyDown(object sender, KeyEventArgs e)
        {
            if (Keyboard.Modifiers == ModifierKeys.None)
            {
                // WPF reports Key.System when the key arrives as a system key (such as while Alt
                // is involved) and puts the real key in SystemKey, so this unwraps it before the
                // switch.
                var key = e.Key == Key.System ? e.SystemKey : e.Key;
                switch (key)
                {
                    case Key.F9:
                        // A new order and the depth-of-market window (Alt+B below) are opened only
                        // while the quote feed reports Connected; otherwise the key is ignored.
                        TradeSessionInfo info = _controller.GetTradeSessionInfo();
                        if (info.Feed.ConnectionState.State == ConnectionState.Connected)
                        {
                            MenuOrderNewOrder(this, new RoutedEventArgs());
                        }
                        break;
                    case Key.F2:
                        OnQuoteHistoryButtonClick(true);
                        break;
                    case Key.F4:
                        MenuLoginClick(this, new RoutedEventArgs());
                        break;
                    case Key.F8:
                        ShowChartProperties();
                        break;
                    case Key.F11:
                        FullScreen_Click(this, null);
                        break;
                    case Key.Escape:
                        Escape_Click();
                        break;
                }
            }
            else if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.O)
            {
                Menu_OptionsClick(this, new RoutedEventArgs());
            }
            else if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.P)
            {
                MenuPrintClick(this, new RoutedEventArgs());
            }
            else if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.I)
            {
                ShowIndicatorsList();
            }
            else if (Keyboard.Modifiers == (ModifierKeys.Control | ModifierKeys.Alt | ModifierKeys.Shift) && e.Key == Key.X)
            {
                MenuDisconnectClick(this, new RoutedEventArgs());
            }
            else if (Keyboard.Modifiers == (ModifierKeys.Control | ModifierKeys.Alt | ModifierKeys.Shift) && e.Key == Key.E)
            {
                throw new Exception("Exception for test debugging");
            }
            else if (Keyboard.Modifiers == (ModifierKeys.Control | ModifierKeys.Alt) && e.Key == Key.F12)
            {
                // The full dump is written only when a controller exists; without one, the file
                // name is built and nothing is written.
                var dumpFileName = Config.MakeFullDumpFileName();
                _controller?.WriteFullDump(dumpFileName);
            }
            else if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.F5)
            {
                ViewModel.NextProfileCommand.Execute(null);
                // Focus returns to the window after the profile switch, so later shortcuts keep
                // reaching this handler.
                Focus();
            }
            else if (Keyboard.Modifiers == ModifierKeys.Shift && e.Key == Key.F5)
            {
                ViewModel.PreviousProfileCommand.Execute(null);
                Focus();
            }
            else if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.F4)
            {
                if (ActiveChartPane != null)
                {
                    // The pane is marked as closed by the user before the close command runs, so
                    // its content can tell this close apart from one caused by other code.
                    var content = ActiveChartPane.Content as IToolBarControl;
                    if (content != null)
                        content.IsClosedByUser = true;
                    ActiveChartPane.ExecuteCommand(ContentPaneCommands.Close);
                }
            }
            else if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.W)
            {
                CloseAllChartsByUser();
            }
            else if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.U)
            {
                OnSymbolsMenuClickedCommand("ALL_SYMBOLS_PROPERTIES");
            }
            else if (Keyboard.Modifiers == ModifierKeys.Alt && (e.SystemKey == Key.B || e.Key == Key.B))
            {
                TradeSessionInfo info = _controller.GetTradeSessionInfo();
                if (info.Feed.ConnectionState.State == ConnectionState.Connected)
                    OpenDepthOfMarketWindow();
            }
            else if (Keyboard.Modifiers == ModifierKeys.Alt && (e.SystemKey == Key.R || e.Key == Key.R))
            {
                OnAttachAllWindows();
            }
            else if (Keyboard.Modifiers == ModifierKeys.Alt && (e.SystemKey == Key.O || e.Key == Key.O))
            {
                OpenRegistrationWizardDialog();
            }
            else if (Keyboard.Modifiers == ModifierKeys.Shift && (e.SystemKey == Key.O || e.Key == Key.O))
            {
                OpenLiveRegistrationWizardDialog();
            }
            else if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.B)
            {
                ShowObjectsList();
            }
            else if (Keyboard.Modifiers == ModifierKeys.Shift && e.Key == Key.R)
            {
                ActiveBarChart?.OnChartRefresh();
            }
        }

        /// <summary>
        /// This is the tunnelling preview handler, so it runs before the key reaches the docking
        /// manager's own controls. It only sets the user-close flag, so the flag is already set if
        /// the pane is closed while this key is being handled. The window-level handler then sets
        /// it again and closes the pane.
        /// </summary>
        private void DockingManager_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.F4)
            {
                if (ActiveChartPane != null)
                {
                    var content = ActiveChartPane.Content as IToolBarControl;
                    if (content != null)
                        content.IsClosedByUser = true;
                }
            }
        }

        private void windowTraderClientLite_StateChanged(object sender, EventArgs e)
        {
            // A minimized or normal window both store false, so only the maximized state is
            // remembered, not the minimized one.
            WindowConfig window = Config.Instance.Window;
            window.IsMaximized = WindowState == WindowState.Maximized;
        }

        private void OnAlertsGrid_CreateAlert(object sender, EventArgs eventArgs)
        {
            CreateAlert();
        }

        /// <summary>
        /// The editor is modal. Its events are wired up before ShowDialog and removed afterwards,
        /// which also resets the chart highlight, so no handler or style outlives the dialog.
        /// </summary>
        private void CreateAlert(ZalraVo.Terminal.Common.BusinessObjects.Alert alertModel = null, bool isModifyAlert = false)
        {
            var listCharts = GetStockPageList();

            var alertEditor = new AlertEditor(_controller, _viewModel.CurrentProfile, listCharts, alertModel, isModifyAlert);
            alertEditor.Owner = this;
            SubscribeToAlertEditorEvents(alertEditor);

            var dialogResult = alertEditor.ShowDialog();

            UnsubscribeOfAlertEditorEventsAndRestoreStyles(alertEditor);

            if (dialogResult == true)
            {
                bool isRemoveAlert;
                // Only enabled order alerts are checked here; if the user declines in the
                // old-alert dialog, nothing is added and the remove flag is ignored because the
                // alert was never stored.
                if (alertEditor.Model != null && alertEditor.Model.Enable && alertEditor.Model.AlertType == AlertType.OrderStatus && !CheckAlert(alertEditor.Model, out isRemoveAlert))
                    return;

                _controller.AddAlert(alertEditor.Model);
            }
        }

        /// <summary>
        /// The settings dialog opens on the alerts tab, on the local or server sub-tab as the event
        /// asks, owned by the window the event names.
        /// </summary>
        private void OnAlertEditor_AlertSettingsEvent(AlertSettingsEventArgs e)
        {
            DisplayOptionsDialog(SettingTabEnum.Alerts,
                e.IsLocalAlertSettings ? SettingSubtabEnum.LocalAlerts : SettingSubtabEnum.ServerAlerts, e.Owner);
        }

        private void OnAlertEditor_TestAlert(AlertEventArgs e)
        {
            _controller.TestAlertAction(e.Alert);
        }

        /// <summary>
        /// Highlights the docked pane whose stock page control has the given name. A floating tool
        /// window is activated before the pane, so the pane is brought to the front inside it. An
        /// empty name or a name with no matching pane clears all highlight styles instead.
        /// </summary>
        private void OnAlertEditorChartIndicator_ChartChanged(string chartName)
        {
            if (!string.IsNullOrEmpty(chartName))
            {
                var chartContentPaneList = GetContentPaneChartList(false);

                var selectedPane =
                    chartContentPaneList.FirstOrDefault(
                        c => c.Content is NevronStockPageControl && ((NevronStockPageControl)c.Content).Name == chartName);

                if (selectedPane != null)
                {
                    SetSelectedTabStyleForContentPane(selectedPane);

                    var toolWindow = selectedPane.GetParentOfType<PaneToolWindow>();

                    if (toolWindow != null)
                        toolWindow.Activate();

                    selectedPane.Activate();
                }
                else
                {
                    ResetStylesForContentPane();
                    ApplyMainDockingManagerToolWindowsStyles();
                }
            }
            else
            {
                ResetStylesForContentPane();
                ApplyMainDockingManagerToolWindowsStyles();
            }
        }

        /// <summary>
        /// Setting Style to null lets the default or implicit style apply again. Group panes are
        /// cleared first, then each pane's tab header. A header is skipped when its container has
        /// not been generated, because ContainerFromItem returns null for it.
        /// </summary>
        private void ResetStylesForContentPane()
        {
            var contentPanes = GetContentPaneChartList(false);

            foreach (var contentPane in contentPanes)
            {
                var parent = contentPane.Parent as TabGroupPane;
                if (parent != null)
                    parent.Style = null;
            }

            foreach (var contentPane in contentPanes)
            {
                var parent = LogicalTreeHelper.GetParent(contentPane) as TabControl;
                if (parent != null)
                {
                    var tabItem = parent.ItemContainerGenerator.ContainerFromItem(contentPane) as PaneTabItem;

                    if (tabItem != null)
                        tabItem.Style = null;
                }
            }
        }

        /// <summary>
        /// The styles are looked up from the main window's resources. TryFindResource returns null
        /// for a missing key, and assigning null resets that element to its default style.
        /// </summary>
        private void SetSelectedTabStyleForContentPane(ContentPane contentPane)
        {
            var mainWindow = Application.Current.MainWindow;

            var tabGroupPaneDefaultStyle = mainWindow.TryFindResource("DefaultTabGroupPaneStyle") as Style;
            var tabGroupPaneSelectedStyle = mainWindow.TryFindResource("SelectedTabGroupPaneStyle") as Style;

            var selectedPaneTabItemStyle = mainWindow.TryFindResource("SelectedPaneTabItemStyle") as Style;

            var tabGroupPanes = dockingManager.GetTabGroupPanes();

            var selectedTabGroupPane = contentPane.Parent as TabGroupPane;

            // Group styles change only when the pane sits directly in a TabGroupPane. A floating
            // or differently hosted pane leaves every group's style as it was.
            if (selectedTabGroupPane != null)
            {
                foreach (var tabGroupPane in tabGroupPanes)
                {
                    if (tabGroupPane == selectedTabGroupPane)
                        tabGroupPane.Style = tabGroupPaneSelectedStyle;
                    else
                        tabGroupPane.Style = tabGroupPaneDefaultStyle;
                }
            }

            var contentPanes = GetContentPaneChartList(false);

            foreach (var c in contentPanes)
            {
                var parent = LogicalTreeHelper.GetParent(c) as TabControl;
                if (parent != null)
                {
                    var tabItem = parent.ItemContainerGenerator.ContainerFromItem(c) as PaneTabItem;
                    // The selected pane's header is looked up in this pane's own TabControl. If
                    // the selected pane lives in a different tab control, this returns null and
                    // every header here is reset to null.
                    var selectedTabItem = parent.ItemContainerGenerator.ContainerFromItem(contentPane) as PaneTabItem;

                    if (tabItem != null)
                    {
                        if (selectedTabItem != null && tabItem == selectedTabItem)
                            tabItem.Style = selectedPaneTabItemStyle;
                        else
                            tabItem.Style = null;
                    }
                }
            }
        }

        private void OnAlertsGrid_ModifyAlert(AlertEventArgs e)
        {
            var listCharts = GetStockPageList();

            // The editor works on a clone, so cancelling the dialog leaves the alert shown in the
            // grid unchanged.
            var alertEditor = new AlertEditor(_controller, _viewModel.CurrentProfile, listCharts, (ZalraVo.Terminal.Common.BusinessObjects.Alert)e.Alert.Clone(), true);
            alertEditor.Owner = this;
            SubscribeToAlertEditorEvents(alertEditor);

            var dialogResult = alertEditor.ShowDialog();

            UnsubscribeOfAlertEditorEventsAndRestoreStyles(alertEditor);

            if (dialogResult == true)
            {
                bool isRemoveAlert;
                // Unlike in CreateAlert, the alert is already stored here. A stale order alert
                // that the user chooses to remove is deleted, and no modification is sent either
                // way.
                if (alertEditor.Model != null && alertEditor.Model.Enable && alertEditor.Model.AlertType == AlertType.OrderStatus && !CheckAlert(alertEditor.Model, out isRemoveAlert))
                {
                    if (isRemoveAlert)
                        _controller.RemoveAlert(alertEditor.Model);

                    return;
                }

                _controller.ModifyAlert(alertEditor.Model);
            }
        }

        private void SubscribeToAlertEditorEvents(AlertEditor ae)
        {
            ae.AlertSettingsEvent += OnAlertEditor_AlertSettingsEvent;
            ae.TestAlertEvent += OnAlertEditor_TestAlert;
            ae.ChartChangedInIndicatorAlertEvent += OnAlertEditorChartIndicator_ChartChanged;
        }

        /// <summary>
        /// Calling the chart-changed handler with an empty name clears every pane and tab highlight
        /// that the editor set.
        /// </summary>
        private void UnsubscribeOfAlertEditorEventsAndRestoreStyles(AlertEditor ae)
        {
            ae.AlertSettingsEvent -= OnAlertEditor_AlertSettingsEvent;
            ae.ChartChangedInIndicatorAlertEvent -= OnAlertEditorChartIndicator_ChartChanged;
            ae.TestAlertEvent -= OnAlertEditor_TestAlert;

            OnAlertEditorChartIndicator_ChartChanged(string.Empty);
        }

        private void OnAlertsGrid_RemoveAlert(AlertEventArgs e)
        {
            _controller.RemoveAlert(e.Alert);
        }

        private void OnAlertsGrid_EnableOnOffAlert(AlertEventArgs e)
        {
            if (e.Alert == null)
                return;

            bool isRemoveAlert;
            // The check runs only while Enable is false, that is, when the alert is being turned
            // on. Turning an enabled alert off goes straight to the controller. If the user
            // declines in the dialog, the state is left unchanged and the alert is removed only
            // when the dialog asked for that.
            if (!e.Alert.Enable && !CheckAlert(e.Alert, out isRemoveAlert))
            {
                if (isRemoveAlert)
                    _controller.RemoveAlert(e.Alert);

                return;
            }

            _controller.EnableOnOffAlert(e.Alert);
        }

        /// <summary>
        /// Check order or calendar alert just switched on
        /// </summary>
        private bool CheckAlert(ZalraVo.Terminal.Common.BusinessObjects.Alert alert, out bool isRemoveAlert)
        {
            // Returns false only when the alert is stale and the dialog is not accepted.
            // isRemoveAlert is read from the dialog whatever its result. A fresh alert returns
            // true without showing anything.
            isRemoveAlert = false;
            // An order alert is stale when its order or net position is gone; a calendar alert
            // is stale when every event has already fired. An empty event list counts as all
            // fired, because All returns true on an empty sequence.
            if (alert.AlertType == AlertType.OrderStatus && !GetIsAlertOrderExist(alert)
             || alert.AlertType == AlertType.EconomicCalendarEvent && alert.EconomicCalendarEvents.All(item => item.IsAlertTriggered))
            {
                // The dialog gets a clone, so any edits made inside it do not reach the caller's
                // alert object.
                var dialog = new EnableOldAlertDialog((ZalraVo.Terminal.Common.BusinessObjects.Alert)alert.Clone())
                {
                    Owner = this
                };

                var dialogResult = dialog.ShowDialog();
                isRemoveAlert = dialog.IsRemoveAlert;

                if (dialogResult != true)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// The controller's read lock is held across both lookups and is released in finally,
        /// including on the early return.
        /// </summary>
        private bool GetIsAlertOrderExist(ZalraVo.Terminal.Common.BusinessObjects.Alert alert)
        {
            var isOrderExist = false;
            try
            {
                _controller.GetLockRoot().ReadLock();

                // A net-position alert counts as existing when its symbol's UniqueName is a key in
                // the net-position map. A net-position alert without a symbol falls through to the
                // order-id check below.
                if (alert.OrderType == AlertOrderType.NetPosition && alert.OrderSymbol != null)
                {
                    var netPositions = _controller.GetNetPositions();
                    if (netPositions != null && netPositions.ContainsKey(alert.OrderSymbol.UniqueName))
                    {
                        isOrderExist = true;
                        return isOrderExist;
                    }
                }
                else if (alert.OrderId != null)
                {
                    var order = _controller.GetOrderData(alert.OrderId.Value);
                    if (order != null)
                    {
                        // The order must still be in the state the alert watches. For example, a
                        // PendingOrder alert whose order now reports IsPending false and
                        // IsPosition true counts as missing.
                        if (order.IsPending && alert.OrderType == AlertOrderType.PendingOrder ||
                            order.IsPosition && alert.OrderType == AlertOrderType.Position)
                            isOrderExist = true;
                    }
                }
            }
            finally
            {
                _controller.GetLockRoot().ReadUnlock();
            }
            return isOrderExist;
        }

        private void OnAlertsGrid_ExportAlerts(object sender, EventArgs eventArgs)
        {
            var currLogin = _controller?.GetCurrentLogin();

            if (currLogin == null)
                return;

            // Alerts are stored per login and server address, so only the current account's alerts
            // are exported. Nothing is exported when no one is logged in or the account has no
            // alert list.
            var alerts = Config.Instance.AlertsConfig.GetAlertsByAccountInfo(currLogin.Login, currLogin.Server?.Address);
            if (alerts?.AlertsList == null)
                return;

            var fileName = "Alerts";
            // The suggested name becomes Alerts_login@server only when both parts are non-empty.
            // For example, login 1001 on server "demo" gives Alerts_1001@demo; if either is empty,
            // it stays Alerts.
            if (!string.IsNullOrEmpty(currLogin.Login))
            {
                if (!string.IsNullOrEmpty(currLogin.Server?.Address))
                    fileName = $"{fileName}_{currLogin.Login}@{currLogin.Server?.Address}";
            }

            var saveFileDlg = new System.Windows.Forms.SaveFileDialog
            {
                InitialDirectory = Config.ApplicationDirectory,
                Title = LocalizeDictionary.GetLocalizedString("Strings", "exportAlertsDialogTitle", Config.Instance.CurrentCulture),
                CheckFileExists = false,
                CheckPathExists = true,
                DefaultExt = ".xml",
                Filter = LocalizeDictionary.GetLocalizedString("Strings", "xmlFilter", Config.Instance.CurrentCulture),
                FilterIndex = 0,
                FileName = fileName,
                RestoreDirectory = true,
            };

            if (saveFileDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    ZalraVo.Terminal.Common.Xml.DataContractXmlSerializer<List<ZalraVo.Terminal.Common.BusinessObjects.Alert>>.Serialize(alerts.AlertsList, saveFileDlg.FileName);
                }
                catch (Exception ex)
                {
                    // A serialization failure is only written to the debug log. The user sees no
                    // message, and the file may be partly written or missing.
                    Logger.LoggerClass.Instance.Debug(Logger.LogSource.Note, ex.ToString());
                }
            }
        }
    }
}
