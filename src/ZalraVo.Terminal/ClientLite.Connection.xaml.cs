/*
 * Turns the controller's connection, account and two-factor events into changes in the main
 * terminal window. These cover the feed and trade status indicators, which trading tabs are shown
 * and in what order, tab headers and help pages, the window title, and modal messages for blocked,
 * deleted, banned or wrong-credential logins. OnController_ConnectionStatusEvent builds a log
 * message and re-registers the account and balance handlers where the event is raised, then queues
 * all control updates on the window's dispatcher. Account updates are also marshalled to the
 * dispatcher before the tabs are reconfigured. A native window hook stops mouse clicks from
 * activating the window.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using Infragistics.Windows.DockManager;
using Infragistics.Windows.DockManager.Events;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.ConnectionStatusBox;
using ZalraVo.Terminal.ControlsLibrary.ExtendedControls;
using ZalraVo.Terminal.Settings;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Misc;
using ZalraVo.Terminal.Misc.Extensions;
using ZalraVo.Terminal.Misc.Reports;
using ZalraVo.Terminal.PagesCollection;
using ZalraVo.Terminal.PagesCollection.Shared;
using ZalraVo.Terminal.ViewModels;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal
{
    public partial class ClientLite : Window, INotifyPropertyChanged, IQuoteSubscriber, IBarSubscriber
    {
        #region Client loading/disposing

        /// <summary>
        /// Only the first part runs on the thread that raised the event: it builds the log message
        /// and, for trading Connecting, re-registers handlers. Everything that touches controls
        /// runs later in the BeginInvoke callback. Feed and trading events are told apart by
        /// EventSource. An event from any other source still resets the cursor, proxy flag and
        /// tooltip in the callback.
        /// </summary>
        private void OnController_ConnectionStatusEvent(object sender, ConnectionStatusEventArgs e)
        {
            string msg = null;

            // For the feed, both Connected and Disconnected raise the two reload-on-logon flags,
            // and nothing in this method lowers them again.
            if (e.EventSource == ClientSide.Feeding)
            {
                switch (e.State)
                {
                    case ConnectionState.Connecting:
                        break;
                    case ConnectionState.ConnectionFailed:
                        msg = "Feeding Connection Failed";
                        if (!String.IsNullOrEmpty(e.Message))
                            msg += ". " + e.Message;
                        // For example, a failure with message "timeout" logs "Feeding Connection
                        // Failed. timeout. Reconnection will be attempted in a few sec". An empty
                        // message drops the middle part.
                        msg += ". Reconnection will be attempted in a few sec";
                        break;
                    case ConnectionState.Connected:
                        if (Config.Instance.Updates.IsAutoUpdate || Config.Instance.Updates.IsNotifyButChooseWhenUpdate)
                        {
                            var login = _controller.GetCurrentLogin();
                        }
                        _isReloadChartsIfLogon = true;
                        _isReloadCloseBarsIfLogon = true;
                        break;
                    case ConnectionState.Disconnected:
                        _isReloadChartsIfLogon = true;
                        _isReloadCloseBarsIfLogon = true;
                        break;
                }
            }

            if (e.EventSource == ClientSide.Trading)
            {
                switch (e.State)
                {
                    case ConnectionState.Connecting:
                        msg = "Connecting Trading";
                        // Each handler is removed before it is added, so a repeated Connecting
                        // event re-registers it instead of adding a second registration beside the
                        // first.
                        _controller.UnsubscribeOnAccountInfo(OnController_AccountInfoUpdate);
                        _controller.SubscribeOnAccountInfo(OnController_AccountInfoUpdate);
                        _controller.UnsubscribeOnBalanceNotification(OnController_BalanceNotification);
                        _controller.SubscribeOnBalanceNotification(OnController_BalanceNotification);
                        break;
                    case ConnectionState.Disconnected:

                        break;
                    case ConnectionState.ConnectionFailed:
                        msg = "Trading Connection Failed";
                        if (!String.IsNullOrEmpty(e.Message))
                            msg += ". " + e.Message;
                        break;
                }
            }

            // From here on the code reads and writes WPF controls, so it is queued at Normal
            // priority on the window's dispatcher. The event handler returns without waiting, and
            // e and msg are captured by the closure.
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
            {
                // The cursor is reset only for Connected, Disconnected and ConnectionFailed.
                // Connecting and Reconnecting leave whatever cursor is currently set.
                if (e.State == ConnectionState.Connected || e.State == ConnectionState.Disconnected || e.State == ConnectionState.ConnectionFailed)
                {
                    Cursor = Cursors.Arrow;
                }

                // These two flags hold back the credential and password dialogs until the end of
                // the callback, after the status controls, proxy flag and tooltip have been
                // updated.
                bool toSoon = false;
                bool changePassword = false;
                if (e.EventSource == ClientSide.Feeding)
                {
                    // When change is set, open charts receive OnFeedDisconnected. When
                    // isDisconnect is set, the feed status is also marked Disconnected and the
                    // navigator login and demo funding state are refreshed.
                    bool change = false;
                    bool isDisconnect = false;

                    switch (e.State)
                    {
                        case ConnectionState.Connecting:
                            _toolBarManager.GraphNewIntervalButtonIsEnabled = false;
                            connectionStatusControl.FeedStatus = Status.Connecting;
                            break;
                        case ConnectionState.Connected:
                            _toolBarManager.GraphNewIntervalButtonIsEnabled = true;
                            connectionStatusControl.FeedStatus = Status.Connected;
                            OnAnySessionConnected();
                            break;
                        case ConnectionState.Reconnecting:
                            _toolBarManager.GraphNewIntervalButtonIsEnabled = false;
                            connectionStatusControl.FeedStatus = Status.Connecting;
                            change = true;
                            break;
                        case ConnectionState.Disconnected:
                            // Each reason-specific message first closes any SSL problem dialogs
                            // and then shows its own modal dialog. Because ShowDialog blocks this
                            // dispatcher callback until the user closes it, the status updates
                            // further down wait for the dialog.
                            if (e.StateReason == ConnectionStateReason.BlockedAccount)
                            {
                                CloseAllSslProblemDialogs();
                                DisplayLoginIsBlockedMessage();
                            }
                            else if (e.StateReason == ConnectionStateReason.LoginDeleted)
                            {
                                CloseAllSslProblemDialogs();
                                DisplayLoginDeletedMessage();
                            }
                            else if (e.StateReason == ConnectionStateReason.MustChangePassword)
                            {
                                // A required password change only sets a flag here. Its dialog is
                                // shown after the common updates at the end of the callback.
                                changePassword = true;
                            }
                            change = true;
                            isDisconnect = true;
                            break;
                        case ConnectionState.ConnectionFailed:
                            // Invalid credentials set toSoon, which later shows the error, clears
                            // the stored login and reopens the login dialog. A ban-list failure
                            // shows its own message straight away.
                            if (e.StateReason == ConnectionStateReason.InvalidCredentials)
                                toSoon = true;
                            else if (e.StateReason == ConnectionStateReason.LoginInBanList)
                            {
                                CloseAllSslProblemDialogs();
                                DisplayLoginInBanListMessage(e.Message);
                            }
                            change = true;
                            isDisconnect = true;
                            break;
                    }

                    // Disconnected and ConnectionFailed both end here. Reconnecting sets only change, so
                    // charts are told of the disconnect but the status stays Connecting.
                    if (isDisconnect)
                    {
                        _toolBarManager.GraphNewIntervalButtonIsEnabled = false;
                        connectionStatusControl.FeedStatus = Status.Disconnected;
                        UpdateCurrentLoginInNavigator();
                        UpdateDemoAccountFundingStatus();
                        change = true;
                    }

                    if (change)
                    {
                        FeedIsDisconnected();
                    }
                }
                else if (e.EventSource == ClientSide.Trading)
                {
                    // IsConnectedStatus is set to false for every trading event and back to true
                    // only in the Connected case. A Connected event therefore raises
                    // PropertyChanged twice, first false and then true.
                    IsConnectedStatus = false;
                    switch (e.State)
                    {
                        case ConnectionState.Connecting:
                            connectionStatusControl.TradeStatus = Status.Connecting;
                            break;
                        case ConnectionState.Reconnecting:
                            connectionStatusControl.TradeStatus = Status.Connecting;
                            break;
                        case ConnectionState.ConnectionFailed:
                        case ConnectionState.Disconnected:
                            connectionStatusControl.TradeStatus = Status.Disconnected;
                            UpdateCurrentLoginInNavigator();
                            UpdateDemoAccountFundingStatus();
                            break;
                        case ConnectionState.Connected:
                            IsConnectedStatus = true;
                            // The trade, history, alerts and news tabs are revealed only while the
                            // trade tab is still collapsed. Nothing in this file collapses it
                            // again, so later trading connects skip this block and keep the user's
                            // selected tab.
                            if (tabItemTerminalTrade.Visibility == Visibility.Collapsed)
                            {
                                tabItemTerminalTrade.Visibility = tabItemTerminalHistory.Visibility = tabItemAlerts.Visibility = tabItemNews.Visibility = Visibility.Visible;
                                ChangeAssetTabVisibility();
                                ChangeTriggerHistoryTabVisibility();
                                tabControlTerminal.SelectedIndex = 0;

                                // expand Orders groups in OrdersList on login
                                ViewModel?.Orders?.ExpandGroupsOnOrdersUpdate();
                            }
                            connectionStatusControl.TradeStatus = Status.Connected;
                            OnAnySessionConnected();
                            TnsMyTradesRequest();
                            break;
                    }
                }

                // This runs for every event source and state, so the proxy indicator tracks the
                // controller after each event.
                connectionStatusControl.IsProxyInUse = _controller.IsProxyInUse;

                // The invalid-credentials tooltip is set whichever side reported the failure.
                // Later states in this method do not clear it.
                if (e.StateReason == ConnectionStateReason.InvalidCredentials)
                    connectionStatusControl.StatusToolTip = LocalizeDictionary.GetLocalizedString("Strings", "conStReasonInvalidCredentials", null);

                // Only messages built in the first part are logged: feed failures, trading
                // Connecting and trading failures.
                if (!string.IsNullOrEmpty(msg))
                    LoggerClass.Instance.Debug(LogSource.Build, msg);

                // The order here matters. The login is read before ResetCurrentLogin and before
                // the stored account id is cleared, so DisplayLoginDialog is passed the login that
                // has just failed.
                if (toSoon)
                {
                    CloseAllSslProblemDialogs();
                    DisplayInvalidCredentialsMessage(e.Message);
                    var login = _controller.GetCurrentLogin();
                    _controller.ResetCurrentLogin();
                    Config.Instance.Connection.LastUsedAccountId = null;
                    DisplayLoginDialog(login, true);
                }
                else if (changePassword)
                {
                    // The password-change flow runs only when an account management service
                    // address is configured. Without one, the flag is dropped and no message is
                    // shown.
                    if (!String.IsNullOrEmpty(AppInfoLoader.Instance.AccountManagementServiceAddress))
                    {
                        CloseAllSslProblemDialogs();

                        var login = _controller.GetCurrentLogin();
                        UserMustChangePasswordDialog dialog = new UserMustChangePasswordDialog();
                        dialog.Owner = this;
                        var res = dialog.ShowDialog();
                        // Only a true dialog result opens the account management site. A false
                        // result, or null when the dialog was closed, does nothing.
                        if (res.HasValue && res.Value)
                        {
                            try
                            {
                                string domain = ViewModel.GetDomainByServerName(login?.ServerName);
                                ViewModel.OpenAccountManagementSite(login, domain, true);
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }));
        }

        /// <summary>
        /// The Assets tab is shown for cash accounts, or whenever basic mode is off. A null
        /// IsCashAccount counts as not cash, so in basic mode that case collapses the tab.
        /// </summary>
        private void ChangeAssetTabVisibility()
        {
            if ((IsCashAccount.HasValue && IsCashAccount.Value) || !Config.Instance.MiscellaneousConfig.IsBasicMode)
                tabItemAssets.Visibility = Visibility.Visible;
            else
                tabItemAssets.Visibility = Visibility.Collapsed;
        }

        private void ChangeTriggerHistoryTabVisibility()
        {
            if (!Config.Instance.MiscellaneousConfig.IsBasicMode)
                tabItemTerminalTriggerHistory.Visibility = Visibility.Visible;
            else
                tabItemTerminalTriggerHistory.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Non-cash or null accounts set Hidden rather than Collapsed, so the tab stays invisible
        /// but keeps its slot in the layout.
        /// </summary>
        private void ChangeAssetsHistoryTabVisibility(AccountInfo accInfo)
        {
            if (accInfo != null && accInfo.AccountingType == AccountingType.Cash)
                tabItemTerminalAssetsHistory.Visibility = Visibility.Visible;
            else
                tabItemTerminalAssetsHistory.Visibility = Visibility.Hidden;
        }

        private void DisplayLoginIsBlockedMessage()
        {
            OkDialog dialog = new OkDialog(LocalizeDictionary.GetLocalizedString("Strings", "blockedAccount", null), LocalizeDictionary.GetLocalizedString("Strings", "appTitle", null), System.Drawing.SystemIcons.Warning);
            dialog.Owner = this;
            dialog.ShowDialog();
        }

        private void DisplayLoginDeletedMessage()
        {
            OkDialog dialog = new OkDialog(LocalizeDictionary.GetLocalizedString("Strings", "deletedAccountMessage", null), LocalizeDictionary.GetLocalizedString("Strings", "appTitle", null), System.Drawing.SystemIcons.Warning);
            dialog.Owner = this;
            dialog.ShowDialog();
        }

        /// <summary>
        /// Parses the server's ban text into three parts. Group 1 is the quoted login address,
        /// group 3 is the limit and group 4 is the retry delay; group 2 is the text between "are
        /// reached" and "limit" and is ignored. For example, "Logon attempts for 'X' are reached
        /// the limit 5! Please retry in 60 seconds." gives X, 5 and "60".
        /// </summary>
        private void DisplayLoginInBanListMessage(string eventMessage)
        {
            string remoteAddress = null;
            int? accountsLimit = default(int?);
            string banIntervalInSeconds = null;

            if (eventMessage != null)
            {
                Regex regex = new Regex(@"Logon attempts for '([\s\S]*)' are reached([\s\S]*)limit ([\s\S]*)! Please retry in ([\s\S]*) seconds.");
                Match match = regex.Match(eventMessage);
                if (match.Success && match.Groups.Count >= 5)
                {
                    remoteAddress = match.Groups[1].Value;

                    int val;
                    // A limit that is not numeric, or is too large for an int, leaves
                    // accountsLimit null, which makes the code below fall back to the raw message.
                    if (int.TryParse(match.Groups[3].Value, out val))
                        accountsLimit = val;

                    banIntervalInSeconds = match.Groups[4].Value;
                }
            }

            // The localized formatted text is used only when all three parts were parsed.
            // Otherwise the server's message is shown as it is, and it is null if the event
            // carried none.
            string res = remoteAddress != null && accountsLimit != null && banIntervalInSeconds != null
                ? string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrLoginInBanList", null), remoteAddress, accountsLimit, banIntervalInSeconds)
                : eventMessage;

            OkDialog dialog = new OkDialog(res, LocalizeDictionary.GetLocalizedString("Strings", "appTitle", null), System.Drawing.SystemIcons.Error);
            dialog.Owner = this;
            dialog.ShowDialog();
        }

        private void DisplayInvalidCredentialsMessage(string eventMessage)
        {
            int? remainingLoginAttempts = default(int?);

            if (eventMessage != null)
            {
                // For example, "Remaining logon attempts: 2" gives 2 and the formatted message. No
                // match, or a number too large for an int, falls back to the generic
                // invalid-credentials text.
                Regex regex = new Regex(@"Remaining logon attempts: ([0-9]+)");
                Match match = regex.Match(eventMessage);
                int val;
                if (match.Success && match.Groups.Count >= 2 && int.TryParse(match.Groups[1].Value, out val))
                    remainingLoginAttempts = val;
            }

            string message = remainingLoginAttempts != null
                ? string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrInvalidLoginCredentials", null), remainingLoginAttempts)
                : LocalizeDictionary.GetLocalizedString("Strings", "invalidLoginCredentials", null);

            OkDialog dialog = new OkDialog(message, LocalizeDictionary.GetLocalizedString("Strings", "appTitle", null), System.Drawing.SystemIcons.Error);
            dialog.Owner = this;
            dialog.ShowDialog();
        }
        /// <summary>
        /// Called on both feed and trading Connected. It refreshes the title, the navigator login
        /// and the demo funding status for whichever session connected.
        /// </summary>
        private void OnAnySessionConnected()
        {
            SetWindowTitle();
            UpdateCurrentLoginInNavigator();
            UpdateDemoAccountFundingStatus();
        }

        private void TnsMyTradesRequest()
        {
            _tnsPanes.MyTradesRequest();
        }

        private void OnController_TwoFactorAuthUpdate(object sender, TwoFactorAuthStateEventArgs e)
        {
            // Only the server's requests for the code open the dialog, and it is opened on the
            // dispatcher.
            if (e.Info.Reason == TwoFactorClientReason.ServerRequest)
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                {
                    DisplayTwoFactorAuthDialog();
                }));
            }
        }

        /// <summary>
        /// True when the dock manager holds at least one content pane. A null pane list gives
        /// false, because null?.Count &gt; 0 evaluates to false.
        /// </summary>
        public bool IsFullModeEnabled
        {
            get
            {
                var contentPanes = DockManagerExtension.GetContentPanes(dockingManager);

                if (contentPanes?.Count > 0)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// The setter raises PropertyChanged on every assignment, even when the value has not
        /// changed.
        /// </summary>
        public bool IsConnectedStatus
        {
            get
            {
                return _isConnectedStatus;
            }
            set
            {
                _isConnectedStatus = value;
                RaisePropertyChanged("IsConnectedStatus");
            }
        }

        /// <summary>
        /// Only panes whose content implements IToolBarControl are notified. Other panes in the
        /// chart list are skipped without error.
        /// </summary>
        private void FeedIsDisconnected()
        {
            #region UC FeedDisconnect
            foreach (var pane in GetContentPaneChartList(false))
            {
                var content = pane.Content as IToolBarControl;
                if (content != null)
                    content.OnFeedDisconnected();
            }
            #endregion
        }

        private void ControlsEnableChange(bool isEnabled)
        {
        }

        #region On Account Update

        /// <summary>
        /// Account updates are queued at Send, the highest dispatcher priority, so they run before
        /// Normal-priority connection callbacks that are already waiting. The steps run in a fixed
        /// order: navigator info first, then tabs, then the read-only warning.
        /// </summary>
        private void OnController_AccountInfoUpdate(AccountInfo prevAccountInfo, AccountInfo accInfo)
        {
            Dispatcher.BeginInvoke(DispatcherPriority.Send, new Action(() =>
            {
                UpdateAccountInfo(accInfo);
                ConfigureTradingTabs(accInfo);
                ShowReadOnlyWarning(prevAccountInfo, accInfo);
            }));
        }

        private void UpdateAccountInfo(AccountInfo accInfo)
        {
            if (accInfo != null)
                navigatorGrid.UpdateCurrentAccountInfo(accInfo.Clone());
        }
        private void ConfigureTradingTabs(AccountInfo accInfo)
        {
            // Cash accounts move Assets to the front and other accounts move Trade to the front.
            // The move also selects index 0 unless that tab is already first.
            if (accInfo.AccountingType == AccountingType.Cash)
                MoveTibeItemToFirstPos(tabControlTerminal, tabItemAssets);
            else
                MoveTibeItemToFirstPos(tabControlTerminal, tabItemTerminalTrade);

            ChangeAssetTabVisibility();
            ChangeAssetsHistoryTabVisibility(accInfo);
            UpdateTradeAssetHeader(accInfo);
            UpdateTradingTabsHelpPages(accInfo);
        }

        private void UpdateTradeAssetHeader(AccountInfo accInfo)
        {

            // Cash accounts label the two tabs Assets and Orders, other accounts label them
            // Exposure and Trade. These choices line up with the help pages picked in
            // UpdateTradingTabsHelpPages.
            if (accInfo.AccountingType == AccountingType.Cash)
            {

                tabItemAssets.Header = LocalizeDictionary.GetLocalizedString("Strings", "assets", null);

                tabItemTerminalTrade.Header = LocalizeDictionary.GetLocalizedString("Strings", "orders", null);
            }
            else
            {
                tabItemAssets.Header = LocalizeDictionary.GetLocalizedString("Strings", "exposure", null);

                tabItemTerminalTrade.Header = LocalizeDictionary.GetLocalizedString("Strings", "trade", null);
            }
        }

        public string TradeTabHelpPage
        {
            get { return _tradeTabHelpPage; }
        }

        public string AssetsTabHelpPage
        {
            get { return _assetsTabHelpPage; }
        }

        private void UpdateTradingTabsHelpPages(AccountInfo accInfo)
        {
            if (accInfo == null)
                return;

            // The values are help page names that bindings read through the two public properties.
            // PropertyChanged is raised for both so those bindings pick up the change.
            _tradeTabHelpPage = accInfo.AccountingType == AccountingType.Cash ? "ordersCashAccount" : "tradeMarginAccounts";
            _assetsTabHelpPage = accInfo.AccountingType == AccountingType.Cash ? "assetsCashAccount" : "exposureMarginAccounts";

            RaisePropertyChanged("TradeTabHelpPage");
            RaisePropertyChanged("AssetsTabHelpPage");
        }

        private void UpdateCurrentLoginInNavigator()
        {
            LoginInfo log = _controller.GetCurrentLogin();
            // The navigator shows the login only while at least one session is online and a login
            // exists. Otherwise it is reset to no login.
            if (_controller.IsAtLeastOneSessionOnline && log != null)
                navigatorGrid.UpdateCurrentLogin(log.Login, log.Server?.Address, log.ServerName);
            else
                navigatorGrid.ResetCurrentLogin();
        }

        /// <summary>
        /// Moves the target tab item in a specific tab control
        /// to the first position,
        /// </summary>
        private void MoveTibeItemToFirstPos(XamTabControlEx tabControl, TabItem tabItem)
        {
            // The method returns unchanged for null arguments, an empty tab control, a tab not in
            // the control, or a tab that is already first. Only an actual move resets the
            // selection.
            if (tabControl == null || tabItem == null)
                return;

            if (tabControl.Items == null || tabControl.Items.Count < 1 || !tabControl.Items.Contains(tabItem))
                return;

            if (tabControl.Items[0].Equals(tabItem)) // tab item is already the first item
                return;

            // The same TabItem is removed and re-inserted at index 0, so selecting index 0
            // afterwards selects the moved tab.
            tabControl.Items.Remove(tabItem);
            tabControl.Items.Insert(0, tabItem);
            tabControl.SelectedIndex = 0;
        }

        /// <summary>
        /// Returns whether the tab was already selected before the call, not whether selecting it
        /// worked. Both SelectedItem and IsSelected are set, then UpdateLayout forces a synchronous
        /// layout pass.
        /// </summary>
        private bool SelectOrdersOrAssetsTab(bool isOrdersTab)
        {
            // This runs before the tab is chosen, so it also happens when the Assets tab is
            // requested.
            ViewModel.Orders.ExpandGroupBySymbolIfGrossAccount();

            var tabItem = isOrdersTab ? tabItemTerminalTrade : tabItemAssets;

            bool isTabItemInitiallySelected = tabItem.IsSelected;

            if (!tabItem.IsSelected)
            {
                tabControlTerminal.SelectedItem = tabItem;
                tabItem.IsSelected = true;
                tabControlTerminal.UpdateLayout();
            }

            return isTabItemInitiallySelected;
        }

        /// <summary>
        /// Uses the same selection pattern. Any TradingWindowTabs value not listed leaves tabItem
        /// null and returns false, the same result as a listed tab that was not selected before.
        /// </summary>
        public bool SelectTradingWindowTab(TradingWindowTabs tradingWindowTab)
        {
            TabItem tabItem = null;

            switch (tradingWindowTab)
            {
                case TradingWindowTabs.Assets:
                    tabItem = tabItemAssets;
                    break;
                case TradingWindowTabs.Orders:
                    tabItem = tabItemTerminalTrade;
                    break;
                case TradingWindowTabs.History:
                    tabItem = tabItemTerminalHistory;
                    break;
                case TradingWindowTabs.AssetsHistory:
                    tabItem = tabItemTerminalAssetsHistory;
                    break;
                case TradingWindowTabs.TriggerHistory:
                    tabItem = tabItemTerminalTriggerHistory;
                    break;
                case TradingWindowTabs.Alerts:
                    tabItem = tabItemAlerts;
                    break;
                case TradingWindowTabs.AlgoServerAlerts:
                    tabItem = tabItemAlgoServerAlerts;
                    break;
                case TradingWindowTabs.News:
                    tabItem = tabItemNews;
                    break;
            }

            if (tabItem != null)
            {
                bool isTabItemInitiallySelected = tabItem.IsSelected;

                if (!tabItem.IsSelected)
                {
                    tabControlTerminal.SelectedItem = tabItem;
                    tabItem.IsSelected = true;
                    tabControlTerminal.UpdateLayout();
                }

                return isTabItemInitiallySelected;
            }

            return false;
        }

        private void ShowReadOnlyWarning(AccountInfo prevAccountInfo, AccountInfo accInfo)
        {
            string messageKey = string.Empty;
            string messageParam = string.Empty;

            // A new account, or a different AccountId, triggers a warning only if it is read-only.
            // The same account triggers one when its read-only flag changes. For example, the same
            // id going from false to true gives readOnlyAccount, true to false gives
            // notReadOnlyAccount, and no change gives nothing.
            if (prevAccountInfo == null || (prevAccountInfo != null && prevAccountInfo.AccountId != accInfo.AccountId))
            {
                if (accInfo.IsReadOnly)
                    messageKey = "readOnlyAccount";
            }
            else if (prevAccountInfo.IsReadOnly != accInfo.IsReadOnly)
                messageKey = accInfo.IsReadOnly ? "readOnlyAccount" : "notReadOnlyAccount";

            if (!String.IsNullOrEmpty(messageKey))
            {
                OkDialog dialog = new OkDialog(LocalizeDictionary.GetLocalizedString("Strings", messageKey, null), LocalizeDictionary.GetLocalizedString("Strings", "appTitle", null), System.Drawing.SystemIcons.Warning,
                    440, 170);
                dialog.Owner = this;
                // Show, not ShowDialog, keeps the warning modeless, so the dispatcher callback
                // goes on without waiting for it.
                dialog.Show();
            }
        }

        #endregion

        private void OnController_BalanceNotification(BalanceNotification info)
        {

        }

        #endregion

        /// <summary>
        /// The login part is worked out on the calling thread, and the document title is added
        /// inside the dispatcher callback. For example, an online login with LoginPlusUserName L on
        /// server S and document D gives "L - S [D] - " followed by the app title. Offline with no
        /// document, the title is just the app title.
        /// </summary>
        private void SetWindowTitle()
        {
            string appTitle = LocalizeDictionary.GetLocalizedString("Strings", "appTitle", null);
            string newTitle = appTitle;

            if (_controller.IsAtLeastOneSessionOnline)
            {
                var login = _controller.GetCurrentLogin();
                if (login != null)
                    newTitle = $"{login.Account.LoginPlusUserName} - {login.ServerName}";
            }

            Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
            {
                if(!string.IsNullOrEmpty(CurrentDocumentTitle))
                    newTitle += $" [{CurrentDocumentTitle}]";

                if (newTitle != appTitle)
                    newTitle += $" - {appTitle}";

                mainWindow.Title = newTitle;
            }));
        }

        /// <summary>
        /// The tooltip is built only when the controller is not IsNotReady and has a current login.
        /// Its two tab-aligned lines give the server, then the login. In every other case the
        /// tooltip is set to null, which clears it.
        /// </summary>
        private void SetConnectionStatusText()
        {
            string newStatusToolTip = null;

            if (!_controller.IsNotReady)
            {
                var login = _controller.GetCurrentLogin();
                if (login != null)
                {
                    newStatusToolTip = $"{LocalizeDictionary.GetLocalizedString("Strings", "Server", null)}:\t{login.ServerName}\n{LocalizeDictionary.GetLocalizedString("Strings", "login", null)}:\t{login.Login}";
                }
            }

            Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
            {
                connectionStatusControl.StatusToolTip = newStatusToolTip;
            }));
        }

        public DelegateCommand ShowWindowsMangerCommand { get => _showWindowsMangerCommand; }

        #region Form native event relocation

        /// <summary>
        /// The hook needs the native window handle, which exists only once the source is
        /// initialized, so it is added here rather than in the constructor.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            HwndSource source = PresentationSource.FromVisual(this) as HwndSource;
            source.AddHook(FilterMessage);
        }

        /// <summary>
        /// Every WM_MOUSEACTIVATE sent to this window is answered with MA_NOACTIVATEANDEAT, so
        /// Windows does not activate the window and discards the click that caused the message. All
        /// other messages pass through with handled left false.
        /// </summary>
        IntPtr FilterMessage(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            const int WM_MOUSEACTIVATE = 0x0021;
            const int MA_NOACTIVATEANDEAT = 3;

            if (msg == WM_MOUSEACTIVATE)
            {
                handled = true;
                return new IntPtr(MA_NOACTIVATEANDEAT);
            }

            return IntPtr.Zero;
        }
        #endregion

        private void toolBarPanel1_PreviewGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {

        }

        /// <summary>
        /// The active pane is saved before the layout is restored, then the dock manager is focused
        /// and that pane reactivated, so focus returns to the pane that was active before.
        /// IsFullModeEnabled is re-raised because the restore can change how many content panes
        /// exist.
        /// </summary>
        private void RestoreChartsLayout()
        {
            var activePane = dockingManager.ActivePane;
            _profileManager.RestoreChartsLayout();
            dockingManager.Focus();
            if (activePane != null)
                activePane.Activate();
            RaisePropertyChanged(nameof(IsFullModeEnabled));
        }
    }

}
