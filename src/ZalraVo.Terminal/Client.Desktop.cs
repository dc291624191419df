/*
 * Opens bar and tick chart pages as panes in the docking manager and keeps the saved profile in
 * step with the open charts. Both open methods use the same order: build the page control,
 * remember the floating panes, save the profile, restore the charts layout, add the new pane, save
 * the charts layout, then set the remembered panes floating-only again and save the profile once
 * more. CurrentChartsProfile takes a snapshot of every toolbar pane, with floating geometry from
 * GetFloatingPaneParameters. The profile manager receives this snapshot when a template changes, a
 * pane closes or a tick chart opens. Pane event handlers keep each toolbar control's IsFloating
 * flag in line with its pane location.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Controller;
using ZalraVo.Terminal.Core;
using ZalraVo.Terminal.Misc;
using ZalraVo.Terminal.Misc.Extensions;
using ZalraVo.Terminal.Misc.Helpers;
using ZalraVo.Terminal.PagesCollection;
using ZalraVo.Terminal.PagesCollection.Shared;
using ZalraVo.Terminal.PieChart;
using ZalraVo.Terminal.Settings;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.Settings.Profiles;
using ZalraVo.Terminal.Settings.Templates;
using Infragistics.Windows.Controls;
using Infragistics.Windows.DockManager;
using Infragistics.Windows.DockManager.Events;
using WinProcess = System.Diagnostics.Process;

namespace ZalraVo.Terminal
{
	public partial class ClientLite : Window, IQuoteSubscriber, IBarSubscriber
	{
		public void OpenNewNumberedBarsChartPage(string uniqueSymbolName, DateTime startTime, bool isOnline,
			BarPeriod period = BarPeriod.UNDEF, bool isAddViewLine = false,
			string localStoragePath = "", HistoryStorageType localStorageType = HistoryStorageType.Ntfs, TabGroupPane tabGroupPane = null, ChartTemplate template = null)
		{
			// Returns without opening anything when the controller is not ready and no local
			// storage path is given; with a path the chart still opens.
			if (_controller.IsNotReady && string.IsNullOrEmpty(localStoragePath))
				return;
			// UNDEF means no period was chosen; the default template's period is used instead.
			if (period == BarPeriod.UNDEF)
				period = Config.Instance.Chart.DefaultTemplate.Period;

			var symbol = _controller.GetSymbolsDataStorage().Get(uniqueSymbolName);
			var format = symbol.PriceFormat;
			var displaySymbol = symbol.DisplayName;

			// Without a template, the chart uses a clone of the configured default template, with
			// its color scheme set to the current stock chart theme.
			if (template == null)
			{
				template = (ChartTemplate)Config.Instance.Chart.DefaultTemplate.Clone();
				template.ColorScheme = Config.Instance.ThemeConfig.CurrentStockChartTheme;
			}

			var tab = CreateBarsChart(uniqueSymbolName, displaySymbol, false, startTime, isOnline, period, isAddViewLine, template, localStoragePath: localStoragePath, localStorageType: localStorageType);
			// The floating pane list is taken before the profile is saved and the charts layout is
			// restored, and that same list is made floating-only again once the new pane is added
			// and the charts layout is saved.
			floatingPanes = dockingManager.GetFloatingContentPanes().ToList();
			_profileManager.SaveProfile();
			_profileManager.RestoreChartsLayout(null);
			var pane = CreateBarsChartPage(tab, true, tabGroupPane);
			_profileManager.SaveChartsLayout();
			floatingPanes.ToFloatingOnly();

			_profileManager.SaveProfile();
			RaisePropertyChanged(nameof(IsFullModeEnabled));
		}
		/// <summary>
		/// Builds one ChartProfile for each content pane that holds an IToolBarControl; panes with
		/// other content are skipped. Bar charts store their period, tick charts store UNDEF, and
		/// any other toolbar control keeps an empty name and H1.
		/// </summary>
		internal List<ChartProfile> CurrentChartsProfile
		{
			get
			{
				var result = new List<ChartProfile>();
				var contents = dockingManager.GetContentPanes();
				foreach (var pane in contents)
				{
					var pageControl = pane.Content as IToolBarControl;
					if (pageControl != null)
					{
						// A toolbar control that is neither a stock nor a tick page keeps these
						// defaults, so it is stored as a Bars chart.
						var name = string.Empty;
						var kind = ChartKind.Bars;
						var period = BarPeriod.H1;
						if (pageControl is NevronStockPageControl stock)
						{
							kind = ChartKind.Bars;
							period = stock.GraphPeriod;
							name = stock.Name;
						}
						else if (pageControl is NevronTicksPageControl ticks)
						{
							kind = ChartKind.Ticks;
							period = BarPeriod.UNDEF;
							name = ticks.Name;
						}

						// Geometry comes from the pane itself when it is floating, and otherwise
						// from the stored profile entry that has the pane's name.
						GetFloatingPaneParameters(pane, out Point? floatingPosition, out Size? floatingSize, out bool isFloating, out bool isMinimized);

						result.Add(new ChartProfile
						{
							Name = name,
							Kind = kind,
							UniqueSymbolName = pageControl.UniqueSymbolName,
							DisplaySymbolName = pageControl.DisplaySymbolName,
							Period = period,
							Template = pageControl.ChartProps,
							ToolBarVisible = pageControl.ToolBarVisible,
							IsFloating = isFloating,
							FloatingPosition = floatingPosition,
							FloatingSize = floatingSize,
							IsMinimized = isMinimized
						});
					}
				}
				return result;
			}
		}
		/// <summary>
		/// All outputs start as null or false. A Floating or FloatingOnly pane reads its location
		/// and size from its parent SplitPane through the XamDockManager attached properties, and
		/// is minimized if its PaneToolWindow is minimized. A docked pane reports isFloating false
		/// but passes on the stored floating position, and the stored size or, if none, its current
		/// RenderSize.
		/// </summary>
		private static void GetFloatingPaneParameters(ContentPane doc, out Point? floatingPosition, out Size? floatingSize, out bool isFloating, out bool isMinimized)
		{
			floatingPosition = null;
			floatingSize = null;
			isFloating = false;
			isMinimized = false;

			if (doc.PaneLocation == PaneLocation.FloatingOnly || doc.PaneLocation == PaneLocation.Floating)
			{
				isFloating = true;
				var splitPane = doc.Parent as SplitPane;
				if (splitPane != null)
				{
					floatingPosition = XamDockManager.GetFloatingLocation(splitPane);
					floatingSize = XamDockManager.GetFloatingSize(splitPane);
				}
				var paneToolWindow = doc.GetParentOfType<PaneToolWindow>();
				if (paneToolWindow != null)
					isMinimized = paneToolWindow.WindowState == WindowState.Minimized;
			}
			else
			{
				// Lookup uses the pane name, which is the chart's Name. If no entry is found, the
				// docked pane keeps the null defaults.
				var chart = Config.Instance.Profile.Current.ChartsProfile[doc.Name];
				if (chart != null)
				{
					floatingPosition = chart.FloatingPosition;
					floatingSize = chart.FloatingSize ?? doc.RenderSize;
				}
			}
		}

		private NevronTicksPageControl CreateTicksChart(string uniqueSymbolName, string displaySymbolName, bool isDisplayNameEmpty, DateTime startTime, bool isOnline = true, bool isAddViewLine = false, ChartTemplate chartProps = null, string name = null, string localStoragePath = "", HistoryStorageType localStorageType = HistoryStorageType.Ntfs)
		{
			var controller = GetController(localStoragePath, localStorageType);
			var symbol = controller.GetSymbolsDataStorage().Get(uniqueSymbolName);
			// Only a local storage path adds the ", local history" suffix, which is also passed to
			// the page as LocalHistoryTitle.
			string historyLoc = string.IsNullOrEmpty(localStoragePath) ? string.Empty : ", local history";
			var titlefromat = string.Format("{0}, {1}{2}", displaySymbolName, _ticksLoc, historyLoc);
			// Offline pages start with no cached tick history item; only online pages take one
			// from the tick history cache of the chosen controller.
			var ticks = isOnline ? controller.GetTickHistoryItemsCache().HistoryItem(uniqueSymbolName) : null;
			var format = symbol.PriceFormat;
			var nDigits = symbol.Precision;

			var page = new NevronTicksPageControl(controller, uniqueSymbolName, displaySymbolName, isDisplayNameEmpty, format, nDigits, startTime, isAddViewLine, ticks, localStoragePath: localStoragePath)
			{
				OnlineMode = isOnline,
				IsAutoScroll = isOnline,
				LocalHistoryTitle = historyLoc
			};
			// A null or empty name is replaced by a unique window name built from the tick chart
			// prefix and the symbol. The name later becomes the pane name and the key for profile
			// lookups and template updates.
			if (string.IsNullOrEmpty(name))
				page.Name = ProfileManager.GetWindowUniqueName( ProfileManager.TickChartWndPrefix, uniqueSymbolName);
			else
				page.Name = name;
			page.ChartTemplateChanged += OnChartPage_ChartTemplateChanged;
			page.Chart_KeyUpEvent += ChartOnKeyUp;
			SubscribeToToolBarEvents(page.LocalToolBar);
			// The new page gets the charts update interval returned by ChangeChartsUpdateInterval.
			var interval = ChangeChartsUpdateInterval();
			page.ChangeUpdateInterval(interval);

			return page;
		}
		/// <summary>
		/// Activates the last content pane and adds the new pane to that pane's TabGroupPane. When
		/// there are no panes, or the last one is not in a tab group, the pane goes to mainTabPane
		/// instead.
		/// </summary>
		private ContentPane CreateTicksChartPage(NevronTicksPageControl chart, bool activate = true)
		{
			var newTickDoc = new ContentPane
			{
				Content = chart,
				AllowDocking = false,
			};
			newTickDoc.SetHeaderWithUnderscope(chart.Title);
			newTickDoc.ExecutedCommand += ContentPaneOnExecutedCommand;

			var docs = dockingManager.GetContentPanes();

			bool addedToGroup = false;
			if (docs != null && docs.Count > 0)
			{
				var lastDoc = docs.LastOrDefault();
				if(lastDoc != null)
				{
					lastDoc.Activate();
					var group = lastDoc.Parent as TabGroupPane;
					if (group != null)
					{
						group.Items.Add(newTickDoc);
						addedToGroup = true;
					}
				}
			}

			if (!addedToGroup)
			{
				var topTab = mainTabPane;
				topTab.Items.Add(newTickDoc);
			}

			// RemovePane takes the pane out of the docking manager on close, and the Closed
			// handler then saves the profile without it.
			newTickDoc.CloseAction = PaneCloseAction.RemovePane;
			newTickDoc.OptionsMenuOpening += DocContentOnOptionsMenuOpening;
			newTickDoc.Closing += OnBarPageControlClosing;
			newTickDoc.Closed += DocContentOnClosed;

			newTickDoc.Name = chart.Name;

			if (activate)
				newTickDoc.Activate();

			Help.SetKeyword(newTickDoc, "chartWindow");

			return newTickDoc;
		}
		/// <summary>
		/// Only PaneLocation.FloatingOnly counts as floating here; a pane in PaneLocation.Floating
		/// sets IsFloating to false.
		/// </summary>
		private void ContentPaneOnAttach(object sender, Infragistics.Windows.Controls.Events.ExecutedCommandEventArgs e)
		{
			var contentPane = sender as ContentPane;
			if (contentPane != null)
			{
				var toolBarControl = contentPane.Content as IToolBarControl;
				if (toolBarControl != null)
				{
					toolBarControl.IsFloating = contentPane.PaneLocation == PaneLocation.FloatingOnly;
				}
			}
		}
		/// <summary>
		/// Subscribed on each tick chart pane when it is created; after any executed command it
		/// refreshes the toolbar control's IsFloating from the pane location.
		/// </summary>
		private void ContentPaneOnExecutedCommand(object sender, Infragistics.Windows.Controls.Events.ExecutedCommandEventArgs e)
		{
			var contentPane = sender as ContentPane;
			if (contentPane != null)
			{
				var toolBarControl = contentPane.Content as IToolBarControl;
				if (toolBarControl != null)
				{
					toolBarControl.IsFloating = contentPane.PaneLocation == PaneLocation.FloatingOnly;
				}
			}
		}
		/// <summary>
		/// Follows the same open sequence as the bar chart method, but the final save passes
		/// CurrentChartsProfile.
		/// </summary>
		public void OpenNewTickChartPage(string uniqueSymbolName, DateTime startTime, bool isOnline = true, bool isAddViewLine = false, string localStoragePath = "", HistoryStorageType localStorageType = HistoryStorageType.Ntfs)
		{
			if (_controller.IsNotReady && string.IsNullOrEmpty(localStoragePath))
				return;

			var titleFormat = string.Format("{0}, {1}", uniqueSymbolName, _ticksLoc);
			var symbol = _controller.GetSymbolsDataStorage().Get(uniqueSymbolName);
			var format = symbol.PriceFormat;
			var displaySymbol = symbol.DisplayName;

			var tab = CreateTicksChart(uniqueSymbolName, displaySymbol, false, startTime, isOnline, isAddViewLine, localStoragePath: localStoragePath, localStorageType: localStorageType);
			floatingPanes = dockingManager.GetFloatingContentPanes().ToList();
			_profileManager.SaveProfile();
			_profileManager.RestoreChartsLayout(null);
			var pane = CreateTicksChartPage(tab);
			_profileManager.SaveChartsLayout();
			floatingPanes.ToFloatingOnly();

			_profileManager.SaveProfile(CurrentChartsProfile);
			RaisePropertyChanged(nameof(IsFullModeEnabled));
		}

		/// <summary>
		/// Only stock and tick page senders with a non-empty Name are handled. The whole current
		/// profile list is passed along with that name and the new template.
		/// </summary>
		private void OnChartPage_ChartTemplateChanged(object sender, Misc.Events.ValueChangedEventArgs<ChartTemplate> e)
		{
			string name = string.Empty;
			var tickChart = sender as NevronTicksPageControl;
			var stockChart = sender as NevronStockPageControl;
			if (stockChart != null)
			{
				name = stockChart.Name;
			}
			else if (tickChart != null)
			{
				name = tickChart.Name;
			}
			if (!string.IsNullOrEmpty(name))
			{
				_profileManager.UpdateChartTemplate(CurrentChartsProfile, name, e.NewValue);
			}
		}
		/// <summary>
		/// Escape and F11 are mapped to their window actions, and other keys are ignored.
		/// </summary>
		private void ChartOnKeyUp(Key key)
		{
			switch (key)
			{
				case Key.Escape:
					Escape_Click();
					break;
				case Key.F11:
					FullScreen_Click(this, null);
					break;
			}
		}
		/// <summary>
		/// The handler unsubscribes itself from the closed pane. During a profile switch nothing is
		/// saved; otherwise the profile is rebuilt from the remaining panes, the main layout is
		/// saved and the active pane logic runs.
		/// </summary>
		private void DocContentOnClosed(object sender, EventArgs eventArgs)
		{
			var doc = sender as ContentPane;

			if (doc != null)
			{
				doc.Closed -= DocContentOnClosed;
				doc = null;
			}
			if (!_profileManager.IsProfileSwitching)
			{
				_profileManager.SaveProfile(CurrentChartsProfile);
				_profileManager.SaveMainLayout();
				RaisePropertyChanged(nameof(IsFullModeEnabled));

				OnActivePaneChanged();
			}
		}
	}
}
