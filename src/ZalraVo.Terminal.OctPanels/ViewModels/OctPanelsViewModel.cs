/*
 * Keeps an ordered, thread-shared list of per-symbol trading panels, each an OctViewModel wrapping
 * an OctModel, and pushes market data, account, settings, session and language changes from the
 * controller into the matching panels. Every read or write of the list happens under one lock,
 * which is also registered with WPF so bound views can read the list while feed threads update it.
 * UpdateSymbols rebuilds the list from a new set of visible symbols: it reuses panels that stay,
 * creates and wires new ones, and disposes the ones that drop out. It then reports which symbols
 * need market-data subscriptions added or removed. Panel events such as order requests, double
 * clicks, settings and drag-and-drop are passed on through this class's own events, and
 * keyboard-style navigation moves the selected symbol by list index or by visual column.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Versioning;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.ControlsLibrary.OctPanel.Models;
using ZalraVo.Terminal.ControlsLibrary.OctPanel.ViewModels;
using ZalraVo.Terminal.DataModel.Extensions;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.OctPanels.ViewModels
{
    public class OctPanelsViewModel : ViewModelBase
    {
        /// <summary>
        /// Source of subscriptions, symbol lookups, ticks, account and session info; it is used
        /// throughout and never replaced after construction.
        /// </summary>
        private IController _controller;

        /// <summary>
        /// Always accessed through OctPanelsSource; UpdateSymbols swaps it for a new collection
        /// instead of editing it in place.
        /// </summary>
        private ObservableCollection<OctViewModel> _octPanelsSource;
        /// <summary>
        /// Single lock for the panel list and every panel touched while walking it. WPF also takes
        /// it when reading the collection, so code that holds it should be short.
        /// </summary>
        private object _collectionLocker = new object();
        /// <summary>
        /// Backing field for IsAnySymbolHidden; it is set by UpdateSymbols from the caller's flag
        /// and forced to true by ClearItems.
        /// </summary>
        private bool _isAnySymbolHidden;
        private string _symbolSelected;
        private string _contextMenuDisplaySymbolName;
        private bool _isContextMenuForSymbol;
        /// <summary>
        /// Starts as true, so until a caller says otherwise the context menu is treated as
        /// belonging to the favorites group.
        /// </summary>
        private bool _isFavoritesSymbolGroup = true;

        /// <summary>
        /// Supplies trading parameters per unique symbol name. While it is null, CreateItem returns
        /// null, so UpdateSymbols adds no new panels and only refreshes existing ones.
        /// </summary>
        public GetTradingParametersCallBackHandler GetTradingParametersCallBack { get; set; }
        /// <summary>
        /// Optional; when null, new panels start without a close bid value.
        /// </summary>
        public GetCloseBidCallBackHandler GetCloseBidCallBack { get; set; }

        public event NewOrderRequestHandler NewOrderRequest;

        public event Action<string> OctPanel_MouseDoubleClicked;
        public event Action<string> ShowSettingsRequest;
        public event StartDragAndDropHandler StartDragAndDrop;

        public ICommand TicksChartMenuClickedCommand { get; set; }
        public ICommand StockChartMenuClickedCommand { get; set; }
        public ICommand TnSMenuClickedCommand { get; set; }
        public ICommand QuotesAlertClickedCommand { get; set; }
        public ICommand AdvancedBookMenuClickedCommand { get; set; }
        public ICommand NewOrderMenuClickedCommand { get; set; }
        public ICommand SymbolPropertiesMenuClickedCommand { get; set; }
        public ICommand HideSymbolMenuClickedCommand { get; set; }
        public ICommand CommonContextMenuClickedCommand { get; set; }
        public ICommand HideSymbolCommand { get; set; }
        public ObservableCollection<OctViewModel> OctPanelsSource
        {
            get => _octPanelsSource;
            set => _octPanelsSource = value;
        }
        /// <summary>
        /// Starts with a no-op handler, so a direct invocation never meets a null delegate unless
        /// subscribers are removed in a way that clears it.
        /// </summary>
        public event SymbolSelectedEventHandler SymbolSelectedChanged = new SymbolSelectedEventHandler((d, e) => { });
        /// <summary>
        /// Invoked directly at the end of SendSymbolUpdatedEvent without a null check, which relies
        /// on the no-op handler set here.
        /// </summary>
        public event ChangeSubscriptionHandler OnSymbolsUpdated = new ChangeSubscriptionHandler((d) => { });

        public OctPanelsViewModel(IController controller)
        {
            _controller = controller;
            OctPanelsSource = new ObservableCollection<OctViewModel>();
            // Registers the collection and lock with WPF so bindings lock on _collectionLocker
            // when they read the collection. UpdateSymbols repeats this for each replacement
            // collection.
            BindingOperations.EnableCollectionSynchronization(OctPanelsSource, _collectionLocker);

            // Every controller callback below may arrive on a non-UI thread; each handler either
            // takes the lock directly or first marshals to the dispatcher.
            _controller.SubscribeOnExecutionReport(OnExecutionReportReceived);
            _controller.SubscribeOnVolumeInLotsChanged(OnVolumeInLotsChanged);
            _controller.SubscribeOnDefaultVolumesChanged(OnDefaultVolumesChanged);
            _controller.SubscribeOnOctSettingsChanging(OnOctSettingsChanged);
            _controller.SubscribeOnSlippageControlProfileChanged(OnSlippageControlProfileChanged);

            _controller.SubscribeOnAccountInfo(OnAccountInfo);

            _controller.SubscribeOnAssetLogosChanged(OnAssetLogosChanged);
            _controller.SubscribeOnAssetLogosVisibilityChanged(OnAssetLogosVisibilityChanged);

            _controller.SubscribeOnTradeSessionUpdate(OnTradeSessionUpdate);
            _controller.SubscribeOnSymbolSentimentsEvent(OnSymbolSentiments);

            _controller.LanguageChanged += OnController_LanguageChanged;
        }

        /// <summary>
        /// Only the first panel whose symbol matches gets the new volumes. The trading parameters
        /// are re-read through the callback rather than taken from the event args.
        /// </summary>
        private void OnDefaultVolumesChanged(object sender, DefaultVolumesEventArgs e)
        {
            lock (_collectionLocker)
            {
                var octItem = OctPanelsSource.FirstOrDefault(i => i.Symbol?.UniqueName == e.UniqueSymbolName);

                if (octItem != null)
                {
                    // If the callback is unset the result is null, and the panel keeps its current
                    // volumes.
                    var volumes = GetTradingParametersCallBack?.Invoke(octItem.Symbol?.UniqueName);

                    if (volumes != null)
                        octItem._dm?.SetVolumes(volumes?.ArrVolume, volumes.Volume);
                }
            }
        }

        /// <summary>
        /// With IsApplyToAll the same profile object is passed to every panel; otherwise only the
        /// panel named by the profile's UniqueSymbolName is updated, and nothing happens if no
        /// panel matches.
        /// </summary>
        private void OnOctSettingsChanged(object sender, SymbolProfileEventArgs e)
        {
            lock (_collectionLocker)
            {
                if (e.IsApplyToAll)
                {
                    foreach (var octItem in OctPanelsSource)
                    {
                        octItem._dm.UpdateOctSettings(e.SymbolProfile);
                    }
                }
                else
                {
                    var octItem = OctPanelsSource.FirstOrDefault(i => i.Symbol?.UniqueName == e.SymbolProfile.UniqueSymbolName);

                    if (octItem != null)
                        octItem._dm.UpdateOctSettings(e.SymbolProfile);
                }
            }
        }

        /// <summary>
        /// Updates only the first panel for the symbol; the null-conditionals make an unknown
        /// symbol or a missing model a no-op.
        /// </summary>
        private void OnSlippageControlProfileChanged(object sender, SlippageControlProfileEventArgs e)
        {
            lock (_collectionLocker)
            {
                var octItem = OctPanelsSource.FirstOrDefault(i => i.Symbol?.UniqueName == e.UniqueSymbolName);

                octItem?._dm?.UpdateSlippage(e.SlippageControlProfile);
            }
        }

        /// <summary>
        /// Runs later on the UI thread through BeginInvoke, and is skipped entirely if there is no
        /// Application. The account arguments are not used; each model re-reads account data
        /// itself.
        /// </summary>
        private void OnAccountInfo(AccountInfo prevAccountInfo, AccountInfo accountInfo)
        {
            Application.Current?.Dispatcher.BeginInvoke(
            new Action(() =>
            {
                lock (_collectionLocker)
                {
                    foreach (var octItem in OctPanelsSource)
                    {
                        if (octItem?._dm != null)
                            octItem._dm.UpdateAccountInfo();
                    }
                }
            }));
        }

        /// <summary>
        /// Returns a snapshot copy so callers can enumerate it without holding the lock. Panels
        /// without a model are skipped.
        /// </summary>
        public List<string> GetSymbolNames()
        {
            var result = new List<string>();
            lock (_collectionLocker)
            {
                result.AddRange(OctPanelsSource.Where(octPanel => octPanel?._dm != null).Select(octPanel => octPanel._dm.Symbol.UniqueName));
            }
            return result;
        }

        /// <summary>
        /// Compares against each panel's unique name; a null uniqueName matches any panel whose
        /// symbol or name is null.
        /// </summary>
        public bool IsContainsSymbol(string uniqueName)
        {
            lock (_collectionLocker)
            {
                return OctPanelsSource.Any(s => s?.Symbol?.UniqueName == uniqueName);
            }
        }

        /// <summary>
        /// Same as GetSymbolNames, but limited to panels whose IsVWAP is set.
        /// </summary>
        public List<string> GetVwapSymbolNames()
        {
            var result = new List<string>();
            lock (_collectionLocker)
            {
                result.AddRange(OctPanelsSource.Where(octPanel => octPanel?._dm != null && octPanel.IsVWAP).Select(octPanel => octPanel._dm.Symbol.UniqueName));
            }
            return result;
        }

        /// <summary>
        /// Produces a de-duplicated set of non-empty unique names. The set is built inside the
        /// lock, so the returned set is independent of later list changes.
        /// </summary>
        public HashSet<string> GetSymbolsForBarsRequest()
        {
            lock (_collectionLocker)
            {
                var symbolsSet = new HashSet<string>(OctPanelsSource.Count);
                foreach (var octPanel in OctPanelsSource)
                {
                    var symbolName = octPanel.Symbol?.UniqueName;

                    if (!string.IsNullOrEmpty(symbolName) && !symbolsSet.Contains(symbolName))
                        symbolsSet.Add(symbolName);
                }

                return symbolsSet;
            }
        }

        private void OctModelSettingsRequest(string symbolName)
        {
            ShowSettingsRequest?.Invoke(symbolName);
        }

        /// <summary>
        /// Marks the ordering symbol as selected before forwarding, so selection listeners fire
        /// first. Returns whatever the NewOrderRequest handler returns, or null when there is no
        /// handler.
        /// </summary>
        private string OctModelOnNewOrderRequest(string uniqueSymbolName, bool isBuy, bool isDoubleClick, decimal volume, decimal price)
        {
            SymbolSelected = uniqueSymbolName;
            return NewOrderRequest?.Invoke(uniqueSymbolName, isBuy, isDoubleClick, volume, price);
        }

        private void OctModelOnTopPanelDblClick(string symbolName)
        {
            OctPanel_MouseDoubleClicked?.Invoke(symbolName);
        }

        /// <summary>
        /// Routes the report to the first panel whose unique name equals the order's symbol name;
        /// reports for symbols with no panel are dropped.
        /// </summary>
        private void OnExecutionReportReceived(ExecutionReport executionReport)
        {
            lock (_collectionLocker)
            {
                var octItem = OctPanelsSource.FirstOrDefault(i => i.Symbol?.UniqueName == executionReport.Order.Symbol?.UniqueName);
                if (octItem != null)
                    octItem._dm.ExecutionReportReceived(executionReport);
            }
        }

        /// <summary>
        /// Panels with no entry, or with a null bar, keep their previous close value. For example,
        /// with bars for {A, B} and panels A and C, only A is updated.
        /// </summary>
        public void UpdateCloseBidValues(IReadOnlyDictionary<string, EasyBar> closeBarsBySymbol)
        {
            lock (_collectionLocker)
            {
                foreach (var octItem in OctPanelsSource)
                {
                    if (octItem.Symbol?.UniqueName != null && closeBarsBySymbol.TryGetValue(octItem.Symbol.UniqueName, out EasyBar closeBar) && closeBar != null)
                        octItem._dm.UpdateCloseValue(closeBar);
                }
            }
        }

        /// <summary>
        /// Clears every panel without a null check, so it expects every item to have a model.
        /// </summary>
        public void ClearCloseBid()
        {
            lock (_collectionLocker)
            {
                foreach (var octItem in OctPanelsSource)
                {
                    octItem._dm.ClearCloseBid();
                }
            }
        }

        /// <summary>
        /// Membership is tested on each panel's unique name; panels not named in the set are left
        /// untouched.
        /// </summary>
        public void ClearCloseBidForSymbols(HashSet<string> symbols)
        {
            lock (_collectionLocker)
            {
                foreach (var octItem in OctPanelsSource)
                {
                    if (symbols.Contains(octItem.Symbol?.UniqueName))
                    {
                        octItem._dm.ClearCloseBid();
                    }
                }
            }
        }

        /// <summary>
        /// Called per feed tick. One tick can update a panel twice: its price when the panel's own
        /// symbol matches, and its time and sales when the model's LastSymbolName matches.
        /// </summary>
        public void UpdateValues(FeedTick tick)
        {
            lock (_collectionLocker)
            {
                try
                {
                    foreach (var octItem in OctPanelsSource)
                    {
                        if (octItem != null)
                        {
                            if (octItem.Symbol?.UniqueName == tick.Symbol)
                                octItem._dm.UpdateLastTick(tick);

                            if (octItem._dm.LastSymbolName == tick.Symbol)
                                UpdateTnSWithFeedTick(octItem._dm, tick);
                        }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Rebuilds the panel list in newVisibleSymbols order. A panel that stays is reused and
        /// refreshed, a new name gets a freshly created and wired panel, and panels whose names are
        /// gone are reset and disposed. Subscription changes and sentiment refresh run after the
        /// lock is released.
        /// </summary>
        public void UpdateSymbols(IReadOnlySet<string> newVisibleSymbols, bool isAnySymbolHidden)
        {
            HashSet<string> oldVisibleSymbols;
            var newSymbolsWithVwap = new HashSet<string>();
            lock (_collectionLocker)
            {
                // Snapshot of the current names, taken before any change, so
                // SendSymbolUpdatedEvent can compute which symbols were added and removed.
                oldVisibleSymbols = new HashSet<string>(OctPanelsSource.Where(item => item.Symbol != null).Select(item => item.Symbol.UniqueName));
                var newSourceCollection = new ObservableCollection<OctViewModel>();

                // Read once so that every reused panel in this pass gets the same account type.
                var isCashAccount = IsCashAccount;

                foreach (var uniqueSymbolName in newVisibleSymbols)
                {
                    var octItem = OctPanelsSource.FirstOrDefault(s => s.Symbol?.UniqueName == uniqueSymbolName);

                    if (octItem == null)
                    {
                        // Can return null when GetTradingParametersCallBack is unset; such symbols
                        // are then left out of the new list even though they are in
                        // newVisibleSymbols.
                        octItem = CreateItem(uniqueSymbolName);
                        if (octItem != null)
                        {
                            // The stored symbol profile is applied immediately so a new panel does
                            // not show default settings.
                            octItem._dm.UpdateOctSettings(_controller.GetSymbolProfileBySymbolName(octItem.Symbol));
                            newSourceCollection.Add(octItem);
                            // VWAP panels are collected so their subscriptions can request book
                            // depth instead of a single level.
                            if (octItem.IsVWAP)
                                newSymbolsWithVwap.Add(uniqueSymbolName);
                        }
                    }
                    else
                    {
                        // Reused panels refresh their account type and trading parameters only
                        // when the callback exists, but UpdateSymbol runs either way.
                        if (GetTradingParametersCallBack != null)
                        {
                            octItem._dm.IsCashAccount = isCashAccount;
                            octItem._dm.TradingParameters = GetTradingParametersCallBack.Invoke(octItem.Symbol?.UniqueName);
                        }

                        octItem._dm.UpdateSymbol();
                        newSourceCollection.Add(octItem);

                        if (octItem.IsVWAP)
                            newSymbolsWithVwap.Add(uniqueSymbolName);
                    }
                }

                // Runs over the old collection, which still holds every previous panel, so a panel
                // is disposed exactly when its name is absent from the new set.
                foreach (var octItem in OctPanelsSource)
                {
                    if (octItem != null)
                    {
                        if (!newVisibleSymbols.Contains(octItem.Symbol?.UniqueName))
                            ResetItem(octItem);
                    }
                }

                // Empties the old collection so views still bound to it drop its items.
                OctPanelsSource.Clear();
                // The property is reassigned rather than refilled, so the raised change below is
                // what makes bindings pick up the new collection; the new collection is
                // registered with EnableCollectionSynchronization under the same lock.
                BindingOperations.EnableCollectionSynchronization(newSourceCollection, _collectionLocker);
                OctPanelsSource = newSourceCollection;

                RaisePropertyChanged("OctPanelsSource");

                // IsAnySymbolVisible is computed from the list, so its change is raised by hand
                // here.
                IsAnySymbolHidden = isAnySymbolHidden;
                RaisePropertyChanged("IsAnySymbolVisible");
            }
            // Runs outside the lock, so subscribers to OnSymbolsUpdated do not run while the panel
            // list is locked.
            SendSymbolUpdatedEvent(oldVisibleSymbols, newVisibleSymbols, newSymbolsWithVwap);
            UpdateSentiments();
        }

        /// <summary>
        /// Turns the change in visible symbols into a subscription diff and raises OnSymbolsUpdated
        /// only when something must be subscribed or unsubscribed. The controller maps a trading
        /// symbol to its related "last" symbol, and the two are handled together.
        /// </summary>
        private void SendSymbolUpdatedEvent(IReadOnlySet<string> oldVisibleSymbols, IReadOnlySet<string> newVisibleSymbols, IReadOnlySet<string> newSymbolsWithVwap)
        {
            // For example, with old {A, B} and new {B, C}, oldSymbols is [A] and newSymbols is
            // [C]; B is unchanged and produces no subscription change.
            var oldSymbols = oldVisibleSymbols.Except(newVisibleSymbols).ToList();
            var newSymbols = newVisibleSymbols.Except(oldVisibleSymbols).ToList();

            var symbolsToUnsbscribe = new HashSet<string>();
            var symbolsToSbscribe = new HashSet<string>();

            // A removed trading symbol is unsubscribed together with its related last symbol,
            // unless that last symbol is still visible on its own. A removed last symbol is
            // unsubscribed only when its trading symbol exists and is not visible.
            foreach (var oldSymbol in oldSymbols)
            {
                if (!_controller.GetIsLastSymbol(oldSymbol))
                {
                    symbolsToUnsbscribe.Add(oldSymbol);
                    var lastSymbol = _controller.GetLastSymbolName(oldSymbol);
                    if (!string.IsNullOrEmpty(lastSymbol) && !newVisibleSymbols.Contains(lastSymbol))
                        symbolsToUnsbscribe.Add(lastSymbol);
                }
                else
                {
                    var tradingSymbol = _controller.GetTradingSymbolName(oldSymbol);
                    if (!string.IsNullOrEmpty(tradingSymbol) && !newVisibleSymbols.Contains(tradingSymbol))
                        symbolsToUnsbscribe.Add(oldSymbol);
                }
            }

            // Each added symbol is subscribed. For a trading symbol, its last symbol is also
            // subscribed when it is not already in the visible set.
            foreach (var newSymbol in newSymbols)
            {
                symbolsToSbscribe.Add(newSymbol);

                if (!_controller.GetIsLastSymbol(newSymbol))
                {
                    var lastSymbol = _controller.GetLastSymbolName(newSymbol);
                    if (!string.IsNullOrEmpty(lastSymbol) && !newVisibleSymbols.Contains(lastSymbol))
                        symbolsToSbscribe.Add(lastSymbol);
                }
            }

            // Groups subscriptions by requested depth: VWAP symbols use the configured DepthOfBook
            // and all others use 1. For example, if C is VWAP with a depth of 10 and its last
            // symbol C2 is not visible, the result is {10: {C}, 1: {C2}}.
            var symbolsToSbscribeByKt = new Dictionary<int, HashSet<string>>();

            foreach (var symbolName in symbolsToSbscribe)
            {
                var count = newSymbolsWithVwap.Contains(symbolName) ? Config.Instance.Trading.DepthOfBook : 1;
                if (!symbolsToSbscribeByKt.ContainsKey(count))
                    symbolsToSbscribeByKt.Add(count, new HashSet<string>());

                symbolsToSbscribeByKt[count].Add(symbolName);
            }

            // Book depth changes are reported for the newly visible symbols only, not for the
            // extra last symbols added above.
            var symbolToBookDepthSubChange = newSymbols;
            List<string> subL1Symbols = null;
            List<string> subL0Symbols = null;

            // The two lists are split with Symbol.IsLast and stay null when there is nothing to
            // subscribe.
            if (symbolsToSbscribe.Count > 0)
            {
                subL1Symbols = symbolsToSbscribe.Where(s => !Symbol.IsLast(s)).ToList();
                subL0Symbols = symbolsToSbscribe.Where(s => Symbol.IsLast(s)).ToList();
            }

            if (symbolsToSbscribeByKt.Count > 0 || symbolsToUnsbscribe.Count > 0)
            {
                var args = new ChangeSubscriptionEventArgs(symbolsToUnsbscribe.ToList(), symbolsToSbscribeByKt, symbolToBookDepthSubChange, subL1Symbols, subL0Symbols);
                OnSymbolsUpdated(args);
            }
        }

        /// <summary>
        /// Reverses the wiring done in CreateItem and disposes the model. Any new handler or
        /// callback assigned in CreateItem needs a matching release here.
        /// </summary>
        private void ResetItem(OctViewModel item)
        {
            item?.Reset();

            if (item?._dm != null)
            {
                item._dm.NewOrderRequest -= OctModelOnNewOrderRequest;
                item._dm.SymbolLotsToVolumeCallBack = null;
                item._dm.GetAccountInfoCallBack = null;
                item._dm.GetTradeSessionInfoCallBack = null;
                item._dm.TopPanelDblClick -= OctModelOnTopPanelDblClick;
                item._dm.SettingsRequest -= OctModelSettingsRequest;
                item._dm.StartDragAndDrop -= OctModelOnStartDragAndDrop;
                item._dm.Dispose();
            }
        }

        /// <summary>
        /// Returns null when trading parameters cannot be supplied. Otherwise it builds a visible,
        /// transparent model, connects its requests and callbacks to this class, and seeds it with
        /// the current market and session data before it is shown.
        /// </summary>
        private OctViewModel CreateItem(string uniqueSymbolName)
        {
            if (GetTradingParametersCallBack == null)
                return null;

            var octMdl = new OctModel()
            {
                IsCashAccount = IsCashAccount,
                TradingParameters = GetTradingParametersCallBack.Invoke(uniqueSymbolName),
                BackColor = Colors.Transparent,
                IsVisible = true,
            };

            octMdl.NewOrderRequest += OctModelOnNewOrderRequest;
            octMdl.SymbolLotsToVolumeCallBack = SymbolLotsToVolume;
            octMdl.GetAccountInfoCallBack = GetAccountInfo;
            octMdl.GetTradeSessionInfoCallBack = GetTradeSessionInfo;
            octMdl.TopPanelDblClick += OctModelOnTopPanelDblClick;
            octMdl.SettingsRequest += OctModelSettingsRequest;
            octMdl.StartDragAndDrop += OctModelOnStartDragAndDrop;
            var octPanelVm = new OctViewModel(octMdl);

            // Seeding must run after the model is wrapped, because it reads symbol data through
            // the view model's _dm.
            UpdateOctModel(octPanelVm._dm);

            return octPanelVm;
        }

        /// <summary>
        /// Re-reads account info from the controller on every access. A missing account counts as
        /// non-cash.
        /// </summary>
        private bool IsCashAccount
        {
            get
            {
                var accountInfo = _controller.GetAccountInfo();
                return accountInfo != null && accountInfo.AccountingType == AccountingType.Cash;
            }
        }

        /// <summary>
        /// Converts a lot quantity to a volume using the symbol's own rule, and returns 0 when the
        /// symbol is not in the data storage.
        /// </summary>
        public decimal SymbolLotsToVolume(string symbolName, decimal volume)
        {
            var symbol = GetSymbolObjByName(symbolName);
            if (symbol != null)
                return symbol.LotQtyToVolume(volume);

            return 0;
        }

        private Symbol GetSymbolObjByName(string symbolName)
        {
            return _controller?.GetSymbolsDataStorage().Get(symbolName);
        }

        private AccountInfo GetAccountInfo()
        {
            return _controller?.GetAccountInfo();
        }

        private SessionInfo GetTradeSessionInfo()
        {
            return _controller?.GetTradeSessionInfo().LatestSessionInfo;
        }

        /// <summary>
        /// Fills a new model with the last ticks, the close bid if the callback is set, the latest
        /// time and sales entry, and the session status, so the panel shows current data before any
        /// new event arrives.
        /// </summary>
        private void UpdateOctModel(OctModel octMdl)
        {
            UpdateLastTick(octMdl);

            if (GetCloseBidCallBack != null)
                octMdl.CloseBid = GetCloseBidCallBack.Invoke(octMdl.Symbol?.UniqueName);

            UpdateTnS(octMdl);

            UpdateSymbolSessionStatus(octMdl);
        }

        private void UpdateLastTick(OctModel octMdl)
        {
            // Get2LastTicks returns two ticks through out parameters; both are applied, in this
            // order, to the same model.
            _controller.Get2LastTicks(octMdl.Symbol?.UniqueName, out var sym2LvlMktData, out var symMktData);

            octMdl.UpdateLastTick(sym2LvlMktData);

            octMdl.UpdateLastTick(symMktData);
        }

        private void UpdateTnS(OctModel octMdl)
        {
            // Time and sales follows the model's LastSymbolName rather than its own symbol, as in
            // UpdateValues.
            var tick = _controller.GetLastTick(octMdl.LastSymbolName);
            UpdateTnSWithFeedTick(octMdl, tick);
        }

        /// <summary>
        /// Prefers the best ask when it has a value, a non-zero price and a positive volume, and
        /// otherwise falls back to the bid under the same checks. If neither qualifies, it still
        /// calls the model with a null side, zero price and volume, and empty text. A null tick
        /// leaves the model unchanged.
        /// </summary>
        private void UpdateTnSWithFeedTick(OctModel octMdl, FeedTick tick)
        {
            if (tick == null)
                return;

            bool? isAsk = default;
            double price = 0;
            double volume = 0;
            string textValueToCopy = string.Empty;

            if (tick.BestAsk != null && tick.BestAsk.Value.IsValuePresent && (tick.BestAsk?.Price != 0) && (tick.BestAsk?.Volume > 0))
            {
                isAsk = true;
                price = (double)tick.BestAsk.Value.Price;
                volume = tick.BestAsk.Value.Volume;
                // The copy text holds only the tick time, formatted with the shared time format.
                textValueToCopy = tick.Time.ToString(TimeCommon.TimeOutputFormat);
            }
            else if (tick.BestBid != null && tick.BestBid.Value.IsValuePresent && (tick.BestBid?.Price != 0) && (tick.BestBid?.Volume > 0))
            {
                isAsk = false;
                price = (double)tick.BestBid.Value.Price;
                volume = tick.BestBid.Value.Volume;
                textValueToCopy = tick.Time.ToString(TimeCommon.TimeOutputFormat);
            }

            octMdl.UpdateLastSymbolInfo(isAsk, price, volume, textValueToCopy);
        }

        private void UpdateSymbolSessionStatus(OctModel octModel)
        {
            // Looks up the session status group whose id matches the symbol's group. Without
            // session info or a matching group, the model keeps its current status.
            var statusGroup = GetTradeSessionInfo()?.StatusGroups?.Find(g => g.StatusGroupId == octModel.Symbol?.StatusGroupId);

            if (statusGroup != null)
                octModel.SessionStatus = (statusGroup?.DisabledFeatures).Value.GetClientSymbolSessionStatus();
        }

        /// <summary>
        /// Disposes every panel and empties the list in place, keeping the same collection
        /// instance. It then reports every old symbol as removed, so each is unsubscribed the same
        /// way a removal through UpdateSymbols would be.
        /// </summary>
        public void ClearItems()
        {
            HashSet<string> oldVisibleSymbols;
            lock (_collectionLocker)
            {
                oldVisibleSymbols = new HashSet<string>(OctPanelsSource.Where(item => item.Symbol != null).Select(item => item.Symbol.UniqueName));

                foreach (var octItem in OctPanelsSource)
                {
                    ResetItem(octItem);
                }

                OctPanelsSource.Clear();

                // Setting null clears the selection without raising SymbolSelectedChanged, because
                // OnSelectedItemChanged ignores empty names.
                SymbolSelected = null;
                IsAnySymbolHidden = true;
                RaisePropertyChanged("IsAnySymbolVisible");
            }

            SendSymbolUpdatedEvent(oldVisibleSymbols, new HashSet<string>(), new HashSet<string>());
        }

        public bool IsAnySymbolHidden
        {
            get { return _isAnySymbolHidden; }
            set
            {
                _isAnySymbolHidden = value;
                RaisePropertyChanged("IsAnySymbolHidden");
            }
        }

        /// <summary>
        /// Derived from the list count and has no field; code that changes the list raises its
        /// change notification by hand.
        /// </summary>
        public bool IsAnySymbolVisible
        {
            get { return OctPanelsSource != null && OctPanelsSource.Count > 0; }
        }

        /// <summary>
        /// Assigning the current value does nothing. On a change, SymbolSelectedChanged fires
        /// before the property change notification.
        /// </summary>
        public string SymbolSelected
        {
            get { return _symbolSelected; }
            set
            {
                if (_symbolSelected == value)
                    return;

                _symbolSelected = value;

                OnSelectedItemChanged(_symbolSelected);

                RaisePropertyChanged("SymbolSelected");
            }
        }

        public void OnSelectedItemChanged(string symbolName)
        {
            if (!string.IsNullOrEmpty(symbolName))
            {
                SymbolSelectedChanged?.Invoke(this, new SymbolNameEventArgs() { SymbolName = symbolName });
            }
        }

        public string ContextMenuDisplaySymbolName
        {
            get { return _contextMenuDisplaySymbolName; }
            set
            {
                if (_contextMenuDisplaySymbolName == value)
                    return;

                _contextMenuDisplaySymbolName = value;

                RaisePropertyChanged("ContextMenuDisplaySymbolName");
            }
        }

        /// <summary>
        /// The two combined properties depend on this value, so their changes are raised here as
        /// well.
        /// </summary>
        public bool IsContextMenuForSymbol
        {
            get { return _isContextMenuForSymbol; }
            set
            {
                _isContextMenuForSymbol = value;

                RaisePropertyChanged("IsContextMenuForSymbol");
                RaisePropertyChanged("IsContextMenuForSymbolAndFavoritesGroup");
                RaisePropertyChanged("IsContextMenuForSymbolAndNotFavoritesSymbolGroup");
            }
        }

        public bool IsContextMenuForSymbolAndFavoritesGroup
        {
            get { return IsContextMenuForSymbol && IsFavoritesSymbolGroup; }
        }

        public bool IsContextMenuForSymbolAndNotFavoritesSymbolGroup
        {
            get { return IsContextMenuForSymbol && !IsFavoritesSymbolGroup; }
        }

        /// <summary>
        /// Raises the combined properties only on an actual change, unlike IsContextMenuForSymbol,
        /// which raises on every assignment.
        /// </summary>
        public bool IsFavoritesSymbolGroup
        {
            get { return _isFavoritesSymbolGroup; }
            set
            {
                if (_isFavoritesSymbolGroup != value)
                {
                    _isFavoritesSymbolGroup = value;

                    RaisePropertyChanged("IsFavoritesSymbolGroup");
                    RaisePropertyChanged("IsContextMenuForSymbolAndFavoritesGroup");
                    RaisePropertyChanged("IsContextMenuForSymbolAndNotFavoritesSymbolGroup");
                }
            }
        }

        /// <summary>
        /// Returns -1 when no panel has that name, which callers use as "nothing selected".
        /// </summary>
        public int GetItemIndexBySymbolName(string uniqueSymbolName)
        {
            lock (_collectionLocker)
            {
                var octPanelVm = OctPanelsSource.FirstOrDefault(s => s.Symbol?.UniqueName == uniqueSymbolName);
                if (octPanelVm == null)
                    return -1;

                return OctPanelsSource.IndexOf(octPanelVm);
            }
        }

        /// <summary>
        /// Returns an empty string for an index out of range, but null when the panel at a valid
        /// index has no symbol.
        /// </summary>
        public string GetSymbolNameByItemIndex(int index)
        {
            lock (_collectionLocker)
            {
                if (index >= 0 && index < OctPanelsSource.Count)
                {
                    return OctPanelsSource[index].Symbol?.UniqueName;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Does nothing for an unknown symbol or an unchanged index. The move runs synchronously on
        /// the UI thread while the lock is held, and an index the collection rejects is ignored
        /// silently.
        /// </summary>
        public void MoveItemToIndex(string uniqueSymbolName, int index)
        {
            lock (_collectionLocker)
            {
                var octPanelVm = OctPanelsSource.FirstOrDefault(s => s.Symbol?.UniqueName == uniqueSymbolName);
                if (octPanelVm == null)
                    return;

                int oldIndex = OctPanelsSource.IndexOf(octPanelVm);

                if (oldIndex != index)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        try { OctPanelsSource.Move(oldIndex, index); } catch { }
                    });
                }
            }
        }

        public OctViewModel GetSymbolPanelViewModelBySymbolName(string uniqueSymbolName)
        {
            lock (_collectionLocker)
            {
                return OctPanelsSource.FirstOrDefault(s => s.Symbol?.UniqueName == uniqueSymbolName);
            }
        }

        /// <summary>
        /// Moves the selection by increment positions in list order. With nothing selected the
        /// start index is -1, so an increment of 1 selects the first panel. A target outside the
        /// list leaves the selection unchanged and returns false.
        /// </summary>
        public bool SelectSymbolRightLeft(int increment)
        {
            lock (_collectionLocker)
            {
                // GetItemIndexBySymbolName takes the same lock again; the lock can be re-entered
                // on the same thread.
                int symbolIndex = GetItemIndexBySymbolName(SymbolSelected) + increment;
                if (symbolIndex >= 0 && symbolIndex < OctPanelsSource.Count)
                {
                    SymbolSelected = OctPanelsSource[symbolIndex].Symbol?.UniqueName;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Moves the selection to the nearest panel in the given direction whose container has
        /// exactly the same left offset, meaning the same visual column in a wrapping layout. For
        /// example, with four panels per row, moving down from index 1 checks 2, 3 and 4 and stops
        /// at 5.
        /// </summary>
        public void SelectedSymbolUpDown(ItemsControl octItems, bool isDown)
        {
            lock (_collectionLocker)
            {
                try
                {
                    int symbolIndex = GetItemIndexBySymbolName(SymbolSelected);
                    if (symbolIndex >= 0 && symbolIndex < OctPanelsSource.Count)
                    {
                        var selectedItem = (UIElement)octItems.ItemContainerGenerator.ContainerFromIndex(symbolIndex);
                        double left = selectedItem.TranslatePoint(new Point(), octItems).X;

                        int i = isDown ? symbolIndex + 1 : symbolIndex - 1;
                        for (; i >= 0 && i < OctPanelsSource.Count; i = isDown ? i + 1 : i - 1)
                        {
                            var item = (UIElement)octItems.ItemContainerGenerator.ContainerFromIndex(i);

                            // The match needs equal X positions. If no later container lines up,
                            // the selection stays where it is.
                            if (Math.Abs(item.TranslatePoint(new Point(), octItems).X - left) < double.Epsilon)
                            {
                                SymbolSelected = OctPanelsSource[i].Symbol?.UniqueName;
                                break;
                            }
                        }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Raises the double-click event for the current selection, which may be null. Exceptions
        /// from handlers are discarded.
        /// </summary>
        public void OnTopPanelDoubleClicked()
        {
            try { OctPanel_MouseDoubleClicked?.Invoke(SymbolSelected); } catch { }
        }

        /// <summary>
        /// A change in the lots setting alters how volumes are shown, so every panel re-reads its
        /// trading parameters when possible, refreshes its symbol, and notifies its last-symbol
        /// view.
        /// </summary>
        private void OnVolumeInLotsChanged(object sender, EventArgs eventArgs)
        {
            lock (_collectionLocker)
            {
                foreach (var octItem in OctPanelsSource)
                {
                    if (GetTradingParametersCallBack != null)
                        octItem._dm.TradingParameters = GetTradingParametersCallBack.Invoke(octItem._dm.Symbol?.UniqueName);

                    octItem._dm.UpdateSymbol();

                    octItem.OnLastSymbolUpdated();
                }
            }
        }

        /// <summary>
        /// Refreshes each panel's symbol so any localized text is rebuilt for the new language.
        /// </summary>
        private void OnController_LanguageChanged(object sender, EventArgs eventArgs)
        {
            lock (_collectionLocker)
            {
                foreach (var octItem in OctPanelsSource)
                {
                    octItem._dm.UpdateSymbol();
                }
            }
        }

        /// <summary>
        /// Asset logo changes are applied later on the UI thread, and are skipped if there is no
        /// Application.
        /// </summary>
        public void OnAssetLogosChanged(object sender, EventArgs eventArgs)
        {
            Application.Current?.Dispatcher.BeginInvoke(new Action(() =>
            {
                lock (_collectionLocker)
                {
                    foreach (var octItem in OctPanelsSource)
                    {
                        octItem.OnAssetLogosUpdated();
                    }
                }
            }));
        }

        public void OnAssetLogosVisibilityChanged(object sender, EventArgs eventArgs)
        {
            Application.Current?.Dispatcher.BeginInvoke(new Action(() =>
            {
                lock (_collectionLocker)
                {
                    foreach (var octItem in OctPanelsSource)
                    {
                        octItem.OnAssetLogosVisibilityUpdated();
                    }
                }
            }));
        }

        /// <summary>
        /// Uses the session info carried by the event rather than querying the controller. Panels
        /// without a matching status group keep their status, but every panel is still notified
        /// that session info changed.
        /// </summary>
        private void OnTradeSessionUpdate(object sender, SessionInfoEventArgs e)
        {
            Application.Current?.Dispatcher.BeginInvoke(
            new Action(() =>
            {
                lock (_collectionLocker)
                {
                    foreach (var octPanel in OctPanelsSource)
                    {
                        var statusGroup = e.Info?.StatusGroups?.Find(g => g.StatusGroupId == octPanel._dm.Symbol?.StatusGroupId);
                        if (statusGroup != null)
                            octPanel._dm.SessionStatus = (statusGroup?.DisabledFeatures).Value.GetClientSymbolSessionStatus();

                        octPanel.OnTradeSessionInfoUpdated();
                    }
                }
            }));
        }

        private void OctModelOnStartDragAndDrop(object obj)
        {
            StartDragAndDrop?.Invoke(obj);
        }

        private void OnSymbolSentiments(object sender, EventArgs e)
        {
            UpdateSentiments();
        }

        /// <summary>
        /// Called after each UpdateSymbols and on every sentiment event, so newly created panels
        /// also get current sentiment values.
        /// </summary>
        private void UpdateSentiments()
        {
            lock (_collectionLocker)
            {
                foreach (var octPanel in OctPanelsSource)
                {
                    if (octPanel?._dm != null)
                        octPanel._dm.UpdateSentimentSlider();
                }
            }
        }
    }
}
