/*
 * Drives the main window's docking behaviour and its reactions to login, account and updater
 * events. Chart panes are the ContentPanes in dockingManager whose content is an IToolBarControl,
 * while AdvancedBook and TnSView panes are looked up in mainDockingManager. Cascade, tile and
 * maximize first float every affected chart through FloatAllChartsAndRemoveUselessPanels, then
 * either position the floating windows or turn the panes back into documents with
 * ContentPaneCommands. Most layout changes are wrapped in _profileManager save and restore calls.
 * The drag-start and drag-end handlers share the floatingPanes list so that floating flags can be
 * applied again once a drag finishes.
 */
using DevExpress.Mvvm;
using Infragistics.Windows.Controls.Events;
using Infragistics.Windows.DockManager;
using Infragistics.Windows.DockManager.Events;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Principal;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using ZalraVo.Terminal.Misc.Extensions;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.PagesCollection.Shared;
using ZalraVo.Terminal.PagesCollection.ServiceWizardDialogs.Models;
using ZalraVo.Update.Common;
using ZalraVo.Update.UpdatePlugin;
using ZalraVo.Terminal.Settings.Profiles;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.PagesCollection;
using ZalraVo.Terminal.PagesCollection.TnSDialog;
using ZalraVo.Terminal.Common;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal
{
    public partial class ClientLite
    {
        public async Task AwaitInit()
        {
            // If _initTask faults, the exception surfaces here and LoadComplete is skipped, so the
            // splash screen only learns of completion after a successful initialization.
            await _initTask;
            App.splashScreen.LoadComplete();
        }

        private void MessagesRegistration()
        {
            // Both registrations use this window as the recipient, so the handlers stay tied to
            // this instance in the DevExpress messenger.
            Messenger.Default.Register<LoginMessage>(this, LoginUserAfterRegstration);
            Messenger.Default.Register<AccountStateChangedMessage>(this, HandleAccountStateChangedMessage);
        }

        private void LoginUserAfterRegstration(LoginMessage loginMessage)
        {
            // Only the login and server name are required; an empty password still passes and goes
            // on to the login dialog.
            if (IsAnyLoginPartIsNullOrEmpty(loginMessage))
            {
                MessageBox.Show(this, LocalizeDictionary.GetLocalizedString("Strings", "wrongAccount"), LocalizeDictionary.GetLocalizedString("Strings", "error"));
                return;
            }

            var loginInfo = CreateLoginInfo(loginMessage);
            DisplayLoginDialog(loginInfo, false);
        }

        private bool IsAnyLoginPartIsNullOrEmpty(LoginMessage loginMessage)
        {
            return string.IsNullOrEmpty(loginMessage.Login) || string.IsNullOrEmpty(loginMessage.ServerName);
        }
        private static LoginInfo CreateLoginInfo(LoginMessage loginMessage)
        {
            // The server name fills both TradeServer constructor arguments, because the message
            // carries no separate server identifier.
            return new LoginInfo
            {
                Account = new Account
                {
                    Login = loginMessage.Login,
                    Password = loginMessage.Password,
                    ServerName = loginMessage.ServerName

                },
                Server = new TradeServer(loginMessage.ServerName, loginMessage.ServerName)
            };
        }

        private void HandleAccountStateChangedMessage(AccountStateChangedMessage accStateMessage)
        {
        }

        async Task Updater_OnRestartAsyncCallBack(int timeout)
        {
            // Any failure in the closing handler is logged as a warning and swallowed, so the
            // updater's restart callback always completes normally.
            try
            {
                await OnAppClosingAsync(timeout);
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Warn(LogSource.RootApp, $"Error in Main Window async closing handler: {ex}");
            }
        }

        private void Updater_ForcedVersionDiscovered()
        {
            // A forced version triggers a logout request with true as its argument.
            _controller.LogOutRequest(true);
        }

        private void Updater_HideTerminal()
        {
            try
            {
                // The current state is stored before minimizing so that Updater_ShowTerminal can
                // restore it later. If show runs without a prior hide, the field keeps whatever
                // value it already had.
                _windowStateBeforeUpdate = WindowState;
                WindowState = WindowState.Minimized;
                Hide();
            }
            catch { }
        }

        private void Updater_ShowTerminal()
        {
            try
            {
                Show();
                // Restores the state that Updater_HideTerminal captured. Show comes first so the
                // state is applied to a visible window.
                WindowState = _windowStateBeforeUpdate;
            }
            catch { }
        }
        private void AttachContentPane(ContentPane contentPane)
        {
            // The profile is saved before the layout is restored and saved again at the end, so
            // both the pre-attach and post-attach states are written.
            _profileManager.SaveProfile();
            // Restore the target pane
            _profileManager.RestoreChartsLayout();
            //then restore floaing control
            if (contentPane != null)
            {                
                // After the restore, every other chart has its floating parameters set to true
                // again, and the pane being attached is skipped.
                foreach (var actualChartPane in GetContentPaneChartList())
                {
                    if (actualChartPane != null && actualChartPane != contentPane)
                        actualChartPane.SetFloatingParameters(true);
                }

                // IsFloating is true only for FloatingOnly; a pane that is Floating but still
                // dockable is treated as not floating.
                var toolBarControl = contentPane.Content as IToolBarControl;
                if (toolBarControl != null)
                    toolBarControl.IsFloating = contentPane.PaneLocation == PaneLocation.FloatingOnly;
            }
            _profileManager.SaveProfile(); // Save the profile after a pane is docked.
        }

        public void CloseContentPane(object sender, RoutedEventArgs e)
        {
            // Here the button's Tag must be the PaneToolWindow, and its root split pane's first
            // child is taken as the pane to close. A different Tag type or an empty split would
            // throw.
            var toolWindow = (sender as Button).Tag as PaneToolWindow;
            var contentPane = toolWindow.Pane.Panes[0] as ContentPane;

            var chartControl = contentPane.Content as IToolBarControl;
            // The flag is set before the Close command runs, so it already reads true while the
            // pane closes.
            if (chartControl != null)
                chartControl.IsClosedByUser = true;

            contentPane.ExecuteCommand(ContentPaneCommands.Close);
        }
        public void AttachContentPane(object sender, RoutedEventArgs e)
        {
            var toolWindow = (sender as Button).Tag as PaneToolWindow;
            var contentPane = toolWindow.Pane.Panes[0] as ContentPane;
            AttachContentPane(contentPane);
        }

        private void DockingManagerOnPaneDragEnded(object sender, PaneDragEndedEventArgs paneDragEndedEventArgs)
        {
            // Pairs with DockingManagerOnPaneDragStarting: the panes recorded there in
            // floatingPanes get their floating parameters set again after the new layout is saved.
            // The profile is then saved under CurrentChartsProfile.
            _profileManager.SaveChartsLayout();
            foreach (var cpane in floatingPanes)
            {
                cpane.SetFloatingParameters(true);
            }
            _profileManager.SaveProfile(CurrentChartsProfile);

        }

        private void DockingManagerOnPaneDragStarting(object sender, PaneDragStartingEventArgs eventArgs)
        {
            _profileManager.SaveProfile();

            // floatingPanes is rebuilt at every drag start, so the drag-end handler works with the
            // panes that floated when this drag began.
            floatingPanes = new List<ContentPane>();
            var contentPanes = dockingManager.GetContentPanes();
            foreach (ContentPane cpane in contentPanes)
            {
                // Both Floating and FloatingOnly count here, unlike the IsFloating checks
                // elsewhere, which accept only FloatingOnly.
                if (cpane.PaneLocation == PaneLocation.FloatingOnly || cpane.PaneLocation == PaneLocation.Floating)
                    floatingPanes.Add(cpane);
            }

            // Restore the target pane
            _profileManager.RestoreChartsLayout(); 
        }
        /// <summary>
        /// This should be explicitly MANUALY set. IToolBarControl.IsFloating depends on pane container startup location.
        /// OnRestore() method of pane container works after IToolBarControl specific constructors and DataContext binding already finished.
        /// So default value of IsFloating flag will depend on first opened IToolBarControl and cause unpredictable error on profiles loading.
        /// We can't use IToolBarControl.IsFlotane flag in ChartProfile for specification of IToolBarControl floating state on start up, because it should be explicitly set.
        /// We can't use ChartProfile.IsPined by the same reason. ChartPane hosting IToolBarControl already added to container and first DataContex property setting
        /// specific IToolBarControl constructor work already completed.
        /// </summary>
        private void SetFloatingFlagsToEachChart()
        {
            // Each chart's IsFloating is derived from its current location, and only FloatingOnly
            // counts as floating. Panes whose content is not an IToolBarControl are left alone.
            var contentPanes = dockingManager.GetContentPanes();
            if (contentPanes != null && contentPanes.Count > 0)
            {
                for (int i = 0; i < contentPanes.Count; i++)
                {
                    var currentCPane = contentPanes[i];
                    var toolBarControl = currentCPane.Content as IToolBarControl;
                    if (toolBarControl != null)
                        toolBarControl.IsFloating = currentCPane.PaneLocation == PaneLocation.FloatingOnly;
                }
            }
        }

        private void OnWindowCascade()
        {
            try
            {
                var charts = GetContentPaneChartList();
                // With no charts there is nothing to arrange. Any exception in the cascade is
                // swallowed by the surrounding catch.
                if (charts.Count < 1) return;

                GetMainDocumentSize(out var hostPos, out var hostSize, out _);

                var activeChart = dockingManager.ActivePane;
                // The active chart is moved to the front and the list is then reversed, so the
                // active chart is positioned last at the largest offset. If the active pane is not
                // a chart, Remove returns false and the order stays as found.
                if (charts.Remove(activeChart))
                    charts.Insert(0, activeChart);

                charts.Reverse();

                FloatAllChartsAndRemoveUselessPanels(charts);

                // The window size leaves room for every step of the cascade. For example, with a
                // 1000x800 host, a step of 30, 5 charts and a border shift of (10,10), each window
                // is 1000-120-10 = 870 by 800-120-10 = 670, and each side is then raised to at
                // least _minChartSize.
                var size = new Size(
                    hostSize.Width - _cascadeStep * (charts.Count - 1) - _wndBorderShift.X,
                    hostSize.Height - _cascadeStep * (charts.Count - 1) - _wndBorderShift.Y);

                size.Width = Math.Max(size.Width, _minChartSize.Width);
                size.Height = Math.Max(size.Height, _minChartSize.Height);

                Point loc = hostPos;

                for (int i = 0; i < charts.Count; i++)
                {
                    var cp = charts[i];
                    var split = cp.Parent as SplitPane;
                    // After floating, a chart's parent is expected to be a SplitPane; any chart
                    // without one is skipped and does not advance the offset.
                    if (split == null) continue;

                    // When the next window would cross the host's right or bottom edge, placement
                    // wraps back to the host's top-left corner.
                    if (loc.X + size.Width > hostPos.X + hostSize.Width || loc.Y + size.Height > hostPos.Y + hostSize.Height)
                        loc = hostPos;

                    XamDockManager.SetFloatingLocation(split, loc);
                    XamDockManager.SetFloatingSize(split, size);

                    loc.X += _cascadeStep;
                    loc.Y += _cascadeStep;
                }
            }
            catch { }
        }

        private void GetMainDocumentSize(out Point startLocation, out Size hostSize, out Point endLocation)
        {
            // PointToScreen yields device pixels while RenderSize is already in WPF units, so only
            // the location needs converting. endLocation is the opposite corner, start plus size.
            startLocation = mainDocumentHost.PointToScreen(new Point(0, 0));
            hostSize = mainDocumentHost.RenderSize;
            startLocation = RealPixelsToWpf(this, startLocation);
            endLocation = startLocation;
            endLocation.X += hostSize.Width;
            endLocation.Y += hostSize.Height;
        }

        private static Point RealPixelsToWpf(Window w, Point p)
        {
            // The window must be connected to a presentation source; TransformFromDevice maps
            // device pixels to device-independent units. At 150% scaling, for example, a device
            // point of (300,150) becomes (200,100).
            var source = PresentationSource.FromVisual(w);
            Matrix wpfFromRealMatrix = source.CompositionTarget.TransformFromDevice;
            return wpfFromRealMatrix.Transform(p);
        }

        private void OnTileWindows()
        {
            // The tiling list puts non-FloatingOnly charts first, followed by FloatingOnly charts
            // in reverse order.
            var charts = GetContentPaneChartListForTiling();
            if (charts.Count < 1) return;

            // Remember active chart.
            ContentPane activeChart = ActiveChartPane;

            GetMainDocumentSize(out var hostPos, out var hostSize, out _);

            FloatAllChartsAndRemoveUselessPanels(charts);

            // Builds a near-square grid of vertical groups. For 5 charts, row = 2, col = 3 and
            // remaining = -1, giving groups [c0,c1],[c2,c3],[c4]. For 7 charts, row = 2, col = 3,
            // remaining = 1 and column = 3, giving [c0,c1,c2],[c3,c4],[c5,c6]. For 4 charts the
            // grid is 2x2.
            int row = (int)Math.Sqrt(charts.Count);
            int col;
            int column = col = row;
            if (charts.Count > (int)Math.Pow(row, 2))
                col = row + 1;

            int remainingCharts = charts.Count - row * col;
            if (remainingCharts > 0)
                column = row + 1;

            int counter = 0;
            int k, temp;
            List<List<ContentPane>> res = new List<List<ContentPane>>();

            // The first pass picks each group's leading chart. The first `remainingCharts` groups
            // hold `column` charts and the rest hold `row`, so counter jumps by that group size.
            for (int i = 0; i < col; i++)
            {
                if (remainingCharts < (i + 1))
                    temp = row;
                else
                    temp = column;
                if (counter < charts.Count)
                    res.Add(new List<ContentPane> { charts[counter] });
                counter += temp;
            }

            counter = 0;
            // The second pass fills each group after its leader with the next k charts. The
            // counter check stops at the end of the list, so the last group can be shorter.
            for (int i = 0; i < col; i++)
            {
                if (remainingCharts < (i + 1))
                    k = row - 1;
                else
                    k = column - 1;

                counter++;
                for (int j = 0; j < k; j++)
                {
                    if (counter < charts.Count)
                        res[i].Add(charts[counter]);
                    counter++;
                }
            }

            // Each group's leader becomes a document in its own new vertical group, which creates
            // one column per group.
            foreach (List<ContentPane> l in res)
            {
                l[0].ExecuteCommand(ContentPaneCommands.ChangeToDocument);
                l[0].ExecuteCommand(ContentPaneCommands.MoveToNewVerticalGroup);
            }

            for (int i = 0; i < res.Count; i++)
            {
                List<ContentPane> list = res[i];
                for (int j = 1; j < list.Count; j++)
                {
                    list[j].ExecuteCommand(ContentPaneCommands.ChangeToDocument);
                    if (i == 0 && j == 1)
                    {
                        // The second chart of the first group is moved back res.Count-1 groups so
                        // it lands in the first column before being split off horizontally. For
                        // the first column's second pane the else branch below also runs.
                        for (int step = 0; step < res.Count - 1; step++)
                            list[j].ExecuteCommand(ContentPaneCommands.MoveToPreviousGroup);
                        list[j].ExecuteCommand(ContentPaneCommands.MoveToNewHorizontalGroup);
                    }
                    if (i > 0 && j == 1)
                    {
                        // In later columns, the second chart is moved forward one group before its
                        // horizontal split, so it stacks under that column's leader.
                        list[j].ExecuteCommand(ContentPaneCommands.MoveToNextGroup);
                        list[j].ExecuteCommand(ContentPaneCommands.MoveToNewHorizontalGroup);
                    }
                    else
                        list[j].ExecuteCommand(ContentPaneCommands.MoveToNewHorizontalGroup);
                }
            }
            // Restore active chart
            if (activeChart != null)
                ActivateContentPane(activeChart);

            // The layout is saved only after ActivateContentPane has forced a layout pass, so the
            // saved state reflects the finished tiling.
            _profileManager.SaveChartsLayout();
            _profileManager.SaveProfile();
        }

        private void ActivateContentPane(ContentPane cp)
        {
            if (cp == null) return;

            // Activation happens both through the pane command and directly, and UpdateLayout then
            // runs a synchronous layout pass on each docking host. This lets code that runs right
            // afterwards see the settled arrangement.
            cp.ExecuteCommand(ContentPaneCommands.ActivatePane);
            cp.Activate();

            mainDockingManager.UpdateLayout();
            dockingManager.UpdateLayout();
            mainDocumentHost.UpdateLayout();
            mainDocumentPane.UpdateLayout();
            mainTabPane.UpdateLayout();
        }

        private void TileHorVert(RoutedCommand moveTo)
        {
            try
            {
                var charts = GetContentPaneChartList();
                if (charts.Count < 1) return;

                // Remember active chart.
                ContentPane activeChart = ActiveChartPane;
                // Every chart is floated first, then each is made a document. Every chart after
                // the first is moved with the supplied command, such as a new horizontal or
                // vertical group, so the first one stays in the original group.
                FloatAllChartsAndRemoveUselessPanels(charts);

                for (int i = 0; i < charts.Count; i++)
                {
                    charts[i].ExecuteCommand(ContentPaneCommands.ChangeToDocument);
                    if (i > 0)
                        charts[i].ExecuteCommand(moveTo);
                }

                // Restore active chart.
                if (activeChart != null)
                    activeChart.ExecuteCommand(ContentPaneCommands.ActivatePane);
            }
            catch { }
        }

        private void GetStoredTileChartList(ref List<ContentPane> chartList)
        {
            // When nothing is stored or the count differs, the caller's list becomes the stored
            // order and is left as it is.
            if (_tileChartList == null || _tileChartList.Count != chartList.Count)
            {
                _tileChartList = chartList;
                return;
            }

            var same = true;
            // If every stored pane is still present (same count, same members), the caller's list
            // is replaced by the stored one. This keeps the earlier order even when the panes
            // arrive in a different sequence.
            foreach (var cph in _tileChartList)
            {
                if (!chartList.Contains(cph))
                {
                    same = false;
                    break;
                }
            }
            if (same)
                chartList = _tileChartList;
        }

        private void FloatAllChartsAndRemoveUselessPanels(List<ContentPane> chartList)
        {
            // Floating every chart in Normal state empties the document area before it is rebuilt.
            for (int i = 0; i < chartList.Count; i++)
                FloatPaneAndSetWindowState(chartList[i], WindowState.Normal);

            // If mainTabPane ended up inside a split, it is taken out and made the only child of
            // mainDocumentPane again, which discards the split groups left by earlier tiling.
            var emptyCreatedPane = mainTabPane.Parent as SplitPane;
            if (emptyCreatedPane != null)
            {
                emptyCreatedPane.Panes.Remove(mainTabPane);
                mainDocumentPane.Panes.Clear();
                mainDocumentPane.Panes.Add(mainTabPane);
            }
        }

        /// <summary>
        /// Method sets the time out of stream listeners.
        /// By default time out is 300ms.
        /// If user has more chart and adding new chart time out will be changed:
        /// 600ms if charts count > 5, 1000ms if charts count > 10.
        /// </summary>
        /// <param name="isAddingNewChart"></param>
        /// <returns>returns actual timeout value</returns>
        private int ChangeChartsUpdateInterval(bool isAddingNewChart = false)
        {
            // The interval is applied only to the charts that exist now; the chart being added
            // only raises the count used to pick the threshold. For example, 5 existing charts
            // plus a new one give 6, which selects 600.
            var charts = GetContentPaneChartList();

            int chartsCount = charts.Count;

            if (isAddingNewChart)
                chartsCount++;

            int timeout;

            if (chartsCount <= 5)
                timeout = 300;
            else if (chartsCount <= 10)
                timeout = 600;
            else
                timeout = 1000;

            for (int i = 0; i < charts.Count; i++)
            {
                var toolBarControl = charts[i].Content as IToolBarControl;

                // Panes whose content is not an IToolBarControl get no interval change.
                toolBarControl?.ChangeUpdateInterval(timeout);
            }

            return timeout;
        }

        private List<ContentPane> GetContentPaneChartList(bool getOnlyTabbed = false)
        {
            var retResult = new List<ContentPane>();

            var currentDocuments = dockingManager.GetContentPanes();
            if (currentDocuments != null)
            {
                for (int i = 0; i < currentDocuments.Count; i++)
                {
                    var currentDocument = currentDocuments[i];
                    var toolBarControl = currentDocument.Content as IToolBarControl;

                    if (toolBarControl != null)
                    {
                        // With getOnlyTabbed set, only FloatingOnly panes are dropped; panes that
                        // are Floating but dockable are still returned.
                        if (getOnlyTabbed && currentDocument.PaneLocation == PaneLocation.FloatingOnly)
                            continue;

                        retResult.Add(currentDocument);
                    }
                }
            }

            return retResult;
        }

        private List<ContentPane> GetContentPaneChartListForTiling()
        {
            var retResult = new List<ContentPane>();
            var tabbedList = new List<ContentPane>();

            var currentDocuments = dockingManager.GetContentPanes();
            if (currentDocuments != null)
            {
                for (int i = 0; i < currentDocuments.Count; i++)
                {
                    var currentDocument = currentDocuments[i];
                    var toolBarControl = currentDocument.Content as IToolBarControl;

                    if (toolBarControl != null)
                    {
                        if (currentDocument.PaneLocation == PaneLocation.FloatingOnly)
                            tabbedList.Add(currentDocument);
                        else
                            retResult.Add(currentDocument);
                    }
                }
            }

            // Reversing the FloatingOnly charts before appending them places the one listed last
            // by the dock manager at the end of the non-floating charts.
            tabbedList.Reverse();
            retResult.AddRange(tabbedList);

            return retResult;
        }

        private List<NevronStockPageControl> GetStockPageList()
        {
            var charts = GetContentPaneChartList();
            // Only charts whose content is a NevronStockPageControl are kept, in dock-manager
            // order.
            return charts.Select(cp => cp.Content).OfType<NevronStockPageControl>().ToList();
        }

        private List<ContentPane> GetDepthOfMarketList()
        {
            var retResult = new List<ContentPane>();

            // These panes are looked up in mainDockingManager, not in the chart dockingManager.
            var currentDocuments = mainDockingManager.GetContentPanes();
            if (currentDocuments != null)
            {
                foreach (var currentDocument in currentDocuments)
                {
                    var pchart = currentDocument.Content as AdvancedBook.AdvancedBook;
                    if (pchart != null) retResult.Add(currentDocument);
                }
            }

            return retResult;
        }

        private List<ContentPane> GetTnSList()
        {
            var retResult = new List<ContentPane>();

            var currentDocuments = mainDockingManager.GetContentPanes();
            if (currentDocuments != null)
            {
                foreach (var currentDocument in currentDocuments)
                {
                    var tnsControl = currentDocument.Content as TnSView;
                    if (tnsControl != null)
                        retResult.Add(currentDocument);
                }
            }

            return retResult;
        }

        private ContentPane GetActiveDepthOfMarketPane()
        {
            ContentPane result = null;

            var currentActivePane = mainDockingManager.ActivePane;
            // Returns null when no pane is active or the active pane is not an AdvancedBook.
            if (currentActivePane != null && currentActivePane.Content is AdvancedBook.AdvancedBook)
                result = currentActivePane;

            return result;
        }

        private ContentPane GetActiveTnSPane()
        {
            ContentPane result = null;

            var currentActivePane = mainDockingManager.ActivePane;
            // Returns null when no pane is active or the active pane is not a TnSView.
            if (currentActivePane != null && currentActivePane.Content is TnSView)
                result = currentActivePane;

            return result;
        }

        private void OnCOntroller_LogInNotification(object sender, LogInNotificationEventArgs logInNotificationEventArgs)
        {
            // Only a new login or a re-login saves the profile and main layout; any other reason
            // leaves them untouched.
            if (logInNotificationEventArgs.Reason == LogInReason.NewLogIn || logInNotificationEventArgs.Reason == LogInReason.ReLogIn)
            {
                if (_profileManager != null)
                {
                    _profileManager.SaveProfile(CurrentChartsProfile); // All opened profiles (current and new) should be saved, after login successfull.
                    _profileManager.SaveMainLayout();
                }
            }
        }

        private void DockingManagerExecutingCommand(object sender, ExecutingCommandEventArgs e)
        {
            if (e.Command == DockManagerCommands.ShowPaneNavigator)
            {
                // Cancelling this command stops the pane navigator from opening; every other
                // command runs normally.
                e.Cancel = true;
            }
        }

        private void DocumentMinimizeBtn_Click(object sender, RoutedEventArgs e)
        {
            var targetDocument = GetContentPaneByDocumentTitleBtn(sender);
            if (targetDocument != null)
            {
                // The floating parameters are cleared and saved before the pane is floated and
                // minimized, so the stored profile holds the pre-minimize flag.
                targetDocument.SetFloatingParameters(false);
                // Save the floating flag for the current pane.
                _profileManager.SaveProfile();
                FloatPaneAndSetWindowState(targetDocument, WindowState.Minimized);
            }
        }

        private void FloatPaneAndSetWindowState(ContentPane cp, WindowState wState)
        {
            if (cp != null)
            {
                // The float command is skipped when the pane is already FloatingOnly. The window
                // state is set only if the pane sits in a SplitPane inside a PaneToolWindow;
                // otherwise the state is left unchanged.
                if (cp.PaneLocation != PaneLocation.FloatingOnly)
                    cp.ExecuteCommand(ContentPaneCommands.ChangeToFloatingOnly);

                var paneWindow = cp.Parent as SplitPane;
                if (paneWindow != null)
                {
                    var window = paneWindow.Parent as PaneToolWindow;
                    if (window != null)
                        window.WindowState = wState;
                }
            }
        }

        private void DocumentMaximizeBtn_Click(object sender, RoutedEventArgs e)
        {
            var targetDocument = GetContentPaneByDocumentTitleBtn(sender);

            // The button toggles: a pane that is already maximized makes the whole document area
            // tile again, and any other pane is maximized.
            if (IsPaneMaximizedInDocumentArea(targetDocument))
                OnTileWindows();
            else
                MaximizePaneInDocumentArea(targetDocument);
        }

        private void MaximizePaneInDocumentArea(ContentPane cpToMaximize)
        {
            if (cpToMaximize != null)
            {
                // Save the layout before any changes.
                _profileManager.SaveProfile();

                // The floating panes are captured before anything moves, so their floating
                // parameters can be set again after the layout is rebuilt.
                var floatingCharts = dockingManager.GetFloatingContentPanes();

                var chartList = GetContentPaneChartList(true);
                if (chartList.Count < 1) return;

                FloatAllChartsAndRemoveUselessPanels(chartList);

                // FloatingOnly charts are excluded from chartList and stay floating. The rest
                // become documents in reverse order, and then the target pane is activated on top
                // of them.
                for (int i = chartList.Count - 1; i >= 0; i--)
                    chartList[i].ExecuteCommand(ContentPaneCommands.ChangeToDocument);

                ActivateContentPane(cpToMaximize);
                _profileManager.SaveChartsLayout();

                foreach (var floatingChart in floatingCharts)
                    floatingChart.SetFloatingParameters(true);
                _profileManager.SaveProfile();
            }
        }

        private void DocumentDetachBtn_Click(object sender, RoutedEventArgs e)
        {
            var targetContent = GetContentPaneByDocumentTitleBtn(sender);
            DetachContentPane(targetContent);
        }

        private void DetachContentPane(ContentPane cp)
        {
            if (cp != null)
            {
                // Detaching here only clears the floating parameters and saves the profile; it
                // does not move the pane.
                cp.SetFloatingParameters(false);
                _profileManager.SaveProfile(); // Save the profile after a pane is undocked.
            }
        }

        /// <summary>
        /// Select symbol to be displayed in the chart.
        /// </summary>
        private void DocumentSymbolsBtn_Click(object sender, RoutedEventArgs e)
        {
            var targetWindow = sender as Button;
            if (targetWindow == null)
                return;

            // Unlike the close and attach handlers, this button's Tag is the ContentPane itself.
            var targetDocument = targetWindow.Tag as ContentPane;
            if (targetDocument == null)
                return;

            ChartSelectSymbolsBtn_Click(targetDocument);
        }

        public void ChartSelectSymbolsBtn_Click(ContentPane cp)
        {
            var control = cp.Content as IToolBarControl;
            if (control == null)
                return;

            // The shared context menu is cleared before it is refilled, so items from an earlier
            // opening do not pile up.
            ClearChartSymbolsContextMenu();
            List<string> symbols = SymbolsViewModel.GetSymbolsProfile()
                .Where(s => s.IsVisible)
                .Select(s => s.UniqueSymbolName)
                .ToList();
            // The chart's current symbol is removed from the visible-symbol list, so only other
            // symbols are offered. Names missing from the symbol storage get no menu item.
            symbols.Remove(control.UniqueSymbolName);

            foreach (var uniqueSymbolName in symbols)
            {
                var symbol = _controller.GetSymbolsDataStorage().Get(uniqueSymbolName);
                if (symbol != null)
                {
                    var newItem = new MenuItem();
                    newItem.SetHeaderWithUnderscope(symbol.DisplayName);
                    newItem.Click += CharSymbolsMenuItemClick;
                    // Each item's Tag carries the symbol name and the target pane, which
                    // CharSymbolsMenuItemClick receives through the click.
                    newItem.Tag = new Tuple<string, ContentPane>(uniqueSymbolName, cp);
                    _chartSymbolsContextMenu.Items.Add(newItem);
                }
            }

            // The menu opens at the mouse position only when at least one symbol item was added.
            if (_chartSymbolsContextMenu.Items.Count > 0)
            {
                _chartSymbolsContextMenu.Placement = PlacementMode.Mouse;
                _chartSymbolsContextMenu.IsOpen = true;
            }
        }
    }
}
