/*
 * Backs one order leg in a modeless new-order editor. It holds the side, the order type (market,
 * limit or stop), the pending price, the volume and iceberg volume, the slippage, the expiration,
 * the comment, the locked/available balance texts and the stop-loss/take-profit spin bounds, and
 * it raises change notifications for binding. Most edits end in OnDataChanged, which re-raises
 * IsExpirationValid and fires DataChanged so the owner can re-check the whole form. TickUpdated
 * stores the latest quote under _locker, and the spin commands use that quote to seed empty
 * prices. The Symbol setter and InitVolumeBySymbol prepare price, slippage and volume limits for a
 * symbol, and ToNewOrderRequest then turns the current state into a NewOrderRequest.
 */
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Media;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Requests;
using ZalraVo.Terminal.ControlsLibrary.ComboBoxVolume.Interfaces;
using ZalraVo.Terminal.ControlsLibrary.ComboBoxVolume.ViewModels;
using ZalraVo.Terminal.DataModel;
using ZalraVo.Terminal.DataModel.Components.Validation;
using ZalraVo.Terminal.DataModel.Extensions;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Misc;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Misc.Validators;
using ZalraVo.Terminal.PagesCollection.ModelessNewOrder.Views;
using ZalraVo.Terminal.PagesCollection.OrderDialog;
using ZalraVo.Terminal.PagesCollection.Shared;
using ZalraVo.Terminal.Settings;
using ZalraVo.Terminal.Settings.Configs;
using Configs = ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.PagesCollection.ModelessNewOrder.ViewModels
{
    /// <summary>
    /// Implements IDataErrorInfo so that WPF binding validation of PendingPriceValue and
    /// SlippageValue goes through the indexer near the end of the class. That indexer also updates
    /// the range flags read by IsSlippageValid and IsPendingPriceInMinMaxRange.
    /// </summary>
    public class OcoOrderEditorViewModel : ZalraVo.Terminal.Misc.ViewModels.ViewModelBase, IDataErrorInfo
    {
        #region members.

        /// <summary>
        /// TickUpdated takes this lock to replace _lastTick. OnPendingPriceSpinCommand takes it
        /// while copying bid or ask prices out of the tick.
        /// </summary>
        public object _locker = new object();

        /// <summary>
        /// Upper bound of the pending price spin range. When no symbol is set, its negation is also
        /// the lower bound.
        /// </summary>
        private const decimal MaxSpinValue = 1000000000;

        /// <summary>
        /// Null until the first TickUpdated call. While it is null, the pending price spin does
        /// nothing, and the SL/TP spins mark the spin event as handled.
        /// </summary>
        private FeedTick _lastTick;

        #region Visibility fields
        private bool _isTopHorizontalLineVisible;
        private bool _isBottomHorizontalLineVisible;
        private bool _isExpirationVisible;
        private bool _isLockedAvailableBalanceVisible;
        private bool _isSlTpVisible;
        #endregion
        #region Order editor fields

        private bool _isPendingOrderBuy;
        /// <summary>
        /// Starts true so the side is treated as valid until the owner says otherwise.
        /// </summary>
        private bool _isOrderSideValid = true;
        private bool _isMarketOrderAvailable;
        /// <summary>
        /// Built lazily by OrderTypeList and set back to null when IsMarketOrderAvailable changes,
        /// so the next read rebuilds the list with or without the market entry.
        /// </summary>
        private List<string> _orderTypeList;
        private string _selectedOrderType;

        /// <summary>
        /// Kept apart from _pendingPriceState. Nothing in this class links the two values.
        /// </summary>
        private PendingPriceState _pendingTypeState;
        private bool _isExpirationTimeEnabled;
        private DateTime? _expirationTime;
        private string _commentStr;

        private DelegateCommand<object> _pendingPriceSpinCommand;
        #endregion

        #region Volume fields

        public VolumeComboBoxModel OrderVolumeMdl { get; set; }
        public VolumeComboBoxViewModel OrderVolumeVM { get; set; }
        public VolumeToolTipViewModel VolumeToolTipViewModel { get; set; }

        #endregion

        #region Pending Order Parameters.

        private Symbol _symbol;
        private decimal _pendingPriceValue;
        private decimal _pendingPriceMinValue;
        private decimal _pendingPriceMaxValue;
        private decimal _pendingPriceIncrement;
        private string _pendingPriceMask;

        /// <summary>
        /// Starts as Valid. It changes only when the PendingPriceState setter is called from
        /// outside.
        /// </summary>
        private PendingPriceState _pendingPriceState = PendingPriceState.Valid;

        #endregion

        #region Iceberg Parameters.

        /// <summary>
        /// Hidden and iceberg modes exclude each other. Each setter clears the other field
        /// directly, so the other setter does not run.
        /// </summary>
        private bool _isHidden;
        public bool _isIceberg;

        #endregion

        #region SlippageControl Parameters.

        private ISlippageControlProfile _slippageControlMdl;
        private decimal _slippageValue;
        private decimal _slippageMinValue;
        private decimal _slippageMaxValue;
        private decimal _slippageIncrement;
        private string _slippageMask;

        #endregion

        #region Locked Volume And Available Balance Parameters
        private decimal _availableBalanceValue;
        private string _orderLockedStr = string.Empty;
        private string _availableBalanceStr = string.Empty;
        private AvailableBalanceState _availableBalanceState;
        private DelegateCommand _orderAvailableBalanceClickCmd;
        #endregion Locked Volume And Available Balance Parameters

        #region SL&TP fields
        private Brush _tpBackground;
        private Brush _slBackground;

        private decimal _stopLossMinValue;
        private decimal _stopLossMaxValue;
        private decimal _stopLossIncrement;
        private string _stopLossMask;
        private decimal _stopLossValue;
        private decimal _takeProfitMinValue;
        private decimal _takeProfitMaxValue;
        private decimal _takeProfitIncrement;
        private string _takeProfitMask;
        private decimal _takeProfitValue;
        private List<ToolTipRow> _stopLossToolTipRows;
        private List<ToolTipRow> _takeProfitToolTipRows;

        private DelegateCommand<object> _stopLossSpinCommand;
        private DelegateCommand<object> _takeProfitSpinCommand;
        /// <summary>
        /// These two flags are set from outside and feed IsSlTpValid.
        /// </summary>
        private bool _slHasError;
        private bool _tpHasError;
        #endregion

        #endregion members.

        #region Initialize children ViewModels - begin.

        /// <summary>
        /// DataChanged fires from OnDataChanged and from the SL/TP error setters.
        /// OrderAvailableBalanceClick fires from its command. OrderTypeChanged fires last, after a
        /// change of SelectedOrderType.
        /// </summary>
        public event Action DataChanged;
        public event Action OrderAvailableBalanceClick;
        public event Action OrderTypeChanged;

        /// <summary>
        /// The visibility defaults show both separator lines and the expiration. They hide the
        /// locked/available balance row and the SL/TP row.
        /// </summary>
        public OcoOrderEditorViewModel()
        {
            _isTopHorizontalLineVisible = true;
            _isBottomHorizontalLineVisible = true;
            _isExpirationVisible = true;
            _isLockedAvailableBalanceVisible = false;
            _isSlTpVisible = false;
            // Goes through the SelectedOrderType setter. At this point SlippageControlMdl is still
            // null, so the IsDefaultSlippageForStop assignment inside that setter changes nothing,
            // and DataChanged has no subscribers yet.
            IsLimitOrder = true;

            // Both volume models start on Symbol.Default. Real limits arrive later through
            // InitVolumeBySymbol.
            OrderVolumeMdl = new VolumeComboBoxModel(Symbol.Default);
            OrderVolumeVM = new VolumeComboBoxViewModel(OrderVolumeMdl);
            IcebergVolumeMdl = new VolumeComboBoxModel(Symbol.Default);
            IcebergVolumeVM = new VolumeComboBoxViewModel(IcebergVolumeMdl);

            // Must come after both volume models exist, because it attaches handlers to their
            // events.
            SubscribeToEvents();

            _pendingPriceSpinCommand = new DelegateCommand<object>(OnPendingPriceSpinCommand);
            _orderAvailableBalanceClickCmd = new DelegateCommand(OnOrderAvailableBalanceClickCmd);

            _stopLossSpinCommand = new DelegateCommand<object>(OnStopLossSpinCommand);
            _takeProfitSpinCommand = new DelegateCommand<object>(OnTakeProfitSpinCommand);

            // Slippage bounds come from the global trading slippage type, not from the symbol. A
            // later Symbol assignment replaces only the slippage profile.
            InitializeSlippageControl(Configs.Config.Instance.Trading.SlippageType);
        }

        /// <summary>
        /// Only detaches the volume model handlers. After Reset, volume edits no longer reach
        /// OrderVolumeVM or DataChanged.
        /// </summary>
        public virtual void Reset()
        {
            UnsubscribeOfEvents();
        }

        private void SubscribeToEvents()
        {
            OrderVolumeMdl.VolumeChanged += OnVolumeChanged;
            OrderVolumeMdl.ArVolumeChanged += OrderVolumeMdlOnArVolumeChanged;
            OrderVolumeMdl.IsVolumeHasErrorChanged += OrderVolumeMdlOnIsVolumeHasErrorChanged;
            IcebergVolumeMdl.VolumeChanged += OnIcebergVolumeChanged;
            IcebergVolumeMdl.ArVolumeChanged += IcebergVolumeMdlOnArVolumeChanged;
            IcebergVolumeMdl.IsVolumeHasErrorChanged += IcebergVolumeMdlOnIsVolumeHasErrorChanged;
        }

        private void UnsubscribeOfEvents()
        {
            OrderVolumeMdl.VolumeChanged -= OnVolumeChanged;
            OrderVolumeMdl.ArVolumeChanged -= OrderVolumeMdlOnArVolumeChanged;
            OrderVolumeMdl.IsVolumeHasErrorChanged -= OrderVolumeMdlOnIsVolumeHasErrorChanged;
            IcebergVolumeMdl.VolumeChanged -= OnIcebergVolumeChanged;
            IcebergVolumeMdl.ArVolumeChanged -= IcebergVolumeMdlOnArVolumeChanged;
            IcebergVolumeMdl.IsVolumeHasErrorChanged -= IcebergVolumeMdlOnIsVolumeHasErrorChanged;
        }

        /// <summary>
        /// May be called from the feed side. Only the reference swap is locked.
        /// </summary>
        public void TickUpdated(FeedTick lastTick)
        {
            lock (_locker)
            {
                _lastTick = lastTick;
            }
        }

        /// <summary>
        /// Expiration validity depends on the current clock, so it is re-raised on every data
        /// change. Without that it would only refresh when ExpirationTime itself changes.
        /// </summary>
        protected void OnDataChanged()
        {
            RaisePropertyChanged(() => IsExpirationValid);
            DataChanged?.Invoke();
        }

        /// <summary>
        /// Refreshes the displayed volume from the model and then notifies the owner.
        /// </summary>
        private void OnVolumeChanged(decimal value)
        {
            OrderVolumeVM.UpdateVolume();
            OnDataChanged();
        }

        /// <summary>
        /// The allowed-volume list changed, so the combo box items are rebuilt before the owner is
        /// notified.
        /// </summary>
        private void OrderVolumeMdlOnArVolumeChanged()
        {
            OrderVolumeVM.UpdateVolumes();
            OnDataChanged();
        }


        private void OrderVolumeMdlOnIsVolumeHasErrorChanged()
        {
            OnDataChanged();
        }

        internal bool IsContingentOrder { get; set; }

        #endregion Initialize children ViewModels - end.

        #region Visibility properties - begin.

        public bool IsTopHorizontalLineVisible
        {
            get => _isTopHorizontalLineVisible;
            set
            {
                if (_isTopHorizontalLineVisible != value)
                {
                    _isTopHorizontalLineVisible = value;
                    RaisePropertyChanged(() => IsTopHorizontalLineVisible);
                }
            }
        }

        public bool IsBottomHorizontalLineVisible
        {
            get => _isBottomHorizontalLineVisible;
            set
            {
                if (_isBottomHorizontalLineVisible != value)
                {
                    _isBottomHorizontalLineVisible = value;
                    RaisePropertyChanged(() => IsBottomHorizontalLineVisible);
                }
            }
        }

        public bool IsExpirationVisible
        {
            get => _isExpirationVisible;
            set
            {
                if (_isExpirationVisible != value)
                {
                    _isExpirationVisible = value;
                    RaisePropertyChanged(() => IsExpirationVisible);
                    RaisePropertyChanged(() => IsExpirationGridVisible);
                }
            }
        }

        /// <summary>
        /// Expiration is never shown for market orders, even when IsExpirationVisible is true.
        /// </summary>
        public bool IsExpirationGridVisible => IsExpirationVisible && (IsLimitOrder || IsStopOrder);

        public bool IsLockedAvailableBalanceVisible
        {
            // The stored flag is combined with the current order type, so a market order hides the
            // row whatever was set.
            get => _isLockedAvailableBalanceVisible && (IsLimitOrder || IsStopOrder);
            set
            {
                if (_isLockedAvailableBalanceVisible != value)
                {
                    _isLockedAvailableBalanceVisible = value;
                    RaisePropertyChanged(() => IsLockedAvailableBalanceVisible);
                }
            }
        }

        public bool IsSlTpVisible
        {
            get => _isSlTpVisible;
            set
            {
                if (_isSlTpVisible != value)
                {
                    _isSlTpVisible = value;
                    RaisePropertyChanged(() => IsSlTpVisible);
                }
            }
        }

        #endregion Visibility properties - end.

        #region Order editor properties - begin.

        public bool IsVolumeHasError => OrderVolumeVM.IsVolumeHasError;

        public bool IsPendingOrderBuy
        {
            get => _isPendingOrderBuy;
            set
            {
                if (_isPendingOrderBuy != value)
                {
                    _isPendingOrderBuy = value;
                    RaisePropertyChanged(() => IsPendingOrderBuy);
                    // A side change notifies the owner so it can recompute checks that depend on
                    // the side.
                    OnDataChanged();
                }
            }
        }

        /// <summary>
        /// Maps the boolean to the request side: true gives Buy, false gives Sell.
        /// </summary>
        internal OrderSide OrderSide => IsPendingOrderBuy ? OrderSide.Buy : OrderSide.Sell;

        public bool IsOrderSideValid
        {
            get => _isOrderSideValid;
            set
            {
                if (_isOrderSideValid != value)
                {
                    _isOrderSideValid = value;
                    RaisePropertyChanged(() => IsOrderSideValid);
                }
            }
        }

        public bool IsMarketOrderAvailable
        {
            get => _isMarketOrderAvailable;
            set
            {
                if (_isMarketOrderAvailable != value)
                {
                    _isMarketOrderAvailable = value;
                    _orderTypeList = null;
                    RaisePropertyChanged(() => IsMarketOrderAvailable);
                    // Raised so bound lists re-read the property, which rebuilds the cached list.
                    RaisePropertyChanged(() => OrderTypeList);
                }
            }
        }

        public List<string> OrderTypeList
        {
            get
            {
                if (_orderTypeList == null)
                {
                    _orderTypeList = CreateOrderTypeList();
                }

                return _orderTypeList;
            }
        }

        /// <summary>
        /// Entries are DescriptionAttribute texts in the order Market (only when available), Limit,
        /// Stop. SelectedOrderType stores these same texts, and IsMarketOrder, IsLimitOrder,
        /// IsStopOrder and OrderType compare against them.
        /// </summary>
        private List<string> CreateOrderTypeList()
        {
            var orderTypes = new List<string>();

            if (IsMarketOrderAvailable)
            {
                orderTypes.Add(OrderType.Market.GetAttributeOfType<DescriptionAttribute>().Description);
            }

            orderTypes.Add(OrderType.Limit.GetAttributeOfType<DescriptionAttribute>().Description);
            orderTypes.Add(OrderType.Stop.GetAttributeOfType<DescriptionAttribute>().Description);

            return orderTypes;
        }

        public string SelectedOrderType
        {
            get => _selectedOrderType;
            set
            {
                if (_selectedOrderType != value)
                {
                    _selectedOrderType = value;

                    // Every type change switches slippage back to the symbol default. Through the
                    // IsDefaultSlippageForStop setter, this recomputes SlippageValue whenever a
                    // profile exists and the flag was off.
                    IsDefaultSlippageForStop = true;

                    RaisePropertyChanged(() => SelectedOrderType);
                    RaisePropertyChanged(() => IsMarketOrder);
                    RaisePropertyChanged(() => IsLimitOrder);
                    RaisePropertyChanged(() => IsStopOrder);
                    RaisePropertyChanged(() => IsIcebergGridVisible);
                    RaisePropertyChanged(() => IsSlippageVisible);
                    RaisePropertyChanged(() => IsPriceVisible);
                    RaisePropertyChanged(() => IsExpirationGridVisible);
                    // Dependent flags are raised first, then the owner is notified, and
                    // OrderTypeChanged fires last.
                    OnDataChanged();
                    OrderTypeChanged?.Invoke();
                }
            }
        }

        /// <summary>
        /// Setting false does nothing, so radio-style bindings only act on the button being
        /// checked. IsLimitOrder and IsStopOrder behave the same way.
        /// </summary>
        public bool IsMarketOrder
        {
            get => SelectedOrderType == OrderType.Market.GetAttributeOfType<DescriptionAttribute>().Description;
            set
            {
                if (value)
                {
                    SelectedOrderType = OrderType.Market.GetAttributeOfType<DescriptionAttribute>().Description;
                }
            }
        }

        public bool IsLimitOrder
        {
            get => SelectedOrderType == OrderType.Limit.GetAttributeOfType<DescriptionAttribute>().Description;
            set
            {
                if (value)
                {
                    SelectedOrderType = OrderType.Limit.GetAttributeOfType<DescriptionAttribute>().Description;
                }
            }
        }

        public bool IsStopOrder
        {
            get => SelectedOrderType == OrderType.Stop.GetAttributeOfType<DescriptionAttribute>().Description;
            set
            {
                if (value)
                {
                    SelectedOrderType = OrderType.Stop.GetAttributeOfType<DescriptionAttribute>().Description;
                }
            }
        }

        /// <summary>
        /// Scans every OrderType value for the one whose description equals SelectedOrderType. If
        /// none matches, for example when SelectedOrderType is null, the result falls back to
        /// Limit.
        /// </summary>
        internal OrderType OrderType
        {
            get
            {
                foreach (OrderType orderType in Enum.GetValues(typeof(OrderType)))
                {
                    if (orderType.GetAttributeOfType<DescriptionAttribute>().Description == SelectedOrderType)
                    {
                        return orderType;
                    }
                }

                return OrderType.Limit;
            }
        }

        /// <summary>
        /// A plain notifying property. It is not derived from the pending price.
        /// </summary>
        public PendingPriceState PendingTypeState
        {
            get => _pendingTypeState;
            set
            {
                if (_pendingTypeState != value)
                {
                    _pendingTypeState = value;
                    RaisePropertyChanged(() => PendingTypeState);
                }
            }
        }

        /// <summary>
        /// Turning expiration on fills in a default time 10 minutes ahead, and turning it off
        /// clears it, through EnableExpirationCalendar.
        /// </summary>
        public bool IsExpirationTimeEnabled
        {
            get => _isExpirationTimeEnabled;
            set
            {
                if (_isExpirationTimeEnabled != value)
                {
                    _isExpirationTimeEnabled = value;

                    RaisePropertyChanged(() => IsExpirationTimeEnabled);

                    EnableExpirationCalendar();

                    OnDataChanged();
                }
            }
        }

        public DateTime? ExpirationTime
        {
            get => _expirationTime;
            set
            {
                if (_expirationTime != value)
                {
                    _expirationTime = value;
                    RaisePropertyChanged(() => ExpirationTime);
                    RaisePropertyChanged(() => IsExpirationValid);
                    OnDataChanged();
                }
            }
        }

        /// <summary>
        /// When expiration is on, a time earlier than now in the configured trade time kind is
        /// invalid. For example, 09:55 checked at 10:00 gives false. A null time compared with &lt;
        /// gives false, so a null expiration still counts as valid.
        /// </summary>
        public virtual bool IsExpirationValid
        {
            get
            {
                if (IsExpirationTimeEnabled)
                {
                    if (_expirationTime < TimeCommon.Now(Configs.Config.Instance.Trading.TradeTimeKind))
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Enabling at 12:00 sets 12:10. Assigning ExpirationTime raises its own notifications and
        /// OnDataChanged before the caller's OnDataChanged runs.
        /// </summary>
        protected virtual void EnableExpirationCalendar()
        {
            if (IsExpirationTimeEnabled)
                ExpirationTime = TimeCommon.Now(Configs.Config.Instance.Trading.TradeTimeKind).Add(TimeSpan.FromMinutes(10));
            else
                ExpirationTime = null;
        }

        /// <summary>
        /// Lets a caller refresh validity as the clock moves on without any field being edited.
        /// </summary>
        public void UpdateExpirationValidity()
        {
            RaisePropertyChanged(() => IsExpirationValid);
        }


        /// <summary>
        /// Raises a notification on every assignment, but does not call OnDataChanged, so comment
        /// edits do not trigger form re-checks.
        /// </summary>
        public string CommentStr
        {
            get => _commentStr;
            set
            {
                _commentStr = value;
                RaisePropertyChanged(() => CommentStr);
            }
        }

        /// <summary>
        /// For each model the steps are: set the symbol, set the allowed volume list, optionally
        /// set the value, then update the view model's borders before its volume, so the shown
        /// value is read against the new limits.
        /// </summary>
        public void InitVolumeBySymbol(Symbol symbol, decimal[] arrVolume, decimal volume, decimal[] arrIcebergVolume, bool resetValue, bool resetIcebergValue)
        {
            OrderVolumeMdl.UpdateWithNewSymbol(symbol, false);
            OrderVolumeMdl.ArDecimalVolume = arrVolume;
            if (resetValue)
                OrderVolumeMdl.Volume = volume;
            OrderVolumeVM.UpdateVolumeBorders();
            OrderVolumeVM.UpdateVolume();

            IcebergVolumeMdl.UpdateWithNewSymbol(symbol, false);
            IcebergVolumeMdl.ArDecimalVolume = arrIcebergVolume;
            // The iceberg volume resets to the symbol's minimum trade volume converted to lot
            // quantity. With a null symbol the whole expression short-circuits to 0.
            if (resetIcebergValue)
                IcebergVolumeMdl.Volume = symbol?.VolumeToLotQty((decimal)symbol.MinTradeVolume) ?? 0;
            IcebergVolumeVM.UpdateVolumeBorders();
            IcebergVolumeVM.UpdateVolume();
        }

        #endregion Order editor properties - end.

        #region Pending Order Parameters - begin.

        /// <summary>
        /// Market orders have no price field.
        /// </summary>
        public bool IsPriceVisible => IsLimitOrder || IsStopOrder;

        public DelegateCommand<object> PendingPriceSpinCommand
        {
            get => _pendingPriceSpinCommand;
            set => _pendingPriceSpinCommand = value;
        }

        /// <summary>
        /// Acts only when a tick exists and the price is still 0. It seeds the price from the ask
        /// on spin up and from the bid on spin down; for example, ask 1.1050 and bid 1.1048 give
        /// 1.1048 on a downward spin. A non-zero price is left alone by this handler.
        /// </summary>
        private void OnPendingPriceSpinCommand(object obj)
        {
            SpinEventArgs eventArgs = obj as SpinEventArgs;

            if (_lastTick != null && eventArgs != null)
            {
                if (PendingPriceValue == 0)
                {
                    lock (_locker)
                    {
                        if (eventArgs.IsSpinUp)
                        {
                            if (_lastTick.BestAskPrice.HasValue)
                                PendingPriceValue = _lastTick.BestAskPrice.Value;
                        }
                        else
                        {
                            if (_lastTick.BestBidPrice.HasValue)
                                PendingPriceValue = _lastTick.BestBidPrice.Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Assigning a symbol resets the price limits and sets the price back to 0. It then loads
        /// that symbol's slippage profile. Volume limits are not touched here; InitVolumeBySymbol
        /// handles those.
        /// </summary>
        internal Symbol Symbol
        {
            get => _symbol;
            set
            {
                _symbol = value;

                InitPendingPrice(value);

                SlippageControlMdl = Configs.Config.GetSlippageControlProfile(value);
            }
        }

        private void InitPendingPrice(Symbol symbol)
        {
            if (symbol != null)
            {
                InitPendingPriceBySymbol(symbol);
            }
            else
            {
                InitPendingPriceDefaultSymbol();
            }
        }

        /// <summary>
        /// The step is one unit of the last decimal place. Precision 5 gives an increment of
        /// 0.00001 and the mask "F5". The range runs from 0 to MaxSpinValue.
        /// </summary>
        private void InitPendingPriceBySymbol(Symbol symbol)
        {
            PendingPriceMinValue = 0;
            PendingPriceMaxValue = MaxSpinValue;
            PendingPriceIncrement = 1 / (decimal)Math.Pow(10, symbol.Precision);
            PendingPriceMask = "F" + symbol.Precision;
            // If the price was non-zero, this goes through the full setter and may recompute
            // slippage and call OnDataChanged.
            PendingPriceValue = 0;
        }

        /// <summary>
        /// Without a symbol the range is symmetric around zero, with whole-number steps.
        /// </summary>
        private void InitPendingPriceDefaultSymbol()
        {
            PendingPriceMinValue = -MaxSpinValue;
            PendingPriceMaxValue = MaxSpinValue;
            PendingPriceIncrement = 1;
            PendingPriceMask = "F0";
            PendingPriceValue = 0;
        }

        /// <summary>
        /// Written only by the IDataErrorInfo indexer. It stays false until binding first validates
        /// PendingPriceValue.
        /// </summary>
        public bool IsPendingPriceInMinMaxRange { get; private set; }

        public decimal PendingPriceValue
        {
            get => _pendingPriceValue;
            set
            {
                if (_pendingPriceValue != value)
                {
                    _pendingPriceValue = value;
                    RaisePropertyChanged(() => PendingPriceValue);

                    // Slippage is recomputed only when the configured slippage type differs from
                    // the symbol's. The new price is passed to ConvertSlippage as an argument.
                    // When the types match, the price does not affect slippage here.
                    if (Configs.Config.Instance.Trading.SlippageType != _symbol?.SlippageType)
                    {
                        // A custom slippage (flag off) is kept. The converted default goes through
                        // SetSlippageValue, so it is clamped to the slippage bounds.
                        if (IsDefaultSlippageForStop)
                            SetSlippageValue(SymbolExtension.ConvertSlippage(_symbol, (_symbol?.DefaultSlippage ?? 0).GetDecimalOrDefault(), _symbol?.SlippageType ?? SlippageType.InPips, Configs.Config.Instance.Trading.SlippageType, value));
                    }

                    OnDataChanged();
                }
            }
        }

        public PendingPriceState PendingPriceState
        {
            get => _pendingPriceState;
            set
            {
                if (_pendingPriceState != value)
                {
                    _pendingPriceState = value;
                    RaisePropertyChanged(() => PendingPriceState);
                }
            }
        }

        public decimal PendingPriceMinValue
        {
            get => _pendingPriceMinValue;
            set
            {
                if (_pendingPriceMinValue != value)
                {
                    _pendingPriceMinValue = value;
                    RaisePropertyChanged(() => PendingPriceMinValue);
                }
            }
        }

        public decimal PendingPriceMaxValue
        {
            get => _pendingPriceMaxValue;
            set
            {
                if (_pendingPriceMaxValue != value)
                {
                    _pendingPriceMaxValue = value;
                    RaisePropertyChanged(() => PendingPriceMaxValue);
                }
            }
        }

        public decimal PendingPriceIncrement
        {
            get => _pendingPriceIncrement;
            set
            {
                if (_pendingPriceIncrement != value)
                {
                    _pendingPriceIncrement = value;
                    RaisePropertyChanged(() => PendingPriceIncrement);
                }
            }
        }

        public string PendingPriceMask
        {
            get => _pendingPriceMask;
            set
            {
                if (_pendingPriceMask != value)
                {
                    _pendingPriceMask = value;
                    RaisePropertyChanged(() => PendingPriceMask);
                }
            }
        }

        /// <summary>
        /// The pending price goes to Price for limit orders, to StopPrice for stop orders, and to
        /// neither for market orders. The volume is converted with the symbol passed in, while
        /// MaxVisibleVolume uses the stored _symbol.
        /// </summary>
        public NewOrderRequest ToNewOrderRequest(Symbol symbol, bool isObdOrOtaStrategy = false)
        {
            decimal? price = default(decimal?);
            decimal? stopPrice = default(decimal?);

            if (IsLimitOrder)
            {
                price = PendingPriceValue;
            }
            else if (IsStopOrder)
            {
                stopPrice = PendingPriceValue;
            }

            decimal orderVolume = symbol.LotQtyToVolume(OrderVolumeVM.Volume);

            var currentOrderType = OrderType;
            // Expiration is sent only when it is enabled and the order is not a market order.
            // Otherwise it is null.
            var expirationTimeValue = IsExpirationTimeEnabled && currentOrderType != OrderType.Market ? ExpirationTime : default(DateTime?);

            // Each call creates a new client order id, so two calls never return the same id. This
            // leg is built with the OCO flag cleared.
            var request = new NewOrderRequest
            {
                Type = currentOrderType,
                InitialType = currentOrderType,
                Volume = orderVolume,
                Symbol = symbol,
                Side = OrderSide,
                Price = price,
                StopPrice = stopPrice,
                Comment = CommentStr,
                Expiration = expirationTimeValue,
                CliendOrderId = Guid.NewGuid().ToString(),
                OneCancelsTheOtherFlag = false,
                MaxVisibleVolume = MaxVisibleVolume
            };

            // implicit [MaxPrice,MaxStopLossLevel,MaxTakeProfitLevel] calculation should use used slippage, not neccessary default.
            if (request.Type == OrderType.Stop || request.Type == OrderType.Market)
            {
                // The same default flag and value are passed for both slippage pairs, together
                // with the last tick and the strategy flag.
                SymbolVolumeExtension.DefineSlippage(ref request, IsDefaultSlippageForStop, IsDefaultSlippageForStop, SlippageValue, SlippageValue, Config.Instance.Trading.SlippageType, _lastTick, isObdOrOtaStrategy);
            }
            return request;
        }

        /// <summary>
        /// Gives 0 for a hidden limit order. For a limit iceberg order it gives the iceberg volume
        /// converted through _symbol, but only if that volume passes the min/max/step check. All
        /// other cases give null, and any exception, such as a null _symbol, also yields null.
        /// </summary>
        private decimal? MaxVisibleVolume
        {
            get
            {
                try
                {
                    decimal? maxVisibleVolume = default(decimal?);
                    if (IsLimitOrder)
                    {
                        if (IsHidden)
                        {
                            maxVisibleVolume = default(decimal);
                        }
                        else if (IsIceberg)
                        {
                            var maxVisibleVolumeLotQty = _symbol.LotQtyToVolume(IcebergVolumeMdl.Volume);
                            var minTradeVolume = (decimal)_symbol.MinTradeVolume;
                            var maxTradeVolume = (decimal)_symbol.MaxTradeVolume;
                            var tradeAmountStep = (decimal)_symbol.TradeAmountStep;

                            // Checks the converted visible volume against the symbol's minimum,
                            // maximum and trade step. A failing value leaves the result null
                            // instead of sending it.
                            if (DecimalByStringRule.CheckMinMaxAndTradeStep(minTradeVolume, maxTradeVolume, tradeAmountStep,
                                maxVisibleVolumeLotQty, out var _))
                            {
                                maxVisibleVolume = maxVisibleVolumeLotQty;
                            }
                        }
                    }

                    return maxVisibleVolume;
                }
                catch
                {
                    return default(decimal?);
                }
            }
        }

        /// <summary>
        /// Replaces the whole tooltip view model and notifies the binding.
        /// </summary>
        internal void UpdateVolumeToolTipViewModel(VolumeToolTipViewModel newViewModel)
        {
            this.VolumeToolTipViewModel = newViewModel;
            RaisePropertyChanged(() => VolumeToolTipViewModel);
        }

        #endregion Pending Order Parameters - end.

        #region Iceberg Parameters - begin.

        /// <summary>
        /// Iceberg options appear only for limit orders outside basic mode.
        /// </summary>
        public bool IsIcebergGridVisible => !IsBasicMode && IsLimitOrder;

        /// <summary>
        /// Turning hidden on clears iceberg, but turning it off leaves iceberg as it was.
        /// Notifications and OnDataChanged run on every assignment, even when the value is
        /// unchanged.
        /// </summary>
        public bool IsHidden
        {
            get => _isHidden;
            set
            {
                _isHidden = value;
                if (value)
                {
                    _isIceberg = false;
                }
                UpdateHiddenIcebergControls();
            }
        }

        public bool IsIceberg
        {
            get => _isIceberg;
            set
            {
                _isIceberg = value;
                if (value)
                {
                    _isHidden = false;
                }
                UpdateHiddenIcebergControls();
            }
        }

        /// <summary>
        /// Shows "0" while hidden, which matches the zero visible volume that MaxVisibleVolume
        /// sends for hidden orders.
        /// </summary>
        public string IcebergText
        {
            get
            {
                if (!_isHidden)
                {
                    return string.Empty;
                }

                return "0";
            }
        }

        private void UpdateHiddenIcebergControls()
        {
            RaisePropertyChanged(() => IsHidden);
            RaisePropertyChanged(() => IsIceberg);
            RaisePropertyChanged(() => IcebergText);
            OnDataChanged();
        }

        public VolumeComboBoxViewModel IcebergVolumeVM { get; set; }
        private VolumeComboBoxModel IcebergVolumeMdl { get; set; }

        /// <summary>
        /// Unlike the main volume, iceberg value and list changes only refresh the view model and
        /// do not fire DataChanged. Only a change in its error state does.
        /// </summary>
        private void OnIcebergVolumeChanged(decimal value)
        {
            IcebergVolumeVM.UpdateVolume();
        }

        private void IcebergVolumeMdlOnArVolumeChanged()
        {
            IcebergVolumeVM.UpdateVolumes();
        }

        private void IcebergVolumeMdlOnIsVolumeHasErrorChanged()
        {
            OnDataChanged();
        }

        /// <summary>
        /// An iceberg volume error counts only while a limit iceberg order is selected.
        /// </summary>
        public bool IsIcebergVolumeHasError => IsLimitOrder && IsIceberg && IcebergVolumeVM.IsVolumeHasError;

        #endregion Iceberg Parameters - end.

        #region SlippageControl Parameters - begin.

        /// <summary>
        /// IsDefaultSlippageForStop reads from this profile, so it is raised too. There is no
        /// equality check, so every assignment raises both notifications.
        /// </summary>
        public ISlippageControlProfile SlippageControlMdl
        {
            get => _slippageControlMdl;
            set
            {
                _slippageControlMdl = value;
                RaisePropertyChanged(() => SlippageControlMdl);
                RaisePropertyChanged(() => IsDefaultSlippageForStop);
            }
        }

        /// <summary>
        /// Reads false when there is no profile. The setter changes nothing except the notification
        /// when the profile is null or the value is the same.
        /// </summary>
        public bool IsDefaultSlippageForStop
        {
            get => SlippageControlMdl != null && SlippageControlMdl.IsDefaultSlippageForStop;
            set
            {
                if (SlippageControlMdl != null && SlippageControlMdl.IsDefaultSlippageForStop != value)
                {
                    SlippageControlMdl.IsDefaultSlippageForStop = value;
                    // Switching to the default drops any custom stop slippage stored in the
                    // profile.
                    if (value)
                        SlippageControlMdl.SlippageForStop = null;
                    // In both directions, SlippageValue is reset to the symbol default converted
                    // to the configured type at the current pending price, then clamped.
                    var slippageConverted = SymbolExtension.ConvertSlippage(_symbol, (_symbol?.DefaultSlippage ?? 0).GetDecimalOrDefault(), _symbol?.SlippageType ?? SlippageType.InPips, Configs.Config.Instance.Trading.SlippageType, PendingPriceValue);
                    SetSlippageValue(slippageConverted);
                }

                RaisePropertyChanged(() => IsDefaultSlippageForStop);
            }
        }

        public bool IsSlippageVisible => !IsBasicMode && IsStopOrder;

        private bool IsSlippageInMinMaxRange { get; set; }

        /// <summary>
        /// Hidden slippage never blocks the form. Visible slippage must have passed the range check
        /// in the indexer.
        /// </summary>
        public bool IsSlippageValid => !IsSlippageVisible || IsSlippageInMinMaxRange;

        public decimal SlippageValue
        {
            get => _slippageValue;
            set
            {
                _slippageValue = value;
                RaisePropertyChanged(() => SlippageValue);
            }
        }

        public decimal SlippageMinValue
        {
            get => _slippageMinValue;
            set
            {
                _slippageMinValue = value;
                RaisePropertyChanged(() => SlippageMinValue);
            }
        }

        public decimal SlippageMaxValue
        {
            get => _slippageMaxValue;
            set
            {
                _slippageMaxValue = value;
                RaisePropertyChanged(() => SlippageMaxValue);
            }
        }

        public decimal SlippageIncrement
        {
            get => _slippageIncrement;
            set
            {
                _slippageIncrement = value;
                RaisePropertyChanged(() => SlippageIncrement);
            }
        }

        public string SlippageMask
        {
            get => _slippageMask;
            set
            {
                _slippageMask = value;
                RaisePropertyChanged(() => SlippageMask);
            }
        }

        /// <summary>
        /// In pips mode the range is 0 to 99,999,999 in steps of 1. In percent mode it is 0 to 1,
        /// with the step built as 1 scaled by 10^-4, giving 0.0001. Any other type leaves the
        /// previous bounds and mask unchanged.
        /// </summary>
        internal void InitializeSlippageControl(SlippageType slippageType)
        {
            switch (slippageType)
            {
                case SlippageType.InPips:
                    {
                        SlippageMinValue = 0;
                        SlippageMaxValue = new decimal(99999999);
                        SlippageIncrement = 1;
                        SlippageMask = NewOrderBodyView.SlippageInPipsFormat;
                        break;
                    }
                case SlippageType.InPercent:
                    {
                        SlippageMinValue = 0;
                        SlippageMaxValue = 1;
                        SlippageIncrement = new decimal(1, 0, 0, false, 4);
                        SlippageMask = NewOrderBodyView.SlippageInPercentFormat;
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Clamps into the current bounds. In percent mode, 1.5 becomes 1 and -0.2 becomes 0.
        /// </summary>
        internal void SetSlippageValue(decimal value)
        {
            if (value > SlippageMaxValue)
            {
                SlippageValue = SlippageMaxValue;
            }
            else if (value < SlippageMinValue)
            {
                SlippageValue = SlippageMinValue;
            }
            else
            {
                SlippageValue = value;
            }
        }

        private bool IsBasicMode => Configs.Config.Instance.MiscellaneousConfig.IsBasicMode;

        /// <summary>
        /// In basic mode the iceberg and slippage controls are not visible, so their values are
        /// forced to plain defaults before visibility is refreshed. Outside basic mode the values
        /// are kept.
        /// </summary>
        public void UpdateBasicModeVisibility()
        {
            if (IsBasicMode)
            {
                IsHidden = false;
                IsIceberg = false;
                IsDefaultSlippageForStop = true;
            }

            RaisePropertyChanged(() => IsSlippageVisible);
            RaisePropertyChanged(() => IsIcebergGridVisible);
        }
        #endregion SlippageControl Parameters - end.

        #region Locked Volume And Available Balance Parameters - begin.

        /// <summary>
        /// Of the four values, only the AvailableBalanceState change fires DataChanged, and it does
        /// so before AvailableBalanceValue is assigned.
        /// </summary>
        internal void UpdateLockedVolumeAndAvailableBalance(string orderLockedStr, decimal availableBalanceValue, string availableBalanceStr, AvailableBalanceState availableBalanceState)
        {
            OrderLockedStr = orderLockedStr;
            AvailableBalanceStr = availableBalanceStr;
            AvailableBalanceState = availableBalanceState;
            AvailableBalanceValue = availableBalanceValue;
        }

        public string OrderLockedStr
        {
            get => _orderLockedStr;
            set
            {
                _orderLockedStr = value;
                RaisePropertyChanged(() => OrderLockedStr);
            }
        }

        public string AvailableBalanceStr
        {
            get => _availableBalanceStr;
            set
            {
                _availableBalanceStr = value;
                RaisePropertyChanged(() => AvailableBalanceStr);
            }
        }

        public decimal AvailableBalanceValue
        {
            get => _availableBalanceValue;
            set
            {
                _availableBalanceValue = value;
                RaisePropertyChanged(() => AvailableBalanceValue);
            }
        }

        /// <summary>
        /// Returns early when the state is unchanged, so the owner is notified only on a real
        /// change.
        /// </summary>
        public AvailableBalanceState AvailableBalanceState
        {
            get => _availableBalanceState;
            set
            {
                if (_availableBalanceState == value)
                    return;

                _availableBalanceState = value;
                RaisePropertyChanged(() => AvailableBalanceState);
                OnDataChanged();
            }
        }

        public DelegateCommand OrderAvailableBalanceClickCmd => _orderAvailableBalanceClickCmd;

        private void OnOrderAvailableBalanceClickCmd()
        {
            OrderAvailableBalanceClick?.Invoke();
        }

        /// <summary>
        /// Called by binding validation for each bound column. Besides returning a message, it
        /// records whether the price or slippage is in range and fires DataChanged, so the owner
        /// re-checks on every validation. For example, a slippage of 1.2 with a maximum of 1 sets
        /// the flag to false and returns the range message.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case nameof(PendingPriceValue):
                        if (PendingPriceValue < PendingPriceMinValue)
                        {
                            IsPendingPriceInMinMaxRange = false;
                            OnDataChanged();
                            return ValIsOutOfRange;
                        }
                        else if (PendingPriceValue > PendingPriceMaxValue)
                        {
                            IsPendingPriceInMinMaxRange = false;
                            OnDataChanged();
                            return ValIsOutOfRange;
                        }
                        else
                        {
                            IsPendingPriceInMinMaxRange = true;
                            OnDataChanged();
                        }

                        break;

                    case nameof(SlippageValue):
                        if (SlippageValue < SlippageMinValue)
                        {
                            IsSlippageInMinMaxRange = false;
                            OnDataChanged();
                            return ValIsOutOfRange;
                        }
                        else if (SlippageValue > SlippageMaxValue)
                        {
                            IsSlippageInMinMaxRange = false;
                            OnDataChanged();
                            return ValIsOutOfRange;
                        }
                        else
                        {
                            IsSlippageInMinMaxRange = true;
                            OnDataChanged();
                        }

                        break;
                    default:
                        break;
                }

                return null;
            }
        }

        /// <summary>
        /// Returns no object-level error; errors are reported per property only.
        /// </summary>
        public string Error => null;
        private static string ValIsOutOfRange = "Value is out of range";

        #endregion Locked Volume And Available Balance Parameters - end.

        #region SL&TP - begin.

        internal StopLevelType FormStopLevelType { get; set; }

        /// <summary>
        /// The notice shows when the form's stop level type differs from the configured one.
        /// </summary>
        public bool IsSlTpInPriceNoticeVisible => !(FormStopLevelType == Configs.Config.Instance.Trading.StopLevelType);

        internal void UpdateIsSlTpInPriceNoticeVisible()
        {
            RaisePropertyChanged(() => IsSlTpInPriceNoticeVisible);
        }

        public Brush TpBackground
        {
            get => _tpBackground;
            set
            {
                // Static Equals handles null brushes on either side.
                if (!Equals(_tpBackground, value))
                {
                    _tpBackground = value;
                    RaisePropertyChanged(() => TpBackground);
                }
            }
        }

        public Brush SlBackground
        {
            get => _slBackground;
            set
            {
                if (!Equals(_slBackground, value))
                {
                    _slBackground = value;
                    RaisePropertyChanged(() => SlBackground);
                }
            }
        }


        public decimal StopLossMinValue
        {
            get => _stopLossMinValue;
            set
            {
                if (_stopLossMinValue != value)
                {
                    _stopLossMinValue = value;
                    RaisePropertyChanged(() => StopLossMinValue);
                }
            }
        }

        public decimal StopLossMaxValue
        {
            get => _stopLossMaxValue;
            set
            {
                if (_stopLossMaxValue != value)
                {
                    _stopLossMaxValue = value;
                    RaisePropertyChanged(() => StopLossMaxValue);
                }
            }
        }

        public decimal StopLossIncrement
        {
            get => _stopLossIncrement;
            set
            {
                if (_stopLossIncrement != value)
                {
                    _stopLossIncrement = value;
                    RaisePropertyChanged(() => StopLossIncrement);
                }
            }
        }

        public string StopLossMask
        {
            get => _stopLossMask;
            set
            {
                if (_stopLossMask != value)
                {
                    _stopLossMask = value;
                    RaisePropertyChanged(() => StopLossMask);
                }
            }
        }

        /// <summary>
        /// Raises a notification on every assignment, without an equality check, as does
        /// TakeProfitValue.
        /// </summary>
        public decimal StopLossValue
        {
            get => _stopLossValue;
            set
            {
                _stopLossValue = value;
                RaisePropertyChanged(() => StopLossValue);
            }
        }

        public decimal TakeProfitMinValue
        {
            get => _takeProfitMinValue;
            set
            {
                if (_takeProfitMinValue != value)
                {
                    _takeProfitMinValue = value;
                    RaisePropertyChanged(() => TakeProfitMinValue);
                }
            }
        }

        public decimal TakeProfitMaxValue
        {
            get => _takeProfitMaxValue;
            set
            {
                if (_takeProfitMaxValue != value)
                {
                    _takeProfitMaxValue = value;
                    RaisePropertyChanged(() => TakeProfitMaxValue);
                }
            }
        }

        public decimal TakeProfitIncrement
        {
            get => _takeProfitIncrement;
            set
            {
                if (_takeProfitIncrement != value)
                {
                    _takeProfitIncrement = value;
                    RaisePropertyChanged(() => TakeProfitIncrement);
                }
            }
        }

        public string TakeProfitMask
        {
            get => _takeProfitMask;
            set
            {
                if (_takeProfitMask != value)
                {
                    _takeProfitMask = value;
                    RaisePropertyChanged(() => TakeProfitMask);
                }
            }
        }

        public decimal TakeProfitValue
        {
            get => _takeProfitValue;
            set
            {
                _takeProfitValue = value;
                RaisePropertyChanged(() => TakeProfitValue);
            }
        }

        public List<ToolTipRow> StopLossToolTipRows
        {
            get => _stopLossToolTipRows;
            set
            {
                // List equality here is by reference, so reassigning the same list instance raises
                // nothing. The take-profit setter below raises on every assignment.
                if (!Equals(_stopLossToolTipRows, value))
                {
                    _stopLossToolTipRows = value;
                    RaisePropertyChanged(() => StopLossToolTipRows);
                    RaisePropertyChanged(() => StopLossToolTipVisible);
                }
            }
        }

        /// <summary>
        /// The tooltip is visible only when there is at least one row.
        /// </summary>
        public bool StopLossToolTipVisible => (_stopLossToolTipRows != null && _stopLossToolTipRows.Count > 0);

        public List<ToolTipRow> TakeProfitToolTipRows
        {
            get => _takeProfitToolTipRows;
            set
            {
                _takeProfitToolTipRows = value;
                RaisePropertyChanged(() => TakeProfitToolTipRows);
                RaisePropertyChanged(() => TakeProfitToolTipVisible);
            }
        }

        public bool TakeProfitToolTipVisible => (_takeProfitToolTipRows != null && _takeProfitToolTipRows.Count > 0);

        public DelegateCommand<object> StopLossSpinCommand
        {
            get => _stopLossSpinCommand;
            set => _stopLossSpinCommand = value;
        }

        /// <summary>
        /// With no tick yet, the spin is marked as handled so the value does not move. In price
        /// mode with an empty value, the first spin seeds the value from the ask (up) or the bid
        /// (down). In other cases the spin is left to proceed.
        /// </summary>
        private void OnStopLossSpinCommand(object obj)
        {
            SpinEventArgs eventArgs = obj as SpinEventArgs;

            if (_lastTick == null)
            {
                eventArgs.Handled = true;
                return;
            }

            if (this.FormStopLevelType == StopLevelType.InPrice && StopLossValue == 0)
            {
                if (eventArgs.IsSpinUp)
                {
                    if (_lastTick.BestAskPrice.HasValue)
                        StopLossValue = _lastTick.BestAskPrice.Value;
                }
                else
                {
                    if (_lastTick.BestBidPrice.HasValue)
                        StopLossValue = _lastTick.BestBidPrice.Value;
                }
            }
        }

        public DelegateCommand<object> TakeProfitSpinCommand
        {
            get => _takeProfitSpinCommand;
            set => _takeProfitSpinCommand = value;
        }

        /// <summary>
        /// Same seeding rules as the stop-loss spin, applied to TakeProfitValue.
        /// </summary>
        private void OnTakeProfitSpinCommand(object obj)
        {
            SpinEventArgs eventArgs = obj as SpinEventArgs;

            if (_lastTick == null)
            {
                eventArgs.Handled = true;
                return;
            }

            if (this.FormStopLevelType == StopLevelType.InPrice && TakeProfitValue == 0)
            {
                if (eventArgs.IsSpinUp)
                {
                    if (_lastTick.BestAskPrice.HasValue)
                        TakeProfitValue = _lastTick.BestAskPrice.Value;
                }
                else
                {
                    if (_lastTick.BestBidPrice.HasValue)
                        TakeProfitValue = _lastTick.BestBidPrice.Value;
                }
            }
        }

        /// <summary>
        /// Hidden SL/TP never blocks the form. Visible SL/TP needs both error flags clear.
        /// </summary>
        public bool IsSlTpValid => !IsSlTpVisible || (!SlHasError && !TpHasError);

        /// <summary>
        /// Calls DataChanged directly instead of OnDataChanged, so IsExpirationValid is not
        /// re-raised for SL/TP error changes.
        /// </summary>
        public bool SlHasError
        {
            get => _slHasError;
            set
            {
                if (_slHasError != value)
                {
                    _slHasError = value;
                    DataChanged?.Invoke();
                }
            }
        }

        public bool TpHasError
        {
            get => _tpHasError;
            set
            {
                if (_tpHasError != value)
                {
                    _tpHasError = value;
                    DataChanged?.Invoke();
                }
            }
        }
        #endregion SL&TP - end.
    }
}
