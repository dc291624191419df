/*
 * Serves the main window's help menu, clock panel, welcome dialog, logo converters, drag popup and
 * first-run algo server setup. The link handlers read addresses from AppInfoLoader, where trade
 * server info can override the web terminal and cabinet addresses. Each handler opens its address
 * as an absolute URI through the shell and logs a warning if that fails. Many bound properties are
 * computed getters with no backing field, so UpdateTradeServerInfoProperties and the clock submenu
 * handler raise change notifications for them. CheckInstallationConfig reads a one-time JSON file
 * on a background task, queues algo server registration back to the dispatcher, and then deletes
 * the file.
 */
using DevExpress.Mvvm;
using Infragistics.Windows.Controls;
using Infragistics.Windows.DockManager;
using Newtonsoft.Json;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Miscellaneous;
using ZalraVo.Terminal.ControlsLibrary;
using ZalraVo.Terminal.ControlsLibrary.AutomationPeers;
using ZalraVo.Terminal.ControlsLibrary.ClockTable.Views;
using ZalraVo.Terminal.ControlsLibrary.ExtendedControls;
using ZalraVo.Terminal.Core;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Misc.Converters;
using ZalraVo.Terminal.Models;
using ZalraVo.Terminal.PagesCollection;
using ZalraVo.Terminal.PagesCollection.WelcomeScreen;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.ViewModels;
using Point = System.Windows.Point;
using Rectangle = System.Windows.Shapes.Rectangle;

namespace ZalraVo.Terminal
{
    public partial class ClientLite : Window, INotifyPropertyChanged, IQuoteSubscriber, IBarSubscriber
    {
        #region ClientLite

        /// <summary>
        /// When the selected tab becomes hidden (new value false), selection moves to the first tab
        /// in item order that is still visible. If no tab is visible, the selection is left as it
        /// is.
        /// </summary>
        private void TradingTab_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var item = sender as TabItem;
            if (item.IsSelected && !(bool)e.NewValue)
            {
                var tabItems = tabControlTerminal.Items;

                foreach (UIElement tabItem in tabItems)
                {
                    if (tabItem.IsVisible)
                    {
                        tabControlTerminal.SelectedItem = tabItem;
                        break;
                    }
                }
            }
        }

        #region Menu items

        #region HELP

        /// <summary>
        /// Link to Knowledge Base
        /// </summary>
        private string OnlineKnowledgeBaseLink => AppInfoLoader.Instance.OnlineKnowledgeBaseLink;
        /// <summary>
        /// Link to support ticket form
        /// </summary>
        private string SubmitTicketLink => AppInfoLoader.Instance.SubmitTicketLink;

        /// <summary>
        /// Check Online Knowledge Base link
        /// </summary>
        public bool IsOnlineKnowledgeBaseLinkEnabled => !string.IsNullOrEmpty(OnlineKnowledgeBaseLink);

        /// <summary>
        /// Check Connect to Support link
        /// </summary>
        public bool IsSubmitTicketLinkEnabled => !string.IsNullOrEmpty(SubmitTicketLink);

