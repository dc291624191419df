/*
 * Drives a new-order form. It wraps a ModelessNewOrderBodyModel, turns the model's change events
 * into property notifications for XAML bindings, and sends button and Level 2 clicks back to model
 * actions such as OnSell, OnLimit or OnPlaceOco. The constructor builds the volume combos, the
 * Level 2 view and six strategy editors, then subscribes to model and editor events before
 * creating commands; Reset removes those subscriptions again. A second strand keeps a sorted,
 * grouped list of tradable symbols merged from market-watch, portfolio and in-memory name sets,
 * with guard flags that stop the bound selection from switching symbols mid-rebuild.
 */
using DevExpress.Mvvm;
using System;
using System.Windows.Input;
using ZalraVo.Terminal.PagesCollection.ModelessNewOrder.Models;
using ZalraVo.Terminal.PagesCollection.ModelessNewOrder.Views;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.ControlsLibrary.ComboBoxVolume.ViewModels;
using ZalraVo.Terminal.PagesCollection.L2Control;
using ZalraVo.Terminal.Common.BusinessObjects;
using WPFLocalizeExtension.Engine;
using ZalraVo.Terminal.Settings.Configs;
using System.Collections.Generic;
using ZalraVo.Terminal.DataModel.Components.Validation;
using System.ComponentModel;
using ZalraVo.Terminal.DataModel.Extensions;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using ZalraVo.Terminal.Common.Extensions;
using System.Collections.ObjectModel;
using System.Linq;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.Storages;
using ZalraVo.Terminal.ControlsLibrary.TwoColorSlider;
using System.Windows.Threading;
using System.Runtime.CompilerServices;
using ZalraVo.Terminal.PagesCollection.Shared;


namespace ZalraVo.Terminal.PagesCollection.ModelessNewOrder.ViewModels
{
    /// <summary>
    /// Holds almost no market data of its own. Nearly every getter reads through to the model, so a
    /// value only refreshes on screen when some handler here raises its property name. When you add
    /// a derived property, find every handler that changes one of its inputs and raise the new name
    /// there too.
    /// </summary>
    public class ModelessNewOrderBodyViewModel : ZalraVo.Terminal.Misc.ViewModels.ViewModelBase
    {
        #region properties

        /// <summary>
        /// The model that pass-through properties read and that order actions are sent to. It is
        /// set once in the constructor and never replaced. Reset and InitVolumeToolTips test it for
        /// null, but the getters read from it directly.
        /// </summary>
        private ModelessNewOrderBodyModel _dm;
        /// <summary>
        /// Supplied by the caller, not created here. UpdateHighLowSlider pushes low, high, best
        /// bid, price format and change direction into it on every tick and every symbol change,
        /// and it reads this field without a null check.
        /// </summary>
        private LabeledSlider _highLowSliderViewModel;
        /// <summary>
        /// Only its sign matters inside this class: IsStopLimitEnabled needs it above zero. Its
        /// setter raises IsStopLimitEnabled so the button state follows the price.
        /// </summary>
        private decimal _stopLimitOrderLimitPrice;
        /// <summary>
        /// Null means the order has no expiry. It is written only through ExpirationTime, which
        /// EnableExpirationCalendar sets or clears whenever a time-in-force entry is assigned.
        /// </summary>
        private DateTime? _expirationTime;
        /// <summary>
        /// Backing value of IsMaxVisibleVolumeControlsEnabled. Writing to this field directly skips
        /// the setter, so no notification is raised and hidden and iceberg are not cleared.
        /// </summary>
        public bool _isMaxVisibleVolumeControlsEnabled;

        /// <summary>
        /// Both volume combos wrap volume models owned by the model. The Dm handlers below call
        /// UpdateVolume, UpdateVolumes and UpdateVolumeBorders on them when the model reports a
        /// change.
        /// </summary>
        public VolumeComboBoxViewModel OrderVolumeVM { get; set; }
        public VolumeComboBoxViewModel IcebergVolumeVM { get; set; }
        /// <summary>
        /// Source of the six price-click events wired in SubscribeToEvents. The Set events preset a
        /// price and side, and the Send events also try to place the order.
        /// </summary>
        public Level2ViewModel Level2VM { get; set; }
        /// <summary>
        /// Replaced, not edited, by InitVolumeToolTips. The same instance is shared by all six
        /// strategy editors, so each new instance must be handed to every editor again.
        /// </summary>
        public VolumeToolTipViewModel VolumeToolTipViewModel { get; set; }
        /// <summary>
        /// Created here and fed only through UpdateSentimentSlider, which passes the current
        /// symbol's sentiment, or null when there is no symbol.
        /// </summary>
        public TwoColorSliderViewModel SentimentSliderViewModel { get; set; }

        /// <summary>
        /// Order of steps matters. Every child editor must exist before InitVolumeToolTips hands
        /// them the shared tooltip and before SubscribeToEvents attaches to their events. The
        /// symbol collection view is created last, from the already existing observable collection.
        /// </summary>
        public ModelessNewOrderBodyViewModel(ModelessNewOrderBodyModel dm, LabeledSlider highLowSlider)
        {
            _dm = dm;
            _highLowSliderViewModel = highLowSlider;

            // The sentiment slider has no model input at construction. It shows nothing useful
            // until UpdateSentimentSlider runs on the first symbol change.
            SentimentSliderViewModel = new TwoColorSliderViewModel();

            // Each child view model wraps the matching sub-model taken from the model passed in,
            // so the combos and Level 2 read the model's own state and not a copy.
            OrderVolumeVM = new VolumeComboBoxViewModel(dm.OrderVolumeModel);
            IcebergVolumeVM = new VolumeComboBoxViewModel(dm.IcebergVolumeModel);
            Level2VM = new Level2ViewModel(dm.Level2Mdl);

            // The OCO legs start as one limit leg and one stop leg. OcoOrder_OnDataChanged marks a
            // limit and limit pair invalid, so this default passes its type check. Both legs share
            // the model's single slippage model instance.
            OcoOrder1Vm = new OcoOrderEditorViewModel
            {
                IsLimitOrder = true,
                SlippageControlMdl = dm.SlippageControlMdl
            };

            OcoOrder2Vm = new OcoOrderEditorViewModel
            {
                IsStopOrder = true,
                SlippageControlMdl = dm.SlippageControlMdl
            };

            // The OTA legs are contingent and drawn without the top separator. Only the second leg
            // may be a market order and it hides its expiry. IsPlaceOtaEnabled accordingly checks
            // only the first leg's expiry and waives the second leg's price check for a market
            // order.
            OtaOrder1Vm = new OcoOrderEditorViewModel
            {
                IsLimitOrder = true,
                SlippageControlMdl = dm.SlippageControlMdl,
                IsContingentOrder = true,
                IsTopHorizontalLineVisible = false
            };
            OtaOrder2Vm = new OcoOrderEditorViewModel
            {
                IsLimitOrder = true,
                SlippageControlMdl = dm.SlippageControlMdl,
                IsContingentOrder = true,
                IsTopHorizontalLineVisible = false,
                IsExpirationVisible = false,
                IsMarketOrderAvailable = true
            };
            // The second OTA leg's volume is not edited directly. OtaOrder_OnDataChanged copies it
            // from the first leg.
            OtaOrder2Vm.OrderVolumeMdl.IsEnabled = false;

            // The ladder editor is built with defaults only. It gets no slippage model and no
            // contingent flags, and IsPlaceLadderEnabled does not check slippage.
            LadderOrderVm = new LadderOrderEditorViewModel();

            // The OBD editor is contingent and may be a market order. IsPlaceObdEnabled ignores
            // its price state while it is one, and UpdateStopLevelType forces its SL/TP editor to
            // price mode in that case.
            ObdOrderVm = new ObdOrderEditorViewModel()
            {
                SlippageControlMdl = dm.SlippageControlMdl,
                IsContingentOrder = true,
                IsMarketOrderAvailable = true
            };


            // Must run before InitCommands and before the collection view is created. The view
            // reads TradedSymbolsCollection and handlers can fire once events are subscribed.
            InitVolumeToolTips();
            SubscribeToEvents();
            InitCommands();
            // Sorted by group and then by name, and grouped by group type. Refresh is needed after
            // items change group.
            TradedSymbolsCollectionView = new ListCollectionView(TradedSymbolsCollection);
            TradedSymbolsCollectionView.SortDescriptions.Add(new SortDescription(nameof(SymbolItemViewModel.GroupType), ListSortDirection.Ascending));
            TradedSymbolsCollectionView.SortDescriptions.Add(new SortDescription(nameof(SymbolItemViewModel.Name), ListSortDirection.Ascending));
            TradedSymbolsCollectionView.GroupDescriptions.Add(new PropertyGroupDescription(nameof(SymbolItemViewModel.GroupType)));
        }

        /// <summary>
        /// Every subscription made here has a matching removal in Reset. A handler added here
        /// without one would keep running after the owner has thrown this view model away, because
        /// the model and the editors still hold references to it.
        /// </summary>
        private void SubscribeToEvents()
        {
            _dm.AccountChanged += DmOnAccountChanged;
            _dm.TradeSessionInfoChanged += DmOnTradeSessionInfoChanged;
            _dm.SpreadLengthChanged += DmOnSpreadLengthChanged;
            // Ticks go straight to TickUpdated. It re-raises every price-derived property and
            // passes the tick on to each strategy editor, so this handler runs on every quote.
            _dm.LastTickUpdated += TickUpdated;
            _dm.PriceLengthChanged += DmOnPriceLengthChanged;
            _dm.SymbolChanged += DmOnSymbolChanged;
            _dm.LimitStopEnabledChanged += DmOnLimitStopEnabledChanged;
            _dm.OrderParameterTypeSideChanged += DmOnOrderParameterTypeSideChanged;
            // VolumeViewChanged only refreshes Level 2 depth. The order volume combos react to
            // VolumeChanged and ArVolumeChanged instead.
            _dm.VolumeViewChanged += UpdateVolumeProperties;
            _dm.MaxVisibleVolumeChanged += DmOnMaxVisibleVolumeChanged;
            _dm.VolumeChanged += DmOnVolumeChanged;
            _dm.ArVolumeChanged += DmOnArVolumeChanged;
            _dm.ArIcebergVolumeChanged += DmOnArIcebergVolumeChanged;
            _dm.IcebergVolumeChanged += DmOnIcebergVolumeChanged;
            _dm.CloseBidUpdated += OnCloseBidUpdated;
            // Level 2 clicks come in three kinds per side: a plain set, a Shift set that sets the
            // stop-limit limit price, and a send that also places the order.
            Level2VM.SetBidOrder += OnSetBidOrderCommand;
            Level2VM.SetBidWithShiftKey += OnSetBidWithShiftKeyCommand;
            Level2VM.SendBidOrder += OnSendBidOrderCommand;
            Level2VM.SetAskOrder += OnSetAskOrderCommand;
            Level2VM.SetAskWithShiftKey += OnSetAskWithShiftKeyCommand;
            Level2VM.SendAskOrder += OnSendAskOrderCommand;

            // Both OCO legs share one handler because validity is judged on the pair. The two OTA
            // legs likewise share OtaOrder_OnDataChanged, which keeps the second leg's volume in
            // step with the first.
            OcoOrder1Vm.DataChanged += OcoOrder_OnDataChanged;
            OcoOrder2Vm.DataChanged += OcoOrder_OnDataChanged;
            OtaOrder1Vm.DataChanged += OtaOrder_OnDataChanged;
            // Only the first OTA leg's balance click is forwarded. The second leg has no balance
            // handler here, which matches IsPlaceOtaEnabled checking only the first leg's balance
            // state.
            OtaOrder1Vm.OrderAvailableBalanceClick += OtaOrder_OnOrderAvailableBalanceClick;
            OtaOrder2Vm.DataChanged += OtaOrder_OnDataChanged;
            LadderOrderVm.DataChanged += LadderOrder_OnDataChanged;
            ObdOrderVm.DataChanged += ObdOrder_OnDataChanged;
            ObdOrderVm.OrderAvailableBalanceClick += ObdOrder_OnOrderAvailableBalanceClick;
            ObdOrderVm.OrderTypeChanged += ObdOrder_OrderTypeChanged;
        }

        /// <summary>
        /// Only the four market commands have CanExecute predicates. The pending and strategy
        /// commands always run, check their own enabled flag inside the handler, and re-raise it
        /// when blocked.
        /// </summary>
        private void InitCommands()
        {
            // Market buttons need a live price. A NaN bid or ask disables the matching side.
            _sellCmd = new DelegateCommand(OnSell, () => !double.IsNaN(_dm.Bid.OriginalVal));
            _sellDblClickCmd = new DelegateCommand(OnSellDblClick, () => !double.IsNaN(_dm.Bid.OriginalVal));
            _buyCmd = new DelegateCommand(OnBuy, () => !double.IsNaN(_dm.Ask.OriginalVal));
            _buyDblClickCmd = new DelegateCommand(OnBuyDblClick, () => !double.IsNaN(_dm.Ask.OriginalVal));
            // Each order button has a single-click command and a double-click command. Both call
            // one shared click helper with flags saying which gesture arrived.
            _limitCmd = new DelegateCommand(OnLimit);
            _limitDblClickCmd = new DelegateCommand(OnLimitDblClick);
            _stopCmd = new DelegateCommand(OnStop);
            _stopDblClickCmd = new DelegateCommand(OnStopDblClick);
            _stopLimitCmd = new DelegateCommand(OnStopLimit);
            _stopLimitDblClickCmd = new DelegateCommand(OnStopLimitDblClick);
            _pendingSellOrderAvailableBalanceClickCmd = new DelegateCommand(OnPendingSellOrderAvailableBalanceClickCmd);
            _pendingBuyOrderAvailableBalanceClickCmd = new DelegateCommand(OnPendingBuyOrderAvailableBalanceClickCmd);
            _availableBuyBalanceClickCmd = new DelegateCommand(OnAvailableBuyBalanceClickCmd);
            _availableSellBalanceClickCmd = new DelegateCommand(OnAvailableSellBalanceClickCmd);
            _ladderOrderAvailableBalanceClickCmd = new DelegateCommand(OnLadderOrderAvailableBalanceClickCmd);

            // Show and Hide commands are public auto-properties, unlike the order commands, which
            // have backing fields. This method is the only place in the class that assigns either
            // kind.
            ShowOcoOrderGridCmd = new DelegateCommand(OnShowOcoOrderGrid);
            HideOcoOrderGridCmd = new DelegateCommand(OnHideOcoOrderGrid);
            ShowOtaOrderGridCmd = new DelegateCommand(OnShowOtaOrderGrid);
            HideOtaOrderGridCmd = new DelegateCommand(OnHideOtaOrderGrid);
            ShowLadderOrderGridCmd = new DelegateCommand(OnShowLadderOrderGrid);
            HideLadderOrderGridCmd = new DelegateCommand(OnHideLadderOrderGrid);
            ShowObdOrderGridCmd = new DelegateCommand(OnShowObdOrderGrid);
            HideObdOrderGridCmd = new DelegateCommand(OnHideObdOrderGrid);

            // Place commands for the four strategies follow the same single and double click
            // pairing as the plain order buttons.
            _placeOcoCmd = new DelegateCommand(OnPlaceOco);
            _placeOcoDblClickCmd = new DelegateCommand(OnPlaceOcoDblClick);
            PlaceOtaCmd = new DelegateCommand(OnPlaceOta);
            PlaceOtaDblClickCmd = new DelegateCommand(OnPlaceOtaDblClick);
            PlaceLadderCmd = new DelegateCommand(OnPlaceLadder);
            PlaceLadderDblClickCmd = new DelegateCommand(OnPlaceLadderDblClick);
            PlaceObdCmd = new DelegateCommand(OnPlaceObd);
            PlaceObdDblClickCmd = new DelegateCommand(OnPlaceObdDblClick);
        }

        /// <summary>
        /// Called from the constructor and again after account, symbol, order-type and tooltip
        /// refreshes. Each call builds a new tooltip from the current symbol and account. With no
        /// model, nothing is built and the editors keep whatever tooltip they had.
        /// </summary>
        private void InitVolumeToolTips()
        {
            if (_dm != null)
            {
                // The hint relevance is fixed when the tooltip is built. This is why order-type,
                // symbol and account changes rebuild it.
                var isAlgoHintRelevant = IsLimitOrder || IsStopLimitOrder;
                // Assigning the property raises no notification. The editors receive the new
                // instance by direct assignment just below.
                VolumeToolTipViewModel = new VolumeToolTipViewModel(_dm.Symbol, _dm.AccountInfo, isAlgoHintRelevant);
                OcoOrder1Vm.VolumeToolTipViewModel = VolumeToolTipViewModel;
                OcoOrder2Vm.VolumeToolTipViewModel = VolumeToolTipViewModel;
                OtaOrder1Vm.VolumeToolTipViewModel = VolumeToolTipViewModel;
                OtaOrder2Vm.VolumeToolTipViewModel = VolumeToolTipViewModel;
                LadderOrderVm.VolumeToolTipViewModel = VolumeToolTipViewModel;
                ObdOrderVm.VolumeToolTipViewModel = VolumeToolTipViewModel;
            }
        }

