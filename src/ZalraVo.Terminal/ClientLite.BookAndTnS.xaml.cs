/*
 * Handles chart template file dialogs, depth-of-market book panes and time-and-sales panes for the
 * main window. Books are built with controller subscriptions, kept in _books, fed quotes through
 * AddTickToBooks and UpdateDepthOfMarketSymbols, and unhooked and removed when their pane closes.
 * Time-and-sales panes are tracked in _tnsPanes by trading symbol name, created once per symbol,
 * retargeted by drag-and-drop and removed on close. Both pane kinds are hosted in new split panes
 * whose floating position is centered on the main window. The template dialog reports its outcome
 * through the return value and the static _fileDialogResult.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.Common.BusinessObjects;
using WPFLocalizeExtension.Engine;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.DataModel.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.ViewModels;
using ZalraVo.Terminal.WindowsManager.Extensions;
using ZalraVo.Terminal.Misc.Extensions;

namespace ZalraVo.Terminal
{
	/// <summary>
	/// Interaction logic for ClientLite.xaml
	/// </summary>
	public partial class ClientLite : Window, IQuoteSubscriber, IBarSubscriber
	{
		/// <summary>
		/// Returns the chosen path only when the dialog ends with Yes or OpenAll, and an empty
		/// string in every other case. Callers that must tell "load" from "load to all charts" read
		/// _fileDialogResult afterwards.
		/// </summary>
		public static string SelectTemplateFileName(string chartTemplateDir, bool isLoad, string dlgTitle, bool loadToAllChartsVisibility = true)
		{
			var fileName = string.Empty;
			// Reset first so a dialog that yields no result leaves Undefined rather than the
			// outcome of an earlier call.
			_fileDialogResult = Lorrivex.Controls.OpenDialogViewModelBase.FileDialogResult.Undefined;
			var openDialog = new Lorrivex.Controls.OpenDialogView() ;
			Misc.Helpers.Help.SetKeyword(openDialog, "chartTemplates");
			var vm = ((Lorrivex.Controls.OpenDialogViewModel)openDialog.DataContext);
			vm.AddFileFilterExtension("Template Files (*.tpl)");
			vm.AddFileFilterExtension("All Files (*.*)");
			vm.SelectedFileFilterExtension = "Template Files (*.tpl)";
			var CurrRoomDir = new Lorrivex.Controls.Model.OpenFolderItem(chartTemplateDir);
			vm.SelectedFolder = CurrRoomDir;
			vm.CancelText = LocalizeDictionary.GetLocalizedString("Strings", "cancel");
			vm.SaveText = LocalizeDictionary.GetLocalizedString("Strings", "save");
			vm.FileNameText = LocalizeDictionary.GetLocalizedString("Strings", "fileNameColon");
			vm.FileFilterText = LocalizeDictionary.GetLocalizedString("Strings", "fileFilterColon");
			// Load mode can offer the extra "load to all charts" button. Save mode forces the .tpl
			// extension and pre-fills a default file name.
			if (isLoad)
			{
				vm.OpenText = LocalizeDictionary.GetLocalizedString("Strings", "load");
				vm.OpenAllText = LocalizeDictionary.GetLocalizedString("Strings", "loadToAllCharts");
				vm.OpenAllVisibility = loadToAllChartsVisibility;
			}
			else
			{
				vm.OpenText = LocalizeDictionary.GetLocalizedString("Strings", "save");
				vm.IsSaveDialog = true;
				vm.MandatoryFileExtension = ".tpl";
				vm.SelectedFileName = "template_name.tpl";
			}
			vm.Caption = dlgTitle;
			vm.Owner = Application.Current?.MainWindow;
			vm.StartupLocation = WindowStartupLocation.CenterOwner;
			// The prompt is owned by the dialog's own window so it appears over it. The callback
			// is cleared after Show so the closure over openDialog is not kept by the view model.
			vm.ConfirmOverwritingFileCallback = () => ConfirmOverwritingFile(dlgTitle, openDialog.Window);

			var result = vm.Show();
			vm.ConfirmOverwritingFileCallback = null;

			// A null result leaves _fileDialogResult at Undefined.
			if (result.HasValue)
				_fileDialogResult = result.Value;
			
			if (result == Lorrivex.Controls.OpenDialogViewModelBase.FileDialogResult.Yes
				|| result == Lorrivex.Controls.OpenDialogViewModelBase.FileDialogResult.OpenAll)
			{
				fileName = vm.GetDialogResultFilePath();
			}

			return fileName;
		}

		/// <summary>
		/// A dialog closed without an explicit answer (null) counts as "do not overwrite".
		/// </summary>
		private static bool ConfirmOverwritingFile(string dlgTitle, Window owner = null)
		{
			var dialog = new PagesCollection.YesNoDialog(LocalizeDictionary.GetLocalizedString("Strings", "areYouSureToOverwriteFile"), dlgTitle,  System.Drawing.SystemIcons.Question)
			{
				Owner = owner ?? Application.Current?.MainWindow
			};
			return dialog.ShowDialog() ?? false;
		}

		/// <summary>
		/// If the template cannot be found for the file name, the chart keeps its current
		/// properties.
		/// </summary>
		private void ApplyTemplate(string fileName, PagesCollection.NevronStockPageControl graphPageControl, Infragistics.Windows.DockManager.ContentPane cp)
		{
			var template = Settings.Templates.ChartTemplate.GetTemplateByFileName(fileName);
			if (template != null)
				graphPageControl.ChartProps = template;
		}

		/// <summary>
		/// Null props does nothing. Otherwise each chart pane whose content is a
		/// NevronStockPageControl gets the template through AllChartsProps, and panes with other
		/// content are skipped.
		/// </summary>
		private void ApplyTemplateToAllCharts(Settings.Templates.ChartTemplate props)
		{
			if (props != null)
			{
				var contentPanes = GetContentPaneChartList(false);
				for (var i = 0; i < contentPanes.Count; i++)
				{
					var graphPageControl = contentPanes[i].Content as PagesCollection.NevronStockPageControl;
					if (graphPageControl != null)
						graphPageControl.AllChartsProps = props;
				}
			}
		}

		private void Symbols_OpenAdvancedBook(object sender, RoutedEventArgs e)
		{
			// The menu item's Tag carries the symbol name; a null Tag opens the book with an empty
			// name.
			var prop = (sender as MenuItem);
			if (prop != null)
			{
				var sName = prop.Tag != null ? prop.Tag.ToString() : string.Empty;
				OpenAdvancedBookWindow(sName);
			}
		}

		/// <summary>
		/// Adds the book to _books before wiring it, then subscribes it to login, lot-volume and
		/// order updates, seeds it with this symbol's pending orders, and finally subscribes this
		/// window to quotes at the requested depth. AdvancedBookClosing undoes the event hookups in
		/// reverse.
		/// </summary>
		private AdvancedBook.AdvancedBook CreateBook(string symbol, int bookDepth)
		{
			var smb = _controller.GetSymbolsDataStorage().Get(symbol);
			var book = new AdvancedBook.AdvancedBook(symbol, smb, bookDepth, _controller.GetLastTick(symbol));
			_books.Add(book);

			_controller.SubscribeOnLogInNotification(book.OnController_LogInNotification);
			_controller.SubscribeOnVolumeInLotsChanged(book.OnVolumeInLotsChanged);
			_controller.SubscribeOnOrdersUpdate(book.OnTradingOrdersUpdate);

			// The read lock is held only while filtering; ToList materializes the result so the
			// list stays valid after unlocking. Orders with a null Symbol never match.
			_controller.GetLockRoot().ReadLock();
			var filteredOrders = _controller.GetOrders().Where(ord => ord.Symbol?.UniqueName == symbol).ToList();
			_controller.GetLockRoot().ReadUnlock();

			if (filteredOrders.Any())
				book.SetPendingOrders(filteredOrders);

			book.OperationSelected += AdvancedBook_OperationSelected;
			_controller.SubscribeToQuotes(symbol, new Common.Requests.ModuleQuoteSubscribeRequest(this, bookDepth, true));

			return book;
		}
		private void SubscribeOnDomPaneEvents(Infragistics.Windows.DockManager.ContentPane depthOfMarketContentPane)
		{
			depthOfMarketContentPane.Closing += AdvancedBookClosing;
		}

		/// <summary>
		/// Re-fetches each book's symbol object from storage, replays the last known tick and
		/// refreshes button state, so books follow a reloaded symbol list.
		/// </summary>
		private void UpdateDepthOfMarketSymbols()
		{
			foreach (var book in _books)
			{
				var symbol = _controller.GetSymbolsDataStorage().Get(book.SymbolName);
				book.Symbol = symbol;

				book.UpdateQuotes(_controller.GetLastTick(book.SymbolName));
				book.UpdateButtonsState();
			}
		}

		private void AddTickToBooks(FeedTick tick)
		{
			// Iterates a snapshot so that adding or removing books during the loop does not
			// disturb enumeration.
			foreach (var book in _books.ToArray())
				book.UpdateQuotes(tick);
		}

		/// <summary>
		/// Book depth comes from the trading config. The pane name is built from the
		/// depth-of-market prefix and the symbol, and RemovePane makes closing the pane remove it
		/// from the dock manager.
		/// </summary>
		public void OpenAdvancedBookWindow(string symbol)
		{
			var book = CreateBook(symbol, Config.Instance.Trading.DepthOfBook);
			var cp = new Infragistics.Windows.DockManager.ContentPane
			{
				Name = ProfileManager.GetWindowUniqueName(ProfileManager.DepthOfMarketWndPrefix, symbol),
				Content = book,
				AllowDocking = true,
				CloseAction = Infragistics.Windows.DockManager.PaneCloseAction.RemovePane
			};
			cp.SetHeaderWithUnderscope(AdvancedBook.AdvancedBook.GetHeaderBySymbolName(symbol));
			// Hooks Closing so the book's subscriptions and its entry in _books are released when
			// the pane closes.
			SubscribeOnDomPaneEvents(cp);

			var splitPane = new Infragistics.Windows.DockManager.SplitPane();
			splitPane.Panes.Add(cp);
			// The split pane starts docked left; its floating size is the book's initial size and
			// its floating location is centered on the main window.
			splitPane.SetValue(Infragistics.Windows.DockManager.XamDockManager.InitialLocationProperty, Infragistics.Windows.DockManager.InitialPaneLocation.DockedLeft);
			splitPane.SetValue(Infragistics.Windows.DockManager.XamDockManager.FloatingSizeProperty, book.InitialControlSize);
			Infragistics.Windows.DockManager.XamDockManager.SetFloatingLocation(splitPane, GetCenterPosition(book.InitialControlSize));
			mainDockingManager.Panes.Add(splitPane);
		}

		/// <summary>
		/// Content that is not an AdvancedBook returns early and leaves the Closing handler
		/// attached.
		/// </summary>
		private void AdvancedBookClosing(object sender, Infragistics.Windows.DockManager.Events.PaneClosingEventArgs e)
		{
			if (sender is Infragistics.Windows.DockManager.ContentPane)
			{
				var cp = (Infragistics.Windows.DockManager.ContentPane)sender;
				var book = cp.Content as AdvancedBook.AdvancedBook;

				if (book == null)
					return;

				_controller.UnsubscribeOnLogInNotification(book.OnController_LogInNotification);
				_controller.UnsubscribeOnVolumeInLotsChanged(book.OnVolumeInLotsChanged);
				_controller.UnsubscribeOnOrdersUpdate(book.OnTradingOrdersUpdate);
				book.OperationSelected -= AdvancedBook_OperationSelected;

				cp.Closing -= AdvancedBookClosing;
				_books.Remove(book);
			}
		}

		/// <summary>
		/// Centers a box of the given size on the main window in screen coordinates, clamped at
		/// zero. Example: window at (100,50) sized 1200x800 with a 400x300 box gives (100+600-200,
		/// 50+400-150) = (500,300). A 400-wide box over a 300-wide window at x=0 gives -50, clamped
		/// to 0.
		/// </summary>
		private Point GetCenterPosition(Size size)
		{
			var pos = Application.Current.MainWindow.PointToScreenDPI(new Point());
			return new Point(Math.Max(0, pos.X + Application.Current.MainWindow.ActualWidth / 2 - size.Width / 2), Math.Max(0, pos.Y + Application.Current.MainWindow.ActualHeight / 2 - size.Height / 2));
		}

		private void AdvancedBook_OperationSelected(object sender, AdvancedBook.OperationSelectedEventArgs e)
		{
			// Only Trade does anything; the Buy, Sell and OrderModify cases return without action.
			switch (e.Operation)
			{
				case AdvancedBook.BookOperation.Trade: AdvancedBook_NewOrder(e.TradingData, e.IsOneClick, e.IsDoubleClick); break;
				case AdvancedBook.BookOperation.Buy: break;
				case AdvancedBook.BookOperation.Sell: break;
				case AdvancedBook.BookOperation.OrderModify: break;
			}
		}

		private void AdvancedBook_NewOrder(AdvancedBook.BookTradingData tradingData, bool isOneClick, bool isDoubleClick)
		{
			var isMarket = tradingData.Type == OrderType.Market;
			var smbName = tradingData.Symbol;
			var symbol = _controller.GetSymbolsDataStorage().Get(smbName);

			// Non-market orders always open the order window without a prompt. A market order
			// passes only when the one-click mode matches the click kind, or when one-click is
			// disabled and the user confirms; in double-click mode a single click does nothing and
			// shows no prompt.
			if (!isMarket
				|| Config.OneClickTrading == OneClickTradingModes.oneClickTrading && isOneClick
				|| Config.OneClickTrading == OneClickTradingModes.doubleClickTrading && isDoubleClick
				|| Config.OneClickTrading == OneClickTradingModes.confirmTradeRequest && ConfirmTradeRequest(GetAdvancedBookConfirmTradeRequestMessage(tradingData, symbol)))
			{
				// The close-only check for this symbol, side and volume feeds the last argument of
				// the availability check. If trading is not available, no order window opens.
				var ioc = _controller.CheckIsSymbolCloseOnlyModeForNewOrder(smbName, tradingData.Type, false, tradingData.Side, tradingData.Volume);
				if (!CheckTraderAvailability(smbName, true, false, true, true, true, true, true, ioc))
					return;

				decimal defSl = 0;
				decimal[] defTPs, defTrls;
				// Fills default stop-loss, take-profit and trailing values; smbName goes by ref,
				// so the call may rewrite it.
				GetDefaultTradeParameters(ref smbName, ref defSl, out defTPs, out defTrls);

				// Book volume is converted to the lot quantity the order window expects, using the
				// symbol's own conversion.
				decimal lotQty = symbol.VolumeToLotQty(tradingData.Volume);

				// open New Order window
				OpenNewOrderWindow(tradingData.Symbol, lotQty, tradingData.Type, tradingData.Side, tradingData.Price, isMarket, false);
			}
		}

		/// <summary>
		/// Non-market orders are described as the side name followed by the order type name, and
		/// market orders by the localized market buy or sell text. Volume and price use the
		/// symbol's formatting and fall back to invariant-culture text when the symbol is null or
		/// the formatter gives null.
		/// </summary>
		private static string GetAdvancedBookConfirmTradeRequestMessage(AdvancedBook.BookTradingData tradingData, Symbol symbol)
		{
			string op = (tradingData.Type != OrderType.Market) ? string.Format("{0} {1}", (tradingData.Side == OrderSide.Buy) ? OrderSide.Buy.ToString() : OrderSide.Sell.ToString(), tradingData.Type) : (tradingData.Side == OrderSide.Buy) ? LocalizeDictionary.GetLocalizedString("Strings", "marketBuy") : LocalizeDictionary.GetLocalizedString("Strings", "marketSell");
			string vol = (symbol?.VolumeToLotQtyFormatString(tradingData.Volume) ?? null) ?? tradingData.Volume.ToString(System.Globalization.CultureInfo.InvariantCulture);
			string prc = (symbol?.PriceToFormatString(tradingData.Price) ?? null) ?? tradingData.Price.ToString(System.Globalization.CultureInfo.InvariantCulture);
			string msg0 = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrNewOrder"), op, vol, symbol?.DisplayName, prc);
			return string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrAreYouSureToOpenNewOrder1"), msg0);
		}
		
		/// <summary>
		/// Pass-through to the controller; OpenTnSDialog and TnSOnDropSymbol treat a null or empty
		/// result as "no separate trading symbol".
		/// </summary>
		public string GetTradingSymbolName(string symbolName)
		{
			return _controller.GetTradingSymbolName(symbolName);
		}

		/// <summary>
		/// Pass-through to the controller; an empty result means time-and-sales is not configured
		/// for that trading symbol.
		/// </summary>
		public string GetLastSymbolName(string symbolName)
		{
			return _controller.GetLastSymbolName(symbolName);
		}

		/// <summary>
		/// Resolves the trading symbol, reuses an open pane for it if there is one, and otherwise
		/// checks that time-and-sales is configured before building and floating a new pane.
		/// </summary>
		private void OpenTnSDialog(string uniqueSymbolName)
		{
			var tradingSymbol = GetTradingSymbolName(uniqueSymbolName);
			// the name wasn't found then we consider uniqueSymbolName as a trading symbol
			var tradingSymbolName = !string.IsNullOrEmpty(tradingSymbol) ? tradingSymbol : uniqueSymbolName;

			// True when a pane for this symbol is already open; it is brought forward instead of
			// opening a duplicate.
			if (_tnsPanes.Activate(tradingSymbolName))
				return;

			var tradingSmb = _controller.GetSymbolsDataStorage().Get(tradingSymbolName, false);
			if (!IsLastSymbolExistElseShowMsg(tradingSymbolName, _controller.GetSymbolsDataStorage().Get(uniqueSymbolName, false)?.DisplayName))
				return;

			var cp = new Infragistics.Windows.DockManager.ContentPane();
			var tnsView = CreateTnS(cp, tradingSymbolName, tradingSmb?.DisplayName);
			var splitPane = new Infragistics.Windows.DockManager.SplitPane();
			splitPane.Panes.Add(cp);
			splitPane.SetValue(Infragistics.Windows.DockManager.XamDockManager.InitialLocationProperty, Infragistics.Windows.DockManager.InitialPaneLocation.DockedLeft);

			// The floating width adds the scroller's width to the view's minimum width so the grid
			// and its scroller both fit at first show.
			var size = new Size(tnsView.MinWidth + tnsView.gridScroller.Width, tnsView.MinHeight);
			splitPane.SetValue(Infragistics.Windows.DockManager.XamDockManager.FloatingSizeProperty, size);
			Infragistics.Windows.DockManager.XamDockManager.SetFloatingLocation(splitPane, GetCenterPosition(size));
			mainDockingManager.Panes.Add(splitPane);
		}

		/// <summary>
		/// Shows a modal error owned by this window and returns false when no last-symbol name
		/// exists. A null display name formats as empty text in the message.
		/// </summary>
		private bool IsLastSymbolExistElseShowMsg(string tradingSymbol, string displaySymbol)
		{
			var lastSymbol = GetLastSymbolName(tradingSymbol);
			if (string.IsNullOrEmpty(lastSymbol))
			{
				string msg = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "TnSIsNotConfiguredForSymbol"), displaySymbol);
				var dlg = new PagesCollection.OkDialog(msg, LocalizeDictionary.GetLocalizedString("Strings", "appTitle"), System.Drawing.SystemIcons.Error, 400, 200)
				{
					Owner = this
				};
				dlg.ShowDialog();
				return false;
			}

			return true;
		}
		
		/// <summary>
		/// Returns null when a pane for the symbol is already registered. Otherwise it builds the
		/// view, names it from the prefix and both symbol names, sets up the pane and registers it
		/// in _tnsPanes under uniqueSymbolName.
		/// </summary>
		private PagesCollection.TnSDialog.TnSView CreateTnS(Infragistics.Windows.DockManager.ContentPane cp, string uniqueSymbolName, string displaySymbolName, bool isDisplayNameEmpty = false)
		{
			if (_tnsPanes.Exist(uniqueSymbolName))
				return null;

			var tnsView = new PagesCollection.TnSDialog.TnSView(_controller, uniqueSymbolName, displaySymbolName, isDisplayNameEmpty, ViewModel.GetHistoryBySymbol);
			tnsView.Name = ProfileManager.GetTnSWindowUniqueName(ProfileManager.TnSWndPrefix, uniqueSymbolName, displaySymbolName);

			InitTnSContentPane(cp, tnsView);
			_tnsPanes.Add(uniqueSymbolName, cp);
			return tnsView;
		}
		
		private void InitTnSContentPane(Infragistics.Windows.DockManager.ContentPane cp, PagesCollection.TnSDialog.TnSView view)
		{
			// The pane header is bound to the view model's Title, so the header follows symbol
			// changes made after a drop.
			var tb = new System.Windows.Data.Binding { Path = new PropertyPath("Title"), Source = view.DataContext };
			BindingOperations.SetBinding(cp, Infragistics.Windows.DockManager.ContentPane.HeaderProperty, tb);

			cp.Name = view.Name;
			cp.AllowDrop = true;
			cp.AllowDocking = true;
			// The pane may float or dock left or right, but not top, bottom or in the document
			// host.
			cp.AllowDockingTop = false;
			cp.AllowDockingBottom = false;
			cp.AllowInDocumentHost = false;
			cp.AllowFloatingOnly = true;
			cp.PinButtonVisibility = Visibility.Visible;
			cp.WindowPositionMenuVisibility = Visibility.Visible;
			cp.HorizontalAlignment = cp.HorizontalContentAlignment = HorizontalAlignment.Stretch;
			cp.SaveInLayout = true;

			cp.Content = view;
			cp.CloseAction = Infragistics.Windows.DockManager.PaneCloseAction.RemovePane;

			// TnSPane_Closing detaches all three handlers added here.
			cp.Drop += TnSOnDropSymbol;
			cp.Closing += TnSPane_Closing;
			cp.OptionsMenuOpening += TnSOnOptionsMenuOpening;
		}
		
		/// <summary>
		/// The dropped data is read as a symbol name string. The drop goes ahead only if
		/// time-and-sales is configured and both the trading symbol and its last symbol exist in
		/// storage.
		/// </summary>
		private void TnSOnDropSymbol(object sender, DragEventArgs dragEventArgs)
		{
			var uniqueSymbolName = (string)dragEventArgs.Data.GetData(DataFormats.StringFormat);
			var tradingSymbol = GetTradingSymbolName(uniqueSymbolName);
			// if trading symbol wasn't found then we consider uniqueSymbolName as a trading symbol
			var tradingSmbName = !string.IsNullOrEmpty(tradingSymbol) ? tradingSymbol : uniqueSymbolName;
			if (!IsLastSymbolExistElseShowMsg(tradingSmbName, _controller.GetSymbolsDataStorage().Get(uniqueSymbolName, false)?.DisplayName))
				return;

			var tradingSmb = _controller.GetSymbolsDataStorage().Get(tradingSmbName, false);
			if (tradingSmb == null)
				return;

			var lastSmbName = GetLastSymbolName(tradingSmbName);
			if (string.IsNullOrEmpty(lastSmbName))
				return;

			var lastSmb = _controller.GetSymbolsDataStorage().Get(lastSmbName, false);
			if (lastSmb == null)
				return;

			// try to find target TnS
			var tnsView = dragEventArgs.Source as PagesCollection.TnSDialog.TnSView;
			var hostControl = sender as Infragistics.Windows.DockManager.ContentPane;

			// If a pane for this symbol already exists, it gets focus and the drop target keeps
			// its current symbol; otherwise the target view switches to the dropped symbol.
			if (_tnsPanes.Focus(tradingSmbName))
				return;

			_tnsPanes.ChangeSymbolOnTnS(tradingSmbName, tnsView, hostControl);
		}
		
		/// <summary>
		/// Captures the floating panes before the chart layout is restored, runs the action, saves
		/// the layout, then sets the captured panes back to floating-only. The list must be taken
		/// before the restore so it reflects the state the user had. A null action just restores
		/// and saves.
		/// </summary>
		private void DoActionWithChangingLayout(Action action)
		{
			var floatingContentPanes = dockingManager.GetFloatingContentPanes().ToList();
			_profileManager.RestoreChartsLayout();
			action?.Invoke();
			_profileManager.SaveChartsLayout();
			floatingContentPanes.ToFloatingOnly();
		}
		
		private void TnSOnOptionsMenuOpening(object sender, Infragistics.Windows.DockManager.Events.PaneOptionsMenuOpeningEventArgs e)
		{
			var contentPane = e.Source as Infragistics.Windows.DockManager.ContentPane;
			if (contentPane == null)
				return;

			// The default options are dropped and replaced with a single item: Attach for floating
			// panes, Detach for docked ones. Both toggle the docked state.
			e.Items.Clear();
			if (contentPane.PaneLocation == Infragistics.Windows.DockManager.PaneLocation.FloatingOnly
			    || contentPane.PaneLocation == Infragistics.Windows.DockManager.PaneLocation.Floating)
			{
				var menuItem = new MenuItem { Header = "Attach" };
				menuItem.Click += (o, args) =>
				{
					contentPane.ExecuteCommand(Infragistics.Windows.DockManager.ContentPaneCommands.ToggleDockedState);
				};
				e.Items.Add(menuItem);
			}
			else
			{
				var menuItem = new MenuItem { Header = "Detach" };
				menuItem.Click += (o, args) =>
				{
					contentPane.ExecuteCommand(Infragistics.Windows.DockManager.ContentPaneCommands.ToggleDockedState);
				};
				e.Items.Add(menuItem);
			}
		}
		
		/// <summary>
		/// Stops the view's own subscriptions, detaches the handlers added in InitTnSContentPane
		/// and removes the pane from _tnsPanes under the view's current symbol name. Content that
		/// is not a TnSView returns early with nothing detached.
		/// </summary>
		private void TnSPane_Closing(object sender, Infragistics.Windows.DockManager.Events.PaneClosingEventArgs e)
		{
			if (sender is Infragistics.Windows.DockManager.ContentPane)
			{
				var cp = (Infragistics.Windows.DockManager.ContentPane)sender;
				var view = cp.Content as PagesCollection.TnSDialog.TnSView;

				if (view == null)
					return;

				view.UnsubscribeEvents();
				cp.OptionsMenuOpening -= TnSOnOptionsMenuOpening;
				cp.Drop -= TnSOnDropSymbol;
				cp.Closing -= TnSPane_Closing;
				_tnsPanes.Remove(view.UniqueSymbolName);
			}
		}
	}
}