        /// <summary>
        /// Opens the knowledge base address with the shell's default handler, and does nothing when
        /// the link is empty. The Uri constructor with UriKind.Absolute throws for relative or
        /// malformed text; the catch only logs a warning, so the click then has no visible effect.
        /// </summary>
        private void OnlineKnowledgeBaseLink_OnClick(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(OnlineKnowledgeBaseLink))
            {
                try
                {
                    Uri uri = new Uri(OnlineKnowledgeBaseLink, UriKind.Absolute);
                    ProcessStartInfo psi =
                        new ProcessStartInfo(uri.AbsoluteUri)
                        {
                            UseShellExecute = true
                        };
                    // UseShellExecute is set so the URL is handed to the default browser. Without
                    // it, Process.Start would try to run the string as an executable.
                    Process.Start(psi);
                }
                catch (Exception ex)
                {
                    LoggerClass.Instance.Warn(LogSource.UI, "Cannot open Online Knowledge Base link: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Same flow as the knowledge base handler, applied to the ticket link: an empty link does
        /// nothing, and a bad address only logs a warning.
        /// </summary>
        private void SubmitTicketLink_OnClick(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(SubmitTicketLink))
            {
                try
                {
                    Uri uri = new Uri(SubmitTicketLink, UriKind.Absolute);
                    ProcessStartInfo psi =
                        new ProcessStartInfo(uri.AbsoluteUri)
                        {
                            UseShellExecute = true
                        };
                    Process.Start(psi);
                }
                catch (Exception ex)
                {
                    LoggerClass.Instance.Warn(LogSource.UI, "Cannot open Submit a Ticket link: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Apply changes to UI after retrieving new TradeServerInfo
        /// </summary>
        private void UpdateTradeServerInfoProperties()
        {
            // These properties are plain computed getters, so bindings re-read them only when
            // notified here. Any new property that depends on trade server info has to be added to
            // this list to refresh.
            RaisePropertyChanged("IsAnyLinkEnabled");

            RaisePropertyChanged("IsWebLinkEnabled");
            RaisePropertyChanged("IsAndroidLinkEnabled");
            RaisePropertyChanged("IsiPhoneLinkEnabled");
            RaisePropertyChanged("IsHuaweiTerminalLinkEnabled");

            RaisePropertyChanged("WebTerminalHeader");
            RaisePropertyChanged("AndroidTerminalHeader");
            RaisePropertyChanged("iPhoneTerminalHeader");
            RaisePropertyChanged("HuaweiTerminalHeader");

            // The Add Funds state also depends on the current server, so its notification is
            // raised in the same pass.
            UpdateDemoAccountFundingStatus();
        }

        /// <summary>
        /// A non-empty WebTerminalAddress from trade server info takes precedence over the
        /// application default. With no controller, no server info or an empty address, the default
        /// from AppInfoLoader is returned.
        /// </summary>
        private string WebTerminalLink
        {
            get
            {
                var address = AppInfoLoader.Instance.WebTerminalLink;
                var tradeServerInfo = _controller?.GetTradeServerInfo();

                if (tradeServerInfo != null && !string.IsNullOrEmpty(tradeServerInfo.WebTerminalAddress))
                {
                    address = tradeServerInfo.WebTerminalAddress;
                }
                return address;
            }
        }

        /// <summary>
        /// Unlike the web link, this link and the two after it come only from application info and
        /// are never overridden by trade server info.
        /// </summary>
        private string AndroidTerminalLink
        {
            get
            {
                return AppInfoLoader.Instance.AndroidTerminalLink;
            }
        }

        private string iPhoneTerminalLink
        {
            get
            {
                return AppInfoLoader.Instance.iPhoneTerminalLink;
            }
        }

        private string HuaweiTerminalLink
        {
            get
            {
                return AppInfoLoader.Instance.HuaweiTerminalLink;
            }
        }

        /// <summary>
        /// Reads the server-aware WebTerminalLink and otherwise matches the other link handlers: an
        /// empty address does nothing, and an invalid address or a failed start only logs a
        /// warning.
        /// </summary>
        private void MenuWebTerminalClick(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(WebTerminalLink))
            {
                try
                {
                    Uri uri = new Uri(WebTerminalLink, UriKind.Absolute);
                    ProcessStartInfo psi =
                        new ProcessStartInfo(uri.AbsoluteUri)
                        {
                            UseShellExecute = true
                        };
                    Process.Start(psi);
                }
                catch (Exception ex)
                {
                    LoggerClass.Instance.Warn(LogSource.UI, "Cannot open Web Terminal link: " + ex.Message);
                }
            }
        }
        private void MenuAndroidTerminalClick(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(AndroidTerminalLink))
            {
                try
                {
                    Uri uri = new Uri(AndroidTerminalLink, UriKind.Absolute);
                    ProcessStartInfo psi =
                        new ProcessStartInfo(uri.AbsoluteUri)
                        {
                            UseShellExecute = true
                        };
                    Process.Start(psi);
                }
                catch (Exception ex)
                {
                    LoggerClass.Instance.Warn(LogSource.UI, "Cannot open Android Terminal link: " + ex.Message);
                }
            }
        }
        private void MenuiPhoneTerminalClick(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(iPhoneTerminalLink))
            {
                try
                {
                    Uri uri = new Uri(iPhoneTerminalLink, UriKind.Absolute);
                    ProcessStartInfo psi =
                        new ProcessStartInfo(uri.AbsoluteUri)
                        {
                            UseShellExecute = true
                        };
                    Process.Start(psi);
                }
                catch (Exception ex)
                {
                    LoggerClass.Instance.Warn(LogSource.UI, "Cannot open iPhone Terminal link: " + ex.Message);
                }
            }
        }
        private void MenuHuaweiTerminalClick(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(HuaweiTerminalLink))
            {
                try
                {
                    Uri uri = new Uri(HuaweiTerminalLink, UriKind.Absolute);
                    ProcessStartInfo psi =
                        new ProcessStartInfo(uri.AbsoluteUri)
                        {
                            UseShellExecute = true
                        };
                    Process.Start(psi);
                }
                catch (Exception ex)
                {
                    LoggerClass.Instance.Warn(LogSource.UI, "Cannot open Huawei Terminal link: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Check any Terminal link - at least one of it
        /// </summary>
        public bool IsAnyLinkEnabled => !string.IsNullOrEmpty(WebTerminalLink) || !string.IsNullOrEmpty(AndroidTerminalLink) || !string.IsNullOrEmpty(iPhoneTerminalLink) || !string.IsNullOrEmpty(HuaweiTerminalLink);

        /// <summary>
        /// Check Web Terminal link
        /// </summary>
        public bool IsWebLinkEnabled => !string.IsNullOrEmpty(WebTerminalLink);
        /// <summary>
        /// Check Android Terminal link
        /// </summary>
        public bool IsAndroidLinkEnabled => !string.IsNullOrEmpty(AndroidTerminalLink);
        /// <summary>
        /// Check iPhone Terminal link
        /// </summary>
        public bool IsiPhoneLinkEnabled => !string.IsNullOrEmpty(iPhoneTerminalLink);
        /// <summary>
        /// Check Huawei Terminal link
        /// </summary>
        public bool IsHuaweiTerminalLinkEnabled => !string.IsNullOrEmpty(HuaweiTerminalLink);

        /// <summary>
        /// The company name replaces the brand only when the server supplies both a web address and
        /// a company name. For example, brand B with server company C and a web address gives "C
        /// Web Terminal". If the server gives company C but no web address, the header stays "B Web
        /// Terminal", matching the link that will actually open.
        /// </summary>
        public string WebTerminalHeader
        {
            get
            {
                var brandName = AppInfoLoader.Instance.BrandName;
                var tradeServerInfo = _controller?.GetTradeServerInfo();

                if (tradeServerInfo != null && !string.IsNullOrEmpty(tradeServerInfo.WebTerminalAddress)
                    && !string.IsNullOrEmpty(tradeServerInfo.CompanyName))
                {
                    brandName = tradeServerInfo.CompanyName;
                }

                return $"{brandName} Web Terminal";
            }
        }

        /// <summary>
        /// This header and the two after it always use the application brand name, since their
        /// links never come from the server.
        /// </summary>
        public string AndroidTerminalHeader
        {
            get
            {
                var brandName = AppInfoLoader.Instance.BrandName;

                return $"{brandName} Android Terminal";
            }
        }
        public string iPhoneTerminalHeader
        {
            get
            {
                var brandName = AppInfoLoader.Instance.BrandName;

                return $"{brandName} iPhone Terminal";
            }
        }
        public string HuaweiTerminalHeader
        {
            get
            {
                var brandName = AppInfoLoader.Instance.BrandName;

                return $"{brandName} Huawei Terminal";
            }
        }

        /// <summary>
        /// Uses the same precedence as WebTerminalLink: a non-empty WebCabinetAddress from the
        /// server replaces the default cabinet link.
        /// </summary>
        private string CabinetWebLink
        {
            get
            {
                var defaultAddress = AppInfoLoader.Instance.CabinetWebLink;
                var tradeServerInfo = _controller?.GetTradeServerInfo();

                if (tradeServerInfo != null && !string.IsNullOrEmpty(tradeServerInfo.WebCabinetAddress))
                {
                    defaultAddress = tradeServerInfo.WebCabinetAddress;
                }

                return defaultAddress;
            }
        }

        /// <summary>
        /// Returns true when the demo funding status for the current login's server reports either
        /// regular or broker funding. Otherwise it falls back to whether a cabinet link exists. For
        /// example, with no login the server address is null and the result depends only on
        /// CabinetWebLink. A funding status with both flags false also falls through to that check.
        /// </summary>
        public bool IsAddFundsLinkEnabled
        {
            get
            {
                var login = ViewModel.GetCurrentLoginOrNull();

                var tradeServerAddress = login?.Server?.Address;
                if (tradeServerAddress != null)
                {
                    var funding = _controller.GetDemoServerFundingStatus(tradeServerAddress);

                    if (funding != null)
                    {
                        if (funding.IsFundingAvailable || funding.IsBrokerFundingAvailable)
                        {
                            return true;
                        }
                    }
                }

                return !string.IsNullOrEmpty(CabinetWebLink);
            }
        }

        /// <summary>
        /// Called from UpdateTradeServerInfoProperties. IsAddFundsLinkEnabled is computed, so this
        /// notification is the only thing that makes the menu re-evaluate it.
        /// </summary>
        private void UpdateDemoAccountFundingStatus()
        {
            RaisePropertyChanged("IsAddFundsLinkEnabled");
        }

        /// <summary>
        /// The view model's funding site takes priority. Only when it reports that nothing was
        /// opened does the handler fall back to the cabinet link, with the same empty check and
        /// warning-only failure as the other links.
        /// </summary>
        private void AddFundsLink_OnClick(object sender, RoutedEventArgs e)
        {
            var login = ViewModel.GetCurrentLoginOrNull();

            var opened = ViewModel.OpenAccountFundingSite(login);

            if (opened)
            {
                return;
            }

            if (!string.IsNullOrEmpty(CabinetWebLink))
            {
                try
                {
                    Uri uri = new Uri(CabinetWebLink, UriKind.Absolute);
                    ProcessStartInfo psi =
                        new ProcessStartInfo(uri.AbsoluteUri)
                        {
                            UseShellExecute = true
                        };
                    Process.Start(psi);
                }
                catch (Exception ex)
                {
                    LoggerClass.Instance.Warn(LogSource.UI, "Cannot open Cabinet link: " + ex.Message);
                }
            }
        }

        #endregion

        #region AlgoServer

        /// <summary>
        /// A non-empty configured path wins; otherwise DefaultAlgoServerPath is used. Both the
        /// configurator executable and the appsettings.json lookup are built from this root folder.
        /// </summary>
        private string GetLocalAlgoServerPathOrDefault()
        {
            if (!string.IsNullOrEmpty(AlgoAppDataLoader.Instance.AlgoServerPath))
            {
                return AlgoAppDataLoader.Instance.AlgoServerPath;
            }

            return DefaultAlgoServerPath;
        }

        /// <summary>
        /// For a root folder R, the result is R joined with Configurator and then the executable's
        /// file name.
        /// </summary>
        private string AlgoServerConfiguratorExePath => Path.Combine(GetLocalAlgoServerPathOrDefault(), "Configurator", "ZalraVo.AlgoServer.Configurator.exe");

        /// <summary>
        /// Checks the file system on every read, so each re-evaluation reflects whether the
        /// executable exists at that moment.
        /// </summary>
        public bool IsAlgoServerConfiguratorEnabled => !string.IsNullOrEmpty(AlgoServerConfiguratorExePath) && File.Exists(AlgoServerConfiguratorExePath);

        /// <summary>
        /// Existence is rechecked just before starting. Any exception from Process.Start is caught
        /// and dropped without logging.
        /// </summary>
        private void AlgoServerConfigurator_OnClick(object sender, RoutedEventArgs e)
        {
            if (IsAlgoServerConfiguratorEnabled)
            {
                try
                {
                    ProcessStartInfo psi =
                        new ProcessStartInfo(AlgoServerConfiguratorExePath)
                        {
                            UseShellExecute = true
                        };

                    Process.Start(psi);
                }
                catch
                {
                    // ignore
                }
            }
        }

        #endregion

        #endregion
        #endregion

        #region WelcomeScreen

        /// <summary>
        /// BeginInvoke queues creation on the dispatcher at Normal priority, so the dialog is built
        /// after the current work finishes rather than inside the caller. Show opens it modeless,
        /// and the user's choice is handled in WelcomeScreenDialog_OnClosed.
        /// </summary>
        private void OpenWelcomeScreenDialog()
        {
            Dispatcher.BeginInvoke(DispatcherPriority.Normal,
            new Action(() =>
            {
                var dialog = new WelcomeScreenDialog();
                dialog.Owner = this;
                dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                dialog.Closed += WelcomeScreenDialog_OnClosed;
                dialog.Show();
            }));
        }

        /// <summary>
        /// Unsubscribing drops the dialog's reference to this window's handler. If the dialog
        /// closes with no selected action, nothing follows. Each recognised action opens exactly
        /// one follow-up dialog, and the login dialog starts from the controller's current login.
        /// </summary>
        private void WelcomeScreenDialog_OnClosed(object sender, EventArgs eventArgs)
        {
            var dialog = sender as WelcomeScreenDialog;
            if (dialog != null)
            {
                dialog.Closed -= WelcomeScreenDialog_OnClosed;
                if (dialog.SelectedAction.HasValue)
                {
                    switch (dialog.SelectedAction.Value)
                    {
                        case WelcomeScreenActions.OpenLogin:
                            DisplayLoginDialog(_controller.GetCurrentLogin(), false);
                            break;
                        case WelcomeScreenActions.OpenDemoAccount:
                            OpenRegistrationWizardDialog();
                            break;
                        case WelcomeScreenActions.OpenLiveAccount:
                            OpenLiveRegistrationWizardDialog();
                            break;
                    }
                }
            }
        }

        #endregion

        #region Logos

        /// <summary>
        /// The converter dictionaries and default logos are static, so this refresh affects every
        /// binding that uses those converters. Each dictionary is cleared before it is refilled, so
        /// an asset absent from the new set loses its old entry. The indexer assignment means a
        /// repeated key keeps its last value.
        /// </summary>
        private void LogosLoader_AssetLogosUpdated(Dictionary<string, BitmapSource> logosDictionary, Dictionary<string, BitmapSource> logosByMappedAssetType, BitmapSource defaultLogo)
        {
            AssetToBitmapSourceConverter.DefaultLogo = defaultLogo;
            AssetToBitmapSourceConverter.AssetLogos.Clear();
            foreach (var kv in logosDictionary)
            {
                AssetToBitmapSourceConverter.AssetLogos[kv.Key] = kv.Value;
            }

            MappedAssetTypeToBitmapSourceConverter.DefaultLogo = defaultLogo;
            MappedAssetTypeToBitmapSourceConverter.MappedAssetTypeLogos.Clear();
            foreach (var kv in logosByMappedAssetType)
            {
                MappedAssetTypeToBitmapSourceConverter.MappedAssetTypeLogos[kv.Key] = kv.Value;
            }

            // Bindings learn that the converters changed only through the controller's event. With
            // no controller yet, the dictionaries are still updated but nothing is notified.
            if (_controller != null)
            {
                _controller.RaiseAssetLogosChanged();
            }
        }

        private void LogosLoader_CountryFlagsUpdated(Dictionary<string, BitmapSource> logosDictionary)
        {
            // Uses the same clear-and-refill as the asset logos, but country flags have no default
            // image.
            CountryCodeToBitmapSourceConverter.CountryFlags.Clear();
            foreach (var kv in logosDictionary)
            {
                CountryCodeToBitmapSourceConverter.CountryFlags[kv.Key] = kv.Value;
            }

            if (_controller != null)
            {
                _controller.RaiseCountryFlagsChanged();
            }
        }

        #endregion

        /// <summary>
        /// Select NewsVm just selected in News <see cref="TraderClientViewModel.News"/>
        /// </summary>
        /// <param name="newsType"> new news type</param>
        private void News_OnNewsSelectionChangedEvent(NewsType newsType)
        {
            // Ignored while the view model or its news part is missing.
            if (_viewModel?.News != null)
            {
                _viewModel.News.NewsTypeSelected = newsType;
            }
        }

        #region DragDrop

        /// <summary>
        /// The popup text is built only when the popup is not already open. A DataObject supplies
        /// the symbol name through its string format; any other object uses ToString. The symbol's
        /// display name is preferred, with the raw name used when the storage returns no symbol.
        /// </summary>
        private void OnStartDragAndDrop(object obj)
        {
            if (!DragPopup.IsOpen)
            {
                string symbolName;
                var dataObj = obj as DataObject;
                if (dataObj != null)
                {
                    symbolName = (string)dataObj.GetData(DataFormats.StringFormat);
                }
                else
                {
                    symbolName = obj?.ToString();
                }

                var symbol = _controller.GetSymbolsDataStorage().Get(symbolName, false);
                var dragText = symbol?.DisplayName ?? symbolName;

                DragPopupTextBlock.Text = dragText;
                DragPopup.IsOpen = true;
            }

            // DoDragDrop blocks until the drop completes or is cancelled, so ResetDragDrop runs
            // after the operation ends and closes the popup whatever the outcome.
            DragDrop.DoDragDrop(this, obj, DragDropEffects.Copy | DragDropEffects.Move);
            ResetDragDrop();
        }

        private void ResetDragDrop()
        {
            if (DragPopup.IsOpen)
            {
                DragPopup.IsOpen = false;
            }
        }

        /// <summary>
        /// GiveFeedback fires repeatedly on the drag source during a drag, which keeps the popup
        /// following the cursor. The screen position is converted into the popup's coordinates, and
        /// the popup is shifted so its bottom-right corner sits one unit up and left of the
        /// pointer. For example, a pointer at 300, 200 with a 90 by 24 border gives offsets 209 and
        /// 175.
        /// </summary>
        private void ClientLite_OnGiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            if (DragPopup.IsOpen)
            {
                var mousePos = GetMousePositionWindowsForms();
                System.Windows.Point point = new System.Windows.Point(mousePos.X, mousePos.Y);
                System.Windows.Point popUpPoint = DragPopup.PointFromScreen(point);
                DragPopup.HorizontalOffset = popUpPoint.X - DragPopupBorder.ActualWidth - 1;
                DragPopup.VerticalOffset = popUpPoint.Y - DragPopupBorder.ActualHeight - 1;
            }
        }

        /// <summary>
        /// Reads the cursor through the Windows Forms static property in screen coordinates and
        /// returns it as a WPF Point.
        /// </summary>
        public static Point GetMousePositionWindowsForms()
        {
            var point = System.Windows.Forms.Control.MousePosition;
            return new System.Windows.Point(point.X, point.Y);
        }

        #endregion

        #region ClockPanel

        private void ClockPanelDetach_OnClick(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;

            if (button != null)
            {
                // The detach button sits inside the pane, so its owning ContentPane is found by
                // walking up from the button. The result is passed on even if the search finds
                // nothing.
                var contentPane = button.GetParentOfType<ContentPane>();

                ClockPanelOnDetachContentPane(contentPane);
            }
            // The pane's context menu is no child of the pane; the pane is the menu's target.
            else if (((sender as MenuItem)?.Parent as ContextMenu)?.PlacementTarget is ContentPane pane)
            {
                ClockPanelOnDetachContentPane(pane);
            }
        }

        private void ClockPanelSettings_OnClick(object sender, RoutedEventArgs e)
        {
            ClockPanelOnOpenSettings();
        }

        /// <summary>
        /// Each call builds a new view bound to the controller. Callers check ClockTablePane first
        /// so that only one table exists.
        /// </summary>
        private ClockTableView CreateClockTableView()
        {
            var view = new ClockTableView(_controller);

            return view;
        }

        private void ClockPanelShowClockTable_OnClick(object sender, RoutedEventArgs e)
        {
            ClockPanelShowClockTable();
        }

        /// <summary>
        /// Keeps at most one clock table pane. An existing pane in the dock manager is reused.
        /// Otherwise a new one is wrapped in a SplitPane with a 600 by 200 minimum and set to
        /// appear floating only. In both cases the pane is activated so it comes to the front.
        /// </summary>
        private void ClockPanelShowClockTable()
        {
            ClockTableContentPane clockTablePane;

            if (ClockTablePane == null)
            {
                clockTablePane = new ClockTableContentPane(CreateClockTableView());
                var toolWindow = new SplitPane
                {
                    MinWidth = 600,
                    MinHeight = 200,
                    Panes = {clockTablePane}
                };

                Infragistics.Windows.DockManager.XamDockManager.SetInitialLocation(toolWindow,
                    Infragistics.Windows.DockManager.InitialPaneLocation.FloatingOnly);

                mainDockingManager.Panes.Add(toolWindow);
            }
            else
            {
                clockTablePane = ClockTablePane;
            }
            clockTablePane.Activate();
        }

        /// <summary>
        /// Recomputed on every read by scanning all panes in activation order and taking the first
        /// clock table pane. It is null when the dock manager holds none.
        /// </summary>
        public ClockTableContentPane ClockTablePane
        {
            get
            {
                var paneList = mainDockingManager.GetPanes(PaneNavigationOrder.ActivationOrder);

                var clockTablePane = paneList.OfType<ClockTableContentPane>().FirstOrDefault();

                return clockTablePane;
            }
        }

        /// <summary>
        /// Size comes from the instance config, and the minimums from static ClockPanelConfig
        /// members. The saved position is used only when both Left and Top are set; if either is
        /// missing, the window is centred on its owner. The ?? 0 fallbacks only unwrap the nullable
        /// values, since the null case was already handled above.
        /// </summary>
        public void SetClockTableWindowStartupLocation(ToolWindow wnd)
        {
            wnd.Width = Config.Instance.ClockPanelConfig.ClockTableDialogWidth;
            wnd.Height = Config.Instance.ClockPanelConfig.ClockTableDialogHeight;
            wnd.MinWidth = ClockPanelConfig.ClockTableDialogMintWidth;
            wnd.MinHeight = ClockPanelConfig.ClockTableDialogMintHeight;

            if ((Config.Instance.ClockPanelConfig.ClockTableDialogLeft == null) ||
                (Config.Instance.ClockPanelConfig.ClockTableDialogTop == null))
            {
                wnd.WindowStartupLocation = ToolWindowStartupLocation.CenterOwner;
            }
            else
            {
                wnd.Left = Config.Instance.ClockPanelConfig.ClockTableDialogLeft ?? 0;
                wnd.Top = Config.Instance.ClockPanelConfig.ClockTableDialogTop ?? 0;
            }
        }

        public DelegateCommand ShowClockTableCommand
        {
            get { return _showClockTableCommand; }
        }

        /// <summary>
        /// Acts as a toggle: it opens the table when none exists and otherwise closes the existing
        /// pane through the dock manager's Close command.
        /// </summary>
        private void OnShowClockTableCommand()
        {
            if (ClockTablePane == null)
            {
                ClockPanelShowClockTable();
            }
            else
            {
                ClockTablePane.ExecuteCommand(Infragistics.Windows.DockManager.ContentPaneCommands.Close);
            }
        }

        /// <summary>
        /// IsClockTableVisible has no change notification of its own, so it is refreshed each time
        /// the clock submenu opens to keep its displayed state current.
        /// </summary>
        private void MenuClocks_OnSubmenuOpened(object sender, RoutedEventArgs e)
        {
            RaisePropertyChanged("IsClockTableVisible");
        }

        public bool IsClockTableVisible => ClockTablePane != null;

        #endregion

        /// <summary>
        /// Runs on the thread pool so the file work stays off the UI thread. The file is deleted
        /// after every check, whether or not it asked for an algo server, so a successful delete
        /// makes its instructions apply once. Registration is only queued here and completes later
        /// on the dispatcher.
        /// </summary>
        private void CheckInstallationConfig()
        {
            Task.Run(() =>
            {
                try
                {
                    var installationConfig = TryGetInstallationConfig();

                    if (installationConfig != null && installationConfig.AddAlgoServerOnStartup)
                    {
                        RegisterLocalAlgoServerConnection();
                    }

                    DeleteInstallationConfigIfExists();
                }
                catch (Exception ex)
                {
                    LoggerClass.Instance.Error(LogSource.Init, $"Error checking installation config: {ex}");
                }
            });
        }

        /// <summary>
        /// Returns null when the file is absent or empty, or when reading or parsing fails. Those
        /// errors are logged rather than thrown.
        /// </summary>
        private InstallationConfig TryGetInstallationConfig()
        {
            try
            {
                if (File.Exists(Config.InstallationConfigFilePath))
                {
                    var installationConfigJson = File.ReadAllText(Config.InstallationConfigFilePath);
                    if (!string.IsNullOrEmpty(installationConfigJson))
                    {
                        return JsonConvert.DeserializeObject<InstallationConfig>(installationConfigJson);
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Error(LogSource.Init, $"Error reading installation config: {ex}");
            }

            return null;
        }

        /// <summary>
        /// A failed delete is logged and leaves the file in place, so the next check reads it
        /// again.
        /// </summary>
        private void DeleteInstallationConfigIfExists()
        {
            try
            {
                if (File.Exists(Config.InstallationConfigFilePath))
                {
                    File.Delete(Config.InstallationConfigFilePath);
                }
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Error(LogSource.Init, "Error deleting installation config: " + ex?.Message);
            }
        }

        /// <summary>
        /// BeginInvoke with an async Func runs the body on the UI thread. Nothing awaits the
        /// returned task, so the body catches and logs its own exceptions.
        /// </summary>
        private void RegisterLocalAlgoServerConnection()
        {
            Dispatcher.BeginInvoke(new Func<Task>(async () =>
            {
                try
                {
                    var algoServerConfig = GetLocalAlgoServerConfigOrDefault();

                    // If a server with the same endpoint and credentials is already configured,
                    // nothing more happens, so repeated runs add no duplicates.
                    var existingConfigWithSameCredentials = Config.Instance.AlgoConfig.AlgoServers.FirstOrDefault(a =>
                        a.IsSameEndpointAndCredentials(algoServerConfig));

                    // Already added
                    if (existingConfigWithSameCredentials != null)
                    {
                        return;
                    }

                    // Picks a free display name. For example, with base name Local and both Local
                    // and Local 2 taken, the loop tries Local 2 and then settles on Local 3.
                    // Numbering starts at 2, and the plain base name is used when it is free.
                    var algoServerBaseName = algoServerConfig.Name;
                    var algoServerName = algoServerBaseName;
                    var num = 2;
                    while (Config.Instance.AlgoConfig.GetAlgoServer(algoServerName) != null)
                    {
                        algoServerName = $"{algoServerBaseName} {num}";
                        num++;
                    }

                    algoServerConfig.Name = algoServerName;

                    // If the first connection attempt fails, reconnection for the new name is
                    // stopped, so the controller does not keep retrying a server that did not
                    // answer.
                    var connectionResult = await _controller.ChangeAlgoServerConnectionAsync(algoServerConfig);
                    if (!connectionResult.Success)
                    {
                        await _controller.StopReconnectingAlgoServerAsync(algoServerConfig.Name);
                    }
                }
                catch (Exception ex)
                {
                    LoggerClass.Instance.Error(LogSource.Init, $"Error registering Algo Server connection: {ex}");
                }
            }));
        }

        /// <summary>
        /// Starts from CreateDefault(true) and overlays values from the local server's WebAdmin
        /// appsettings.json. When the file parses, the address becomes localhost. Login and
        /// password are trimmed and applied only when non-empty, and the port only when positive; a
        /// null Protocol makes that comparison false. A missing file or a read or parse error
        /// returns the default unchanged.
        /// </summary>
        private AlgoServerConfig GetLocalAlgoServerConfigOrDefault()
        {
            var algoServerConfig = AlgoServerConfig.CreateDefault(true);
            try
            {
                var localAlgoServerAppSettingsPath =
                    Path.Combine(GetLocalAlgoServerPathOrDefault(), "WebAdmin", "appsettings.json");
                if (File.Exists(localAlgoServerAppSettingsPath))
                {
                    var algoServerAppSettingsJson = File.ReadAllText(localAlgoServerAppSettingsPath);
                    var algoServerAppSettings =
                        JsonConvert.DeserializeObject<AlgoServerAppSettings>(algoServerAppSettingsJson);

                    if (algoServerAppSettings != null)
                    {
                        algoServerConfig.ServerAddress = "localhost";
                        if (!string.IsNullOrEmpty(algoServerAppSettings.Credentials?.AdminLogin))
                        {
                            algoServerConfig.Login = algoServerAppSettings.Credentials.AdminLogin.Trim();
                        }
                        if (!string.IsNullOrEmpty(algoServerAppSettings.Credentials?.AdminPassword))
                        {
                            algoServerConfig.Password = algoServerAppSettings.Credentials.AdminPassword.Trim();
                        }
                        if (algoServerAppSettings.Protocol?.ListeningPort > 0)
                        {
                            algoServerConfig.Port = algoServerAppSettings.Protocol.ListeningPort;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Error(LogSource.AlgoServer, $"Error reading Algo Server appsettings.json: {ex}");
            }

            return algoServerConfig;
        }

        /// <summary>
        /// When UI automation is switched off by its constant, a FakeWindowPeer is returned in
        /// place of the window's standard automation peer.
        /// </summary>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            if (!Constants.EnableUiAutomation)
            {
                return new FakeWindowPeer(this);
            }

            return base.OnCreateAutomationPeer();
        }
    }
}