        /// <summary>
        /// These events let the owning window act on choices made here: the picked symbol name, a
        /// clicked Level 2 price, balance-panel clicks and strategy data changes. Each is raised
        /// with ?. so no subscriber is required.
        /// </summary>
        public event Action<string> OnSelectedSymbolChanged;
        public event Action<double> OnPendingValueChanged;
        public event Action<double> OnStopLimitOrderLimitPriceChanged;
        public event Action<bool, double> ModifyPendingOrder;
        public event Action OnPendingSellOrderAvailableBalanceClick;
        public event Action OnPendingBuyOrderAvailableBalanceClick;
        public event Action OnLadderOrdersAvailableBalanceClick;
        public event Action<OrderSide> OnMarketOrderAvailableBalanceClick;
        public event Action LadderDataChanged;
        public event Action OcoDataChanged;
        public event Action OtaDataChanged;
        public event Action OtaAvailableBalanceClick;
        public event Action ObdDataChanged;
        public event Action ObdAvailableBalanceClick;
        public event Action ObdOrderTypeChanged;
        /// <summary>
        /// Raised when the strategies flag or any strategy grid flag really changes value, not on
        /// plain order-type switches.
        /// </summary>
        public event Action OrderTypeChanged;
        /// <summary>
        /// Raised after every show or hide command, even when the grid flag was already in that
        /// state.
        /// </summary>
        public event Action FocusStrategyEvent;

        /// <summary>
        /// An account switch closes every strategy grid. Each grid setter raises OrderTypeChanged
        /// when its flag flips, so the owner may hear up to four notifications. Account-dependent
        /// flags are then re-raised and the tooltip rebuilt for the new account.
        /// </summary>
        private void DmOnAccountChanged()
        {
            IsOcoOrderGridVisible = false;
            IsOtaOrderGridVisible = false;
            IsLadderOrderGridVisible = false;
            IsObdOrderGridVisible = false;
            RaisePropertyChanged(nameof(IsAllowSetTpSl));
            RaisePropertyChanged(nameof(IsLockedAvailableBalanceVisible));
            RaisePropertyChanged(nameof(IsMarketAvailableBalanceVisible));
            RaisePropertyChanged(nameof(SymbolToolTipRows));
            RaisePropertyChanged(nameof(IsOcoVisible));
            InitVolumeToolTips();
        }

        /// <summary>
        /// Only tooltip rows and each item's session status change here. Which symbols are listed
        /// is left as it was, because the list is rebuilt only by UpdateTradedSymbolsCollection.
        /// </summary>
        private void DmOnTradeSessionInfoChanged()
        {
            RaisePropertyChanged(nameof(SymbolToolTipRows));
            RaisePropertyChanged(nameof(SymbolSessionStatusToolTipRows));
            // Items whose status group is absent from the new session info keep their previous
            // status.
            foreach (var symbolItemVm in TradedSymbolsCollection)
            {
                if (symbolItemVm != null)
                {
                    // The ?. chain gives null when there is no session info or no group list, as
                    // does a group id that is not found, and in each of those cases the item is
                    // skipped.
                    var group = _dm.TradeSessionInfo?.StatusGroups?.Find(g => g.StatusGroupId == symbolItemVm.StatusGroupId);
                    if (group != null)
                        symbolItemVm.SessionStatus = SessionInfoExtensions.GetClientSymbolSessionStatus(group.DisabledFeatures);
                }
            }
        }

        /// <summary>
        /// The model reports that the buy or sell side of the pending parameters changed. The side
        /// flag and the three button captions that include the side are refreshed.
        /// </summary>
        private void DmOnOrderParameterTypeSideChanged()
        {
            RaisePropertyChanged(nameof(IsPendingOrderBuy));
            UpdatePlacePendingButtonsText();
        }

        /// <summary>
        /// The model decides whether each button is allowed. The three enabled flags combine that
        /// with expiry and volume checks, so all three are re-read.
        /// </summary>
        private void DmOnLimitStopEnabledChanged()
        {
            RaisePropertyChanged(nameof(IsLimitEnabled));
            RaisePropertyChanged(nameof(IsStopEnabled));
            RaisePropertyChanged(nameof(IsStopLimitEnabled));
        }

        /// <summary>
        /// Refreshes everything that depends on the symbol, rebuilds the volume tooltip, and
        /// updates both combos' borders before their values. The sliders are updated last from the
        /// new symbol's data.
        /// </summary>
        public void DmOnSymbolChanged()
        {
            RaisePropertyChanged(nameof(IsDefaultSlippageForMarket));
            RaisePropertyChanged(nameof(IsDefaultSlippageForStop));
            RaisePropertyChanged(nameof(SymbolName));
            RaisePropertyChanged(nameof(MarginCurrency));
            RaisePropertyChanged(nameof(ProfitCurrency));
            RaisePropertyChanged(nameof(SymbolDescription));
            RaisePropertyChanged(nameof(SymbolToolTipRows));
            RaisePropertyChanged(nameof(SymbolSessionStatusToolTipRows));
            RaisePropertyChanged(nameof(IsShowISIN));
            RaisePropertyChanged(nameof(SymbolISIN));
            InitVolumeToolTips();
            OrderVolumeVM.UpdateVolumeBorders();
            IcebergVolumeVM.UpdateVolumeBorders();
            OrderVolumeVM.UpdateVolume();
            IcebergVolumeVM.UpdateVolume();

            UpdateHighLowSlider();
            UpdateSentimentSlider();
        }

        /// <summary>
        /// A new maximum visible volume changes the hidden and iceberg state shown in captions and
        /// the limits of the iceberg combo, so both are refreshed.
        /// </summary>
        private void DmOnMaxVisibleVolumeChanged()
        {
            UpdateHiddenIcebergControls();
            IcebergVolumeVM.UpdateVolumeBorders();
        }

        private void DmOnVolumeChanged()
        {
            OrderVolumeVM.UpdateVolume();
        }

        private void DmOnArIcebergVolumeChanged()
        {
            IcebergVolumeVM.UpdateVolumes();
        }

        /// <summary>
        /// A full refresh of the iceberg combo: validity mode, enabled state, borders and then
        /// value, the same order used for a symbol change.
        /// </summary>
        private void DmOnIcebergVolumeChanged()
        {
            IcebergVolumeVM.UpdateIsAlwaysValidProperty();
            IcebergVolumeVM.UpdateIsEnabled();
            IcebergVolumeVM.UpdateVolumeBorders();
            IcebergVolumeVM.UpdateVolume();
        }
        private void DmOnArVolumeChanged()
        {
            OrderVolumeVM.UpdateVolumes();
        }

        /// <summary>
        /// Detaches every handler attached in SubscribeToEvents and resets child editors. The view
        /// model should not be used after this.
        /// </summary>
        public void Reset()
        {
            // The removals here mirror SubscribeToEvents one for one. After the handlers are gone,
            // the children are reset and the symbol collection view is detached from
            // TradedSymbolsCollection, so the view stops listening to the collection.
            if (_dm != null)
            {
                _dm.AccountChanged -= DmOnAccountChanged;
                _dm.TradeSessionInfoChanged -= DmOnTradeSessionInfoChanged;
                _dm.SpreadLengthChanged -= DmOnSpreadLengthChanged;
                _dm.LastTickUpdated -= TickUpdated;
                _dm.PriceLengthChanged -= DmOnPriceLengthChanged;
                _dm.SymbolChanged -= DmOnSymbolChanged;
                _dm.LimitStopEnabledChanged -= DmOnLimitStopEnabledChanged;
                _dm.OrderParameterTypeSideChanged -= DmOnOrderParameterTypeSideChanged;
                _dm.VolumeViewChanged -= UpdateVolumeProperties;
                _dm.MaxVisibleVolumeChanged -= DmOnMaxVisibleVolumeChanged;
                _dm.VolumeChanged -= DmOnVolumeChanged;
                _dm.ArVolumeChanged -= DmOnArVolumeChanged;
                _dm.ArIcebergVolumeChanged -= DmOnArIcebergVolumeChanged;
                _dm.IcebergVolumeChanged -= DmOnIcebergVolumeChanged;
                _dm.CloseBidUpdated -= OnCloseBidUpdated;
            }

            if (Level2VM != null)
            {
                Level2VM.SetBidOrder -= OnSetBidOrderCommand;
                Level2VM.SetBidWithShiftKey -= OnSetBidWithShiftKeyCommand;
                Level2VM.SendBidOrder -= OnSendBidOrderCommand;
                Level2VM.SetAskOrder -= OnSetAskOrderCommand;
                Level2VM.SetAskWithShiftKey -= OnSetAskWithShiftKeyCommand;
                Level2VM.SendAskOrder -= OnSendAskOrderCommand;
                // Level 2 is reset only after its six handlers are removed, so anything its reset
                // raises does not reach the send and set handlers.
                Level2VM.Reset();
            }

            if (OcoOrder1Vm != null)
                OcoOrder1Vm.DataChanged -= OcoOrder_OnDataChanged;
            if (OcoOrder2Vm != null)
                OcoOrder2Vm.DataChanged -= OcoOrder_OnDataChanged;
            // Each editor is reset after its handlers are removed, so any DataChanged its reset
            // raises is not handled here and does not trigger the validity checks or the OTA
            // volume copy.
            OcoOrder1Vm?.Reset();
            OcoOrder2Vm?.Reset();

            if (OtaOrder1Vm != null)
            {
                OtaOrder1Vm.DataChanged -= OtaOrder_OnDataChanged;
                OtaOrder1Vm.OrderAvailableBalanceClick -= OtaOrder_OnOrderAvailableBalanceClick;
            }
            if (OtaOrder2Vm != null)
                OtaOrder2Vm.DataChanged -= OtaOrder_OnDataChanged;
            OtaOrder1Vm?.Reset();
            OtaOrder2Vm?.Reset();

            if (LadderOrderVm != null)
            {
                LadderOrderVm.DataChanged -= LadderOrder_OnDataChanged;
                LadderOrderVm.Reset();
            }

            if (ObdOrderVm != null)
            {
                ObdOrderVm.DataChanged -= ObdOrder_OnDataChanged;
                ObdOrderVm.OrderAvailableBalanceClick -= ObdOrder_OnOrderAvailableBalanceClick;
                ObdOrderVm.OrderTypeChanged -= ObdOrder_OrderTypeChanged;
                ObdOrderVm.Reset();
            }

            (TradedSymbolsCollectionView as CollectionView)?.DetachFromSourceCollection();
        }

        /// <summary>
        /// No equality check: every assignment, even of the same value, re-raises both flags and
        /// the captions through UpdateHiddenIcebergControls.
        /// </summary>
        public bool IsHidden
        {
            get => _dm.IsHidden;
            set
            {
                _dm.IsHidden = value;
                UpdateHiddenIcebergControls();
            }
        }

        public bool IsIceberg
        {
            get => _dm.IsIceberg;
            set
            {
                _dm.IsIceberg = value;
                UpdateHiddenIcebergControls();
            }
        }

        /// <summary>
        /// Both captions test IsHidden before IsIceberg, so hidden takes priority when both are
        /// set. The iceberg text is raised with them because it reads the hidden flag.
        /// </summary>
        private void UpdateHiddenIcebergControls()
        {
            RaisePropertyChanged(nameof(IsHidden));
            RaisePropertyChanged(nameof(IsIceberg));
            RaisePropertyChanged(nameof(BtnLimitText));
            RaisePropertyChanged(nameof(BtnStopLimitText));
            RaisePropertyChanged(nameof(IcebergText));
        }

        /// <summary>
        /// A hidden order shows a visible volume of "0".
        /// </summary>
        public string IcebergText => _dm.IsHidden ? "0" : string.Empty;

        /// <summary>
        /// Blocked while the expiry is in the past or the volume has an error. Stop orders also
        /// need a valid account.
        /// </summary>
        public bool IsLimitEnabled => _dm.LimitButtonIsEnabled
            && IsExpirationValid
            && !OrderVolumeVM.IsVolumeHasError;

        /// <summary>
        /// The account is tested for null before IsValid is read. A missing account therefore
        /// blocks stop and stop-limit buttons without throwing, while limit stays available.
        /// </summary>
        public bool IsStopEnabled => _dm.StopButtonIsEnabled
            && IsExpirationValid
            && !OrderVolumeVM.IsVolumeHasError
            && _dm.AccountInfo != null
            && _dm.AccountInfo.IsValid;

        /// <summary>
        /// A stop-limit needs a positive limit price as well, so zero blocks it.
        /// </summary>
        public bool IsStopLimitEnabled => IsStopEnabled && StopLimitOrderLimitPrice > 0;

        /// <summary>
        /// The setter notifies IsStopLimitEnabled, so the stop-limit button follows a price change.
        /// Example: setting 0 disables the button, and 1.2345 re-enables it if the stop checks
        /// pass.
        /// </summary>
        public decimal StopLimitOrderLimitPrice
        {
            get => _stopLimitOrderLimitPrice;
            set
            {
                _stopLimitOrderLimitPrice = value;
                RaisePropertyChanged(nameof(IsStopLimitEnabled));
            }
        }

        public decimal PendingOrderPrice
        {
            get;
            set;
        }


        /// <summary>
        /// True only for Good Till Date. A null selection gives false, and EnableExpirationCalendar
        /// uses this to choose between setting a default expiry and clearing it.
        /// </summary>
        public bool IsExpirationTimeEnabled => SelectedTimeInForceItem?.Name == PendingOrderTimeInForce.GoodTillDate;


        /// <summary>
        /// Market and stop orders always return false here. In strategies mode every order-type
        /// flag is false, so this returns false as well.
        /// </summary>
        public bool IsPendingOrderIoc
        {
            get
            {
                if ((IsLimitOrder && SelectedTimeInForceItem?.Name == PendingOrderTimeInForce.ImmediateOrCancel) || (IsStopLimitOrder && IsIocLimitOrder))
                {
                    return true;
                }
                return false;
            }
        }


