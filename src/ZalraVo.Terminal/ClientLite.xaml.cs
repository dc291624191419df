/*
 * Holds part of the state of the main terminal window: it keeps the docking panes, view models,
 * dialogs, managers, commands and connection flags that the rest of the class works with. It also
 * implements quote and bar subscriber interfaces alongside property-change notification.
 * TryDeleteUpdateFolder cleans up the configured update folder on a thread-pool task, retrying a
 * few times and only logging failures. The view-model properties expose backing fields directly to
 * other code and to bindings.
 */
#region

using DevExpress.Mvvm;
using DevExpress.Utils.Commands;
using DevExpress.Xpf.LayoutControl;
using Infragistics.Windows.DockManager;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using ZalraVo.Algo.Async;
using ZalraVo.Algo.Core.Lib;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.ControlsLibrary.ExtendedControls;
using ZalraVo.Terminal.DataModel;
using ZalraVo.Terminal.HeatMap.ViewModels;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Navigator;
using ZalraVo.Terminal.OctPanels.ViewModels;
using ZalraVo.Terminal.PagesCollection;
using ZalraVo.Terminal.PagesCollection.Algo;
using ZalraVo.Terminal.PagesCollection.Algo.Alerts;
using ZalraVo.Terminal.PagesCollection.SymbolsInfoDialog;
using ZalraVo.Terminal.PagesCollection.ToolBar;
using ZalraVo.Terminal.PagesCollection.OctManager;
using ZalraVo.Terminal.PulseTreeMap.ViewModels;
using ZalraVo.Terminal.Settings;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.SymbolsGrid.ViewModels;
using ZalraVo.Terminal.ViewModels;
using ZalraVo.Terminal.WindowsManager;
using System.Windows.Forms;

using DataGrid = System.Windows.Controls.DataGrid;
using MenuItem = System.Windows.Controls.MenuItem;
using Application = System.Windows.Application;
using Window = System.Windows.Window;
using MessageBox = System.Windows.MessageBox;

#endregion

namespace ZalraVo.Terminal
{
    // restapi-remove-begin
    using WPFNevronChart.API;
    // restapi-remove-end

    /// <summary>
    /// Interaction logic for ClientLite.xaml
    /// </summary>
    public partial class ClientLite : Window, INotifyPropertyChanged, Common.Interfaces.IQuoteSubscriber, Common.Interfaces.IBarSubscriber
    {
        #region Ctor

        /// <summary>
        /// Readonly, so it can only be assigned at its declaration or in a constructor.
        /// </summary>
        private readonly Task _initTask;
        private readonly Common.Interfaces.IController _controller;
        private PeriodicityToolBarController _guiPeriodicityToolBarController;
        private string _ticksLoc;

        // restapi-remove-begin
        private ITickChart _tickChart;
        // restapi-remove-end

        private PagesCollection.Shared.IToolBarControl _activeWindowWithToolBarcontrol;
        private ClientLiteMediaContenProvider _mediaContentProvider;
        private ProfileManager _profileManager;
        private ToolBarManager _toolBarManager;
        private List<AdvancedBook.AdvancedBook> _books;
        private EventSoundsPlayer _eventSoundsPlayer;
        private SymbolsInfoDialog _symbolsDlg;
        private SymbolPropertiesDialog _symbolPropDlg;
        private bool isProfileLoad;

        // restapi-remove-begin
        private bool _isReloadChartsIfLogon;
        /// <summary>
        /// Marked volatile so a read on one thread sees the latest value written by another without
        /// taking a lock.
        /// </summary>
        private volatile bool _isReloadCloseBarsIfLogon;
        private TwoFactorAuthDialog _twoFactorAuthDialog;
        // restapi-remove-end

        private ZalraVo.Terminal.PagesCollection.OctManager.OctManager _octManager;
        private TnsPanes _tnsPanes;
        private Update.Updater _updater;
        private SymbolsGridViewModel _symbolsViewModel;
        private HeatMapViewModel _heatmapViewModel;
        private OctPanelsViewModel _octPanelsViewModel;
        private PulseTreeMapViewModel _pulseViewModel;
        private LightWindowsSwitcherManager _lightWindowsSwitcherManager;
        private WindowState _windowStateBeforeUpdate;

