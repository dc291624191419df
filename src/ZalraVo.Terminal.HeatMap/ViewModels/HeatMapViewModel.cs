/*
 * Keeps the heat map's list of symbol panel view models in step with the chosen symbols and the
 * live feed, and derives a shared scale value from the panels' bid changes. UpdateSymbols rebuilds
 * the panel list. UpdateValues, UpdateCloseBidValues and the close-bid clearing methods push feed
 * data into matching panels and decide whether the largest absolute change must be recomputed.
 * That recompute goes through a one-second throttle helper into DoMaxChangeBidUpdate, which sets
 * AbsMaxChange. Nearly every access to the panel collection holds _panelColsLocker, the same lock
 * registered with WPF for collection synchronization, and display settings live in the global
 * configuration and are copied into the panels.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using System.Collections.ObjectModel;
using System.Windows.Data;
using ZalraVo.Terminal.Settings.Configs;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalraVo.Terminal.HeatMap.ViewModels
{
	public class HeatMapViewModel : ViewModelBase
	{
        private IController _controller;
		private bool _isContextMenuForSymbol;
		/// <summary>
		/// Guards SymbolPanelsSource, _absMaxChange and the coloring-mode checks; WPF also takes it
		/// when reading the collection because it is registered through
		/// EnableCollectionSynchronization. Monitor locks are reentrant, so members that already
		/// hold it can call other locked members.
		/// </summary>
		private readonly object _panelColsLocker = new object();
        /// <summary>
        /// Rate-limits recomputing AbsMaxChange; the constructor creates it with a one-second
        /// interval and DoMaxChangeBidUpdate as its action.
        /// </summary>
        private readonly ThrottleActionHelper<object> _maxChangeBidUpdateHelper;
        private ObservableCollection<SymbolPanelViewModel> _symbolPanelsSource;
        private double _absMaxChange;
        private string _symbolSelected;
        private bool _isAnySymbolHidden;
        private string _contextMenuDisplaySymbolName;
        private HeatMapColoringMode _heatMapColoringMode;
        /// <summary>
        /// Format applied to tick times in the time and sales rows; the constructor sets it from
        /// TimeCommon.
        /// </summary>
        public string TimeFormat { get; set; }

		public event Action<string> ShowSettingsRequest;
        public GetCloseBidCallBackHandler GetCloseBidCallBack { get; set; }

        public GetSymbolToolTipRowsHandler GetSymbolToolTipRowsCallBack { get; set; }

        public GetSymbolToolTipRowsHandler GetSymbolDataToolTipRowsCallBack { get; set; }

        public ObservableCollection<SymbolPanelViewModel> SymbolPanelsSource
        {
            get
            {
                return _symbolPanelsSource;
            }
            set
            {
                _symbolPanelsSource = value;
                RaisePropertyChanged("SymbolPanelsSource");
            }
        }
        /// <summary>
        /// Largest absolute ChangeBid among the panels, written only by DoMaxChangeBidUpdate. The
        /// value is compared and stored under the lock, but the change notification is raised after
        /// the lock is left, and only when the value really changed.
        /// </summary>
        public double AbsMaxChange
        {
            get
            {
                lock (_panelColsLocker)
                {
                    return _absMaxChange;
                }
            }
            set
            {
                lock (_panelColsLocker)
                {
                    if (_absMaxChange == value)
                        return;
                    _absMaxChange = value;
                }
                RaisePropertyChanged("AbsMaxChange");
            }
        }

        /// <summary>
        /// A new value first raises SymbolSelectedChanged through OnSelectedItemChanged and only
        /// then notifies the binding; assigning the current value does nothing.
        /// </summary>
        public string SymbolSelected
        {
            get
            {
                return _symbolSelected;
            }
            set
            {
                if (_symbolSelected == value)
                    return;
                _symbolSelected = value;
                OnSelectedItemChanged(_symbolSelected);
                RaisePropertyChanged("SymbolSelected");
            }
        }

        /// <summary>
        /// True when the collection exists and holds at least one panel. It has no backing field,
        /// so each method that changes the panel list raises its change notification by hand.
        /// </summary>
        public bool IsAnySymbolVisible
		{
			get {
                lock (_panelColsLocker)
                {
                    return SymbolPanelsSource != null && SymbolPanelsSource.Count > 0;
                }
            }
        }

        public bool IsAnySymbolHidden
        {
            get
            {
                return _isAnySymbolHidden;
            }
            set
            {
                if (_isAnySymbolHidden == value)
                    return;
                _isAnySymbolHidden = value;
                RaisePropertyChanged("IsAnySymbolHidden");
            }
        }

        public string ContextMenuDisplaySymbolName
        {
            get => _contextMenuDisplaySymbolName;
            set
            {
                if (_contextMenuDisplaySymbolName == value)
                    return;
                _contextMenuDisplaySymbolName = value;
                RaisePropertyChanged("ContextMenuDisplaySymbolName");
            }
        }

		/// <summary>
		/// Also notifies the two combined properties, since their getters read this flag; unlike
		/// the other setters it notifies even when the value is unchanged.
		/// </summary>
		public bool IsContextMenuForSymbol
		{
			get => _isContextMenuForSymbol;
            set
			{
				_isContextMenuForSymbol = value;
				RaisePropertyChanged(nameof(IsContextMenuForSymbol));
				RaisePropertyChanged(nameof(IsContextMenuForSymbolAndFavoritesGroup));
				RaisePropertyChanged(nameof(IsContextMenuForSymbolAndNotFavoritesSymbolGroup));
			}
		}

		public bool IsContextMenuForSymbolAndFavoritesGroup
		{
			get => IsContextMenuForSymbol && IsFavoritesSymbolGroup;
		}

		public bool IsContextMenuForSymbolAndNotFavoritesSymbolGroup
		{
			get => IsContextMenuForSymbol && !IsFavoritesSymbolGroup;
		}

		private bool _isFavoritesSymbolGroup = true;
		/// <summary>
		/// Starts as true, so until something sets it, a symbol context menu counts as belonging to
		/// the favorites group.
		/// </summary>
		public bool IsFavoritesSymbolGroup
		{
			get => _isFavoritesSymbolGroup;
			set
			{
				if (_isFavoritesSymbolGroup != value)
				{
					_isFavoritesSymbolGroup = value;

					RaisePropertyChanged(nameof(IsFavoritesSymbolGroup));
					RaisePropertyChanged(nameof(IsContextMenuForSymbolAndFavoritesGroup));
					RaisePropertyChanged(nameof(IsContextMenuForSymbolAndNotFavoritesSymbolGroup));
				}
			}
		}

        public bool IsHeatMapColoringEnabled => HeatMapColoringMode == HeatMapColoringMode.Enabled;

        /// <summary>
        /// A real change notifies this property and IsHeatMapColoringEnabled, requests an
        /// AbsMaxChange recompute (UpdateMaxChangeBid skips it when the mode is Disabled) and
        /// passes the mode to the controller. The equality check lets OnHeatMapColoringModeChanged
        /// reassign the configured mode without calling the controller again for the same value.
        /// </summary>
        public HeatMapColoringMode HeatMapColoringMode
        {
            get => _heatMapColoringMode;
            set
            {
                if (_heatMapColoringMode != value)
                {
                    _heatMapColoringMode = value;

                    RaisePropertyChanged(nameof(HeatMapColoringMode));
                    RaisePropertyChanged(nameof(IsHeatMapColoringEnabled));

                    UpdateMaxChangeBid();

                    _controller.ChangeHeatMapColoringMode(value);
				}
            }
        }

		/// <summary>
		/// Stored in the global trading configuration rather than a field, so the value outlives
		/// this view model. A change is copied into every non-null panel, and each panel then
		/// refreshes its compact price display.
		/// </summary>
		public bool IsCompactMode
		{
			get => ZalraVo.Terminal.Settings.Configs.Config.Instance.Trading.IsHeatMapInCompactMode;
			set
			{
				if (ZalraVo.Terminal.Settings.Configs.Config.Instance.Trading.IsHeatMapInCompactMode != value)
				{
					ZalraVo.Terminal.Settings.Configs.Config.Instance.Trading.IsHeatMapInCompactMode = value;
					RaisePropertyChanged(nameof(IsCompactMode));

                    lock (_panelColsLocker)
                    {
                        foreach (var item in SymbolPanelsSource)
                        {
                            if (item == null)
                                continue;
                            item.IsCompactMode = value;
                            item.UpdateCompactAskPrice();
                        }
                    }
                }
			}
		}

		/// <summary>
		/// Works like IsCompactMode: the configuration holds the value, and a change is copied into
		/// every non-null panel, followed by a refresh of its compact price.
		/// </summary>
		public CompactModePrices CompactModePrice
		{
			get => ZalraVo.Terminal.Settings.Configs.Config.Instance.Trading.CompactModePrice;
			set
			{
				if (ZalraVo.Terminal.Settings.Configs.Config.Instance.Trading.CompactModePrice != value)
				{
					ZalraVo.Terminal.Settings.Configs.Config.Instance.Trading.CompactModePrice = value;
					RaisePropertyChanged(nameof(CompactModePrice));
                    lock (_panelColsLocker)
                    {
                        foreach (var item in SymbolPanelsSource)
                        {
                            if (item == null)
                                continue;
                            item.CompactModePrice = value;
                            item.UpdateCompactAskPrice();
                        }
                    }
                }
			}
		}

        public event SymbolSelectedEventHandler SymbolSelectedChanged = (b, d) => { };

        /// <summary>
        /// The panel collection is registered with the lock before any controller subscription is
        /// made. The coloring mode is read from the configuration after the subscriptions. Because
        /// the setter ignores equal values, that assignment reaches the controller only when the
        /// configured mode differs from the field's default.
        /// </summary>
        public HeatMapViewModel(IController controller)
        {
            TimeFormat = TimeCommon.TimeOutputFormat;
            _controller = controller;
            SymbolPanelsSource = new ObservableCollection<SymbolPanelViewModel>();
            BindingOperations.EnableCollectionSynchronization(SymbolPanelsSource, _panelColsLocker);
            _maxChangeBidUpdateHelper = new ThrottleActionHelper<object>(TimeSpan.FromMilliseconds(1000), DoMaxChangeBidUpdate);
            _controller.SubscribeOnVolumeInLotsChanged(OnVolumeInLotsChanged);
            _controller.SubscribeOnHeatMapSettingsChanged(OnHeatMapPanelSettingsChanged);
            _controller.SubscribeOnAssetLogosChanged(OnAssetLogosChanged);
            _controller.SubscribeOnAssetLogosVisibilityChanged(OnAssetLogosVisibilityChanged);
            _controller.SubscribeOnStocksAsset2LogosVisibilityChanged(OnStocksAsset2LogosVisibilityChanged);
            _controller.SubscribeOnAccountInfo(OnAccountInfo);
            _controller.SubscribeOnTradeSessionUpdate(OnTradeSessionUpdate);
            _controller.SubscribeOnHeatMapColoringModeChanged(OnHeatMapColoringModeChanged);

            HeatMapColoringMode = Config.Instance.Trading.HeatMapColoringMode;
            ChangeHeatMapColoringCommand = new DelegateCommand(OnChangeHeatMapColoringCommand);
            ChangeCompactModeCommand = new DelegateCommand(OnCompactModeChanged);
            ChangeCompactModePriceCommand = new DelegateCommand<string>(OnCompactModePriceChanged);
        }

        /// <summary>
        /// Rebuilds the panel list in the enumeration order of uniqueSymbolNames. A panel already
        /// showing a name is reused and refreshed from the symbol storage, so its tick state is
        /// kept; an unknown name gets a fresh panel from CreateItem. Panels whose names are no
        /// longer in the set have their tooltip callbacks cleared. The new collection then replaces
        /// the old one whole, so the view gets one SymbolPanelsSource change rather than per-item
        /// moves, and a throttled AbsMaxChange recompute is requested.
        /// </summary>
        public void UpdateSymbols(IReadOnlySet<string> uniqueSymbolNames, bool isAnySymbolHidden)
        {
            lock (_panelColsLocker)
            {
                // Read once, so every panel built or refreshed in this pass sees the same account
                // type.
                var isCashAccount = IsCashAccount;
                var panelsSource = new ObservableCollection<SymbolPanelViewModel>();
                foreach (var uniqueSymbolName in uniqueSymbolNames)
                {
                    var itemViewModel = SymbolPanelsSource.FirstOrDefault(s => s.Symbol?.UniqueName == uniqueSymbolName);
                    if (itemViewModel == null)
                    {
                        var newItemViewModel = CreateItem(uniqueSymbolName, isCashAccount);
                        if (newItemViewModel != null)
                            panelsSource.Add(newItemViewModel);
                        continue;
                    }
                    else
                    {
                        panelsSource.Add(itemViewModel);
                        // An existing panel is refreshed only when storage already has the symbol;
                        // a null result leaves the panel as it was.
                        var lastSymbol = _controller.GetSymbolsDataStorage().Get(uniqueSymbolName, false);
                        if (lastSymbol != null)
                            itemViewModel.UpdateSymbol(lastSymbol, isCashAccount);
                    }
                }
                foreach (var itemViewModel in SymbolPanelsSource)
                {
                    if (itemViewModel == null)
                        continue;
                    if (!uniqueSymbolNames.Contains(itemViewModel.Symbol?.UniqueName))
                    {
                        ResetItem(itemViewModel);
                    }
                }
                SymbolPanelsSource.Clear();
                // The replacement collection is registered with the same lock before it is
                // exposed, so the bound view can read it while feed threads change it.
                BindingOperations.EnableCollectionSynchronization(panelsSource, _panelColsLocker);
                SymbolPanelsSource = panelsSource;
                UpdateMaxChangeBid();
                IsAnySymbolHidden = isAnySymbolHidden;

                RaisePropertyChanged(nameof(IsAnySymbolVisible));
            }
        }

        /// <summary>
        /// Detaches the tooltip callbacks that CreateItem handed out, so a dropped panel no longer
        /// holds this view model's delegates; null input is ignored.
        /// </summary>
        private void ResetItem(SymbolPanelViewModel itemViewModel)
        {
            if (itemViewModel == null)
                return;

            itemViewModel.GetSymbolDataToolTipRowsCallBack = null;
            itemViewModel.GetSymbolToolTipRowsCallBack = null;
        }

        /// <summary>
        /// Builds a panel for one symbol and primes it with what the controller already knows:
        /// current compact settings and tooltip callbacks, the symbol's profile, the two latest
        /// ticks, and the previous close bid when a callback is set. It also adds the time and
        /// sales row for the related last symbol and the session status of the symbol's status
        /// group. Storage and GetLastSymbolName are called with true here, while the refresh path
        /// in UpdateSymbols passes false.
        /// </summary>
        private SymbolPanelViewModel CreateItem(string symbolName, bool isCashAccount)
        {
            var symbol = _controller.GetSymbolsDataStorage().Get(symbolName, true);
            var lastSymbolName = _controller.GetLastSymbolName(symbolName, true);

            SymbolPanelViewModel item = new SymbolPanelViewModel(symbol, lastSymbolName, isCashAccount)
            {
                IsCompactMode = IsCompactMode,
                CompactModePrice = CompactModePrice,
                GetSymbolDataToolTipRowsCallBack = GetSymbolDataToolTipRowsCallBack,
                GetSymbolToolTipRowsCallBack = GetSymbolToolTipRowsCallBack
            };

            var profile = _controller.GetSymbolProfileBySymbolName(symbol);
            item.UpdateHeatMapPanelSettings(profile);


            // tick1 is applied before tick2, so tick2 is the last update the panel sees.
            _controller.Get2LastTicks(symbolName, out var tick1, out var tick2);
            item.UpdateTick(tick1);
            item.UpdateTick(tick2);

            if (GetCloseBidCallBack != null)
            {
                item.CloseBid = GetCloseBidCallBack(symbolName);
            }

            if (!string.IsNullOrEmpty(lastSymbolName))
            {
                var tick = _controller.GetLastTick(lastSymbolName);
                UpdateItemTnSWithFeedTick(item, tick);
            }

            var sessionInfo = _controller.GetTradeSessionInfo()?.LatestSessionInfo;
            // A panel whose symbol is null, or whose status group is absent from the latest
            // session, keeps its default SessionStatus.
            var symbolStatusGroupInfo = sessionInfo?.StatusGroups?.Find(g => g.StatusGroupId == symbol?.StatusGroupId);
            if (symbolStatusGroupInfo != null)
            {
                item.SessionStatus = symbolStatusGroupInfo.DisabledFeatures.GetClientSymbolSessionStatus();
            }

            return item;
        }

        /// <summary>
        /// Fills the panel's time and sales row from the best ask, or from the best bid when the
        /// ask is missing, flagged absent, priced at zero or without volume. An ask is shown as Buy
        /// and a bid as Sell. For example, an ask priced 0 with a bid of 1.25 for 3 units gives
        /// Sell, 1.25, 3 and the tick time. When neither side qualifies, the panel still receives a
        /// null side, zero price and volume, and an empty time.
        /// </summary>
        private void UpdateItemTnSWithFeedTick(SymbolPanelViewModel itemViewModel, FeedTick tick)
        {
            if (tick == null)
                return;

            OrderSide? side = null;
            double price = 0;
            double volume = 0;
            string time = string.Empty;

            if (tick.BestAsk.HasValue && tick.BestAsk.Value.IsValuePresent && tick.BestAsk.Value.Price != decimal.Zero && tick.BestAsk.Value.Volume > 0)
            {
                side = OrderSide.Buy;
                price = (double)tick.BestAsk.Value.Price;
                volume = tick.BestAsk.Value.Volume;
                time = tick.Time.ToString(TimeFormat);
            }
            else if (tick.BestBid.HasValue && tick.BestBid.Value.IsValuePresent && tick.BestBid.Value.Price != decimal.Zero && tick.BestBid.Value.Volume > 0)
            {
                side = OrderSide.Sell;
                price = (double)tick.BestBid.Value.Price;
                volume = tick.BestBid.Value.Volume;
                time = tick.Time.ToString(TimeFormat);
            }

            itemViewModel.UpdateLastSymbolInfo(side, price, volume, time);
        }

        public void OnSelectedItemChanged(string symbolName)
		{
			if (!string.IsNullOrEmpty(symbolName))
				SymbolSelectedChanged?.Invoke(this, new SymbolNameEventArgs { SymbolName = symbolName });
		}

        /// <summary>
        /// Decides whether a panel's new bid change could move the maximum; it reads _absMaxChange
        /// without locking, so callers must hold the lock. A switch between NaN and a number always
        /// counts. With a maximum of 5, a change from 2 to 6 counts because it passes the maximum.
        /// A change from 5 to 3 counts because the panel that may have held the maximum shrank,
        /// while a change from 1 to 3 does not. Comparisons with NaN are false, so NaN to NaN
        /// yields false.
        /// </summary>
        private bool CheckNeedToUpdateChangeBidUnsafe(double prevSymbolChangeBid, double symbolChangeBid)
        {
            if (double.IsNaN(prevSymbolChangeBid) != double.IsNaN(symbolChangeBid))
                return true;
            prevSymbolChangeBid = Math.Abs(prevSymbolChangeBid);
            symbolChangeBid = Math.Abs(symbolChangeBid);
            if (prevSymbolChangeBid < symbolChangeBid && symbolChangeBid > _absMaxChange)
                return true;
            if (prevSymbolChangeBid > symbolChangeBid && prevSymbolChangeBid >= _absMaxChange)
                return true;
            return false;
        }

        /// <summary>
        /// One tick can touch a panel twice: as the panel's own symbol, which updates prices and
        /// the bid change, and as its related last symbol, which updates the time and sales row. An
        /// exception ends the pass for the remaining panels and is swallowed, so it never reaches
        /// the caller. The recompute is requested only after the lock is released.
        /// </summary>
        public void UpdateValues(FeedTick tick)
        {
            var needToUpdateAbsMaxChg = false;
            lock (_panelColsLocker)
            {
                try
                {
                    foreach (var itemViewModel in SymbolPanelsSource)
                    {
                        if (itemViewModel == null)
                            continue;

                        if (itemViewModel.Symbol?.UniqueName == tick.Symbol)
                        {
                            var prevChangeBid = itemViewModel.ChangeBid;
                            itemViewModel.UpdateTick(tick);
                            needToUpdateAbsMaxChg |= CheckNeedToUpdateChangeBidUnsafe(prevChangeBid, itemViewModel.ChangeBid);
                        }

                        if (itemViewModel.LastSymbolName == tick.Symbol)
                        {
                            UpdateItemTnSWithFeedTick(itemViewModel, tick);
                        }
                    }
                }
                catch { }
            }
            if (needToUpdateAbsMaxChg)
                UpdateMaxChangeBid();
        }

        /// <summary>
        /// Applies close bars by unique name. Panels without a name, or without a non-null bar in
        /// the dictionary, are skipped. Only changes that CheckNeedToUpdateChangeBidUnsafe flags
        /// request a recompute.
        /// </summary>
        public void UpdateCloseBidValues(IReadOnlyDictionary<string, EasyBar> closeBarsBySymbol)
        {
            var needToUpdateAbsMaxChg = false;
            lock (_panelColsLocker)
            {
                foreach (var itemViewModel in SymbolPanelsSource)
                {
                    if (itemViewModel.Symbol?.UniqueName != null && closeBarsBySymbol.TryGetValue(itemViewModel.Symbol.UniqueName, out var bar) && bar != null)
                    {
                        var prevChangeBid = itemViewModel.ChangeBid;
                        itemViewModel.UpdateCloseValue(bar);
                        needToUpdateAbsMaxChg |= CheckNeedToUpdateChangeBidUnsafe(prevChangeBid, itemViewModel.ChangeBid);
                    }
                }
            }
            if (needToUpdateAbsMaxChg)
                UpdateMaxChangeBid();
        }

        /// <summary>
        /// Clears the close bid of every panel and requests a recompute unconditionally, unlike the
        /// per-symbol variant below.
        /// </summary>
        public void ClearCloseBid()
        {
            lock (_panelColsLocker)
            {
                foreach (var itemViewModel in SymbolPanelsSource)
                {
                    itemViewModel.ClearCloseBid();
                }
            }
            UpdateMaxChangeBid();
        }

        /// <summary>
        /// Requests a recompute as soon as any listed symbol had a panel, without checking whether
        /// that panel's bid change moved.
        /// </summary>
        public void ClearCloseBidForSymbols(HashSet<string> symbols)
        {
            var needToUpdateAbsMaxChg = false;
            lock (_panelColsLocker)
            {
                foreach (var itemViewModel in SymbolPanelsSource)
                {
                    if (symbols.Contains(itemViewModel.Symbol?.UniqueName))
                    {
                        itemViewModel.ClearCloseBid();
                        needToUpdateAbsMaxChg = true;
                    }
                }
            }
            if (needToUpdateAbsMaxChg)
                UpdateMaxChangeBid();
        }

        /// <summary>
        /// Checks the mode under the lock and otherwise hands the current UTC time to the throttle
        /// helper, which eventually runs DoMaxChangeBidUpdate; how calls inside the interval are
        /// merged is up to the helper.
        /// </summary>
        private void UpdateMaxChangeBid()
        {
            lock (_panelColsLocker)
            {
                if (HeatMapColoringMode == HeatMapColoringMode.Disabled)
                    return;
            }
            _maxChangeBidUpdateHelper?.Invoke(DateTime.UtcNow);
        }

        /// <summary>
        /// Runs later through the throttle, so the mode is checked again in case coloring was
        /// disabled after the request. An empty list sets the maximum to 0. Any exception, such as
        /// one from a null panel in the collection, is logged at debug level, and AbsMaxChange
        /// keeps its previous value.
        /// </summary>
        private void DoMaxChangeBidUpdate(object args)
        {
            try
            {
                lock (_panelColsLocker)
                {
                    if (HeatMapColoringMode == HeatMapColoringMode.Disabled)
                        return;
                    if (SymbolPanelsSource.Count > 0)
                    {
                        AbsMaxChange = SymbolPanelsSource.Max(x => Math.Abs(x.ChangeBid));
                    }
                    else
                    {
                        AbsMaxChange = 0.0;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LoggerClass.Instance.DebugFormat(Logger.LogSource.HeatMap, "Error updating max change bid for symbol cards: {0}", ex);
            }
        }

        /// <summary>
        /// Moves a panel by unique name; an unknown name does nothing. A target index outside the
        /// collection makes Move throw, and the empty catch leaves the order as it was.
        /// </summary>
        public void MoveItemToIndex(string uniqueSymbolName, int index)
        {
            try
            {
                lock (_panelColsLocker)
                {
                    var itemViewModel = SymbolPanelsSource.FirstOrDefault(s => s.Symbol?.UniqueName == uniqueSymbolName);
                    if (itemViewModel == null)
                        return;
                    var oldIndex = SymbolPanelsSource.IndexOf(itemViewModel);
                    if (oldIndex != index)
                        SymbolPanelsSource.Move(oldIndex, index);
                }
            }
            catch { }
        }

        public SymbolPanelViewModel GetSymbolPanelViewModelBySymbolName(string uniqueSymbolName)
        {
            lock (_panelColsLocker)
            {
                return SymbolPanelsSource.FirstOrDefault(s => s.Symbol?.UniqueName == uniqueSymbolName);
            }
        }

        /// <summary>
        /// Returns -1 for an unknown name; TryToMoveSelectedSymbolUpDown treats that as nothing to
        /// move from.
        /// </summary>
        public int GetItemIndexBySymbolName(string uniqueSymbolName)
        {
            lock (_panelColsLocker)
            {
                var itemViewModel = SymbolPanelsSource.FirstOrDefault(s => s.Symbol?.UniqueName == uniqueSymbolName);
                if (itemViewModel == null)
                    return -1;
                return SymbolPanelsSource.IndexOf(itemViewModel);
            }
        }

        /// <summary>
        /// An out-of-range index returns an empty string, while an in-range panel whose symbol is
        /// null returns null.
        /// </summary>
        public string GetSymbolNameByItemIndex(int index)
        {
            lock (_panelColsLocker)
            {
                if (index >= 0 && index < SymbolPanelsSource.Count)
				{
                    return SymbolPanelsSource[index].Symbol?.UniqueName;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Moves the selection by increment positions in list order and returns true only when the
        /// target index exists. The lookup gives -1 for a name not in the list, so an increment of
        /// 1 then selects the first panel. Assigning SymbolSelected here raises
        /// SymbolSelectedChanged while the lock is still held.
        /// </summary>
        public bool TryToMoveSelectedSymbolRightLeft(int increment)
        {
            lock (_panelColsLocker)
            {
                if (SymbolSelected == null)
                    return false;
                var index = GetItemIndexBySymbolName(SymbolSelected) + increment;
                if (index >= 0 && index < SymbolPanelsSource.Count)
                {
                    SymbolSelected = SymbolPanelsSource[index].Symbol?.UniqueName;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Finds the panel above or below the selection in a wrapped layout by scanning forward or
        /// backward for the first container with the same horizontal offset inside panelItems. With
        /// four panels per row at X 0, 100, 200 and 300, a selection at index 5 (X 100) moving down
        /// skips 6, 7 and 8 and selects 9. If nothing matches, the selection stays. A container
        /// that is not generated comes back null and throws, which the empty catch absorbs. WPF
        /// elements must be used on their dispatcher thread.
        /// </summary>
        public void TryToMoveSelectedSymbolUpDown(ItemsControl panelItems, bool isDown)
        {
            lock (_panelColsLocker)
            {
                try
                {
                    if (SymbolSelected == null)
                        return;
                    var rowIndex = GetItemIndexBySymbolName(SymbolSelected);
                    if (rowIndex >= 0 && rowIndex < SymbolPanelsSource.Count)
                    {
                        var selectedItemContainer = panelItems.ItemContainerGenerator.ContainerFromIndex(rowIndex) as UIElement;
                        var referenceX = selectedItemContainer.TranslatePoint(new Point(), panelItems).X;
                        for (int i = isDown ? rowIndex + 1 : rowIndex - 1; i >= 0 && i < SymbolPanelsSource.Count; i = isDown ? i + 1 : i - 1)
                        {
                            var itemContainer = panelItems.ItemContainerGenerator.ContainerFromIndex(i) as UIElement;
                            var x = itemContainer.TranslatePoint(new Point(), panelItems).X;
                            if (Math.Abs(x - referenceX) >= double.Epsilon)
                                continue;
                            SymbolSelected = SymbolPanelsSource[i].Symbol?.UniqueName;
                            break;
                        }
                    }
                }
                catch { }
            }
        }

        public void OnShowHeatMapSettingsRequest(string symbolName)
        {
            ShowSettingsRequest?.Invoke(symbolName);
        }

        /// <summary>
        /// Applies the profile to every panel when the event applies to all; otherwise it applies
        /// only to the panel whose unique name matches the profile.
        /// </summary>
        private void OnHeatMapPanelSettingsChanged(object sender, SymbolProfileEventArgs e)
        {
            lock (_panelColsLocker)
            {
                if (e.IsApplyToAll)
                {
                    foreach (var item in SymbolPanelsSource)
                    {
                        item.UpdateHeatMapPanelSettings(e.SymbolProfile);
                    }
                }
                else
                {
                    var item = SymbolPanelsSource.FirstOrDefault(i => i.Symbol?.UniqueName == e.SymbolProfile.UniqueSymbolName);
                    if (item != null)
                        item.UpdateHeatMapPanelSettings(e.SymbolProfile);
                }
            }
        }

        /// <summary>
        /// Empties the heat map in place rather than swapping the collection. The selection is
        /// dropped without raising SymbolSelectedChanged, because null names are not forwarded. The
        /// view is then told that symbols are hidden and none are visible.
        /// </summary>
        public void ClearItems()
        {
            lock (_panelColsLocker)
            {
                foreach (var item in SymbolPanelsSource)
                {
                    ResetItem(item);
                }

                SymbolPanelsSource.Clear();

                UpdateMaxChangeBid();

                SymbolSelected = null;
                IsAnySymbolHidden = true;
                RaisePropertyChanged(nameof(IsAnySymbolVisible));
            }
        }

        #region MENU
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

        public ICommand ChangeHeatMapColoringCommand { get; set; }

        public ICommand ChangeCompactModeCommand { get; set; }

        public ICommand ChangeCompactModePriceCommand { get; set; }

        #endregion

        /// <summary>
        /// Runs on the thread that raised the event rather than the dispatcher, relying on the lock
        /// for access to the collection.
        /// </summary>
        private void OnVolumeInLotsChanged(object sender, EventArgs eventArgs)
        {
            lock (_panelColsLocker)
            {
                foreach (var item in SymbolPanelsSource)
                {
                    item.UpdateVolume();
                }
            }
        }

        /// <summary>
        /// Queues the refresh asynchronously on the WPF dispatcher, so panel updates run on the UI
        /// thread whatever thread raised the event; when Application.Current is null nothing runs.
        /// The handlers below follow the same pattern.
        /// </summary>
        public void OnAssetLogosChanged(object sender, EventArgs eventArgs)
        {
            Application.Current?.Dispatcher.BeginInvoke((Action)(() =>
            {
                lock (_panelColsLocker)
                {
                    foreach (var item in SymbolPanelsSource)
                    {
                        item.UpdateAssetLogos();
                    }
                }
            }));
        }

        public void OnAssetLogosVisibilityChanged(object sender, EventArgs eventArgs)
        {
            Application.Current?.Dispatcher.BeginInvoke((Action)(() =>
            {
                lock (_panelColsLocker)
                {
                    foreach (var item in SymbolPanelsSource)
                    {
                        item.UpdateAssetLogosVisibility();
                    }
                }
            }));
        }

        public void OnStocksAsset2LogosVisibilityChanged(object sender, EventArgs eventArgs)
        {
            Application.Current?.Dispatcher?.BeginInvoke((Action)(() =>
            {
                lock (_panelColsLocker)
                {
                    foreach (var item in SymbolPanelsSource)
                    {
                        item.UpdateAsset2LogoVisibility();
                    }
                }
            }));
        }

        /// <summary>
        /// Both account snapshots are ignored; every panel just rebuilds its tooltip.
        /// </summary>
        private void OnAccountInfo(AccountInfo prevAccountInfo, AccountInfo accountInfo)
        {
            Application.Current?.Dispatcher.BeginInvoke((Action)(() =>
            {
                lock (_panelColsLocker)
                {
                    foreach (var item in SymbolPanelsSource)
                    {
                        item.UpdateSymbolToolTip();
                    }
                }
            }));
        }

        /// <summary>
        /// Null account info counts as a non-cash account.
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
        /// A panel whose status group is missing from the update keeps its previous session status,
        /// but every panel still refreshes its tooltip.
        /// </summary>
        private void OnTradeSessionUpdate(object sender, SessionInfoEventArgs e)
        {
            Application.Current?.Dispatcher.BeginInvoke((Action)(() =>
            {
                lock (_panelColsLocker)
                {
                    foreach (var item in SymbolPanelsSource)
                    {
                        var symbolStatusGroupInfo = e.Info?.StatusGroups?.Find(g => g.StatusGroupId == item.SymbolStatusGroupId);
                        if (symbolStatusGroupInfo != null)
                        {
                            item.SessionStatus = symbolStatusGroupInfo.DisabledFeatures.GetClientSymbolSessionStatus();
                        }
                        item.UpdateSymbolToolTip();
                    }
                }
            }), System.Windows.Threading.DispatcherPriority.Normal);
        }

        /// <summary>
        /// The language refresh goes through the dispatcher in the same way as the controller event
        /// handlers.
        /// </summary>
        public void UpdateLanguage()
        {
            Application.Current?.Dispatcher.BeginInvoke((Action)(() =>
            {
                lock (_panelColsLocker)
                {
                    foreach (var item in SymbolPanelsSource)
                    {
                        item.UpdateLanguage();
                    }
                }
            }));
        }

        /// <summary>
        /// Reads the mode back from the configuration rather than from the event; the setter's
        /// equality check means an unchanged value triggers nothing.
        /// </summary>
        private void OnHeatMapColoringModeChanged(object sender, EventArgs e)
        {
            HeatMapColoringMode = Config.Instance.Trading.HeatMapColoringMode;
        }

		/// <summary>
		/// Bound to ChangeHeatMapColoringCommand. The setter then notifies the controller, and it
		/// requests a recompute when coloring turns on.
		/// </summary>
		private void OnChangeHeatMapColoringCommand()
		{
            var coloringMode = HeatMapColoringMode;
            // Toggles between the two modes.
            HeatMapColoringMode = coloringMode == HeatMapColoringMode.Enabled ? HeatMapColoringMode.Disabled : HeatMapColoringMode.Enabled;
		}

		private void OnCompactModeChanged()
		{
			IsCompactMode = !IsCompactMode;
		}

		/// <summary>
		/// The command parameter arrives as a string; text that does not parse as a
		/// CompactModePrices value is ignored.
		/// </summary>
		private void OnCompactModePriceChanged(string priceMode)
		{
			if (Enum.TryParse(priceMode, out CompactModePrices newPrice))
				CompactModePrice = newPrice;
		}
	}
}