        /// <summary>
        /// Compared against the clock at read time, so it can turn false with no setter running.
        /// The click helpers re-raise it when an order is blocked so the screen catches up.
        /// </summary>
        public bool IsExpirationValid
        {
            get
            {
                // A null expiration compares as false here, so orders without an expiry always
                // count as valid.
                if (_expirationTime < TimeCommon.Now(Config.Instance.Trading.TradeTimeKind))
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Every assignment notifies the three button flags as well, because each of them includes
        /// IsExpirationValid.
        /// </summary>
        public DateTime? ExpirationTime
        {
            get => _expirationTime;
            set
            {
                _expirationTime = value;
                RaisePropertyChanged(nameof(ExpirationTime));
                RaisePropertyChanged(nameof(IsExpirationValid));
                RaisePropertyChanged(nameof(IsLimitEnabled));
                RaisePropertyChanged(nameof(IsStopEnabled));
                RaisePropertyChanged(nameof(IsStopLimitEnabled));
            }
        }

        /// <summary>
        /// Called from the SelectedTimeInForceItem setter. Selecting any entry other than Good Till
        /// Date, or null, sets the expiry to null.
        /// </summary>
        private void EnableExpirationCalendar()
        {
            if (IsExpirationTimeEnabled)
            {
                // Default expiry is 10 minutes ahead in the configured trade time kind. Example:
                // 14:05 becomes 14:15.
                ExpirationTime = TimeCommon.Now(Config.Instance.Trading.TradeTimeKind).AddMinutes(10);
            }
            else
            {
                ExpirationTime = null;
            }
        }

        /// <summary>
        /// Only a real change is acted on. Turning the controls off then sets IsHidden and
        /// IsIceberg through their setters, each of which re-raises the captions.
        /// </summary>
        public bool IsMaxVisibleVolumeControlsEnabled
        {
            get { return _isMaxVisibleVolumeControlsEnabled; }
            set
            {
                if (_isMaxVisibleVolumeControlsEnabled != value)
                {
                    _isMaxVisibleVolumeControlsEnabled = value;
                    RaisePropertyChanged(nameof(IsMaxVisibleVolumeControlsEnabled));
                    // Turning the controls off also clears hidden and iceberg, so an IOC order is
                    // never sent with a reduced visible volume.
                    if (!value)
                    {
                        IsHidden = false;
                        IsIceberg = false;
                    }
                }
            }
        }

        private void EnableMaxVisibleVolumeControls()
        {
            // Hidden and iceberg are not allowed for IOC. Limit orders read IOC from the time in
            // force, stop-limit orders from IsIocLimitOrder. For any other order type the flag is
            // left as it was.
            if (IsLimitOrder && SelectedTimeInForceItem != null)
            {
                // Example: picking Immediate Or Cancel for a limit order makes this false and
                // clears hidden and iceberg. Picking Good Till Cancel afterwards sets it true
                // again but leaves both off.
                IsMaxVisibleVolumeControlsEnabled = SelectedTimeInForceItem.Name != PendingOrderTimeInForce.ImmediateOrCancel;
            }
            else if (IsStopLimitOrder)
            {
                IsMaxVisibleVolumeControlsEnabled = !IsIocLimitOrder;
            }
        }

        

        /// <summary>
        /// Gross accounts always allow SL/TP. Net accounts allow it only for market orders, and
        /// other accounting types never.
        /// </summary>
        public bool IsAllowSetTpSl => _dm.AccountInfo != null &&
            _dm.AccountInfo.IsValid &&
            (_dm.AccountInfo.AccountingType == AccountingType.Gross || _dm.AccountInfo.AccountingType == AccountingType.Net && IsMarketOrder);


        /// <summary>
        /// Also raises IsEnoughMoney, because that check reads the available balance of whichever
        /// side is now chosen.
        /// </summary>
        public bool IsPendingOrderBuy
        {
            get { return _dm.IsPendingOrderBuy; }
            set
            {
                _dm.IsPendingOrderBuy = value;
                RaisePropertyChanged(nameof(IsPendingOrderBuy));
                RaisePropertyChanged(nameof(IsEnoughMoney));
                UpdatePlacePendingButtonsText();
            }
        }

        /// <summary>
        /// Internal so the owner can refresh captions too. It is also called by the side handlers
        /// here whenever buy and sell swap.
        /// </summary>
        internal void UpdatePlacePendingButtonsText()
        {
            RaisePropertyChanged(nameof(BtnLimitText));
            RaisePropertyChanged(nameof(BtnStopText));
            RaisePropertyChanged(nameof(BtnStopLimitText));
        }

        /// <summary>
        /// The stop-limit type shows the stop-price label. Every other type, stop included, uses
        /// the at-price label. UpdateLocalizedStrings re-raises it after a language change.
        /// </summary>
        public string PendingPriceLabel => IsStopLimitOrder ? LocalizeDictionary.GetLocalizedString("Strings", "stopPriceColon") : LocalizeDictionary.GetLocalizedString("Strings", "atPrice2");

        /// <summary>
        /// Example: on the buy side with hidden on, the caption is the placeBuyLimit text followed
        /// by the hidden text in parentheses. With both flags off it is the plain text.
        /// </summary>
        public string BtnLimitText
        {
            get
            {
                var limitText = IsPendingOrderBuy ? LocalizeDictionary.GetLocalizedString("Strings", "placeBuyLimit") : LocalizeDictionary.GetLocalizedString("Strings", "placeSellLimit");
                if (IsHidden)
                    return string.Format("{0} ({1})", limitText, LocalizeDictionary.GetLocalizedString("Strings", "hidden"));
                if (IsIceberg)
                    return string.Format("{0} ({1})", limitText, LocalizeDictionary.GetLocalizedString("Strings", "iceberg"));
                return limitText;
            }
        }

        /// <summary>
        /// Stop captions get no hidden or iceberg suffix, and IsIcebergGridVisible is also false
        /// for stop orders.
        /// </summary>
        public string BtnStopText => IsPendingOrderBuy ? LocalizeDictionary.GetLocalizedString("Strings", "placeBuyStop") : LocalizeDictionary.GetLocalizedString("Strings", "placeSellStop");

        public string BtnStopLimitText
        {
            get
            {
                var stopLimitText = IsPendingOrderBuy ? LocalizeDictionary.GetLocalizedString("Strings", "placeBuyStopLimit") : LocalizeDictionary.GetLocalizedString("Strings", "placeSellStopLimit");
                if (IsHidden)
                    return string.Format("{0} ({1})", stopLimitText, LocalizeDictionary.GetLocalizedString("Strings", "hidden"));
                if (IsIceberg)
                    return string.Format("{0} ({1})", stopLimitText, LocalizeDictionary.GetLocalizedString("Strings", "iceberg"));
                return stopLimitText;
            }
        }

        /// <summary>
        /// Re-read only when DmOnPriceLengthChanged raises it.
        /// </summary>
        public int PriceLength => _dm.PriceLength;

        /// <summary>
        /// The setter runs TickUpdated right away, so the shown prices and overload flags switch to
        /// the new mode without waiting for the next tick.
        /// </summary>
        public bool IsVWAP
        {
            get => _dm.IsVWAP;
            set
            {
                _dm.IsVWAP = value;
                RaisePropertyChanged(nameof(IsVWAP));
                TickUpdated();
            }
        }

        /// <summary>
        /// The overload flags count only while VWAP is on. TickUpdated re-raises them on every
        /// tick.
        /// </summary>
        public bool IsSellVwapOverload => _dm.IsVWAP && _dm.IsSellVwapOverload;
        public bool IsBuyVwapOverload => _dm.IsVWAP && _dm.IsBuyVwapOverload;


        /// <summary>
        /// The model splits each price into three display parts. These getters are re-read only
        /// when TickUpdated raises their names.
        /// </summary>
        public string SellLeftDigits => _dm.Bid.LeftPart;

        public string SellMiddleDigits => _dm.Bid.MiddlePart;

        public string SellRightDigits => _dm.Bid.RightPart;

        public string BuyLeftDigits => _dm.Ask.LeftPart;

        public string BuyMiddleDigits => _dm.Ask.MiddlePart;

        public string BuyRightDigits => _dm.Ask.RightPart;

        public string SellBestPriceLeftDigits => _dm.BestBid.LeftPart;

        public string SellBestPriceMiddleDigits => _dm.BestBid.MiddlePart;

        public string SellBestPriceRightDigits => _dm.BestBid.RightPart;

        public string BuyBestPriceLeftDigits => _dm.BestAsk.LeftPart;

        public string BuyBestPriceMiddleDigits => _dm.BestAsk.MiddlePart;

        public string BuyBestPriceRightDigits => _dm.BestAsk.RightPart;

        /// <summary>
        /// Integer direction flags taken from the model as they are, and re-raised on every tick.
        /// </summary>
        public int BidIsGrowing => _dm.BidIsGrowing;

        public int AskIsGrowing => _dm.AskIsGrowing;

        /// <summary>
        /// Shows the model's Mt4Spread string, which TickUpdated re-raises on each tick.
        /// </summary>
        public string Spread => _dm.Mt4Spread;

        public bool IsWideSpread => _dm.IsWideSpread;

        /// <summary>
        /// Handler of VolumeViewChanged. Only Level 2 depth is refreshed, and the order volume
        /// combos are not touched.
        /// </summary>
        private void UpdateVolumeProperties()
        {
            Level2VM.UpdateDepthOfMarket();
        }

        /// <summary>
        /// Holds names that SelectSymbol added for symbols in neither list. It is read-only and
        /// emptied in place, never replaced, and every method that touches it first moves to the UI
        /// thread.
        /// </summary>
        private readonly HashSet<string> _inMemorySymbols = new HashSet<string>();
        /// <summary>
        /// Replaced as a whole by UpdatePortfolioSymbols and never edited, so each rebuild loops
        /// over a complete copy.
        /// </summary>
        private HashSet<string> _portfolioSymbols = new HashSet<string>();
        private HashSet<string> _marketWatchSymbols = new HashSet<string>();
        /// <summary>
        /// Lookup of TradedSymbolsCollection by unique name. Every add to or removal from the
        /// collection is paired with the same change here. This is how rebuilds reuse existing
        /// items instead of creating duplicates.
        /// </summary>
        private readonly Dictionary<string, SymbolItemViewModel> _tradedSymbolsByName = new Dictionary<string, SymbolItemViewModel>();
        private readonly ObservableCollection<SymbolItemViewModel> _tradedSymbolsCollection = new ObservableCollection<SymbolItemViewModel>();

        /// <summary>
        /// Clearing only empties the set. The items stay listed until the next
        /// UpdateTradedSymbolsCollection, which removes those that no other list names. With no
        /// Application.Current, the ?. calls do nothing, so nothing is cleared.
        /// </summary>
        public void ClearInMemorySymbols()
        {
            // Posted asynchronously rather than invoked, so a caller on a background thread does
            // not wait for the UI thread. The set is cleared some time after this returns.
            if (Application.Current?.Dispatcher?.CheckAccess() != true)
            {
                Application.Current?.Dispatcher?.BeginInvoke(new Action(ClearInMemorySymbols));
                return;
            }
            _inMemorySymbols.Clear();
        }

        /// <summary>
        /// OnSelectedSymbolChanged is not raised here, so the owner is not told that the selection
        /// became empty.
        /// </summary>
        public void ClearSelectedSymbol()
        {
            // The flag makes the setter ignore the null the binding may push back while the
            // cleared selection is announced. The setter itself never accepts null.
            _isSetSelectedSymbolItem = true;
            _selectedSymbolItem = null;
            RaisePropertyChanged(nameof(SelectedSymbolItem));
            _isSetSelectedSymbolItem = false;
        }

        /// <summary>
        /// A null set is ignored and the previous one kept. An empty set is accepted and drops
        /// portfolio-only items on the next rebuild. Passing false defers the rebuild so that
        /// several sets can be replaced before one explicit call.
        /// </summary>
        public void UpdatePortfolioSymbols(HashSet<string> portfolioSymbols, bool updateTradedSymbolsCollection = true)
        {
            if (portfolioSymbols == null)
                return;

            // The set is copied so later changes to the caller's set do not change the list here.
            _portfolioSymbols = new HashSet<string>(portfolioSymbols);
            if (updateTradedSymbolsCollection)
                UpdateTradedSymbolsCollection(false);
        }

        /// <summary>
        /// Duplicate names in the list collapse into the set. The list order is lost, and the
        /// collection view's sort decides the display order.
        /// </summary>
        public void UpdateMarketWatchSymbols(List<string> marketWatchSymbols, bool updateTradedSymbolsCollection = true)
        {
            if (marketWatchSymbols == null)
                return;

            _marketWatchSymbols = new HashSet<string>(marketWatchSymbols);
            if (updateTradedSymbolsCollection)
                UpdateTradedSymbolsCollection(false);
        }

        public ObservableCollection<SymbolItemViewModel> TradedSymbolsCollection => _tradedSymbolsCollection;
        /// <summary>
        /// Getter-only, created in the constructor. SelectSymbol takes its first sorted item as the
        /// final fallback.
        /// </summary>
        public ICollectionView TradedSymbolsCollectionView { get; }

        /// <summary>
        /// Reconciles the list in three steps. It removes items no longer named anywhere, and also
        /// non-tradable ones when updateSymbolProperties is true. It then adds or updates from
        /// market watch, portfolio and in-memory sets, in that priority. Last it refreshes the view
        /// and restores the selection. Items are reused by name, so only new or dropped names cause
        /// collection events.
        /// </summary>
        public void UpdateTradedSymbolsCollection(bool updateSymbolProperties)
        {
            if (Application.Current?.Dispatcher?.CheckAccess() != true)
            {
                // Runs synchronously on the UI thread, because the observable collection and its
                // view may only be changed there and callers may expect the rebuild to be done on
                // return.
                Application.Current?.Dispatcher?.Invoke(new Action<bool>(UpdateTradedSymbolsCollection), updateSymbolProperties);
                return;
            }

            // The unique name, not the item instance, is kept, because the selected item may be
            // removed and recreated during the rebuild.
            string selectedSymbolUniqueName = SelectedSymbolItem?.UniqueName;
            // Blocks SelectedSymbolItem while items are removed and added, so selection changes
            // raised by the bound combo box during the rebuild do not switch the traded symbol.
            _isSymbolsInitializing = true;
            // Symbol storage is fetched once and shared by the removal check and every create and
            // update call in this pass.
            var symbolsDs = _dm.GetSymbolsDataStorage();
            List<int> markedForRemovals = null;
            // Walks backwards so that every index collected is in descending order; the removal
            // pass below then deletes from the end first and the indices still waiting in the list
            // keep pointing at the right items.
            for (int i = TradedSymbolsCollection.Count - 1; i >= 0; i--)
            {
                string uniqueName = TradedSymbolsCollection[i].UniqueName;
                if (!_marketWatchSymbols.Contains(uniqueName) && !_portfolioSymbols.Contains(uniqueName) && !_inMemorySymbols.Contains(uniqueName))
                {
                    // The list is created only when the first removal is found, so a rebuild with
                    // nothing to drop allocates nothing.
                    markedForRemovals ??= new List<int>();
                    markedForRemovals.Add(i);
                }
                else if (updateSymbolProperties)
                {
                    // When symbol properties are refreshed, symbols that vanished from storage or
                    // became non-tradable are dropped, even if a list still names them.
                    var symbol = symbolsDs.Get(uniqueName, false);
                    if (symbol == null || !symbol.IsTradeEnabled)
                    {
                        markedForRemovals ??= new List<int>();
                        markedForRemovals.Add(i);
                    }
                }
            }
            if (markedForRemovals != null)
            {
                // Indices arrive highest first, so each RemoveAt leaves the lower positions still
                // to be removed unchanged. Example: with marks [5, 2], item 5 goes first and item
                // 2 is still at index 2.
                markedForRemovals.ForEach((index) =>
                {
                    var symbolItem = TradedSymbolsCollection[index];
                    // The dictionary entry goes together with the item, so a later add loop can
                    // recreate the name if a list still names it.
                    _tradedSymbolsByName.Remove(symbolItem.UniqueName);
                    TradedSymbolsCollection.RemoveAt(index);
                });
            }

            // Market watch symbols are processed first, so a symbol that is also in the portfolio
            // is created or kept in the Favorites group and only flagged as a portfolio symbol.
            foreach (var uniqueName in _marketWatchSymbols)
            {
                // An existing item is updated instead. This moves it to Favorites if it was a
                // portfolio-only item and the symbol has just been added to market watch.
                if (!_tradedSymbolsByName.TryGetValue(uniqueName, out SymbolItemViewModel itemViewModel))
                {
                    // A null result, for an unknown or non-tradable symbol, leaves the name out of
                    // both the dictionary and the list. It is tried again on every rebuild.
                    itemViewModel = CreateSymbolViewModel(uniqueName, SymbolGroupType.Favorites, _portfolioSymbols.Contains(uniqueName), symbolsDs);
                    if (itemViewModel != null)
                    {
                        _tradedSymbolsByName[uniqueName] = itemViewModel;
                        TradedSymbolsCollection.Add(itemViewModel);
                    }
                }
                else
                {
                    UpdateSymbolViewModel(itemViewModel, SymbolGroupType.Favorites, _portfolioSymbols.Contains(uniqueName), symbolsDs, updateSymbolProperties);
                }
            }
            // Names that are also in market watch were handled in the loop above. The else-if
            // guard skips them so they are not moved back to the Portfolio group.
            foreach (var uniqueName in _portfolioSymbols)
            {
                if (!_tradedSymbolsByName.TryGetValue(uniqueName, out SymbolItemViewModel itemViewModel))
                {
                    itemViewModel = CreateSymbolViewModel(uniqueName, SymbolGroupType.Portfolio, true, symbolsDs);
                    if (itemViewModel != null)
                    {
                        _tradedSymbolsByName[uniqueName] = itemViewModel;
                        TradedSymbolsCollection.Add(itemViewModel);
                    }
                }
                else if (!_marketWatchSymbols.Contains(uniqueName))
                {
                    UpdateSymbolViewModel(itemViewModel, SymbolGroupType.Portfolio, true, symbolsDs, updateSymbolProperties);
                }
            }
            // In-memory names go to Favorites. An existing item is touched only when no other set
            // names it, so the group and portfolio flag set by the earlier loops stand.
            foreach (var uniqueName in _inMemorySymbols)
            {
                if (!_tradedSymbolsByName.TryGetValue(uniqueName, out SymbolItemViewModel itemViewModel))
                {
                    itemViewModel = CreateSymbolViewModel(uniqueName, SymbolGroupType.Favorites, _portfolioSymbols.Contains(uniqueName), symbolsDs);
                    if (itemViewModel != null)
                    {
                        _tradedSymbolsByName[uniqueName] = itemViewModel;
                        TradedSymbolsCollection.Add(itemViewModel);
                    }
                }
                else if (!_marketWatchSymbols.Contains(uniqueName) && !_portfolioSymbols.Contains(uniqueName))
                {
                    UpdateSymbolViewModel(itemViewModel, SymbolGroupType.Favorites, false, symbolsDs, updateSymbolProperties);
                }
            }

            TradedSymbolsCollectionView.Refresh();
            // The guard is cleared before SelectSymbol runs. Otherwise the setter would ignore the
            // restored selection.
            _isSymbolsInitializing = false;
            // Restores the selection once the guard is cleared. If the old symbol is gone,
            // SelectSymbol falls back to a new in-memory item or to the first item in the sorted
            // view.
            SelectSymbol(selectedSymbolUniqueName);
        }

        /// <summary>
        /// A symbol whose status group is missing from session info, or any symbol while there is
        /// no session info, starts as OpenMain.
        /// </summary>
        private SymbolItemViewModel CreateSymbolViewModel(string symbolName, SymbolGroupType groupType, bool isPortfolioSymbol, SymbolsDataStorage symbolsDs)
        {
            var symbol = symbolsDs.Get(symbolName, false);
            // Returns null for unknown or non-tradable symbols. Every caller skips null, so such
            // symbols never appear in the list.
            if (symbol != null && symbol.IsTradeEnabled)
            {
                var group = _dm.TradeSessionInfo?.StatusGroups?.Find(g => g.StatusGroupId == symbol.StatusGroupId);
                return new SymbolItemViewModel(new SymbolItemModel
                {
                    UniqueName = symbol.UniqueName,
                    DisplayName = symbol.DisplayName,
                    TradingMode = symbol.TradingMode,
                    SessionStatus = group != null ? SessionInfoExtensions.GetClientSymbolSessionStatus(group.DisabledFeatures) : SymbolSessionStatus.OpenMain,
                    StatusGroupId = symbol.StatusGroupId,
                    GroupType = groupType,
                    IsPortfolioSymbol = isPortfolioSymbol
                });
            }
            return null;
        }

        /// <summary>
        /// Group and portfolio flag are always overwritten. Display name, trading mode and session
        /// status change only when updateSymbolProperties is true and storage still knows the
        /// symbol.
        /// </summary>
        private void UpdateSymbolViewModel(SymbolItemViewModel viewModel, SymbolGroupType groupType, bool isPortfolioSymbol,
            SymbolsDataStorage symbolsDs, bool updateSymbolProperties)
        {
            viewModel.GroupType = groupType;
            viewModel.IsPortfolioSymbol = isPortfolioSymbol;
            if (updateSymbolProperties)
            {
                var symbol = symbolsDs.Get(viewModel.UniqueName, false);
                if (symbol != null)
                {
                    viewModel.DisplayName = symbol.DisplayName;
                    viewModel.TradingMode = symbol.TradingMode;
                    // Session status is recomputed only when the status group changes.
                    // DmOnTradeSessionInfoChanged handles changes of the status inside a group.
                    if (viewModel.StatusGroupId != symbol.StatusGroupId)
                    {
                        viewModel.StatusGroupId = symbol.StatusGroupId;
                        var group = _dm.TradeSessionInfo?.StatusGroups?.Find(g => g.StatusGroupId == symbol.StatusGroupId);
                        viewModel.SessionStatus = group != null ? SessionInfoExtensions.GetClientSymbolSessionStatus(group.DisabledFeatures) : SymbolSessionStatus.OpenMain;
                    }
                }
            }
        }

        public SymbolItemViewModel SelectedSymbolItem
        {
            get => _selectedSymbolItem;
            set
            {
                // Ignored during a rebuild, for a null or nameless item, and during re-entry. This
                // stops the change notification below from feeding back into this setter through
                // the binding.
                if (_isSymbolsInitializing || value == null || string.IsNullOrEmpty(value.UniqueName) || _isSetSelectedSymbolItem)
                    return;

                // The flag is set before any notification. A binding that writes back during
                // RaisePropertyChanged then hits the early return above, and the flag is cleared
                // once the change is applied.
                _isSetSelectedSymbolItem = true;
                string currentSymbolName = _selectedSymbolItem == null ? string.Empty : _selectedSymbolItem.UniqueName;
                // OnSelectedSymbolChanged fires only when the unique name really changes. A
                // recreated item with the same name is swapped in silently so the binding points
                // at the live instance.
                if (value.UniqueName != currentSymbolName)
                {
                    _selectedSymbolItem = value;
                    OnSelectedSymbolChanged?.Invoke(_selectedSymbolItem.UniqueName);
                    RaisePropertyChanged(nameof(SelectedSymbolItem));
                }
                else if (!ReferenceEquals(value, _selectedSymbolItem))
                {
                    _selectedSymbolItem = value;
                    RaisePropertyChanged(nameof(SelectedSymbolItem));
                }
                _isSetSelectedSymbolItem = false;
            }
        }

        /// <summary>
        /// Selects by name, with two fallbacks: a new in-memory item for a tradable symbol in no
        /// list, otherwise the first sorted item.
        /// </summary>
        public void SelectSymbol(string uniqueSymbolName)
        {
            if (Application.Current?.Dispatcher?.CheckAccess() != true)
            {
                // Marshalled synchronously, so the selection has been applied by the time a
                // background caller continues.
                Application.Current?.Dispatcher?.Invoke(new Action<string>(SelectSymbol), DispatcherPriority.Normal, uniqueSymbolName);
                return;
            }

            // A name already listed is simply assigned. The setter decides whether it is a real
            // change and whether OnSelectedSymbolChanged fires.
            if (uniqueSymbolName != null && _tradedSymbolsByName.TryGetValue(uniqueSymbolName, out SymbolItemViewModel itemViewModel))
            {
                SelectedSymbolItem = itemViewModel;
                return;
            }

            // A symbol in no list but still tradable is added as an in-memory Favorites item, so
            // it can be selected and survives later rebuilds until ClearInMemorySymbols runs.
            itemViewModel = CreateSymbolViewModel(uniqueSymbolName, SymbolGroupType.Favorites, false, _dm.GetSymbolsDataStorage());
            if (itemViewModel != null)
            {
                _inMemorySymbols.Add(uniqueSymbolName);
                _tradedSymbolsByName[uniqueSymbolName] = itemViewModel;
                TradedSymbolsCollection.Add(itemViewModel);
                SelectedSymbolItem = itemViewModel;
                return;
            }
            // Reached for a null name, or when the symbol is unknown or not tradable. The first
            // item in sorted order is chosen, so the result follows the GroupType and Name sort.
            SelectedSymbolItem = TradedSymbolsCollectionView?.OfType<SymbolItemViewModel>()?.FirstOrDefault();
        }

        /// <summary>
        /// Called from UpdateLocalizedStrings. Each item refreshes its own localized text.
        /// </summary>
        private void UpdateLanguageForSymbols()
        {
            foreach (var symbolItem in TradedSymbolsCollection)
            {
                symbolItem.UpdateLanguage();
            }
        }

        /// <summary>
        /// In strategies mode every plain order flag is false, so the four plain checks cannot
        /// match there. The grids are tested in OCO, OTA, ladder, OBD order, which decides the
        /// keyword when more than one grid flag is set.
        /// </summary>
        public string HelpKeyword
        {
            get
            {
                if (IsLimitOrder) return "limitOrder";
                if (IsStopOrder) return "stopOrder";
                if (IsStopLimitOrder) return "stopLimitOrder";
                if (IsMarketOrder) return "marketOrder";
                if (IsStrategies)
                {
                    if (IsOcoOrderGridVisible)
                        return "ocoOrders";
                    if (IsOtaOrderGridVisible)
                        return "otaOrder";
                    if (IsLadderOrderGridVisible)
                        return "ladderOfTheOrders2";
                    if (IsObdOrderGridVisible)
                        return "obdOrder";
                    return "strategy";
                }
                return "newOrderWindow";
            }
        }

        /// <summary>
        /// Both default-slippage flags are re-raised on a symbol change, and basic mode forces both
        /// to true.
        /// </summary>
        public bool IsDefaultSlippageForMarket
        {
            get => _dm.IsDefaultSlippageForMarket;
            set
            {
                _dm.IsDefaultSlippageForMarket = value;
                RaisePropertyChanged(nameof(IsDefaultSlippageForMarket));
            }
        }

        public bool IsDefaultSlippageForStop
        {
            get => _dm.IsDefaultSlippageForStop;
            set
            {
                _dm.IsDefaultSlippageForStop = value;
                RaisePropertyChanged(nameof(IsDefaultSlippageForStop));
            }
        }

        /// <summary>
        /// Null when the model has no symbol, like the currency, description and ISIN getters
        /// below.
        /// </summary>
        [Description("Use this field only for XAML binding")]
        public string SymbolName => _dm.Symbol?.DisplayName;

        public string MarginCurrency => _dm.Symbol?.MarginCurrency;

        public string ProfitCurrency => _dm.Symbol?.ProfitCurrency;

        public string SymbolDescription => _dm.Symbol?.Description;

        public bool IsShowISIN => _dm.Symbol.GetIsShowISIN();

        public string SymbolISIN => _dm.Symbol?.ISIN;

        /// <summary>
        /// Read from config on every access. UpdateAssetLogosVisibility raises it when the setting
        /// may have changed.
        /// </summary>
        public bool IsAssetLogosVisible => Config.Instance.MiscellaneousConfig.ShowAssetIcons;

        /// <summary>
        /// Builds a new row list on every read from the current symbol, account and session info.
        /// Account, session and symbol changes re-raise it.
        /// </summary>
        public List<ToolTipRow> SymbolToolTipRows => _dm.Symbol.SymbolToolTipRows(_dm.AccountInfo, _dm.TradeSessionInfo, true, true, true);

        public List<ToolTipRow> SymbolSessionStatusToolTipRows => _dm.Symbol.SymbolSessionStatusToolTipRows(_dm.TradeSessionInfo, true, true);


        /// <summary>
        /// Only a real change notifies. UpdateTooltips re-raises it regardless, so bound tooltips
        /// update after a refresh.
        /// </summary>
        public PendingPriceState PendingPriceState
        {
            get => _pendingPriceState;
            set
            {
                if (_pendingPriceState != value)
                {
                    _pendingPriceState = value;
                    RaisePropertyChanged(nameof(PendingPriceState));
                }
            }
        }

        /// <summary>
        /// Looked up in the localized strings on every read. UpdateTooltips raises the three names
        /// so bound tooltips read them again.
        /// </summary>
        public string OrderActivationNotificationToolTip => LocalizeDictionary.GetLocalizedString("Strings", "orderActivationNotification");

        public string OrderFillWithTakerFeeNotificationToolTip => LocalizeDictionary.GetLocalizedString("Strings", "orderFillWithTakerFeeNotification");

        public string SpecifyCorrectOrderPriceToolTip => LocalizeDictionary.GetLocalizedString("Strings", "specifyCorrectOrderPrice");

        private void DmOnPriceLengthChanged()
        {
            RaisePropertyChanged(nameof(PriceLength));
        }

        /// <summary>
        /// Public, and also called by the IsVWAP setter. It raises every price-derived property,
        /// refreshes the change against close and the high/low slider, then hands the current tick
        /// to each strategy editor.
        /// </summary>
        public void TickUpdated()
        {
            RaisePropertyChanged(nameof(SellLeftDigits));
            RaisePropertyChanged(nameof(SellMiddleDigits));
            RaisePropertyChanged(nameof(SellRightDigits));
            RaisePropertyChanged(nameof(BuyLeftDigits));
            RaisePropertyChanged(nameof(BuyMiddleDigits));
            RaisePropertyChanged(nameof(BuyRightDigits));

            RaisePropertyChanged(nameof(SellBestPriceLeftDigits));
            RaisePropertyChanged(nameof(SellBestPriceMiddleDigits));
            RaisePropertyChanged(nameof(SellBestPriceRightDigits));

            RaisePropertyChanged(nameof(BuyBestPriceLeftDigits));
            RaisePropertyChanged(nameof(BuyBestPriceMiddleDigits));
            RaisePropertyChanged(nameof(BuyBestPriceRightDigits));

            RaisePropertyChanged(nameof(AskIsGrowing));
            RaisePropertyChanged(nameof(BidIsGrowing));

            RaisePropertyChanged(nameof(Spread));

            RaisePropertyChanged(nameof(IsSellVwapOverload));
            RaisePropertyChanged(nameof(IsBuyVwapOverload));

            // Called on every tick, so the change against close follows the live bid even without
            // a CloseBidUpdated event.
            OnCloseBidUpdated();

            UpdateHighLowSlider();

            // Each editor receives the model's LastTick as read at this moment. All six are called
            // on every tick, whichever grid is visible.
            OcoOrder1Vm.TickUpdated(_dm.LastTick);
            OcoOrder2Vm.TickUpdated(_dm.LastTick);
            OtaOrder1Vm.TickUpdated(_dm.LastTick);
            OtaOrder2Vm.TickUpdated(_dm.LastTick);
            LadderOrderVm.TickUpdated(_dm.LastTick);
            ObdOrderVm.TickUpdated(_dm.LastTick);
        }

        internal void UpdateHighLowSlider()
        {
            // Uses the best bid and the current change direction, so it must run after the tick
            // values are updated.
            _highLowSliderViewModel.UpdateValues(_dm.Low, _dm.High, _dm.BestBid.OriginalVal, _dm.PriceFormat, ChangeBidDirection);
        }

        /// <summary>
        /// Called on symbol change. A missing symbol passes null sentiment to the slider.
        /// </summary>
        internal void UpdateSentimentSlider()
        {
            SentimentSliderViewModel.UpdateValues(_dm.Symbol?.Sentiment);
        }

        private void DmOnSpreadLengthChanged()
        {
            RaisePropertyChanged(nameof(IsWideSpread));
        }
        /// <summary>
        /// Besides re-raising tooltip names, this rebuilds the shared volume tooltip and asks Level
        /// 2 to rebuild its tooltip rows.
        /// </summary>
        public void UpdateTooltips()
        {
            RaisePropertyChanged(nameof(SymbolToolTipRows));
            RaisePropertyChanged(nameof(SymbolSessionStatusToolTipRows));
            RaisePropertyChanged(nameof(PendingPriceState));
            RaisePropertyChanged(nameof(OrderActivationNotificationToolTip));
            RaisePropertyChanged(nameof(OrderFillWithTakerFeeNotificationToolTip));
            RaisePropertyChanged(nameof(SpecifyCorrectOrderPriceToolTip));
            RaisePropertyChanged(nameof(PlaceOtaTooltip));
            RaisePropertyChanged(nameof(PlaceOcoTooltip));
            RaisePropertyChanged(nameof(PlaceLadderTooltip));
            RaisePropertyChanged(nameof(PlaceObdTooltip));
            InitVolumeToolTips();
            Level2VM.UpdateL2TooltipRows();
        }

        /// <summary>
        /// Only the price label, ladder text and symbol items are refreshed here. Time-in-force
        /// names are refreshed separately by UpdateTimeInForceLanguage.
        /// </summary>
        public void UpdateLocalizedStrings()
        {
            RaisePropertyChanged(nameof(PendingPriceLabel));
            LadderOrderVm?.UpdateLanguage();
            UpdateLanguageForSymbols();
        }

        public void UpdateAssetLogos()
        {
            RaisePropertyChanged(nameof(MarginCurrency));
            RaisePropertyChanged(nameof(ProfitCurrency));
        }

        public void UpdateAssetLogosVisibility()
        {
            RaisePropertyChanged(nameof(IsAssetLogosVisible));
        }

        #endregion properties

        #region Commands



        /// <summary>
        /// The command properties have setters, but InitCommands is the only place in this class
        /// that assigns them, and replacing one raises no notification.
        /// </summary>
        public DelegateCommand SellCmd
        {
            get => _sellCmd;
            set => _sellCmd = value;
        }

        public DelegateCommand SellDblClickCmd
        {
            get => _sellDblClickCmd;
            set => _sellDblClickCmd = value;
        }
        public DelegateCommand BuyCmd
        {
            get => _buyCmd;
            set => _buyCmd = value;
        }

        public DelegateCommand BuyDblClickCmd
        {
            get => _buyDblClickCmd;
            set => _buyDblClickCmd = value;
        }

        public DelegateCommand LimitCmd
        {
            get => _limitCmd;
            set => _limitCmd = value;
        }

        public DelegateCommand LimitDblClickCmd
        {
            get => _limitDblClickCmd;
            set => _limitDblClickCmd = value;
        }

        public DelegateCommand StopCmd
        {
            get => _stopCmd;
            set => _stopCmd = value;
        }

        public DelegateCommand StopDblClickCmd
        {
            get => _stopDblClickCmd;
            set => _stopDblClickCmd = value;
        }

        public DelegateCommand StopLimitCmd
        {
            get => _stopLimitCmd;
            set => _stopLimitCmd = value;
        }

        public DelegateCommand StopLimitDblClickCmd
        {
            get => _stopLimitDblClickCmd;
            set => _stopLimitDblClickCmd = value;
        }

        public DelegateCommand PendingSellOrderAvailableBalanceClickCmd
        {
            get => _pendingSellOrderAvailableBalanceClickCmd;
            set => _pendingSellOrderAvailableBalanceClickCmd = value;
        }
        public DelegateCommand PendingBuyOrderAvailableBalanceClickCmd
        {
            get => _pendingBuyOrderAvailableBalanceClickCmd;
            set => _pendingBuyOrderAvailableBalanceClickCmd = value;
        }

        public DelegateCommand AvailableBuyBalanceClickCmd
        {
            get => _availableBuyBalanceClickCmd;
            set => _availableBuyBalanceClickCmd = value;
        }
        public DelegateCommand AvailableSellBalanceClickCmd
        {
            get => _availableSellBalanceClickCmd;
            set => _availableSellBalanceClickCmd = value;
        }
        public DelegateCommand LadderOrderAvailableBalanceClickCmd
        {
            get => _ladderOrderAvailableBalanceClickCmd;
            set => _ladderOrderAvailableBalanceClickCmd = value;
        }

        /// <summary>
        /// Created on the first read and reused after that.
        /// </summary>
        public ICommand SymbolsComboboxOpenedCommand
        {
            get
            {
                if (_symbolsComboboxOpenedCommand == null)
                {
                    _symbolsComboboxOpenedCommand = new DelegateCommand(OnSymbolsComboboxUpdated);
                }
                return _symbolsComboboxOpenedCommand;
            }
        }

        private void OnSymbolsComboboxUpdated()
        {

        }

        private void OnSell()
        {
            // With one-click disabled the single click still sends the order. Confirmation is
            // presumably handled inside the model, as the double-click path only acts in
            // double-click mode. In double-click mode single clicks do nothing, so the two
            // handlers never both send.
            if (Config.OneClickTrading == OneClickTradingModes.oneClickTrading || Config.OneClickTrading == OneClickTradingModes.confirmTradeRequest)
                _dm.OnSell();
        }

        /// <summary>
        /// In each of the three trading modes checked here, exactly one of OnSell and
        /// OnSellDblClick sends the order, so one gesture never sends twice through this pair.
        /// </summary>
        private void OnSellDblClick()
        {
            if (Config.OneClickTrading == OneClickTradingModes.doubleClickTrading)
                _dm.OnSell();
        }

        private void OnBuy()
        {
            if (Config.OneClickTrading == OneClickTradingModes.oneClickTrading || Config.OneClickTrading == OneClickTradingModes.confirmTradeRequest)
                _dm.OnBuy();
        }

        private void OnBuyDblClick()
        {
            if (Config.OneClickTrading == OneClickTradingModes.doubleClickTrading)
                _dm.OnBuy();
        }

        /// <summary>
        /// Shared by the limit buttons and by Level 2 sends. Example: in double-click mode, OnLimit
        /// passes (true, false) and nothing is sent, while OnLimitDblClick passes (false, true) and
        /// the model's OnLimit runs.
        /// </summary>
        private void LimitClick(bool isOneClick, bool isDoubleClick)
        {
            if (IsLimitEnabled)
            {
                // One shared rule for all order buttons. One-click mode accepts single clicks,
                // double-click mode only the double-click command, and confirmation mode either.
                // In confirmation mode a double click can therefore pass twice.
                if ((Config.OneClickTrading == OneClickTradingModes.oneClickTrading && isOneClick)
                    || (Config.OneClickTrading == OneClickTradingModes.doubleClickTrading && isDoubleClick)
                    || Config.OneClickTrading == OneClickTradingModes.confirmTradeRequest)
                {
                    // No price or side is passed here. The model places the order from its own
                    // current state.
                    _dm.OnLimit();
                }
            }
            else
            {
                // When blocked, the state is re-raised so that an expiry which passed since the
                // last refresh now shows as invalid.
                RaisePropertyChanged(nameof(IsLimitEnabled));
                RaisePropertyChanged(nameof(IsExpirationValid));
            }
        }

        private void OnLimit()
        {
            LimitClick(true, false);
        }

        private void OnLimitDblClick()
        {
            LimitClick(false, true);
        }

        private void StopClick(bool isOneClick, bool isDoubleClick)
        {
            if (IsStopEnabled)
            {
                if ((Config.OneClickTrading == OneClickTradingModes.oneClickTrading && isOneClick)
                    || (Config.OneClickTrading == OneClickTradingModes.doubleClickTrading && isDoubleClick)
                    || Config.OneClickTrading == OneClickTradingModes.confirmTradeRequest)
                {
                    _dm.OnStop();
                }
            }
            else
            {
                // IsStopEnabled is re-raised, so an account that has become invalid shows too, not
                // only a past expiry.
                RaisePropertyChanged(nameof(IsStopEnabled));
                RaisePropertyChanged(nameof(IsExpirationValid));
            }
        }

        private void OnStop()
        {
            StopClick(true, false);
        }

        private void OnStopDblClick()
        {
            StopClick(false, true);
        }

        /// <summary>
        /// Same gesture rule as LimitClick, but gated by IsStopLimitEnabled, which also needs a
        /// positive limit price.
        /// </summary>
        private void StopLimitClick(bool isOneClick, bool isDoubleClick)
        {
            if (IsStopLimitEnabled)
            {
                if ((Config.OneClickTrading == OneClickTradingModes.oneClickTrading && isOneClick)
                    || (Config.OneClickTrading == OneClickTradingModes.doubleClickTrading && isDoubleClick)
                    || Config.OneClickTrading == OneClickTradingModes.confirmTradeRequest)
                {
                    _dm.OnStopLimit();
                }
            }
            else
            {
                RaisePropertyChanged(nameof(IsStopLimitEnabled));
                RaisePropertyChanged(nameof(IsExpirationValid));
            }
        }

        private void OnStopLimit()
        {
            StopLimitClick(true, false);
        }

        private void OnStopLimitDblClick()
        {
            StopLimitClick(false, true);
        }

        private void OnPendingSellOrderAvailableBalanceClickCmd()
        {
            OnPendingSellOrderAvailableBalanceClick?.Invoke();
        }

        private void OnPendingBuyOrderAvailableBalanceClickCmd()
        {
            OnPendingBuyOrderAvailableBalanceClick?.Invoke();
        }

        /// <summary>
        /// Market balance clicks pass the side as an argument. Pending-order balance clicks use one
        /// event per side instead.
        /// </summary>
        private void OnAvailableBuyBalanceClickCmd()
        {
            OnMarketOrderAvailableBalanceClick?.Invoke(OrderSide.Buy);
        }

        private void OnAvailableSellBalanceClickCmd()
        {
            OnMarketOrderAvailableBalanceClick?.Invoke(OrderSide.Sell);
        }

        private void OnSetBidOrderCommand(double value)
        {
            // The price is announced before the side changes, so listeners see the new price while
            // the side is still the old one.
            OnPendingValueChanged?.Invoke(value);
            // Clicking a bid level sets the side for the pending order. Stop orders at the bid
            // sell and limit orders buy. Market orders keep their side.
            if (IsStopOrder || IsStopLimitOrder)
                IsPendingOrderBuy = false;
            else if (IsLimitOrder)
                IsPendingOrderBuy = true;
        }

        private void OnSetBidWithShiftKeyCommand(double value)
        {
            // With Shift held the clicked price becomes the stop-limit's limit price. Other order
            // types ignore it.
            if (IsStopLimitOrder)
                OnStopLimitOrderLimitPriceChanged?.Invoke(value);
        }

        /// <summary>
        /// The price is announced first, then the side is set and the order placed. A market order
        /// clicked at the bid takes the limit path: IsLimitEnabled is checked and the model's
        /// OnLimit is called while the order type stays market.
        /// </summary>
        private void OnSendBidOrderCommand(double value)
        {
            OnPendingValueChanged?.Invoke(value);
            if (IsStopOrder)
            {
                IsPendingOrderBuy = false;
                // Level 2 sends pass both flags as true, so they go through in any one-click mode.
                StopClick(true, true);
            }
            else if (IsStopLimitOrder)
            {
                IsPendingOrderBuy = false;
                StopLimitClick(true, true);
            }
            else if (IsLimitOrder || IsMarketOrder)
            {
                IsPendingOrderBuy = true;
                LimitClick(true, true);
            }
        }

        /// <summary>
        /// Mirror of the bid handler: at the ask, stop and stop-limit orders buy and limit orders
        /// sell. Market orders keep their side.
        /// </summary>
        private void OnSetAskOrderCommand(double value)
        {
            OnPendingValueChanged?.Invoke(value);
            if (IsStopOrder || IsStopLimitOrder)
                IsPendingOrderBuy = true;
            else if (IsLimitOrder)
                IsPendingOrderBuy = false;
        }

        private void OnSetAskWithShiftKeyCommand(double value)
        {
            if (IsStopLimitOrder)
                OnStopLimitOrderLimitPriceChanged?.Invoke(value);
        }

        /// <summary>
        /// Example: with a stop order, a click at the ask sets the side to buy, then
        /// StopClick(true, true) places it in any of the three modes if IsStopEnabled holds.
        /// </summary>
        private void OnSendAskOrderCommand(double value)
        {
            OnPendingValueChanged?.Invoke(value);
            if (IsStopOrder)
            {
                IsPendingOrderBuy = true;
                StopClick(true, true);
            }
            else if (IsStopLimitOrder)
            {
                IsPendingOrderBuy = true;
                StopLimitClick(true, true);
            }
            else if (IsLimitOrder || IsMarketOrder)
            {
                IsPendingOrderBuy = false;
                LimitClick(true, true);
            }
        }

        /// <summary>
        /// Set only inside UpdateTradedSymbolsCollection, from before the removals until after the
        /// view refresh. The SelectedSymbolItem setter ignores every write while it is true.
        /// </summary>
        private bool _isSymbolsInitializing;

        /// <summary>
        /// Market-watch and in-memory symbols share the Favorites group, so in the grouped view
        /// they appear together under one header.
        /// </summary>
        private const SymbolGroupType MarketWatchSymbolGroupType = SymbolGroupType.Favorites;
        private const SymbolGroupType PortfolioSymbolGroupType = SymbolGroupType.Portfolio;
        private const SymbolGroupType InMemorySymbolGroupType = SymbolGroupType.Favorites;
        /// <summary>
        /// Re-entry guard for SelectedSymbolItem, also set by ClearSelectedSymbol around its own
        /// notification.
        /// </summary>
        private bool _isSetSelectedSymbolItem;
        private SymbolItemViewModel _selectedSymbolItem;
        private PendingPriceState _pendingPriceState;
        private DelegateCommand _sellCmd;
        private DelegateCommand _sellDblClickCmd;
        private DelegateCommand _buyCmd;
        private DelegateCommand _buyDblClickCmd;
        private DelegateCommand _limitCmd;
        private DelegateCommand _limitDblClickCmd;
        private DelegateCommand _stopCmd;
        private DelegateCommand _stopDblClickCmd;
        private DelegateCommand _stopLimitCmd;
        private DelegateCommand _stopLimitDblClickCmd;
        private DelegateCommand _pendingSellOrderAvailableBalanceClickCmd;
        private DelegateCommand _pendingBuyOrderAvailableBalanceClickCmd;
        private DelegateCommand _availableBuyBalanceClickCmd;
        private DelegateCommand _availableSellBalanceClickCmd;
        private DelegateCommand _ladderOrderAvailableBalanceClickCmd;
        private ICommand _symbolsComboboxOpenedCommand;
        #endregion Commands


        #region Time In Force
        /// <summary>
        /// Used on init, in basic mode and when a stop type drops an IOC choice.
        /// </summary>
        private static PendingOrderTimeInForce DefaultTimeInForce = PendingOrderTimeInForce.GoodTillCancel;
        /// <summary>
        /// Both lists are null until InitTimeInForceItems runs. TimeInForceItems is then null too,
        /// which UpdateTimeInForceItems and UpdateBasicModeVisibility guard against.
        /// </summary>
        private TimeInForceCollection _timeInForceAllItems;
        private TimeInForceCollection _timeInForceItemsWithoutIoc;
        private TimeInForceItem _selectedTimeInForceItem;
        private bool _isIocLimitOrder;

        /// <summary>
        /// Only limit orders get the list that includes IOC. Stop-limit orders express IOC through
        /// IsIocLimitOrder instead.
        /// </summary>
        public TimeInForceCollection TimeInForceItems => IsLimitOrder ? _timeInForceAllItems : _timeInForceItemsWithoutIoc;

        /// <summary>
        /// Builds new lists, so earlier item objects are dropped. The default is selected, IOC is
        /// reset, and UpdateTimeInForceItems then selects again by name. Each selection resets the
        /// expiry.
        /// </summary>
        public void InitTimeInForceItems()
        {
            _timeInForceAllItems = new TimeInForceCollection(false);
            _timeInForceItemsWithoutIoc = new TimeInForceCollection(true);
            // TimeInForceItems depends on IsLimitOrder, so the default is picked from whichever
            // list matches the current order type.
            SelectedTimeInForceItem = TimeInForceItems.FirstOrDefault(s => s.Name == DefaultTimeInForce);
            IsIocLimitOrder = false;
            UpdateTimeInForceItems();
        }

        /// <summary>
        /// Called by the limit, stop and stop-limit setters after the model's order type has
        /// changed. The selection is looked up by name because the two lists are separate
        /// collections.
        /// </summary>
        public void UpdateTimeInForceItems()
        {
            UpdatePropertiesIfOrderTypeChanged();
            RaisePropertyChanged(nameof(TimeInForceItems));
            // Example: a limit order with IOC switched to stop gets Good Till Cancel. A limit
            // order with Good Till Date switched to stop-limit keeps Good Till Date, but the new
            // assignment moves the expiry to 10 minutes from now.
            var prevItem = SelectedTimeInForceItem;
            // Stop and stop-limit orders use the list without IOC, so a previous IOC choice falls
            // back to the default Good Till Cancel. Otherwise the same entry is looked up by name
            // in the current list.
            if (prevItem == null || (IsStopOrder || IsStopLimitOrder) && prevItem.Name == PendingOrderTimeInForce.ImmediateOrCancel)
                SelectedTimeInForceItem = TimeInForceItems?.FirstOrDefault(s => s.Name == DefaultTimeInForce);
            else
                SelectedTimeInForceItem = TimeInForceItems?.FirstOrDefault(s => s.Name == prevItem?.Name);
            // Raised again after the selection is replaced so the bound list and the selected item
            // agree.
            RaisePropertyChanged(nameof(TimeInForceItems));

            EnableMaxVisibleVolumeControls();
        }

        /// <summary>
        /// Both lists are updated, not only the one shown, so switching order type later still
        /// shows translated names.
        /// </summary>
        public void UpdateTimeInForceLanguage()
        {
            _timeInForceAllItems?.UpdateLanguage();
            _timeInForceItemsWithoutIoc?.UpdateLanguage();
        }

        public TimeInForceItem SelectedTimeInForceItem
        {
            get => _selectedTimeInForceItem;
            // Every assignment, even of the same item, resets the expiration time through
            // EnableExpirationCalendar. Choosing Good Till Time again therefore moves the expiry
            // to now plus 10 minutes.
            set
            {
                _selectedTimeInForceItem = value;
                EnableExpirationCalendar();
                EnableMaxVisibleVolumeControls();
                RaisePropertyChanged(nameof(SelectedTimeInForceItem));
                RaisePropertyChanged(nameof(IsExpirationTimeEnabled));
            }
        }

        /// <summary>
        /// Only real changes act. Setting it true for a stop-limit order turns the max-visible
        /// controls off, which clears hidden and iceberg.
        /// </summary>
        public bool IsIocLimitOrder
        {
            get => _isIocLimitOrder;
            set
            {
                if (_isIocLimitOrder != value)
                {
                    _isIocLimitOrder = value;
                    RaisePropertyChanged(nameof(IsIocLimitOrder));
                    EnableMaxVisibleVolumeControls();
                }
            }
        }


        #endregion Time In Force

        #region Available balance
        /// <summary>
        /// These are separate groups of fields. The Sell and Buy AvailableBalance fields belong to
        /// pending orders, the AvailableSell and AvailableBuy fields to market orders, and the
        /// ladder has its own.
        /// </summary>
        private decimal _sellAvailableBalanceValue;
        private AvailableBalanceState _sellAvailableBalanceState;
        private decimal _buyAvailableBalanceValue;
        private AvailableBalanceState _buyAvailableBalanceState;
        private decimal _availableSellBalanceValue;
        private AvailableBalanceState _availableSellBalanceState;
        private decimal _availableBuyBalanceValue;
        private AvailableBalanceState _availableBuyBalanceState;
        private decimal _ladderAvailableBalanceValue;
        private AvailableBalanceState _ladderAvailableBalanceState;
        /// <summary>
        /// The caller supplies each value both as a number and as a formatted string. The number
        /// feeds IsEnoughMoney and the string is only displayed. IsEnoughMoney is raised once,
        /// after all eight assignments.
        /// </summary>
        internal void UpdateLockedVolumeAndAvailableBalance(string orderSellLockedStr, decimal sellAvailableBalance, string sellAvailableBalanceStr, AvailableBalanceState sellAvailableBalanceState,
            string orderBuyLockedStr, decimal buyAvailableBalance, string buyAvailableBalanceStr, AvailableBalanceState buyAvailableBalanceState)
        {
            OrderSellLockedStr = orderSellLockedStr;
            SellAvailableBalanceStr = sellAvailableBalanceStr;
            SellAvailableBalanceValue = sellAvailableBalance;
            SellAvailableBalanceState = sellAvailableBalanceState;
            OrderBuyLockedStr = orderBuyLockedStr;
            BuyAvailableBalanceStr = buyAvailableBalanceStr;
            BuyAvailableBalanceValue = buyAvailableBalance;
            BuyAvailableBalanceState = buyAvailableBalanceState;
            RaisePropertyChanged(nameof(IsEnoughMoney));
        }

        private string _orderSellLockedStr = string.Empty;
        public string OrderSellLockedStr
        {
            get => _orderSellLockedStr;
            set
            {
                _orderSellLockedStr = value;
                RaisePropertyChanged(nameof(OrderSellLockedStr));
            }
        }

        private string _sellAvailableBalanceStr = string.Empty;
        public string SellAvailableBalanceStr
        {
            get => _sellAvailableBalanceStr;
            set
            {
                _sellAvailableBalanceStr = value;
                RaisePropertyChanged(nameof(SellAvailableBalanceStr));
            }
        }

        public decimal SellAvailableBalanceValue
        {
            get => _sellAvailableBalanceValue;
            set
            {
                _sellAvailableBalanceValue = value;
                RaisePropertyChanged(nameof(SellAvailableBalanceValue));
            }
        }

        /// <summary>
        /// States notify only on a real change, while the value and string setters notify on every
        /// assignment.
        /// </summary>
        public AvailableBalanceState SellAvailableBalanceState
        {
            get => _sellAvailableBalanceState;
            set
            {
                if (_sellAvailableBalanceState == value)
                    return; 
                _sellAvailableBalanceState = value;
                RaisePropertyChanged(nameof(SellAvailableBalanceState));
            }
        }

        private string _orderBuyLockedStr = string.Empty;
        public string OrderBuyLockedStr
        {
            get => _orderBuyLockedStr;
            set
            {
                _orderBuyLockedStr = value;
                RaisePropertyChanged(nameof(OrderBuyLockedStr));
            }
        }

        private string _buyAvailableBalanceStr = string.Empty;
        public string BuyAvailableBalanceStr
        {
            get => _buyAvailableBalanceStr;
            set
            {
                _buyAvailableBalanceStr = value;
                RaisePropertyChanged(nameof(BuyAvailableBalanceStr));
            }
        }

        public decimal BuyAvailableBalanceValue
        {
            get => _buyAvailableBalanceValue;
            set
            {
                _buyAvailableBalanceValue = value;
                RaisePropertyChanged(nameof(BuyAvailableBalanceValue));
            }
        }

        public AvailableBalanceState BuyAvailableBalanceState
        {
            get => _buyAvailableBalanceState;
            set
            {
                if (_buyAvailableBalanceState == value) return;
                _buyAvailableBalanceState = value; 
                RaisePropertyChanged(nameof(BuyAvailableBalanceState));
            }
        }

        /// <summary>
        /// The ladder balance counts only while strategies are active, because the ladder grid flag
        /// keeps its value when strategies are left.
        /// </summary>
        public bool IsLockedAvailableBalanceVisible => _dm.IsCashAccount && (IsLimitOrder || IsStopOrder || IsStopLimitOrder || (IsLadderOrderGridVisible && IsStrategies));
        /// <summary>
        /// Shown for cash accounts with a plain market order. In strategies mode IsMarketOrder is
        /// false, so it hides.
        /// </summary>
        public bool IsMarketAvailableBalanceVisible => _dm.IsCashAccount && IsMarketOrder;
        public bool IsCashAccount => _dm.IsCashAccount;

        /// <summary>
        /// IsEnoughMoney is not raised here, because it reads only the pending-order balance
        /// values.
        /// </summary>
        internal void UpdateMarketAvailableBalance(decimal availableSellBalanceValue, string availableSellBalanceStr, AvailableBalanceState availableSellBalanceState, 
            decimal availableBuyBalanceValue, string availableBuyBalanceStr, AvailableBalanceState availableBuyBalanceState)
        {
            AvailableSellBalanceValue = availableSellBalanceValue;
            AvailableSellBalanceStr = availableSellBalanceStr;
            AvailableSellBalanceState = availableSellBalanceState;
            AvailableBuyBalanceValue = availableBuyBalanceValue;
            AvailableBuyBalanceStr = availableBuyBalanceStr;
            AvailableBuyBalanceState = availableBuyBalanceState;
        }

        public decimal AvailableSellBalanceValue
        {
            get => _availableSellBalanceValue;
            set
            {
                _availableSellBalanceValue = value;
                RaisePropertyChanged(nameof(AvailableSellBalanceValue));
            }
        }

        private string _availableSellBalanceStr = string.Empty;
        public string AvailableSellBalanceStr
        {
            get => _availableSellBalanceStr;
            set
            {
                _availableSellBalanceStr = value;
                RaisePropertyChanged(nameof(AvailableSellBalanceStr));
            }
        }

        public AvailableBalanceState AvailableSellBalanceState
        {
            get => _availableSellBalanceState;
            set
            {
                if (_availableSellBalanceState == value)
                    return;
                _availableSellBalanceState = value;
                RaisePropertyChanged(nameof(AvailableSellBalanceState));
            }
        }

        public decimal AvailableBuyBalanceValue
        {
            get => _availableBuyBalanceValue;
            set
            {
                _availableBuyBalanceValue = value;
                RaisePropertyChanged(nameof(AvailableBuyBalanceValue));
            }
        }

        private string _availableBuyBalanceStr = string.Empty;
        public string AvailableBuyBalanceStr
        {
            get => _availableBuyBalanceStr;
            set
            {
                _availableBuyBalanceStr = value;
                RaisePropertyChanged(nameof(AvailableBuyBalanceStr));
            }
        }

        public AvailableBalanceState AvailableBuyBalanceState
        {
            get => _availableBuyBalanceState;
            set
            {
                if (_availableBuyBalanceState == value) return;
                _availableBuyBalanceState = value;
                RaisePropertyChanged(nameof(AvailableBuyBalanceState));
            }
        }

        public bool IsEnoughMoney
        {
            get
            {
                // The balance check applies only where the locked-balance panel is shown. A
                // negative value on the chosen side means not enough money. Elsewhere the check
                // always passes.
                if (IsLockedAvailableBalanceVisible)
                {
                    // Example: a sell limit with SellAvailableBalanceValue -5 returns false. Zero
                    // still counts as enough.
                    if (IsPendingOrderBuy)
                        return BuyAvailableBalanceValue >= 0;
                    return SellAvailableBalanceValue >= 0;
                }
                return true;
            }
        }

        /// <summary>
        /// Only display properties are raised. The ladder values feed no enough-money flag in this
        /// class.
        /// </summary>
        internal void UpdateLadderLockedVolumeAndAvailableBalance(string ladderOrdersLockedStr, decimal ladderAvailableBalanceValue, string ladderAvailableBalanceStr, AvailableBalanceState ladderAvailableBalanceState)
        {
            LadderOrdersLockedStr = ladderOrdersLockedStr;
            LadderAvailableBalanceStr = ladderAvailableBalanceStr;
            LadderAvailableBalanceState = ladderAvailableBalanceState;
            LadderAvailableBalanceValue = ladderAvailableBalanceValue;
        }

        private string _ladderOrdersLockedStr = string.Empty;
        public string LadderOrdersLockedStr
        {
            get => _ladderOrdersLockedStr;
            set
            {
                _ladderOrdersLockedStr = value;
                RaisePropertyChanged(nameof(LadderOrdersLockedStr));
            }
        }

        private string _ladderAvailableBalanceStr = string.Empty;
        public string LadderAvailableBalanceStr
        {
            get => _ladderAvailableBalanceStr;
            set
            {
                _ladderAvailableBalanceStr = value;
                RaisePropertyChanged(nameof(LadderAvailableBalanceStr));
            }
        }

        public decimal LadderAvailableBalanceValue
        {
            get => _ladderAvailableBalanceValue;
            set
            {
                _ladderAvailableBalanceValue = value;
                RaisePropertyChanged(nameof(LadderAvailableBalanceValue));
            }
        }

        public AvailableBalanceState LadderAvailableBalanceState
        {
            get => _ladderAvailableBalanceState;
            set
            {
                if (_ladderAvailableBalanceState == value) return;
                // (none)
                _ladderAvailableBalanceState = value; 
                RaisePropertyChanged(nameof(LadderAvailableBalanceState));
            }
        }

        private void OnLadderOrderAvailableBalanceClickCmd()
        {
            OnLadderOrdersAvailableBalanceClick?.Invoke();
        }
        #endregion Available balance


        #region OrderTypes

        public bool IsMarketOrder
        {
            // Every order-type flag is false while strategies are shown, even though the model
            // keeps the last plain order type.
            get => _dm.CurrentOrderType == OrderType.Market && !IsStrategies;
            set
            {
                // Setting false only refreshes bindings. Radio-button style, the type changes
                // through the flag being set true.
                if (value)
                {
                    IsStrategies = false;
                    _dm.CurrentOrderType = OrderType.Market;
                    IsIocLimitOrder = false;
                    // Market has no time-in-force list, so the properties that
                    // UpdateTimeInForceItems would refresh are raised here directly.
                    UpdatePropertiesIfOrderTypeChanged();
                }
                UpdateOrderTypeProperties();
            }
        }

        /// <summary>
        /// The model's order type must change before UpdateTimeInForceItems, which chooses the list
        /// and the default through IsLimitOrder. Setting IsStrategies false first makes the getters
        /// report the new type.
        /// </summary>
        public bool IsLimitOrder
        {
            get => _dm.CurrentOrderType == OrderType.Limit && !IsStrategies;
            set
            {
                if (value)
                {
                    IsStrategies = false;
                    _dm.CurrentOrderType = OrderType.Limit;
                    IsIocLimitOrder = false;
                    UpdateTimeInForceItems();
                }
                UpdateOrderTypeProperties();
            }
        }

        public bool IsStopOrder
        {
            get => _dm.CurrentOrderType == OrderType.Stop && !IsStrategies;
            set
            {
                if (value)
                {
                    IsStrategies = false;
                    _dm.CurrentOrderType = OrderType.Stop;
                    IsIocLimitOrder = false;
                    UpdateTimeInForceItems();
                }
                UpdateOrderTypeProperties();
            }
        }

        public bool IsStopLimitOrder
        {
            get => _dm.CurrentOrderType == OrderType.StopLimit && !IsStrategies;
            set
            {
                if (value)
                {
                    // Unlike the other order types, this does not reset IsIocLimitOrder, so the
                    // stop-limit IOC choice survives.
                    IsStrategies = false;
                    _dm.CurrentOrderType = OrderType.StopLimit;
                    UpdateTimeInForceItems();
                }
                UpdateOrderTypeProperties();
            }
        }

        /// <summary>
        /// Raised even when a setter receives false, so radio-style bindings sync again after any
        /// write.
        /// </summary>
        private void UpdateOrderTypeProperties()
        {
            RaisePropertyChanged(nameof(IsMarketOrderSlippageVisible));
            RaisePropertyChanged(nameof(IsMarketOrder));
            RaisePropertyChanged(nameof(IsLimitOrder));
            RaisePropertyChanged(nameof(IsStopOrder));
            RaisePropertyChanged(nameof(IsStopLimitOrder));
            RaisePropertyChanged(nameof(IsStopOrderSlippageVisible));
            RaisePropertyChanged(nameof(IsIcebergGridVisible));
            RaisePropertyChanged(nameof(IsAllowSetTpSl));
        }

        private bool _isStrategies;
        public bool IsStrategies
        {
            get => _isStrategies;
            set
            {
                // OrderTypeChanged and the help keyword are raised only on a real change.
                // IsAllowSetTpSl below is raised on every assignment.
                if (_isStrategies != value)
                {
                    _isStrategies = value;
                    RaisePropertyChanged(nameof(IsMarketOrder));
                    // Leaving or entering strategies changes all four derived order flags, so all
                    // are re-raised.
                    RaisePropertyChanged(nameof(IsLimitOrder));
                    RaisePropertyChanged(nameof(IsStopOrder));
                    RaisePropertyChanged(nameof(IsStopLimitOrder));
                    RaisePropertyChanged(nameof(IsStrategies));
                    RaisePropertyChanged(nameof(IsLockedAvailableBalanceVisible));
                    RaisePropertyChanged(nameof(HelpKeyword));
                    OrderTypeChanged?.Invoke();
                }
                RaisePropertyChanged(nameof(IsAllowSetTpSl));
            }
        }

        /// <summary>
        /// Also rebuilds the volume tooltip, because its algo hint depends on the limit and
        /// stop-limit flags.
        /// </summary>
        private void UpdatePropertiesIfOrderTypeChanged()
        {
            RaisePropertyChanged(nameof(IsLockedAvailableBalanceVisible));
            RaisePropertyChanged(nameof(IsMarketAvailableBalanceVisible));
            RaisePropertyChanged(nameof(PendingPriceLabel));
            RaisePropertyChanged(nameof(HelpKeyword));
            RaisePropertyChanged(nameof(IsCashAccount));
            InitVolumeToolTips();
        }
        #endregion OrderTypes

        #region Basic mode
        /// <summary>
        /// Read from config on every access. UpdateBasicModeVisibility re-raises it and the flags
        /// derived from it.
        /// </summary>
        public bool IsBasicMode => Config.Instance.MiscellaneousConfig.IsBasicMode;

        /// <summary>
        /// Iceberg controls hide in basic mode and for stop orders, in line with BtnStopText
        /// carrying no hidden or iceberg suffix.
        /// </summary>
        public bool IsIcebergGridVisible => !IsBasicMode && !IsStopOrder;

        public bool IsMarketOrderSlippageVisible => IsMarketOrder && !IsBasicMode;

        public bool IsStopOrderSlippageVisible => IsStopOrder && !IsBasicMode;

        /// <summary>
        /// Entering basic mode resets the advanced choices through their setters, so each raises
        /// its own notifications. Leaving basic mode restores none of them.
        /// </summary>
        public void UpdateBasicModeVisibility()
        {
            if (IsBasicMode)
            {
                if (TimeInForceItems != null)
                    SelectedTimeInForceItem = TimeInForceItems.FirstOrDefault(s => s.Name == DefaultTimeInForce);
                IsHidden = false;
                IsIceberg = false;
                IsDefaultSlippageForMarket = true;
                IsDefaultSlippageForStop = true;
                // Stop-limit and strategies are not offered in basic mode, so the form falls back
                // to limit.
                if (IsStopLimitOrder || IsStrategies)
                    IsLimitOrder = true;
            }

            // Raised whether or not basic mode is on, so leaving basic mode updates these
            // visibilities as well.
            RaisePropertyChanged(nameof(IsBasicMode));
            RaisePropertyChanged(nameof(IsMarketOrderSlippageVisible));
            RaisePropertyChanged(nameof(IsStopOrderSlippageVisible));
            RaisePropertyChanged(nameof(IsIcebergGridVisible));
            RaisePropertyChanged(nameof(IsOcoVisible));
            RaisePropertyChanged(nameof(IsAllowSetTpSl));
            OcoOrder1Vm.UpdateBasicModeVisibility();
            OcoOrder2Vm.UpdateBasicModeVisibility();
            ObdOrderVm.UpdateBasicModeVisibility();
        }

        #endregion Basic mode

        #region TP/SL ToolTips

        private List<ToolTipRow> _stopLossToolTipRows;

        public List<ToolTipRow> StopLossToolTipRows
        {
            get => _stopLossToolTipRows;
            set
            {
                // Same-reference assignments are ignored. To refresh, pass a new list.
                if (_stopLossToolTipRows != value)
                {
                    _stopLossToolTipRows = value;
                    RaisePropertyChanged(nameof(StopLossToolTipRows));
                    RaisePropertyChanged(nameof(StopLossToolTipVisible));
                }
            }
        }
        /// <summary>
        /// Null and empty both hide the tooltip.
        /// </summary>
        public bool StopLossToolTipVisible => _stopLossToolTipRows != null && _stopLossToolTipRows.Count > 0;

        private List<ToolTipRow> _takeProfitToolTipRows;

        /// <summary>
        /// Unlike the stop-loss setter, this one notifies on every assignment, including the same
        /// list.
        /// </summary>
        public List<ToolTipRow> TakeProfitToolTipRows
        {
            get => _takeProfitToolTipRows;
            set
            {
                _takeProfitToolTipRows = value;
                RaisePropertyChanged(nameof(TakeProfitToolTipRows));
                RaisePropertyChanged(nameof(TakeProfitToolTipVisible));
            }
        }
        public bool TakeProfitToolTipVisible => _takeProfitToolTipRows != null && _takeProfitToolTipRows.Count > 0;

        #endregion TP/SL ToolTips

        #region Abs and Change bid price

        /// <summary>
        /// Runs from the model's CloseBidUpdated event and also from every TickUpdated.
        /// </summary>
        private void OnCloseBidUpdated()
        {
            RaisePropertyChanged(nameof(AbsChangeBidStr));
            RaisePropertyChanged(nameof(ChangeBidPercentageStr));
            RaisePropertyChanged(nameof(ChangeBidDirection));
        }

        public string AbsChangeBidStr => _dm.AbsChangeBidStr;

        public string ChangeBidPercentageStr => _dm.ChangeBidPercentageStr;

        public int ChangeBidDirection
        {
            get
            {
                // NaN, meaning no change is known, maps to direction 0 like an unchanged price.
                if (!double.IsNaN(_dm.ChangeBid))
                {
                    // Example: ChangeBid 0.0012 gives 1, -0.0003 gives -1, and exactly 0 gives 0.
                    if (_dm.ChangeBid > 0)
                        return 1;
                    else if (_dm.ChangeBid < 0)
                        return -1;
                    else
                        return 0;
                }
                return 0;
            }
        }
        #endregion Abs and Change bid price

        #region Strategies

        /// <summary>
        /// Showing one grid does not hide the others. IsStrategiesWizardGridVisible stays false
        /// while any of them is shown.
        /// </summary>
        public DelegateCommand ShowOcoOrderGridCmd { get; set; }

        private void OnShowOcoOrderGrid()
        {
            // The grid flag is set before focus is requested, so the focus handler sees the new
            // layout.
            IsOcoOrderGridVisible = true;
            FocusStrategyEvent?.Invoke();
        }

        public DelegateCommand HideOcoOrderGridCmd { get; set; }

        private void OnHideOcoOrderGrid()
        {
            IsOcoOrderGridVisible = false;
            FocusStrategyEvent?.Invoke();
        }

        public DelegateCommand ShowOtaOrderGridCmd { get; set; }

        private void OnShowOtaOrderGrid()
        {
            IsOtaOrderGridVisible = true;
            FocusStrategyEvent?.Invoke();
        }

        public DelegateCommand HideOtaOrderGridCmd { get; set; }

        private void OnHideOtaOrderGrid()
        {
            IsOtaOrderGridVisible = false;
            FocusStrategyEvent?.Invoke();
        }

        public DelegateCommand ShowLadderOrderGridCmd { get; set; }

        private void OnShowLadderOrderGrid()
        {
            IsLadderOrderGridVisible = true;
            FocusStrategyEvent?.Invoke();
        }

        public DelegateCommand HideLadderOrderGridCmd { get; set; }

        private void OnHideLadderOrderGrid()
        {
            IsLadderOrderGridVisible = false;
            FocusStrategyEvent?.Invoke();
        }

        public DelegateCommand ShowObdOrderGridCmd { get; set; }

        private void OnShowObdOrderGrid()
        {
            IsObdOrderGridVisible = true;
            FocusStrategyEvent?.Invoke();
        }

        public DelegateCommand HideObdOrderGridCmd { get; set; }

        private void OnHideObdOrderGrid()
        {
            IsObdOrderGridVisible = false;
            FocusStrategyEvent?.Invoke();
        }

        private bool _isOcoOrderGridVisible;
        /// <summary>
        /// Each grid flag re-raises the wizard flag and the help keyword and notifies
        /// OrderTypeChanged, but only on a real change.
        /// </summary>
        public bool IsOcoOrderGridVisible
        {
            get => _isOcoOrderGridVisible;
            set
            {
                if (_isOcoOrderGridVisible != value)
                {
                    _isOcoOrderGridVisible = value;
                    RaisePropertyChanged(nameof(IsOcoOrderGridVisible));
                    RaisePropertyChanged(nameof(IsStrategiesWizardGridVisible));
                    RaisePropertyChanged(nameof(HelpKeyword));
                    OrderTypeChanged?.Invoke();
                }
            }
        }

        private bool _isOtaOrderGridVisible;
        public bool IsOtaOrderGridVisible
        {
            get => _isOtaOrderGridVisible;
            set
            {
                if (_isOtaOrderGridVisible != value)
                {
                    // Shown-on-cash-account state is set before the flag flips, so the first
                    // render of the grid already has it.
                    if (value)
                        OtaOrder1Vm.IsLockedAvailableBalanceVisible = _dm.IsCashAccount;
                    _isOtaOrderGridVisible = value;
                    RaisePropertyChanged(nameof(IsOtaOrderGridVisible));
                    RaisePropertyChanged(nameof(IsStrategiesWizardGridVisible));
                    RaisePropertyChanged(nameof(HelpKeyword));
                    OrderTypeChanged?.Invoke();
                }
            }
        }

        private bool _isLadderOrderGridVisible;
        /// <summary>
        /// Also raises IsLockedAvailableBalanceVisible, since that flag includes the ladder grid
        /// while strategies are active.
        /// </summary>
        public bool IsLadderOrderGridVisible
        {
            get => _isLadderOrderGridVisible;
            set
            {
                if (_isLadderOrderGridVisible != value)
                {
                    _isLadderOrderGridVisible = value;
                    RaisePropertyChanged(nameof(IsLadderOrderGridVisible));
                    RaisePropertyChanged(nameof(IsStrategiesWizardGridVisible));
                    RaisePropertyChanged(nameof(HelpKeyword));
                    RaisePropertyChanged(nameof(IsLockedAvailableBalanceVisible));
                    OrderTypeChanged?.Invoke();
                }
            }
        }

        private bool _isObdOrderGridVisible;
        /// <summary>
        /// When shown, the editor is set up for the current account: the balance panel for cash
        /// accounts and SL/TP for gross accounts.
        /// </summary>
        public bool IsObdOrderGridVisible
        {
            get => _isObdOrderGridVisible;
            set
            {
                if (_isObdOrderGridVisible != value)
                {
                    if (value)
                    {
                        ObdOrderVm.IsLockedAvailableBalanceVisible = _dm.IsCashAccount;
                        ObdOrderVm.IsSlTpVisible = _dm.IsGrossAccount;
                    }
                    _isObdOrderGridVisible = value;
                    // The editor is told on every change, showing and hiding alike.
                    ObdOrderVm.VisibilityChanged(value);
                    RaisePropertyChanged(nameof(IsObdOrderGridVisible));
                    RaisePropertyChanged(nameof(IsStrategiesWizardGridVisible));
                    RaisePropertyChanged(nameof(HelpKeyword));
                    OrderTypeChanged?.Invoke();
                }
            }
        }

        /// <summary>
        /// True only while no strategy grid is shown. Each grid setter raises it.
        /// </summary>
        public bool IsStrategiesWizardGridVisible => !IsOcoOrderGridVisible && !IsOtaOrderGridVisible && !IsLadderOrderGridVisible && !IsObdOrderGridVisible;

        /// <summary>
        /// OCO is offered only to net and cash accounts. A missing account hides it.
        /// </summary>
        public bool IsOcoVisible => _dm?.AccountInfo?.AccountingType == AccountingType.Net || _dm?.AccountInfo?.AccountingType == AccountingType.Cash;

        /// <summary>
        /// The DataChanged handlers are attached in the constructor to the instances created there.
        /// Assigning a new editor here does not move those subscriptions.
        /// </summary>
        public OcoOrderEditorViewModel OcoOrder1Vm { get; set; }
        public OcoOrderEditorViewModel OcoOrder2Vm { get; set; }

        private DelegateCommand _placeOcoCmd;
        private DelegateCommand _placeOcoDblClickCmd;

        public DelegateCommand PlaceOcoCmd
        {
            get => _placeOcoCmd;
            set => _placeOcoCmd = value;
        }

        public DelegateCommand PlaceOcoDblClickCmd
        {
            get => _placeOcoDblClickCmd;
            set => _placeOcoDblClickCmd = value;
        }

        private void OnPlaceOco()
        {
            PlaceOcoClick(true);
        }

        private void OnPlaceOcoDblClick()
        {
            PlaceOcoClick(false, true);
        }

        /// <summary>
        /// Same gesture rule as LimitClick. The tooltip is re-raised after every click, whether or
        /// not the order went through.
        /// </summary>
        private void PlaceOcoClick(bool isOneClick = false, bool isDoubleClick = false)
        {
            if (IsPlaceOcoEnabled)
            {
                if ((Config.OneClickTrading == OneClickTradingModes.oneClickTrading && isOneClick)
                    || (Config.OneClickTrading == OneClickTradingModes.doubleClickTrading && isDoubleClick)
                    || Config.OneClickTrading == OneClickTradingModes.confirmTradeRequest)
                {
                    _dm.OnPlaceOco();
                }
            }
            else
            {
                // When blocked, the legs recheck their expiry, so an expiry that passed since the
                // last edit shows before the tooltip is read again.
                RaisePropertyChanged(nameof(IsPlaceOcoEnabled));
                OcoOrder1Vm.UpdateExpirationValidity();
                OcoOrder2Vm.UpdateExpirationValidity();
            }
            RaisePropertyChanged(nameof(PlaceOcoTooltip));
        }

        /// <summary>
        /// Runs after either leg changes. It writes three separate checks on both legs: the type
        /// pair, the side pair and the price relation. IsPlaceOcoEnabled then combines them.
        /// </summary>
        private void OcoOrder_OnDataChanged()
        {
            // Two limit legs are rejected as a pair. An OCO here needs at least one stop leg.
            if (OcoOrder1Vm.IsLimitOrder && OcoOrder2Vm.IsLimitOrder)
            {
                OcoOrder1Vm.PendingTypeState = PendingPriceState.Invalid;
                OcoOrder2Vm.PendingTypeState = PendingPriceState.Invalid;
            }
            else
            {
                OcoOrder1Vm.PendingTypeState = PendingPriceState.Valid;
                OcoOrder2Vm.PendingTypeState = PendingPriceState.Valid;
            }

            // Two stop legs on the same side would trigger together, so that pair is marked
            // invalid.
            if (OcoOrder1Vm.IsStopOrder && OcoOrder2Vm.IsStopOrder && OcoOrder1Vm.IsPendingOrderBuy == OcoOrder2Vm.IsPendingOrderBuy)
            {
                OcoOrder1Vm.IsOrderSideValid = false;
                OcoOrder2Vm.IsOrderSideValid = false;
            }
            else
            {
                OcoOrder1Vm.IsOrderSideValid = true;
                OcoOrder2Vm.IsOrderSideValid = true;
            }

            // Example: a limit buy at 1.2000 paired with a stop sell goes through the relation
            // check. A limit buy paired with a stop buy skips it, and the side check above only
            // catches two stops on one side.
            if (OcoOrder1Vm.PendingPriceValue > 0 && OcoOrder2Vm.PendingPriceValue > 0
                && OcoOrder1Vm.IsPendingPriceInMinMaxRange && OcoOrder2Vm.IsPendingPriceInMinMaxRange)
            {
                // The relation is checked only for a limit/stop pair on opposite sides. The buy
                // leg's price must be strictly below the sell leg's. Example: buy at 1.1000 and
                // sell at 1.1050 pass, but a buy at 1.1050 against a sell at 1.1050 fails.
                if (OcoOrder1Vm.IsLimitOrder != OcoOrder2Vm.IsLimitOrder && OcoOrder1Vm.IsPendingOrderBuy != OcoOrder2Vm.IsPendingOrderBuy)
                {
                    if ((OcoOrder1Vm.IsPendingOrderBuy && OcoOrder1Vm.PendingPriceValue >= OcoOrder2Vm.PendingPriceValue) ||
                        (OcoOrder2Vm.IsPendingOrderBuy && OcoOrder2Vm.PendingPriceValue >= OcoOrder1Vm.PendingPriceValue))
                    {
                        OcoOrder1Vm.PendingPriceState = PendingPriceState.Invalid;
                        OcoOrder2Vm.PendingPriceState = PendingPriceState.Invalid;
                    }
                    else
                    {
                        OcoOrder1Vm.PendingPriceState = PendingPriceState.Valid;
                        OcoOrder2Vm.PendingPriceState = PendingPriceState.Valid;
                    }
                }
                else
                {
                    OcoOrder1Vm.PendingPriceState = PendingPriceState.Valid;
                    OcoOrder2Vm.PendingPriceState = PendingPriceState.Valid;
                }
            }
            else
            {
                // Reached when either price is missing or out of range. Each leg is then judged on
                // its own, so the user sees which leg is wrong.
                OcoOrder1Vm.PendingPriceState = OcoOrder1Vm.PendingPriceValue > 0 && OcoOrder1Vm.IsPendingPriceInMinMaxRange ? PendingPriceState.Valid : PendingPriceState.Invalid;
                OcoOrder2Vm.PendingPriceState = OcoOrder2Vm.PendingPriceValue > 0 && OcoOrder2Vm.IsPendingPriceInMinMaxRange ? PendingPriceState.Valid : PendingPriceState.Invalid;
            }

            RaisePropertyChanged(nameof(IsPlaceOcoEnabled));
            RaisePropertyChanged(nameof(PlaceOcoTooltip));

            OcoDataChanged?.Invoke();
        }

        /// <summary>
        /// Every condition must hold for both legs. PendingTypeState, IsOrderSideValid and
        /// PendingPriceState are written by OcoOrder_OnDataChanged, and the rest are read live from
        /// the editors.
        /// </summary>
        public bool IsPlaceOcoEnabled => OcoOrder1Vm.IsExpirationValid && !OcoOrder1Vm.IsVolumeHasError && OcoOrder1Vm.PendingPriceState == PendingPriceState.Valid && !OcoOrder1Vm.IsIcebergVolumeHasError
            && !OcoOrder2Vm.IsIcebergVolumeHasError && OcoOrder2Vm.IsExpirationValid && !OcoOrder2Vm.IsVolumeHasError && OcoOrder2Vm.PendingPriceState == PendingPriceState.Valid
            && (OcoOrder1Vm.PendingTypeState == PendingPriceState.Valid) && (OcoOrder2Vm.PendingTypeState == PendingPriceState.Valid)
            && OcoOrder1Vm.IsOrderSideValid && OcoOrder2Vm.IsOrderSideValid && OcoOrder1Vm.IsSlippageValid && OcoOrder2Vm.IsSlippageValid;

        /// <summary>
        /// Example: a volume error together with a past expiry shows only invalidVolume1, the first
        /// check in the chain.
        /// </summary>
        public string PlaceOcoTooltip
        {
            get
            {
                if (IsPlaceOcoEnabled)
                    return null;

                // The checks run in priority order, and only the first failing reason is shown.
                // The price message is the fallback once all others pass.
                if (OcoOrder1Vm.IsVolumeHasError || OcoOrder1Vm.IsIcebergVolumeHasError || OcoOrder2Vm.IsIcebergVolumeHasError || OcoOrder2Vm.IsVolumeHasError)
                    return LocalizeDictionary.GetLocalizedString("Strings", "invalidVolume1");

                if (!OcoOrder1Vm.IsExpirationValid || !OcoOrder2Vm.IsExpirationValid)
                    return LocalizeDictionary.GetLocalizedString("Strings", "invalidExpiration");

                if (!OcoOrder1Vm.IsOrderSideValid || !OcoOrder2Vm.IsOrderSideValid)
                    return LocalizeDictionary.GetLocalizedString("Strings", "invalidOrderSide");

                if (OcoOrder1Vm.PendingTypeState != PendingPriceState.Valid || OcoOrder2Vm.PendingTypeState != PendingPriceState.Valid)
                    return LocalizeDictionary.GetLocalizedString("Strings", "invalidPendingType");

                if (!OcoOrder1Vm.IsSlippageValid || !OcoOrder2Vm.IsSlippageValid)
                    return LocalizeDictionary.GetLocalizedString("Strings", "invalidSlippage");

                return LocalizeDictionary.GetLocalizedString("Strings", "specifyOrderPrice");
            }
        }

        /// <summary>
        /// Both legs always trade the same symbol.
        /// </summary>
        internal void UpdateOcoSymbol(Symbol symbol)
        {
            OcoOrder1Vm.Symbol = symbol;
            OcoOrder2Vm.Symbol = symbol;
        }

        /// <summary>
        /// Both legs get the same volume presets and reset flags, so they start from identical
        /// volume state.
        /// </summary>
        internal void UpdateOcoVolumesBySymbol(Symbol symbol, decimal[] arrVolume, decimal volume, decimal[] arrIcebergVolume, bool resetValue, bool resetIcebergValue)
        {
            OcoOrder1Vm.InitVolumeBySymbol(symbol, arrVolume, volume, arrIcebergVolume, resetValue, resetIcebergValue);
            OcoOrder2Vm.InitVolumeBySymbol(symbol, arrVolume, volume, arrIcebergVolume, resetValue, resetIcebergValue);
        }

        /// <summary>
        /// The slippage type comes from config and is applied to both legs.
        /// </summary>
        internal void InitializeOcoSlippageControls()
        {
            OcoOrder1Vm.InitializeSlippageControl(Config.Instance.Trading.SlippageType);
            OcoOrder2Vm.InitializeSlippageControl(Config.Instance.Trading.SlippageType);
        }

        public OcoOrderEditorViewModel OtaOrder1Vm { get; set; }
        public OcoOrderEditorViewModel OtaOrder2Vm { get; set; }

        public DelegateCommand PlaceOtaCmd { get; set; }

        public DelegateCommand PlaceOtaDblClickCmd { get; set; }

        private void OnPlaceOta()
        {
            PlaceOtaClick(true);
        }

        private void OnPlaceOtaDblClick()
        {
            PlaceOtaClick(false, true);
        }

        /// <summary>
        /// Same gesture rule as the other place helpers. When blocked, both legs recheck expiry
        /// before the tooltip is raised.
        /// </summary>
        private void PlaceOtaClick(bool isOneClick = false, bool isDoubleClick = false)
        {
            if (IsPlaceOtaEnabled)
            {
                if ((Config.OneClickTrading == OneClickTradingModes.oneClickTrading && isOneClick)
                    || (Config.OneClickTrading == OneClickTradingModes.doubleClickTrading && isDoubleClick)
                    || Config.OneClickTrading == OneClickTradingModes.confirmTradeRequest)
                {
                    _dm.OnPlaceOta();
                }
            }
            else
            {
                RaisePropertyChanged(nameof(IsPlaceOtaEnabled));
                OtaOrder1Vm.UpdateExpirationValidity();
                OtaOrder2Vm.UpdateExpirationValidity();
            }
            RaisePropertyChanged(nameof(PlaceOtaTooltip));
        }

        private void OtaOrder_OnDataChanged()
        {

            // Each leg is judged on its own. Unlike OCO, no rule links the two legs' prices or
            // sides. The equality check before the volume copy means a second pass through this
            // handler finds equal volumes and copies nothing.
            OtaOrder1Vm.PendingPriceState = OtaOrder1Vm.PendingPriceValue > 0 && OtaOrder1Vm.IsPendingPriceInMinMaxRange ? PendingPriceState.Valid : PendingPriceState.Invalid;
            OtaOrder2Vm.PendingPriceState = OtaOrder2Vm.PendingPriceValue > 0 && OtaOrder2Vm.IsPendingPriceInMinMaxRange ? PendingPriceState.Valid : PendingPriceState.Invalid;

            RaisePropertyChanged(nameof(IsPlaceOtaEnabled));
            RaisePropertyChanged(nameof(PlaceOtaTooltip));

            OtaDataChanged?.Invoke();

            // Keeps the second OTA leg's volume equal to the first. Its own volume editor is
            // disabled in the constructor, so the first leg drives it. This runs after
            // OtaDataChanged, so listeners see the volume from before the copy.
            if (OtaOrder2Vm.OrderVolumeVM.VolumeStr != OtaOrder1Vm.OrderVolumeVM.VolumeStr)
                OtaOrder2Vm.OrderVolumeVM.VolumeStr = OtaOrder1Vm.OrderVolumeVM.VolumeStr;
        }

        private void OtaOrder_OnOrderAvailableBalanceClick()
        {
            OtaAvailableBalanceClick?.Invoke();
        }

        /// <summary>
        /// The second leg skips the price check when it is a market order. The balance check
        /// applies only to the first leg and only on cash accounts.
        /// </summary>
        public bool IsPlaceOtaEnabled => OtaOrder1Vm.IsExpirationValid && !OtaOrder1Vm.IsVolumeHasError && OtaOrder1Vm.PendingPriceState == PendingPriceState.Valid && !OtaOrder1Vm.IsIcebergVolumeHasError 
            && !OtaOrder2Vm.IsIcebergVolumeHasError && (OtaOrder2Vm.PendingPriceState == PendingPriceState.Valid || OtaOrder2Vm.OrderType == OrderType.Market)
            && OtaOrder1Vm.IsSlippageValid && OtaOrder2Vm.IsSlippageValid && !(OtaOrder1Vm.AvailableBalanceState == AvailableBalanceState.NotEnoughMoney && _dm.IsCashAccount);

        /// <summary>
        /// Checks run in priority order like the OCO tooltip. The fallback asks for a price.
        /// </summary>
        public string PlaceOtaTooltip
        {
            get
            {
                if (IsPlaceOtaEnabled)
                    return null;

                if (OtaOrder1Vm.IsVolumeHasError || OtaOrder1Vm.IsIcebergVolumeHasError || OtaOrder2Vm.IsIcebergVolumeHasError || OtaOrder2Vm.IsVolumeHasError)
                    return LocalizeDictionary.GetLocalizedString("Strings", "invalidVolume1");

                // Only the first leg's expiry is checked, matching IsPlaceOtaEnabled, since the
                // second leg hides its expiry.
                if (!OtaOrder1Vm .IsExpirationValid)
                    return LocalizeDictionary.GetLocalizedString("Strings", "invalidExpiration");

                if (!OtaOrder1Vm.IsSlippageValid || !OtaOrder2Vm.IsSlippageValid)
                    return LocalizeDictionary.GetLocalizedString("Strings", "invalidSlippage");

                if (OtaOrder1Vm.AvailableBalanceState == AvailableBalanceState.NotEnoughMoney && _dm.IsCashAccount)
                    return LocalizeDictionary.GetLocalizedString("Strings", "noMoneyOrNoAsset");

                return LocalizeDictionary.GetLocalizedString("Strings", "specifyOrderPrice");
            }
        }

        internal void UpdateOtaSymbol(Symbol symbol)
        {
            OtaOrder1Vm.Symbol = symbol;
            OtaOrder2Vm.Symbol = symbol;
        }

        internal void UpdateOtaVolumesBySymbol(Symbol symbol, decimal[] arrVolume, decimal volume, decimal[] arrIcebergVolume, bool resetValue, bool resetIcebergValue)
        {
            OtaOrder1Vm.InitVolumeBySymbol(symbol, arrVolume, volume, arrIcebergVolume, resetValue, resetIcebergValue);
            OtaOrder2Vm.InitVolumeBySymbol(symbol, arrVolume, volume, arrIcebergVolume, resetValue, resetIcebergValue);
        }

        internal void InitializeOtaSlippageControls()
        {
            OtaOrder1Vm.InitializeSlippageControl(Config.Instance.Trading.SlippageType);
            OtaOrder2Vm.InitializeSlippageControl(Config.Instance.Trading.SlippageType);
        }

        public LadderOrderEditorViewModel LadderOrderVm { get; set; }

        public DelegateCommand PlaceLadderCmd { get; set; }

        public DelegateCommand PlaceLadderDblClickCmd { get; set; }

        private void OnPlaceLadder()
        {
            PlaceLadderClick(true);
        }

        private void OnPlaceLadderDblClick()
        {
            PlaceLadderClick(false, true);
        }

        /// <summary>
        /// Same gesture rule as the other place helpers. When blocked, only the single ladder
        /// editor rechecks its expiry.
        /// </summary>
        private void PlaceLadderClick(bool isOneClick = false, bool isDoubleClick = false)
        {
            if (IsPlaceLadderEnabled)
            {
                if ((Config.OneClickTrading == OneClickTradingModes.oneClickTrading && isOneClick)
                    || (Config.OneClickTrading == OneClickTradingModes.doubleClickTrading && isDoubleClick)
                    || Config.OneClickTrading == OneClickTradingModes.confirmTradeRequest)
                {
                    _dm.OnPlaceLadder();
                }
            }
            else
            {
                RaisePropertyChanged(nameof(IsPlaceLadderEnabled));
                LadderOrderVm.UpdateExpirationValidity();
            }
            RaisePropertyChanged(nameof(PlaceLadderTooltip));
        }

        /// <summary>
        /// Each price is valid when above zero and within its own min/max range. Example: a first
        /// price of 0 marks FirstPriceState invalid, while a last price inside its range stays
        /// valid.
        /// </summary>
        private void LadderOrder_OnDataChanged()
        {
            if (LadderOrderVm.FirstPriceValue > 0 && LadderOrderVm.IsFirstPriceInMinMaxRange)
            {
                LadderOrderVm.FirstPriceState = PendingPriceState.Valid;
            }
            else
            {
                LadderOrderVm.FirstPriceState = PendingPriceState.Invalid;
            }
            if (LadderOrderVm.LastPriceValue > 0 && LadderOrderVm.IsLastPriceInMinMaxRange)
            {
                LadderOrderVm.LastPriceState = PendingPriceState.Valid;
            }
            else
            {
                LadderOrderVm.LastPriceState = PendingPriceState.Invalid;
            }

            RaisePropertyChanged(nameof(IsPlaceLadderEnabled));
            RaisePropertyChanged(nameof(PlaceLadderTooltip));

            LadderDataChanged?.Invoke();
        }

        /// <summary>
        /// The price states come from LadderOrder_OnDataChanged. Volume, scaled size, order count
        /// and expiry are read live from the editor.
        /// </summary>
        public bool IsPlaceLadderEnabled => LadderOrderVm.FirstPriceState == PendingPriceState.Valid && LadderOrderVm.LastPriceState == PendingPriceState.Valid && !LadderOrderVm.IsVolumeHasError &&
            LadderOrderVm.IsVolumeScaledSizeInMinMaxRange && LadderOrderVm.IsNumberOfOrdersInMinMaxRange && LadderOrderVm.IsExpirationValid;

        public string PlaceLadderTooltip
        {
            get
            {
                if (IsPlaceLadderEnabled)
                    return null;

                if (LadderOrderVm.FirstPriceState != PendingPriceState.Valid || LadderOrderVm.LastPriceState != PendingPriceState.Valid)
                    return LocalizeDictionary.GetLocalizedString("Strings", "invalidPrice");

                if (LadderOrderVm.IsVolumeHasError)
                    return LocalizeDictionary.GetLocalizedString("Strings", "invalidVolume1");

                if (!LadderOrderVm.IsVolumeScaledSizeInMinMaxRange)
                    return LocalizeDictionary.GetLocalizedString("Strings", "invalidVolumeScaledSize");

                if (!LadderOrderVm.IsNumberOfOrdersInMinMaxRange)
                    return LocalizeDictionary.GetLocalizedString("Strings", "invalidNumberOfOrders");

                if (!LadderOrderVm.IsExpirationValid)
                    return LocalizeDictionary.GetLocalizedString("Strings", "invalidExpiration");

                // Null when every listed check passes but the button stays disabled.
                return null;
            }
        }

        internal void UpdateLadderSymbol(Symbol symbol)
        {
            LadderOrderVm.Symbol = symbol;
        }

        /// <summary>
        /// The scaled size is recalculated after the volumes are set up for the new symbol.
        /// </summary>
        internal void UpdateLadderVolumesBySymbol(Symbol symbol, decimal[] arrVolume, decimal volume, decimal[] arrIcebergVolume, bool resetValue, bool resetIcebergValue)
        {
            LadderOrderVm.InitVolumeBySymbol(symbol, arrVolume, volume, arrIcebergVolume, resetValue, resetIcebergValue);
            LadderOrderVm.UpdateVolumeScaledSize();
        }

        public ObdOrderEditorViewModel ObdOrderVm { get; set; }

        public DelegateCommand PlaceObdCmd { get; set; }

        public DelegateCommand PlaceObdDblClickCmd { get; set; }

        private void OnPlaceObd()
        {
            PlaceObdClick(true);
        }

        private void OnPlaceObdDblClick()
        {
            PlaceObdClick(false, true);
        }

        private void PlaceObdClick(bool isOneClick = false, bool isDoubleClick = false)
        {
            if (IsPlaceObdEnabled)
            {
                if ((Config.OneClickTrading == OneClickTradingModes.oneClickTrading && isOneClick)
                    || (Config.OneClickTrading == OneClickTradingModes.doubleClickTrading && isDoubleClick)
                    || Config.OneClickTrading == OneClickTradingModes.confirmTradeRequest)
                {
                    _dm.OnPlaceObd();
                }
            }
            else
            {
                RaisePropertyChanged(nameof(IsPlaceObdEnabled));
                ObdOrderVm.UpdateExpirationValidity();
            }
            RaisePropertyChanged(nameof(PlaceObdTooltip));
        }

        /// <summary>
        /// Only the price state is recalculated. The other conditions in IsPlaceObdEnabled are read
        /// live from the editor.
        /// </summary>
        private void ObdOrder_OnDataChanged()
        {

            ObdOrderVm.PendingPriceState = ObdOrderVm.PendingPriceValue > 0 && ObdOrderVm.IsPendingPriceInMinMaxRange ? PendingPriceState.Valid : PendingPriceState.Invalid;

            RaisePropertyChanged(nameof(IsPlaceObdEnabled));
            RaisePropertyChanged(nameof(PlaceObdTooltip));

            ObdDataChanged?.Invoke();
        }

        private void ObdOrder_OnOrderAvailableBalanceClick()
        {
            ObdAvailableBalanceClick?.Invoke();
        }

        private void ObdOrder_OrderTypeChanged()
        {
            ObdOrderTypeChanged?.Invoke();
        }

        /// <summary>
        /// A price error is ignored for a market OBD order. Iceberg volume errors appear in the
        /// tooltip but do not block placing.
        /// </summary>
        public bool IsPlaceObdEnabled => ObdOrderVm.IsOpenAtTimeValid && ObdOrderVm.IsExpirationValid && !ObdOrderVm.IsVolumeHasError &&
            (ObdOrderVm.PendingPriceState == PendingPriceState.Valid || ObdOrderVm.IsMarketOrder) && ObdOrderVm.IsSlippageValid &&
            ObdOrderVm.IsSlTpValid;

        /// <summary>
        /// Open-at-time is reported first, ahead of volume, expiry, slippage and balance.
        /// </summary>
        public string PlaceObdTooltip
        {
            get
            {
                if (IsPlaceObdEnabled)
                    return null;

                if (!ObdOrderVm.IsOpenAtTimeValid)
                    return LocalizeDictionary.GetLocalizedString("Strings", "openAtTimeIsIncorrect");

                if (ObdOrderVm.IsVolumeHasError || ObdOrderVm.IsIcebergVolumeHasError)
                    return LocalizeDictionary.GetLocalizedString("Strings", "invalidVolume1");

                if (!ObdOrderVm.IsExpirationValid)
                    return LocalizeDictionary.GetLocalizedString("Strings", "invalidExpiration");

                if (!ObdOrderVm.IsSlippageValid)
                    return LocalizeDictionary.GetLocalizedString("Strings", "invalidSlippage");

                if (ObdOrderVm.AvailableBalanceState == AvailableBalanceState.NotEnoughMoney && _dm.IsCashAccount)
                    return LocalizeDictionary.GetLocalizedString("Strings", "noMoneyOrNoAsset");

                // Market orders can reach here with no reason left, so the tooltip is null for
                // them.
                if (ObdOrderVm.IsLimitOrder || ObdOrderVm.IsStopOrder)
                    return LocalizeDictionary.GetLocalizedString("Strings", "specifyOrderPrice");
                return null;
            }
        }

        internal void UpdateObdSymbol(Symbol symbol)
        {
            ObdOrderVm.Symbol = symbol;
        }

        internal void UpdateObdVolumesBySymbol(Symbol symbol, decimal[] arrVolume, decimal volume, decimal[] arrIcebergVolume, bool resetValue, bool resetIcebergValue)
        {
            ObdOrderVm.InitVolumeBySymbol(symbol, arrVolume, volume, arrIcebergVolume, resetValue, resetIcebergValue);
        }

        internal void InitializeObdSlippageControls()
        {
            ObdOrderVm.InitializeSlippageControl(Config.Instance.Trading.SlippageType);
        }

        /// <summary>
        /// Only the OBD editor is handled here. isInit forces a full reset even when the stop level
        /// type is unchanged.
        /// </summary>
        internal void UpdateStrategyStopLevelControls(Symbol symbol, AccountState accountState, Brush tpBackgroundInProfit, Brush slBackgroundInProfit, bool isInit)
        {
            // The editors are reset only when the stop level type actually changes, or on first
            // initialisation, so values the user typed survive unrelated updates.
            if (UpdateStopLevelType(ObdOrderVm) || isInit)
                InitializeStrategyStopLevelControl(symbol, accountState, ObdOrderVm, tpBackgroundInProfit, slBackgroundInProfit);
        }

        /// <summary>
        /// Returns whether the type changed. The SL/TP notice is refreshed either way, since it may
        /// depend on more than the type.
        /// </summary>
        private bool UpdateStopLevelType(OcoOrderEditorViewModel vm)
        {
            // A contingent market order has no fixed price, so its SL/TP editor is forced to
            // prices and does not follow the configured stop level type.
            var stopLevelType = vm.IsContingentOrder && vm.IsMarketOrder ? StopLevelType.InPrice : Config.Instance.Trading.StopLevelType;
            if (vm.FormStopLevelType != stopLevelType)
            {
                vm.FormStopLevelType = stopLevelType;
                vm.UpdateIsSlTpInPriceNoticeVisible();
                return true;
            }
            else
            {
                vm.UpdateIsSlTpInPriceNoticeVisible();
                return false;
            }
        }

        /// <summary>
        /// All three modes reset both values to zero with a range of 0 to 1,000,000,000. They
        /// differ in step, display mask and background. Any other type leaves the editor unchanged.
        /// </summary>
        private void InitializeStrategyStopLevelControl(Symbol symbol, AccountState accountState, OcoOrderEditorViewModel vm, Brush tpBackgroundInProfit, Brush slBackgroundInProfit)
        {
            switch (vm.FormStopLevelType)
            {
                case StopLevelType.InPrice:
                    vm.TpBackground = null;
                    vm.SlBackground = null;
                    vm.TakeProfitMinValue = vm.StopLossMinValue = 0;
                    vm.TakeProfitMaxValue = vm.StopLossMaxValue = 1000000000;
                    // The step is one unit of the symbol's last decimal. Example: precision 5
                    // gives 1/10^5 = 0.00001 and mask "F5".
                    vm.TakeProfitIncrement = vm.StopLossIncrement = 1 / (decimal)Math.Pow(10, symbol.Precision);
                    vm.TakeProfitMask = vm.StopLossMask = "F" + symbol.Precision;
                    vm.TakeProfitValue = vm.StopLossValue = 0;
                    break;
                case StopLevelType.InPoints:
                    vm.TpBackground = null;
                    vm.SlBackground = null;
                    vm.TakeProfitMinValue = vm.StopLossMinValue = 0;
                    vm.TakeProfitMaxValue = vm.StopLossMaxValue = 1000000000;
                    vm.TakeProfitIncrement = vm.StopLossIncrement = 1;
                    vm.TakeProfitMask = vm.StopLossMask = "F0";
                    vm.TakeProfitValue = vm.StopLossValue = 0;
                    break;
                case StopLevelType.InProfit:
                    vm.TpBackground = tpBackgroundInProfit;
                    vm.SlBackground = slBackgroundInProfit;
                    vm.TakeProfitMinValue = vm.StopLossMinValue = 0;
                    vm.TakeProfitMaxValue = vm.StopLossMaxValue = 1000000000;
                    vm.TakeProfitIncrement = vm.StopLossIncrement = 1;
                    vm.TakeProfitValue = vm.StopLossValue = 0;
                    if (accountState != null)
                    {
                        // Example: a deposit currency precision of 2 gives the mask "F2", so
                        // profit levels show two decimals.
                        vm.TakeProfitMask = vm.StopLossMask = "F" + accountState.DepoCurrencyPrecision;
                    }
                    else
                    {
                        // Without account state the currency precision is unknown, so whole units
                        // are shown.
                        vm.TakeProfitMask = vm.StopLossMask = "F0";
                    }
                    break;
            }
        }

        internal void SetStrategySlTpBackGrounds(Brush tpBackgroundInProfit, Brush slBackgroundInProfit)
        {
            SetStrategySlTpBackGround(ObdOrderVm, tpBackgroundInProfit, slBackgroundInProfit);
        }

        /// <summary>
        /// Applies only the two backgrounds. Range, step and mask stay as
        /// InitializeStrategyStopLevelControl set them.
        /// </summary>
        private void SetStrategySlTpBackGround(OcoOrderEditorViewModel vm, Brush tpBackgroundInProfit, Brush slBackgroundInProfit)
        {
            // Profit backgrounds are applied only in currency mode. In the other modes the
            // backgrounds are not touched here.
            if (Config.Instance.Trading.StopLevelType == StopLevelType.InProfit)
            {
                vm.TpBackground = tpBackgroundInProfit;
                vm.SlBackground = slBackgroundInProfit;
            }
        }

        #endregion Strategies
    }
}
