/*
 * Manages the trading terminal's window layout and chart profile, saving it to and restoring it
 * from per-profile files in Config.ProfileDirectory. Window names carry their type as a prefix and
 * an escaped symbol name, so the static naming helpers and the name parsers must stay in step. The
 * InitializePaneContent handler rebuilds pane contents by name through callbacks supplied by the
 * host, and each callback is skipped while null. CurrentChartsProfile snapshots the charts dock
 * manager into ChartProfile records. RestoreProfile decides whether later SaveProfile calls may
 * write, so it has to run first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using Infragistics.Windows.DockManager;
using Infragistics.Windows.DockManager.Events;
using ZalraVo.Terminal.AdvancedBook;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Controller;
using ZalraVo.Terminal.ControlsLibrary.ClockTable.Views;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Misc.Extensions;
using ZalraVo.Terminal.Misc.Helpers;
using ZalraVo.Terminal.PagesCollection;
using ZalraVo.Terminal.PagesCollection.ModelessNewOrder;
using ZalraVo.Terminal.PagesCollection.ModelessNewOrder.Views;
using ZalraVo.Terminal.PagesCollection.Shared;
using ZalraVo.Terminal.PagesCollection.TnSDialog;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.Settings.Profiles;
using ZalraVo.Terminal.Settings.Templates;
using ZalraVo.Terminal.WPFNevronChart.API;


namespace ZalraVo.Terminal
{
    public class ProfileManager
    {
        /// <summary>
        /// Two separate dock managers are kept: the main one holds book, time-and-sales, order and
        /// clock windows, and the charts one holds chart panes. Each has its own layout file.
        /// </summary>
        private readonly XamDockManager _mainDockManager;
        private readonly XamDockManager _chartsDockManager;
        private readonly IController _controller;

        /// <summary>
        /// Set only by RestoreProfile. While it is false, both SaveProfile overloads return without
        /// writing, so a failed or skipped restore cannot overwrite the stored chart list.
        /// </summary>
        private bool _profileRestored;

        /// <summary>
        /// Window-name prefixes. The initialize-content handler checks these with StartsWith to
        /// pick the kind of content to build. A new prefix must not begin with an existing one, or
        /// the earlier branch will take it.
        /// </summary>
        internal static string TickChartWndPrefix = "TC_";
        internal static string BarChartWndPrefix = "BC_";
        internal static string DepthOfMarketWndPrefix = "DM_";
        internal static string TnSWndPrefix = "TS_";
        internal static string NewOrderWndPrefix = "NewOrder";
        internal static string ClockTableWndPrefix = "ClockTable";

        /// <summary>
        /// Five underscores join the unique and display names in time-and-sales window names. It is
        /// longer than any single underscore an escape code adds, so the split in
        /// GetTnSSymbolNamesByWndName can tell them apart.
        /// </summary>
        private const string NamesSeparator = "_____";

        /// <summary>
        /// Escape table for characters that cannot stand in a pane name. Each key is replaced by an
        /// underscore-prefixed code when a name is built, and the reverse replacement runs when a
        /// name is parsed. Adding a pair changes both directions at once.
        /// </summary>
        private static readonly Dictionary<string, string> SymbolCodeCollection = new Dictionary<string, string>
        {
            {"/", "_2F"},
            {"#", "_23"},
            {" ", "_32"},
            {"!", "_21"},
            {"\"", "_22"},
            {"$", "_24"},
            {"%", "_25"},
            {"&", "_26"},
            {"'", "_27"},
            {"(", "_28"},
            {")", "_29"},
            {"*", "_2A"},
            {"+", "_2B"},
            {",", "_2C"},
            {"-", "_2D"},
            {".", "_2E"},
            {":", "_3A"},
            {";", "_3B"},
            {Convert.ToChar(60).ToString(), "_3C"},
            {Convert.ToChar(61).ToString(), "_3D"},
            {Convert.ToChar(62).ToString(), "_3E"},
            {Convert.ToChar(63).ToString(), "_3F"},
            {Convert.ToChar(64).ToString(), "_40"},
            {Convert.ToChar(91).ToString(), "_5B"},
            {Convert.ToChar(92).ToString(), "_5C"},
            {Convert.ToChar(93).ToString(), "_5D"},
            {Convert.ToChar(94).ToString(), "_5E"},
            {Convert.ToChar(123).ToString(), "_7B"},
            {Convert.ToChar(124).ToString(), "_7C"},
            {Convert.ToChar(125).ToString(), "_7D"},
            {Convert.ToChar(126).ToString(), "_7E"}
        };

        /// <summary>
        /// Factory signatures the host supplies so this class can build charts, books and other
        /// views without depending on how they are made.
        /// </summary>
        public delegate NevronStockPageControl CreateBarsChartCallbackHandler(string uniqueSymbolName, string displaySymbolName, bool isDisplayNameEmpty, DateTime startTime,
            bool isOnline, BarPeriod period = BarPeriod.UNDEF, bool isAddViewLine = false, ChartTemplate chartProps = null, string name = null, string localStoragePath = "", HistoryStorageType localStorageType = HistoryStorageType.Ntfs);

        public delegate ContentPane CreateBarsChartPageCallbackHandler(NevronStockPageControl chart, bool activate = true, TabGroupPane tabGroupPane = null);

        public delegate AdvancedBook.AdvancedBook CreateBookCallbackHandler(string symbol, int bookDepth);

        public delegate ClockTableView CreateClockTableCallbackHandler();

        public delegate NewOrderView CreateNewOrderCallbackHandler();

        public delegate NevronTicksPageControl CreateTicksChartCallbackHandler(string uniqueSymbolName, string displaySymbolName, bool isDisplayNameEmpty, DateTime startTime, bool isOnline = true,
            bool isAddViewLine = false, ChartTemplate chartProps = null, string name = null, string localStoragePath = "", HistoryStorageType localStorageType = HistoryStorageType.Ntfs);

        public delegate ContentPane CreateTicksChartPageCallbackHandler(NevronTicksPageControl chart, bool activate = true);

        public delegate TnSView CreateTnSCallbackHandler(ContentPane cp, string uniqueSymbolName, string displaySymbolName, bool isDisplayNameEmpty = false);

        public delegate void SubscribeOnDepthOfMarketPaneEventsCallbackHandler(ContentPane depthOfMarketContentPane);

        /// <summary>
        /// All callbacks start as null. Every call site checks for null first, so a missing factory
        /// leaves that kind of window empty or skipped rather than throwing.
        /// </summary>
        public CreateBarsChartCallbackHandler CreateBarsChartCallback { get; set; }
        public CreateBarsChartPageCallbackHandler CreateBarsChartPageCallback { get; set; }
        public CreateTicksChartCallbackHandler CreateTicksChartCallback { get; set; }
        public CreateTicksChartPageCallbackHandler CreateTicksChartPageCallback { get; set; }
        public CreateBookCallbackHandler CreateBookCallback { get; set; }
        public SubscribeOnDepthOfMarketPaneEventsCallbackHandler SubscribeOnPaneEventsCallbac { get; set; }
        public CreateTnSCallbackHandler CreateTnSCallback { get; set; }
        public CreateNewOrderCallbackHandler CreateNewOrderCallback { get; set; }
        public CreateClockTableCallbackHandler CreateClockTableCallback { get; set; }
        public Action<string> CreateAlertCallBack { get; set; }
        public Action<string> OpenStockChartCallBack { get; set; }
        public Action<string> OpenTNSCallBack { get; set; }

        /// <summary>
        /// Attached to each rebuilt chart pane, so that pane-level close and command handling stays
        /// with the host.
        /// </summary>
        public EventHandler<PaneClosedEventArgs> DocContentOnClosedCallback { get; set; }
        public EventHandler<PaneClosingEventArgs> DocContentOnClosingCallback { get; set; }
        public EventHandler<Infragistics.Windows.Controls.Events.ExecutedCommandEventArgs> DocContentExecutedCommandCallback { get; set; }

        public EventHandler<PaneOptionsMenuOpeningEventArgs> DocContentOnOptionsMenuOpeningCallback { get; set; }

        /// <summary>
        /// Builds a fresh list on each read from every charts-dock pane whose content is an
        /// IToolBarControl. The list holds kind, symbol names, period, template, toolbar state and
        /// floating geometry.
        /// </summary>
        internal List<ChartProfile> CurrentChartsProfile
        {
            get
            {
                var list = new List<ChartProfile>();
                var panes = _chartsDockManager.GetContentPanes();
                foreach (var pane in panes)
                {
                    var control = pane.Content as IToolBarControl;

                    // Panes holding some other kind of content are left out of the snapshot
                    // entirely.
                    if (control == null) 
                        continue;
                    // If the content is neither a bars nor a ticks chart, the record keeps the
                    // default kind, period H1 and an empty name.
                    var kind = default(ChartKind);
                    var period = BarPeriod.H1;
                    var name = string.Empty;

                    var barsChart = control as NevronStockPageControl;
                    if (barsChart != null)
                    {
                        kind = ChartKind.Bars;
                        period = barsChart.GraphPeriod;
                        name = barsChart.Name;
                    }
                    else
                    {
                        var ticksChart = control as NevronTicksPageControl;
                        if (ticksChart != null)
                        {
                            kind = ChartKind.Ticks;
                            period = BarPeriod.UNDEF;
                            name = ticksChart.Name;
                        }
                    }

                    Point? floatingPosition = null;
                    Size? floatingSize = null;
                    bool isMinimized = false;
                    bool isFloat = false;

                    // For a floating pane, position and size come from the attached properties of
                    // its parent SplitPane, and the minimized state comes from the enclosing tool
                    // window when one exists.
                    if (pane.PaneLocation == PaneLocation.FloatingOnly || pane.PaneLocation == PaneLocation.Floating)
                    {
                        isFloat = true;
                        var splitPane = pane.Parent as SplitPane;
                        if (splitPane != null)
                        {
                            floatingPosition = XamDockManager.GetFloatingLocation(splitPane);
                            floatingSize = XamDockManager.GetFloatingSize(splitPane);
                        }

                        var toolWindow = pane.GetParentOfType<PaneToolWindow>();
                        if (toolWindow != null)
                        {
                            isMinimized = toolWindow.WindowState == System.Windows.WindowState.Minimized;
                        }
                    }
                    else
                    {
                        // A docked pane has no live floating geometry, so the values stored
                        // earlier under the same pane name are carried forward. Size falls back to
                        // the pane's rendered size when none was stored. Without a stored entry,
                        // both stay null.
                        var chartProf = Config.Instance.Profile.Current.ChartsProfile[pane.Name];
                        if (chartProf != null)
                        {
                            floatingPosition = chartProf.FloatingPosition;
                            floatingSize = chartProf.FloatingSize ?? pane.RenderSize;
                        }
                    }

                    list.Add(new ChartProfile
                    {
                        Name = name,
                        Kind = kind,
                        UniqueSymbolName = control.UniqueSymbolName,
                        DisplaySymbolName = control.DisplaySymbolName,
                        Period = period,
                        Template = control.ChartProps,
                        ToolBarVisible = control.ToolBarVisible,
                        IsFloating = isFloat,
                        FloatingPosition = floatingPosition,
                        FloatingSize = floatingSize,
                        IsMinimized = isMinimized
                    });
                }

                return list;
            }
        }

        /// <summary>
        /// Set by the host around a profile change. While true, SaveProfile does nothing.
        /// </summary>
        public bool IsProfileSwitching { get; set; }

        public ProfileManager(XamDockManager mainDockManager, XamDockManager chartsDockManager, IController controller)
        {
            IsProfileSwitching = false;

            _mainDockManager = mainDockManager;
            _chartsDockManager = chartsDockManager;
            _controller = controller;

            // The handler is hooked to the main dock manager only. It runs for panes that manager
            // asks to initialize.
            _mainDockManager.InitializePaneContent += ChartsDockManagerInitializePaneContent;
        }

        /// <param name="wndNamePrefix">Префикс</param>
        /// <param name="uniqueSymbolName">Имя символа, советника,...</param>
        internal static string GetWindowUniqueName(string wndNamePrefix, string uniqueSymbolName)
        {
            // The suffix is the hex form of a new GUID's hash code. Hex digits contain no
            // underscore, so the parsers can treat the last underscore as the start of the suffix.
            string guid = Guid.NewGuid().GetHashCode().ToString("X");

            // Example: prefix "DM_" and symbol "EUR/USD" give "DM_EUR_2FUSD_" followed by the hex
            // suffix. GetSymbolByWndName turns that back into "EUR/USD".
            foreach (var tmpSymbol in SymbolCodeCollection)
            {
                uniqueSymbolName = uniqueSymbolName.Replace(tmpSymbol.Key, tmpSymbol.Value);
            }

            string wndName = wndNamePrefix + uniqueSymbolName + "_" + guid;

            return wndName;
        }

        /// <summary>
        /// Same scheme as GetWindowUniqueName, but both names are escaped and joined by
        /// NamesSeparator. Example: "TS_", "AB", "A/B" give "TS_AB_____A_2FB_" followed by the hex
        /// suffix.
        /// </summary>
        internal static string GetTnSWindowUniqueName(string wndNamePrefix, string uniqueSymbolName, string displaySymbolName)
        {
            string guid = Guid.NewGuid().GetHashCode().ToString("X");

            foreach (var tmpSymbol in SymbolCodeCollection)
            {
                uniqueSymbolName = uniqueSymbolName.Replace(tmpSymbol.Key, tmpSymbol.Value);
                displaySymbolName = displaySymbolName.Replace(tmpSymbol.Key, tmpSymbol.Value);
            }

            string wndName = wndNamePrefix + uniqueSymbolName + NamesSeparator + displaySymbolName + "_" + guid;

            return wndName;
        }

        /// <summary>
        /// Chooses a builder by the pane name's prefix. Chart panes are rebuilt from the stored
        /// ChartProfile with the same name. Book panes are built from the symbol decoded out of the
        /// name. Time-and-sales, new-order and clock panes are built only when the event comes from
        /// the dock manager named "mainDockingManager".
        /// </summary>
        private void ChartsDockManagerInitializePaneContent(object sender, InitializePaneContentEventArgs e)
        {
            if (e.NewPane != null)
            {
                // Every initialized pane is removed on close and cannot dock. Only the book branch
                // below turns docking back on.
                e.NewPane.CloseAction = PaneCloseAction.RemovePane;
                e.NewPane.AllowDocking = false;

                if (e.NewPane.Name.StartsWith(BarChartWndPrefix) || e.NewPane.Name.StartsWith(TickChartWndPrefix))
                {
                    Help.SetKeyword(e.NewPane, "chartWindow");

                    var chartProf = Config.Instance.Profile.Current.ChartsProfile[e.NewPane.Name];
                    // Without a stored profile for this exact pane name, the pane stays empty.
                    if (chartProf == null) return;
                    var now = TimeCommon.Now(Config.Instance.Trading.TradeTimeKind);

                    var displaySymName = chartProf.DisplaySymbolName;
                    var isDisplayNameEmpty = false;

                    // An empty stored display name falls back to the unique name, and the factory
                    // is told so through isDisplayNameEmpty.
                    if (string.IsNullOrEmpty(chartProf.DisplaySymbolName))
                    {
                        displaySymName = chartProf.UniqueSymbolName;
                        isDisplayNameEmpty = true;
                    }

                    switch (chartProf.Kind)
                    {
                        case ChartKind.Bars:
                            if (CreateBarsChartCallback != null && CreateBarsChartPageCallback != null)
                            {
                                var myContent = CreateBarsChartCallback.Invoke(chartProf.UniqueSymbolName, displaySymName, isDisplayNameEmpty, now, true, chartProf.Period, false, chartProf.Template, chartProf.Name);
                                myContent.ToolBarVisible = chartProf.ToolBarVisible;
                                e.NewPane.Content = myContent;
                                e.NewPane.SetHeaderWithUnderscope(myContent.Title);

                                // Handlers are attached only after content is set, and only when
                                // both factories exist. A chart pane that was not built gets none.
                                e.NewPane.ExecutedCommand += DocContentExecutedCommandCallback;
                                e.NewPane.OptionsMenuOpening += DocContentOnOptionsMenuOpeningCallback;
                                e.NewPane.Closing += DocContentOnClosingCallback;
                                e.NewPane.Closed += DocContentOnClosedCallback;
                            }
                            break;
                        case ChartKind.Ticks:
                            if (CreateTicksChartCallback != null && CreateTicksChartPageCallback != null)
                            {
                                var myContent = CreateTicksChartCallback.Invoke(chartProf.UniqueSymbolName, displaySymName, isDisplayNameEmpty, now, true, false, chartProf.Template, chartProf.Name);
                                myContent.ToolBarVisible = chartProf.ToolBarVisible;
                                e.NewPane.Content = myContent;
                                e.NewPane.SetHeaderWithUnderscope(myContent.Title);

                                e.NewPane.ExecutedCommand += DocContentExecutedCommandCallback;
                                e.NewPane.OptionsMenuOpening += DocContentOnOptionsMenuOpeningCallback;
                                e.NewPane.Closing += DocContentOnClosingCallback;
                                e.NewPane.Closed += DocContentOnClosedCallback;
                            }
                            break;
                        default:
                            return;
                    }
                }
                else if (e.NewPane.Name.StartsWith(DepthOfMarketWndPrefix))
                {
                    if (CreateBookCallback != null)
                    {
                        // The symbol is recovered by unescaping the text between the first and
                        // last underscore of the pane name. Book depth comes from the trading
                        // config, not from the name.
                        var symbol = GetSymbolByWndName(e.NewPane.Name);
                        var header = AdvancedBook.AdvancedBook.GetHeaderBySymbolName(symbol);
                        var bookDepth = Config.Instance.Trading.DepthOfBook;
                        var content = CreateBookCallback.Invoke(symbol, bookDepth);
                        e.NewPane.SetHeaderWithUnderscope(header);
                        e.NewPane.Content = content;
                        e.NewPane.AllowDocking = true;
                    }
                    // Runs whenever the prefix matches, even when no book factory is set.
                    SubscribeOnPaneEventsCallbac?.Invoke(e.NewPane);
                }
                else if (e.NewPane.Name.StartsWith(TnSWndPrefix))
                {
                    if (CreateTnSCallback != null)
                    {
                        // Both names are parsed from the pane name. A null view closes the pane at
                        // once, so an unbuildable window does not remain empty in the layout.
                        if (e.Source is XamDockManager dockManager && dockManager.Name == "mainDockingManager")
                        {
                            GetTnSSymbolNamesByWndName(e.NewPane.Name, out var uniqueSymbolName, out var displaySymbolName, out var isDisplayNameEmpty);
                            var tnsView = CreateTnSCallback.Invoke(e.NewPane, uniqueSymbolName, displaySymbolName);
                            if (tnsView == null)
                            {
                                e.NewPane.ExecuteCommand(ContentPaneCommands.Close);
                            }
                        }
                    }
                }
                else if (e.NewPane.Name.StartsWith(NewOrderWndPrefix))
                {
                    if (CreateNewOrderCallback != null)
                    {
                        if (e.Source is XamDockManager dockManager && dockManager.Name == "mainDockingManager")
                        {
                            var orderView = CreateNewOrderCallback.Invoke();
                            if (orderView != null)
                            {
                                var orderpane = new NewOrderContentPane(orderView);
                                orderpane.CreateAlertCallBack = CreateAlertCallBack;
                                orderpane.OpenStockChartCallBack = OpenStockChartCallBack;
                                orderpane.OpenTNSCallBack = OpenTNSCallBack;
                                // The pane from the layout is replaced with a dedicated
                                // NewOrderContentPane that forwards the alert, chart and
                                // time-and-sales callbacks. A null view closes the original pane.
                                e.NewPane = orderpane;
                            }
                            else
                                e.NewPane.ExecuteCommand(ContentPaneCommands.Close);
                        }
                    }
                }
                else if (e.NewPane.Name.StartsWith(ClockTableWndPrefix))
                {
                    if (CreateClockTableCallback != null)
                    {
                        if (e.Source is XamDockManager dockManager && dockManager.Name == "mainDockingManager")
                        {
                            var clockView = CreateClockTableCallback.Invoke();
                            if (clockView != null)
                            {
                                var clockpane = new ZalraVo.Terminal.ControlsLibrary.ClockTable.Views.ClockTableContentPane(clockView);
                                e.NewPane = clockpane;
                            }
                            else
                                e.NewPane.ExecuteCommand(ContentPaneCommands.Close);
                        }
                    }
                }
            }
        }

        //! Сохранить Layout
        public void SaveMainLayout()
        {
            try
            {
                // Writes the main dock manager layout to "<profile>.layout". Any failure is only
                // logged, so callers get no signal.
                var profName = Config.Instance.Profile.CurrentProfileName;
                profName += ".layout";
                profName = Path.Combine(Config.ProfileDirectory, profName);
                using (var streamWriter = new StreamWriter(profName))
                    _mainDockManager.SaveLayout(streamWriter.BaseStream);
                LoggerClass.Instance.Debug(LogSource.ProfileManager, "Charts Attached Layout saved successfully");
            }
            catch (Exception e)
            {
                LoggerClass.Instance.DebugFormat(LogSource.ProfileManager, "Charts Attached Layout was not saved. An exception occurred. {0}", e);
            }
        }

        //! Сохранить
        public void SaveChartsLayout()
        {
            try
            {
                var profName = Config.Instance.Profile.CurrentProfileName;
                profName += "Charts";
                profName += ".layout";
                profName = Path.Combine(Config.ProfileDirectory, profName);

                // Floating chart panes are turned into documents before the layout is written, so
                // the saved file holds them docked. Afterwards each one is passed to
                // SetFloatingParameters(false). Floating geometry is kept separately in the
                // ChartProfile records that CurrentChartsProfile produces.
                var floatingWindows = _chartsDockManager.GetFloatingContentPanes();
                foreach (var tmpContent in floatingWindows)
                {
                    tmpContent.ExecuteCommand(ContentPaneCommands.ChangeToDocument);
                }

                using (var streamWriter = new StreamWriter(profName))
                    _chartsDockManager.SaveLayout(streamWriter.BaseStream);

                foreach (var tmpContent in floatingWindows)
                {
                    tmpContent.SetFloatingParameters(false);
                }

                LoggerClass.Instance.Debug(LogSource.ProfileManager, "Charts Attached Layout saved successfully");
            }
            catch (Exception e)
            {
                LoggerClass.Instance.DebugFormat(LogSource.ProfileManager, "Charts Attached Layout was not saved. An exception occurred. {0}", e);
            }
        }

        /// <summary>
        /// Loads "&lt;name&gt;Charts.layout", where the name is the profile argument or else the
        /// current profile name. Returns true once LoadLayout has finished, even if a later step
        /// throws. A missing file or a load failure returns false.
        /// </summary>
        public bool RestoreChartsLayout(string profile=null)
        {
            var restored = false;
            try
            {
                var profName = "";
                if (profile != null)
                    profName = profile;
                else
                    profName = Config.Instance.Profile.CurrentProfileName;
                profName += "Charts";
                profName += ".layout";
                profName = Path.Combine(Config.ProfileDirectory, profName);
                if (File.Exists(profName))
                {
                    using (var streamReader = new StreamReader(profName))
                        _chartsDockManager.LoadLayout(streamReader.BaseStream);
                    restored = true;

                    // After loading, any floating chart pane is docked as a document, and then
                    // each chart control's IsFloating flag is set from its pane's location.
                    var floatingWindows = _chartsDockManager.GetFloatingContentPanes();
                    foreach (var tmpContent in floatingWindows)
                    {
                        tmpContent.ExecuteCommand(ContentPaneCommands.ChangeToDocument);
                    }

                    var contentPanes = _chartsDockManager.GetContentPanes();
                    foreach (var tmpContent in contentPanes)
                    {
                        var control = tmpContent.Content as IToolBarControl;
                        if (control != null)
                            control.IsFloating = tmpContent.PaneLocation == PaneLocation.FloatingOnly;
                    }

                    LoggerClass.Instance.Debug(LogSource.ProfileManager, "Charts Layout loaded successfully");
                }
                else
                {
                    LoggerClass.Instance.Debug(LogSource.ProfileManager, "Charts Layout was not loaded. File not found.");
                }
            }
            catch (Exception e)
            {
                LoggerClass.Instance.DebugFormat(LogSource.ProfileManager, "Charts Layout was not loaded. An exception occurred. {0}", e);
            }

            return restored;
        }

        public void RestoreMainLayout()
        {
            try
            {
                var profName = Config.Instance.Profile.CurrentProfileName;
                profName += ".layout";
                profName = Path.Combine(Config.ProfileDirectory, profName);
                if (File.Exists(profName))
                {
                    using (var streamReader = new StreamReader(profName))
                        _mainDockManager.LoadLayout(streamReader.BaseStream);
                    LoggerClass.Instance.Debug(LogSource.ProfileManager, "Charts Layout loaded successfully");
                }
                else
                {
                    LoggerClass.Instance.Debug(LogSource.ProfileManager, "Charts Layout was not loaded. File not found.");
                }
            }
            catch (Exception e)
            {
                LoggerClass.Instance.DebugFormat(LogSource.ProfileManager, "Charts Layout was not loaded. An exception occurred. {0}", e);
            }
        }

        //! Сохранить профиль
        /// <summary>
        /// Saves profile.
        /// </summary>
        /// <param name="profile">saving profile name.</param>
        public void SaveProfile(string profile = null)
        {
            // The guard stops writing until RestoreProfile has succeeded and while a switch is
            // under way. Without it, an early call would replace the stored chart list with
            // whatever panes exist at that moment.
            if (!_profileRestored || IsProfileSwitching) return;

            try
            {
                // The stored chart list is replaced with a fresh snapshot. The current profile is
                // then saved in place when no name is given, or under the given name otherwise.
                Config.Instance.Profile.Current.ChartsProfile.Charts = CurrentChartsProfile;
                if (string.IsNullOrEmpty(profile))
                    Config.Instance.Profile.SaveCurrentProfile();
                else
                    Config.Instance.Profile.SaveAsCurrentProfile(profile);

                LoggerClass.Instance.Debug(LogSource.ProfileManager, "Charts Profile saved successfully");
            }
            catch (Exception e)
            {
                LoggerClass.Instance.DebugFormat(LogSource.ProfileManager, "Charts Profile was not saved. An exception occurred. {0}", e);
            }
        }

        //! Сохранить с списком аргументов
        public void SaveProfile(List<ChartProfile> currentChartsProfile, string profile = null, bool saveLayout = false)
        {
            // Same guard and save as the overload above, but the caller supplies the chart list.
            if (!_profileRestored || IsProfileSwitching) return;
            try
            {
                Config.Instance.Profile.Current.ChartsProfile.Charts = currentChartsProfile;
                if (string.IsNullOrEmpty(profile))
                    Config.Instance.Profile.SaveCurrentProfile();
                else
                    Config.Instance.Profile.SaveAsCurrentProfile(profile);

                LoggerClass.Instance.Debug(LogSource.ProfileManager, "Charts Profile saved successfully");
            }
            catch (Exception e)
            {
                LoggerClass.Instance.DebugFormat(LogSource.ProfileManager, "Charts Profile was not saved. An exception occurred. {0}", e);
            }

            // The charts layout is saved even when the guard returned early or the profile save
            // failed. Here the guard's early return skips it as well, because the method exits
            // before this point.
            if (saveLayout) SaveChartsLayout();
        }

        private void RestoreChartsFromProfile()
        {
            // Charts that cannot be rebuilt make RestoreChartProfile return null and are skipped.
            // The returned panes are not used.
            foreach (var tmpChart in Config.Instance.Profile.Current.ChartsProfile.Charts)
            {
                RestoreChartProfile(tmpChart);
            }
        }

        private ContentPane RestoreChartProfile(ChartProfile profile, bool activate = true)
        {
            // Rebuilds one chart from its record and returns its pane. Returns null for a null
            // record, an unknown symbol, an unknown kind or a missing factory.
            if (profile == null) return null;
            var uniqueSymbolName = profile.UniqueSymbolName;
            var displaySymbolName = profile.DisplaySymbolName;

            var storage = _controller.GetSymbolsDataStorage();
            // When the stored unique name is not in the symbol storage, the only fallback is a
            // record with an empty display name. Such a record may have kept a display name in the
            // unique-name field, so a symbol whose DisplayName matches is looked up and its real
            // names are used.
            if (!storage.Items.Contains(uniqueSymbolName))
            {
                Symbol smb = null;
                if (string.IsNullOrEmpty(profile.DisplaySymbolName))
                {
                    var list = storage.Values.OfType<Symbol>();
                    smb = list.FirstOrDefault(s => s.DisplayName == uniqueSymbolName);
                }

                if (smb == null)
                    return null;

                uniqueSymbolName = smb.UniqueName;
                displaySymbolName = smb.DisplayName;
            }

            var now = TimeCommon.Now(Config.Instance.Trading.TradeTimeKind);

            ContentPane contentPane = null;
            switch (profile.Kind)
            {
                case ChartKind.Bars:
                    if (CreateBarsChartCallback != null && CreateBarsChartPageCallback != null)
                    {
                        // Bars charts get the stored period, while ticks charts take none. Both
                        // are created online with the current trade time and the stored template
                        // and name.
                        var chart = CreateBarsChartCallback.Invoke(uniqueSymbolName, displaySymbolName, false, now, true, profile.Period, false, profile.Template, profile.Name);
                        chart.ToolBarVisible = profile.ToolBarVisible;
                        var cavasPane = CreateBarsChartPageCallback.Invoke(chart, activate);

                        contentPane = cavasPane;
                    }
                    break;
                case ChartKind.Ticks:
                    if (CreateTicksChartCallback != null && CreateTicksChartPageCallback != null)
                    {
                        var chart = CreateTicksChartCallback.Invoke(uniqueSymbolName, displaySymbolName, false, now, true, false, profile.Template, profile.Name);
                        chart.ToolBarVisible = profile.ToolBarVisible;
                        var cavasPane = CreateTicksChartPageCallback.Invoke(chart, activate);

                        contentPane = cavasPane;
                    }
                    break;
                default:
                    return null;
            }
            return contentPane;
        }

        /// <summary>
        /// Loads the named profile, or keeps the already loaded one when no name is given, and then
        /// the charts layout. Only when the profile is available, no layout was loaded and the
        /// charts dock is empty does it rebuild charts from the profile's list.
        /// </summary>
        public void RestoreProfile(string profile = null)
        {
            bool charts = false;
            bool loadedLayout = false;

            LoggerClass.Instance.DebugFormat(LogSource.ProfileManager, "Restoring Profile {0}.", string.IsNullOrEmpty(profile) ? Config.Instance.Profile.CurrentProfileName : profile);
            try
            {
                // A null or empty name skips loading but still counts as success, so charts
                // becomes true.
                if (!string.IsNullOrEmpty(profile))
                {
                    Config.Instance.Profile.LoadCurrentProfile(profile);
                    LoggerClass.Instance.Debug(LogSource.ProfileManager, "Charts Profile loaded successfully.");
                }
                else
                {
                    LoggerClass.Instance.Debug(LogSource.ProfileManager, "Charts Profile has already loaded.");
                }
                charts = true;
            }
            catch (Exception e)
            {
                LoggerClass.Instance.DebugFormat(LogSource.ProfileManager, "Charts Profile was not loaded. An exception occurred. {0}", e);
            }
            // RestoreChartsLayout is called without the profile argument, so it uses Config's
            // current profile name after any load above.
            bool success = RestoreChartsLayout();
            loadedLayout = success;

            // Cases: profile and layout both loaded gives true. Profile loaded, no layout and an
            // empty dock means a rebuild, which gives true, or false if the rebuild throws. A
            // failed profile load gives false, and saving then stays blocked.
            if (charts && !loadedLayout && _chartsDockManager.GetContentPanes().Count < 1)
            {
                LoggerClass.Instance.Debug(LogSource.ProfileManager, "Try to restore Charts Profile without Layout.");
                try
                {
                    RestoreChartsFromProfile();
                    _profileRestored = true;
                }
                catch
                {
                    _profileRestored = charts && loadedLayout;
                }
            }
            else
                _profileRestored = charts && loadedLayout;
        }

        public void UpdateChartPeriod(List<ChartProfile> currentChartsProfile, string name, BarPeriod period)
        {
            // A name with no stored chart leaves everything unchanged and saves nothing.
            var prof = Config.Instance.Profile.Current.ChartsProfile[name];
            if (prof != null)
            {
                prof.Period = period;
                // SaveProfile replaces the stored chart list with currentChartsProfile before
                // writing, and it does nothing while the restore guard blocks it.
                SaveProfile(currentChartsProfile, null, false);
            }
        }

        public void UpdateChartTemplate(List<ChartProfile> currentChartsProfile, string name, ChartTemplate template)
        {
            var prof = Config.Instance.Profile.Current.ChartsProfile[name];
            if (prof != null)
            {
                prof.Template = template;
                SaveProfile(currentChartsProfile, null, false);
            }
        }

        /// <summary>
        /// Returns the unescaped text between the first and last underscore, or an empty string for
        /// a null or empty name or one with fewer than two underscores.
        /// </summary>
        private static string GetSymbolByWndName(string wndName)
        {
            if (!string.IsNullOrEmpty(wndName))
            {
                var undrbrpos = wndName.IndexOf('_');
                var undrbrpos_last = wndName.LastIndexOf('_');

                // The prefix ends at the first underscore and the hex suffix starts after the last
                // one. Escape codes inside the symbol add underscores only between these two
                // points.
                if (undrbrpos_last > undrbrpos)
                {
                    var str = wndName.Substring(undrbrpos + 1, undrbrpos_last - undrbrpos - 1);
                    // Reverses the escape table. Example: "DM_EUR_2FUSD_1A2B" gives "EUR_2FUSD",
                    // which becomes "EUR/USD".
                    foreach (var tmpName in SymbolCodeCollection)
                    {
                        str = str.Replace(tmpName.Value, tmpName.Key);
                    }

                    return str;
                }
            }

            return string.Empty;
        }

        //name_____dname_____hash
        private static void GetTnSSymbolNamesByWndName(string wndName, out string uniqueSymbolName, out string displaySymbolName, out bool isDisplayNameEmpty)
        {
            // Outputs default to empty names with isDisplayNameEmpty true, and they keep those
            // values when the name cannot be parsed.
            uniqueSymbolName = string.Empty;
            displaySymbolName = string.Empty;
            isDisplayNameEmpty = true;

            if (!string.IsNullOrEmpty(wndName))
            {
                var undrbrpos = wndName.IndexOf('_');
                var undrbrpos_last = wndName.LastIndexOf('_');

                if (undrbrpos_last > undrbrpos)
                {
                    var str = wndName.Substring(undrbrpos + 1, undrbrpos_last - undrbrpos - 1);
                    // Splitting on the five-underscore separator keeps single-underscore escape
                    // codes intact. Example: "AB_____A_2FB" splits into "AB" and "A_2FB".
                    string[] resultArray = str.Split(new[] { NamesSeparator }, StringSplitOptions.None);
                    if (resultArray.Length > 1)
                    {
                        uniqueSymbolName = resultArray[0];
                        displaySymbolName = resultArray[1];
                    }
                    else if (resultArray.Length == 1)
                    {
                        uniqueSymbolName = resultArray[0];
                    }

                    // A missing display part takes the unique name. isDisplayNameEmpty becomes
                    // false only when a display part was present.
                    if (string.IsNullOrEmpty(displaySymbolName))
                    {
                        displaySymbolName = uniqueSymbolName;
                    }
                    else
                    {
                        isDisplayNameEmpty = false;
                    }

                    // Unescaping runs last, after the split, so decoded characters cannot disturb
                    // the separator search.
                    foreach (var tmpName in SymbolCodeCollection)
                    {
                        uniqueSymbolName = uniqueSymbolName.Replace(tmpName.Value, tmpName.Key);
                        displaySymbolName = displaySymbolName.Replace(tmpName.Value, tmpName.Key);
                    }
                }
            }
        }
    }
}