        private List<ContentPane> floatingPanes;
        private List<ContentPane> _tileChartList;
        private System.Windows.Controls.ContextMenu _chartSymbolsContextMenu;
        private readonly TraderClientViewModel _viewModel;
        private ObservableCollection<ThemeMenuItemViewModel> _themeMenuItems;
        private ICommand _selectThemeCommand;
        private ObservableCollection<LanguageMenuItemViewModel> _languageMenuItems;
        private ICommand _selectLanguageCommand;
        private bool _isConnectedStatus;
        private string _tradeTabHelpPage;
        private string _assetsTabHelpPage;
        private readonly DelegateCommand _showWindowsMangerCommand;
        private object _requestsSync;
        private Dictionary<string, PriceType> _barHistoryRequests;
        private readonly Common.TaskSequencer _subscriptionQueue;
        private bool _isClosing;
        private bool _isForceClose;
        private string _historyDirectoryToDeleteWhileClosing;
        private string _messageForDialog;
        /// <summary>
        /// A HashSet, so adding a dialog that is already present leaves the set unchanged.
        /// </summary>
        private readonly HashSet<SSlProblemDialog> _sslProblemDialogs;
        private Dictionary<string, Common.Interfaces.IController> _LocalStorageControllers;
        private DelegateCommand _showIndicatorsListCommand;
        private DelegateCommand _showObjectsListCommand;
        private DelegateCommand<Settings.Templates.ShapeTemplates.ShapeType> _addObjectCommand;
        private DelegateCommand _undoDeleteObjectCommand;
        private DelegateCommand _removeAllArrowsCommand;
        private System.Windows.Controls.MenuItem[] _arMiTmpl;
        private System.Windows.Controls.MenuItem[] _arMiTmplToDel;

        /// <summary>
        /// Readonly fixes only the dictionary reference; its entries can still be added, changed or
        /// removed.
        /// </summary>
        private readonly Dictionary<string, bool> _additionalSessionsConfirmed;

        private Action<bool> _delegateOnlineModeChanged;

        /// <summary>
        /// Returns at once without waiting for the cleanup. The caller gets no result, and the
        /// outcome appears only in debug logs.
        /// </summary>
        public void TryDeleteUpdateFolder()
        {
            Task.Run(() =>
            {
                try
                {
                    // A null or empty folder setting skips all waiting and deleting, and nothing
                    // is logged.
                    if (!string.IsNullOrEmpty(Config.Instance.Updates.UpdateFolder))
                    {
                        // Worst case, with every attempt failing: 2000 ms here plus 5 × 500 ms
                        // before the attempts, so about 4.5 seconds of sleeping plus the time the
                        // delete calls themselves take.
                        Thread.Sleep(2000);
                        var count = 5;
                        var c = 1;
                        // c runs 1 through 5, giving five attempts. A successful delete returns
                        // from the lambda, so the failure log below is skipped.
                        while (c <= count)
                        {
                            Thread.Sleep(500);
                            try
                            {
                                // The true argument deletes the folder's files and subfolders as
                                // well, not only an empty directory.
                                Directory.Delete(Config.Instance.Updates.UpdateFolder, true);
                                return;
                            }
                            catch
                            {
                                // The exception from a failed attempt is swallowed and only
                                // counted. Its details never reach the log.
                                c++;
                            }
                        }
                        // Reached only after all five attempts have thrown.
                        LoggerClass.Instance.Debug(LogSource.Terminal, $"Failed to delete update folder after {count} retries");
                    }
                }
                catch (Exception ex)
                {
                    // Catches exceptions raised outside the retried delete, so they end up in the
                    // debug log instead of faulting the background task.
                    LoggerClass.Instance.Debug(LogSource.Terminal, "Failed to delete update folder: " + ex.ToString());
                }
            });
        }

        /// <summary>
        /// The private setter means only this class can replace the grid view model. The setter
        /// writes the field directly and raises no PropertyChanged, so bindings are not told of a
        /// replacement.
        /// </summary>
        public SymbolsGridViewModel SymbolsViewModel
        {
            get { return _symbolsViewModel; }
            private set { _symbolsViewModel = value; }
        }

        /// <summary>
        /// Unlike SymbolsViewModel, this setter is public, and it also raises no PropertyChanged.
        /// </summary>
        public HeatMapViewModel HeatmapViewModel
        {
            get { return _heatmapViewModel; }
            set { _heatmapViewModel = value; }
        }

        public OctPanelsViewModel OctPanelsViewModel
        {
            get { return _octPanelsViewModel; }
            set { _octPanelsViewModel = value; }
        }

        public PulseTreeMapViewModel PulseViewModel
        {
            get { return _pulseViewModel; }
            set { _pulseViewModel = value; }
        }

        #endregion

        private Infragistics.Windows.DockManager.ContentPane _lastActiveContentPane;
        private DelegateCommand _activePaneChangedCommand;

        /// <summary>
        /// A compile-time constant pointing to a fixed Program Files location. It is copied into
        /// any code that uses it, so changing it requires rebuilding.
        /// </summary>
        private const string DefaultAlgoServerPath = "C:\\Program Files\\ZalraVo\\AlgoServer";
        private Logos.LogosLoader _logosLoader;
        private readonly DelegateCommand _showClockTableCommand;
    }
}
