/*
 * Holds the editable state behind a ladder order dialog: side, limit or stop type, first and last
 * prices, how volume is spread across orders, the order count and an optional expiration. Symbol
 * assignment resets price bounds and step, and re-derives the scaled-volume spin settings. Changes
 * from the volume model, from setters and from validation all go through OnDataChanged, which
 * raises DataChanged for listeners. IDataErrorInfo range checks also set the In-MinMax-Range
 * flags. TickUpdated stores the latest quote under a lock, and the price spin commands read it to
 * seed an empty price.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.LayoutControl;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.ControlsLibrary.ComboBoxVolume.ViewModels;
using ZalraVo.Terminal.DataModel.Components.Validation;
using ZalraVo.Terminal.DataModel.Extensions;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.PagesCollection.OrderDialog;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Settings.Configs;
using WPFLocalizeExtension.Engine;


namespace ZalraVo.Terminal.PagesCollection.ModelessNewOrder.ViewModels
{
  /// <summary>
  /// IDataErrorInfo lets bindings query this view model for per-property error text; the indexer
  /// below returns it and also updates range flags.
  /// </summary>
  public class LadderOrderEditorViewModel : ZalraVo.Terminal.Misc.ViewModels.ViewModelBase, IDataErrorInfo
  {
    #region Constructor

    /// <summary>
    /// The volume model is created before the view model that wraps it and before
    /// SubscribeToEvents, because the subscriptions attach to OrderVolumeMdl. NumberOfOrders starts
    /// at 2, the lowest count the validator accepts.
    /// </summary>
    public LadderOrderEditorViewModel()
    {
      OrderVolumeMdl = new VolumeComboBoxModel(Symbol.Default);
      OrderVolumeVM = new VolumeComboBoxViewModel(OrderVolumeMdl);

      IsLimitOrder = true;
      LadderVolumeType = LadderVolumeType.Equal;
      NumberOfOrders = 2;

      SubscribeToEvents();

      FirstPriceSpinCommand = new DelegateCommand<object>(OnFirstPriceSpinCommand);
      LastPriceSpinCommand = new DelegateCommand<object>(OnLastPriceSpinCommand);
    }

    /// <summary>
    /// Only detaches the volume model handlers, so a reset instance no longer reacts to volume
    /// changes; the other state stays as it was.
    /// </summary>
    public void Reset()
    {
      UnsubscribeOfEvents();
    }

    /// <summary>
    /// Must be balanced by UnsubscribeOfEvents with the same three handlers, or the model keeps
    /// this instance alive and keeps calling it.
    /// </summary>
    private void SubscribeToEvents()
    {
      OrderVolumeMdl.VolumeChanged += OnVolumeChanged;
      OrderVolumeMdl.ArVolumeChanged += OrderVolumeMdlOnArVolumeChanged;
      OrderVolumeMdl.IsVolumeHasErrorChanged += OrderVolumeMdlOnIsVolumeHasErrorChanged;
    }

    private void UnsubscribeOfEvents()
    {
      OrderVolumeMdl.VolumeChanged -= OnVolumeChanged;
      OrderVolumeMdl.ArVolumeChanged -= OrderVolumeMdlOnArVolumeChanged;
      OrderVolumeMdl.IsVolumeHasErrorChanged -= OrderVolumeMdlOnIsVolumeHasErrorChanged;
    }

    #endregion


    #region Fields

    /// <summary>
    /// Raised by OnDataChanged after any relevant edit, volume event or validation pass; it may
    /// fire many times for one user action.
    /// </summary>
    public event Action DataChanged;
    public VolumeComboBoxModel OrderVolumeMdl { get; set; }
    public VolumeComboBoxViewModel OrderVolumeVM { get; set; }
    public VolumeToolTipViewModel VolumeToolTipViewModel { get; set; }
    /// <summary>
    /// Guards _lastTick, which TickUpdated writes and the spin handlers read, possibly from
    /// different threads.
    /// </summary>
    public object _locker = new object();

    /// <summary>
    /// Built once per instance from every LadderPriceType value; each item gets its display text
    /// from _priceTypeConverter. The static converter already exists here because static fields
    /// initialize before any instance.
    /// </summary>
    public List<EnumViewModel<LadderPriceType>> LadderPriceTypes { get; } = Enum
      .GetValues(typeof(LadderPriceType))
      .OfType<LadderPriceType>()
      .Select(t => new EnumViewModel<LadderPriceType>(t, _priceTypeConverter))
      .ToList();

    public List<EnumViewModel<LadderVolumeType>> LadderVolumeTypes { get; } = Enum
      .GetValues(typeof(LadderVolumeType))
      .OfType<LadderVolumeType>()
      .Select(t => new EnumViewModel<LadderVolumeType>(t, _volumeTypeConverter))
      .ToList();

    #endregion


    #region Methods

    /// <summary>
    /// Order matters: the model first adopts the symbol, then the volume list, then optionally the
    /// chosen volume, and only then are the view's borders and shown volume refreshed from that
    /// state. When resetValue is false the previous volume is kept.
    /// </summary>
    public void InitVolumeBySymbol(Symbol symbol, decimal[] arrVolume, decimal volume, decimal[] arrIcebergVolume, bool resetValue, bool resetIcebergValue)
    {
      OrderVolumeMdl.UpdateWithNewSymbol(symbol);

      OrderVolumeMdl.ArDecimalVolume = arrVolume;
      if (resetValue)
        OrderVolumeMdl.Volume = volume;
      OrderVolumeVM.UpdateVolumeBorders();
      OrderVolumeVM.UpdateVolume();
    }

    /// <summary>
    /// Keeps the combo box display in step with the model and tells listeners the order data
    /// changed.
    /// </summary>
    private void OnVolumeChanged(decimal value)
    {
      OrderVolumeVM.UpdateVolume();
      OnDataChanged();
    }

    private void OrderVolumeMdlOnArVolumeChanged()
    {
      OrderVolumeVM.UpdateVolumes();
      OnDataChanged();
    }

    private void OrderVolumeMdlOnIsVolumeHasErrorChanged()
    {
      OnDataChanged();
    }


    /// <summary>
    /// Read straight from the volume view model each time, so it has no backing field of its own to
    /// keep in sync.
    /// </summary>
    public bool IsVolumeHasError => OrderVolumeVM.IsVolumeHasError;
    
    #endregion


    #region Symbol

    /// <summary>
    /// Hides a base member. Assigning sets the backing field before InitPendingPrice and
    /// UpdateVolumeScaledSize, because TradeAmountStep reads _symbol. Each assignment zeroes both
    /// prices, even if the same symbol is set again.
    /// </summary>
    internal new Symbol Symbol
    {
      get => _symbol;
      set
      {
        _symbol = value;
        InitPendingPrice(value);
        UpdateVolumeScaledSize();
      }
    }

    #endregion


    #region Order Type and Trade Side

    /// <summary>
    /// Equality check skips redundant notifications; OrderSide is computed from this flag.
    /// </summary>
    public bool IsOrderBuy
    {
      get => _isOrderBuy;
      set
      {
        if (_isOrderBuy == value)
          return;
        _isOrderBuy = value;
        RaisePropertyChanged(nameof(IsOrderBuy));
        OnDataChanged();
      }
    }

    public OrderSide OrderSide => IsOrderBuy ? OrderSide.Buy : OrderSide.Sell;

    /// <summary>
    /// Index 0 means limit and any other value means stop. IsLimitOrder is also notified because it
    /// is derived from this index.
    /// </summary>
    public int SelectedPendingIndex
    {
      get => _selectedPendingIndex;
      set
      {
        if (_selectedPendingIndex == value)
          return;
        _selectedPendingIndex = value;
        RaisePropertyChanged(nameof(SelectedPendingIndex));
        RaisePropertyChanged(nameof(IsLimitOrder));
        OnDataChanged();
      }
    }

    /// <summary>
    /// Setting true selects index 0 and false selects 1. The extra notification fires even when the
    /// index setter returned early on an unchanged value.
    /// </summary>
    public bool IsLimitOrder
    {
      get => SelectedPendingIndex == 0;
      set
      {
        SelectedPendingIndex = value ? 0 : 1;
        RaisePropertyChanged(nameof(SelectedPendingIndex));
      }
    }

    public OrderType OrderType => IsLimitOrder ? OrderType.Limit : OrderType.Stop;

    #endregion


    #region Pending Price Control

    /// <summary>
    /// Stored and notified only; nothing in this class reads it.
    /// </summary>
    public PendingPriceState FirstPriceState
    {
      get => _firstPriceState;
      set
      {
        if (_firstPriceState == value)
          return;
        _firstPriceState = value;
        RaisePropertyChanged(nameof(FirstPriceState));
      }
    }

    /// <summary>
    /// Range checking is not done here; the indexer compares against FirstPriceMinValue and
    /// FirstPriceMaxValue when the binding asks for "FirstPriceValue".
    /// </summary>
    public decimal FirstPriceValue
    {
      get => _firstPriceValue;
      set
      {
        if (_firstPriceValue == value)
          return;

        _firstPriceValue = value;
        RaisePropertyChanged(nameof(FirstPriceValue));
        OnDataChanged();
      }
    }

    public decimal FirstPriceMinValue
    {
      get => _firstPriceMinValue;
      set
      {
        if (_firstPriceMinValue == value)
          return;

        _firstPriceMinValue = value;
        RaisePropertyChanged(nameof(FirstPriceMinValue));
      }
    }

    public decimal FirstPriceMaxValue
    {
      get => _firstPriceMaxValue;
      set
      {
        if (_firstPriceMaxValue == value)
          return;

        _firstPriceMaxValue = value;
        RaisePropertyChanged(nameof(FirstPriceMaxValue));
      }
    }

    /// <summary>
    /// One unit of the symbol's last decimal place, set by InitPendingPrice; shared by both price
    /// spinners.
    /// </summary>
    public decimal PriceIncrement
    {
      get => _priceIncrement;
      set
      {
        if (_priceIncrement == value)
          return;

        _priceIncrement = value;
        RaisePropertyChanged(nameof(PriceIncrement));
      }
    }

    public string PriceMask
    {
      get => _priceMask;
      set
      {
        if (_priceMask == value)
          return;
        _priceMask = value;
        RaisePropertyChanged(nameof(PriceMask));
      }
    }

    public DelegateCommand<object> FirstPriceSpinCommand { get; set; }

    /// <summary>
    /// Seeds an empty first price from the market: spinning up takes the best ask, spinning down
    /// the best bid. It does nothing when a price is already entered, when no tick has arrived, or
    /// when the needed side of the quote is null.
    /// </summary>
    private void OnFirstPriceSpinCommand(object obj)
    {
      if (obj is not SpinEventArgs e)
        return;

      if (FirstPriceValue != 0m || _lastTick == null)
        return;

      // The lock makes sure the quote read here is not swapped by TickUpdated between the null
      // test and the assignment.
      lock (_locker)
      {
        if (e.IsSpinUp)
        {
          if (_lastTick.BestAskPrice != null)
            FirstPriceValue = (decimal)_lastTick.BestAskPrice;
        }
        else
        {
          if (_lastTick.BestBidPrice != null)
            FirstPriceValue = (decimal)_lastTick.BestBidPrice;
        }
      }
    }

    public PendingPriceState LastPriceState
    {
      get => _lastPriceState;
      set
      {
        if (_lastPriceState == value)
          return;
        _lastPriceState = value;
        RaisePropertyChanged(nameof(LastPriceState));
      }
    }

    public decimal LastPriceValue
    {
      get => _lastPriceValue;
      set
      {
        if (_lastPriceValue == value)
          return;

        _lastPriceValue = value;
        RaisePropertyChanged(nameof(LastPriceValue));
        OnDataChanged();
      }
    }

    public decimal LastPriceMinValue
    {
      get => _lastPriceMinValue;
      set
      {
        if (_lastPriceMinValue == value)
          return;

        _lastPriceMinValue = value;
        RaisePropertyChanged(nameof(LastPriceMinValue));
      }
    }

    public decimal LastPriceMaxValue
    {
      get => _lastPriceMaxValue;
      set
      {
        if (_lastPriceMaxValue == value)
          return;

        _lastPriceMaxValue = value;
        RaisePropertyChanged(nameof(LastPriceMaxValue));
      }
    }

    public DelegateCommand<object> LastPriceSpinCommand { get; set; }

    /// <summary>
    /// Same seeding rule as the first-price handler, applied to LastPriceValue.
    /// </summary>
    private void OnLastPriceSpinCommand(object obj)
    {
      if (obj is not SpinEventArgs e)
        return;

      if (LastPriceValue != 0m || _lastTick == null)
        return;

      lock (_locker)
      {
        if (e.IsSpinUp)
        {
          if (_lastTick.BestAskPrice != null)
            LastPriceValue = (decimal)_lastTick.BestAskPrice;
        }
        else
        {
          if (_lastTick.BestBidPrice != null)
            LastPriceValue = (decimal)_lastTick.BestBidPrice;
        }
      }
    }

    /// <summary>
    /// A null symbol gets the default bounds, which allow negative prices and whole-number steps.
    /// </summary>
    private void InitPendingPrice(Symbol symbol)
    {
      if (symbol != null)
        InitPendingPriceBySymbol(symbol);
      else
        InitPendingPriceDefaultSymbol();
    }

    private void InitPendingPriceBySymbol(Symbol symbol)
    {
      FirstPriceMinValue = 0m;
      LastPriceMinValue = 0m;

      FirstPriceMaxValue = MaxSpinValue;
      LastPriceMaxValue = MaxSpinValue;

      // The step is 10 to the minus precision. With precision 5 this gives 1 / 100000 = 0.00001
      // and the mask "F5", a fixed-point format with five decimals.
      PriceIncrement = 1m / (decimal)Math.Pow(10, symbol.Precision);
      PriceMask = "F" + symbol.Precision;

      // Prices are zeroed last so the spin handlers treat both fields as empty and can seed them
      // from the next tick.
      FirstPriceValue = 0m;
      LastPriceValue = 0m;
    }

    private void InitPendingPriceDefaultSymbol()
    {
      FirstPriceMinValue = -MaxSpinValue;
      LastPriceMinValue = -MaxSpinValue;

      FirstPriceMaxValue = MaxSpinValue;
      LastPriceMaxValue = MaxSpinValue;

      PriceIncrement = 1m;
      PriceMask = "F0";

      FirstPriceValue = 0m;
      LastPriceValue = 0m;
    }

    /// <summary>
    /// Written only by the IDataErrorInfo indexer, so it is stale until the binding has validated
    /// FirstPriceValue.
    /// </summary>
    public bool IsFirstPriceInMinMaxRange { get; private set; }

    public bool IsLastPriceInMinMaxRange { get; private set; }

    #endregion


    #region Ladder Type

    public LadderPriceType LadderPriceType
    {
      get => _ladderPriceType;
      set
      {
        if (_ladderPriceType == value)
          return;

        _ladderPriceType = value;
        RaisePropertyChanged(nameof(LadderPriceType));
        OnDataChanged();
      }
    }

    /// <summary>
    /// Changing the volume type rebuilds the scaled-size settings, which also resets
    /// VolumeScaledSize to that type's default.
    /// </summary>
    public LadderVolumeType LadderVolumeType
    {
      get => _ladderVolumeType;      
      set
      {
        if (_ladderVolumeType == value)
          return;

        _ladderVolumeType = value;
        RaisePropertyChanged(nameof(LadderVolumeType));
        UpdateVolumeScaledSize();
        OnDataChanged();
      }
    }

    /// <summary>
    /// Sets the bounds, start value, increment and mask of the scaled-size spinner for the current
    /// volume type. Equal disables it and clears the value. Both arithmetic types step in units of
    /// TradeAmountStep. Both geometric types start at 1 and step by 0.01. Any value the user
    /// entered is overwritten.
    /// </summary>
    internal void UpdateVolumeScaledSize()
    {
      switch (LadderVolumeType)
      {
        case LadderVolumeType.Equal:

          IsVolumeScaledSizeEnabled = false;
          VolumeScaledSize = null;
          break;

        case LadderVolumeType.ArithmeticProgression:

          IsVolumeScaledSizeEnabled = true;

          // With no symbol TradeAmountStep is 0, so the minimum, start value and increment all
          // become 0.
          VolumeScaledSizeMinValue = TradeAmountStep;
          VolumeScaledSizeMaxValue = MaxSpinValue;

          VolumeScaledSize = TradeAmountStep;
          VolumeScaledIncrement = TradeAmountStep;
          VolumeScaledMask = TradeAmountStepMask;
          break;

        case LadderVolumeType.InvertedArithmeticProgression:

          IsVolumeScaledSizeEnabled = true;

          VolumeScaledSizeMinValue = TradeAmountStep;
          VolumeScaledSizeMaxValue = MaxSpinValue;

          VolumeScaledSize = TradeAmountStep;
          VolumeScaledIncrement = TradeAmountStep;
          VolumeScaledMask = TradeAmountStepMask;
          break;

        case LadderVolumeType.GeometricProgression:

          IsVolumeScaledSizeEnabled = true;

          VolumeScaledSizeMinValue = DefaultGeometricVolumeScaledSize;
          VolumeScaledSizeMaxValue = MaxSpinValue;

          VolumeScaledSize = DefaultGeometricVolumeScaledSize;
          VolumeScaledIncrement = DefaultGeometricVolumeScaledIncrement;
          VolumeScaledMask = GeometricVolumeScaledSizeFormat;
          break;

        case LadderVolumeType.InvertedGeometricProgression:

          IsVolumeScaledSizeEnabled = true;

          VolumeScaledSizeMinValue = DefaultGeometricVolumeScaledSize;
          VolumeScaledSizeMaxValue = MaxSpinValue;

          VolumeScaledSize = DefaultGeometricVolumeScaledSize;
          VolumeScaledIncrement = DefaultGeometricVolumeScaledIncrement;
          VolumeScaledMask = GeometricVolumeScaledSizeFormat;
          break;
      }
    }

    /// <summary>
    /// Private bounds read only by the "VolumeScaledSize" validation case.
    /// </summary>
    private decimal VolumeScaledSizeMinValue { get; set; }

    private decimal VolumeScaledSizeMaxValue { get; set; }

    /// <summary>
    /// Set true by the indexer whenever the check passes, which includes the Equal type, where no
    /// range is checked.
    /// </summary>
    public bool IsVolumeScaledSizeInMinMaxRange { get; set; }

    public decimal? VolumeScaledSize
    {
      get => _volumeScaledSize;
      set
      {
        if (_volumeScaledSize == value)
          return;

        _volumeScaledSize = value;
        RaisePropertyChanged(nameof(VolumeScaledSize));
      }
    }

    public decimal VolumeScaledIncrement
    {
      get => _volumeScaledIncrement;
      set
      {
        if (_volumeScaledIncrement == value)
          return;

        _volumeScaledIncrement = value;
        RaisePropertyChanged(nameof(VolumeScaledIncrement));
      }
    }

    public bool IsVolumeScaledSizeEnabled
    {
      get => _isVolumeScaledSizeEnabled;
      set
      {
        if (_isVolumeScaledSizeEnabled == value)
          return;

        _isVolumeScaledSizeEnabled = value;
        RaisePropertyChanged(nameof(IsVolumeScaledSizeEnabled));
      }
    }

    public string VolumeScaledMask
    {
      get => _volumeScaledMask;
      set
      {
        if (_volumeScaledMask == value)
          return;

        _volumeScaledMask = value;
        RaisePropertyChanged(nameof(VolumeScaledMask));
      }
    }

    /// <summary>
    /// The symbol's trade step converted by VolumeToLotQty; 0 when no symbol is set.
    /// </summary>
    private decimal TradeAmountStep => _symbol == null ? 0m : _symbol.VolumeToLotQty((decimal)_symbol.TradeAmountStep);

    private string TradeAmountStepMask
    {
      get
      {
        // Element 3 of decimal.GetBits holds the sign and scale, with the scale in bits 16 to 23.
        // BitConverter returns the bytes in machine order, so on little-endian machines byte 2 is
        // that scale. For example 0.01m has scale 2 and yields "F2", and 1m yields "F0". A
        // trailing-zero value such as 0.010m has scale 3 and gives "F3".
        var value = decimal.GetBits(TradeAmountStep)[3];

        var bytes = BitConverter.GetBytes(value);
        int scale = bytes[2];

        return scale > 0
          ? "F" + scale
          : ("F" + 0);
      }
    }

    /// <summary>
    /// Start value, minimum and increment shared by both geometric types.
    /// </summary>
    private static decimal DefaultGeometricVolumeScaledSize = 1m;

    private static decimal DefaultGeometricVolumeScaledIncrement = 0.01m;

    private static string GeometricVolumeScaledSizeFormat = "X  ##########0.00";

    #endregion


    #region Number of orders

    /// <summary>
    /// Updated only by validation of "NumberOfOrders"; the setter itself raises no DataChanged, so
    /// listeners learn of a count change through that validation pass.
    /// </summary>
    public bool IsNumberOfOrdersInMinMaxRange { get; private set; }

    public int NumberOfOrders
    {
      get => _numberOfOrders;
      set
      {
        if (_numberOfOrders == value)
          return;

        _numberOfOrders = value;
        RaisePropertyChanged(nameof(NumberOfOrders));
      }
    }

    /// <summary>
    /// Inclusive bounds checked by the indexer; counts outside 2..20 produce an error text.
    /// </summary>
    private static int NumberOfOrdersMinValue = 2;

    private static int NumberOfOrdersMaxValue = 20;

    #endregion


    #region Order Expiration

    /// <summary>
    /// Turning expiration on or off also sets or clears ExpirationTime through
    /// EnableExpirationCalendar, before DataChanged is raised.
    /// </summary>
    public bool IsExpirationTimeEnabled
    {
      get => _isExpirationTimeEnabled;
      set
      {
        if (_isExpirationTimeEnabled == value)
          return;

        _isExpirationTimeEnabled = value;
        RaisePropertyChanged(nameof(IsExpirationTimeEnabled));
        EnableExpirationCalendar();
        OnDataChanged();
      }
    }

    public DateTime? ExpirationTime
    {
      get => _expirationTime;
      set
      {
        if (_expirationTime == value)
          return;

        _expirationTime = value;
        RaisePropertyChanged(nameof(ExpirationTime));
        RaisePropertyChanged(nameof(IsExpirationValid));
        OnDataChanged();
      }
    }

    /// <summary>
    /// Only an enabled expiration that is earlier than now, in the configured trade time kind, is
    /// invalid. A null time compares false with `&lt;`, so it counts as valid.
    /// </summary>
    public bool IsExpirationValid
    {
      get
      {
        if (IsExpirationTimeEnabled)
        {
          if (_expirationTime < TimeCommon.Now(Config.Instance.Trading.TradeTimeKind))
            return false;
        }
        return true;
      }
    }

    private void EnableExpirationCalendar()
    {
      if (IsExpirationTimeEnabled)
      {
        // Enabling starts the expiration ten minutes ahead of the current trade time, so it is
        // valid at first.
        ExpirationTime = TimeCommon.Now(Config.Instance.Trading.TradeTimeKind) + new TimeSpan(0, 10, 0);
      }
      else // Disable expiration
      {
        ExpirationTime = null;
      }
    }

    /// <summary>
    /// Validity depends on the clock, so callers can use this to re-evaluate it without any
    /// property changing.
    /// </summary>
    public void UpdateExpirationValidity()
    {
      RaisePropertyChanged(nameof(IsExpirationValid));
    }

    #endregion


    #region Language

    /// <summary>
    /// Rebuilds the localized display text of both type lists after a language switch.
    /// </summary>
    public void UpdateLanguage()
    {
      LadderPriceTypes.ForEach(vm => vm.UpdateLanguage());
      LadderVolumeTypes.ForEach(vm => vm.UpdateLanguage());
    }

    #endregion


    #region FeedTick

    /// <summary>
    /// Stores the latest quote only; nothing recalculates here. The spin handlers use it on the
    /// next spin of an empty price.
    /// </summary>
    public void TickUpdated(FeedTick lastTick)
    {
      lock (_locker)
      {
        _lastTick = lastTick;
      }
    }

    #endregion
    

    /// <summary>
    /// IsExpirationValid is re-notified on every change so that time passing is picked up whenever
    /// the user edits anything, and subscribers then get DataChanged.
    /// </summary>
    private void OnDataChanged()
    {
      RaisePropertyChanged(nameof(IsExpirationValid));
      DataChanged?.Invoke();
    }

    /// <summary>
    /// Upper bound for both price spinners and the scaled-size spinner; its negative is the lower
    /// price bound when no symbol is set.
    /// </summary>
    private readonly static decimal MaxSpinValue = 1000000000m;

    /// <summary>
    /// Looks up the enum value's DescriptionAttribute text and uses it as the key into the
    /// "Strings" resource dictionary.
    /// </summary>
    private static Func<LadderPriceType, string> _priceTypeConverter = type => LocalizeDictionary.GetLocalizedString("Strings", EnumHelper.GetAttributeOfType<DescriptionAttribute>(type).Description, null);
    private static Func<LadderVolumeType, string> _volumeTypeConverter = type => LocalizeDictionary.GetLocalizedString("Strings", EnumHelper.GetAttributeOfType<DescriptionAttribute>(type).Description, null);

    private FeedTick _lastTick;

    private Symbol _symbol;

    private bool _isOrderBuy;

    private int _selectedPendingIndex;

    private PendingPriceState _firstPriceState;

    private decimal _firstPriceValue;

    private decimal _firstPriceMinValue;

    private decimal _firstPriceMaxValue;

    private decimal _priceIncrement;

    private string _priceMask;

    private PendingPriceState _lastPriceState;

    private decimal _lastPriceValue;

    private decimal _lastPriceMinValue;

    private decimal _lastPriceMaxValue;

    private LadderPriceType _ladderPriceType;

    private LadderVolumeType _ladderVolumeType;

    private decimal? _volumeScaledSize;

    private decimal _volumeScaledIncrement;

    private bool _isVolumeScaledSizeEnabled;

    private string _volumeScaledMask;

    private int _numberOfOrders;

    private bool _isExpirationTimeEnabled;

    private DateTime? _expirationTime;


    #region IDataErrorInfo Members

    /// <summary>
    /// Each case compares the value with its bounds, records the result in the matching
    /// In-MinMax-Range flag and raises DataChanged. It returns error text when the value is out of
    /// range and null when it is in range. Unknown names return null with no side effects.
    /// </summary>
    public string this[string columnName]
    {
      get
      {
        switch (columnName)
        {
          case "FirstPriceValue":
          {
            if (FirstPriceValue < FirstPriceMinValue)
            {
              IsFirstPriceInMinMaxRange = false;
              OnDataChanged();
              return ValIsOutOfRange;
            }
      
            if (FirstPriceValue > FirstPriceMaxValue)
            {
              IsFirstPriceInMinMaxRange = false;
              OnDataChanged();
              return ValIsOutOfRange;
            }
      
            IsFirstPriceInMinMaxRange = true;
            OnDataChanged();
            return null;
          }
      
          case "LastPriceValue":
          {
            if (LastPriceValue < LastPriceMinValue)
            {
              IsLastPriceInMinMaxRange = false;
              OnDataChanged();
              return ValIsOutOfRange;
            }
      
            if (LastPriceValue > LastPriceMaxValue)
            {
              IsLastPriceInMinMaxRange = false;
              OnDataChanged();
              return ValIsOutOfRange;
            }
      
            IsLastPriceInMinMaxRange = true;
            OnDataChanged();
            return null;
          }
      
          case "NumberOfOrders":
          {
            if (NumberOfOrders < NumberOfOrdersMinValue)
            {
              IsNumberOfOrdersInMinMaxRange = false;
              OnDataChanged();
              return LocalizeDictionary.GetLocalizedString("Strings", "valueRangeIs2to100", null);
            }
      
            if (NumberOfOrders > NumberOfOrdersMaxValue)
            {
              IsNumberOfOrdersInMinMaxRange = false;
              OnDataChanged();
              return LocalizeDictionary.GetLocalizedString("Strings", "valueRangeIs2to100", null);
            }
      
            IsNumberOfOrdersInMinMaxRange = true;
            OnDataChanged();
            return null;
          }
      
          case "VolumeScaledSize":
          {
            // Equal leaves the scaled size unused, so the check is skipped and the code after the
            // switch marks it in range.
            if (LadderVolumeType == LadderVolumeType.Equal)
              break;
      
            // VolumeScaledSize is nullable; a null compares false with both bounds and so passes
            // as in range.
            if (VolumeScaledSize < VolumeScaledSizeMinValue)
            {
              IsVolumeScaledSizeInMinMaxRange = false;
              OnDataChanged();
              return ValIsOutOfRange;
            }
      
            if (VolumeScaledSize > VolumeScaledSizeMaxValue)
            {
              IsVolumeScaledSizeInMinMaxRange = false;
              OnDataChanged();
              return ValIsOutOfRange;
            }
          }
            break;

          default:
            return null;
        }
        
        // Only the "VolumeScaledSize" case reaches here through break; every other case has
        // already returned.
        IsVolumeScaledSizeInMinMaxRange = true;
        OnDataChanged();
        return null;
      }
    }

    /// <summary>
    /// Never assigned, so it stays null and the view model reports no object-level error.
    /// </summary>
    public string Error { get; }

    private static string ValIsOutOfRange = "Value is out of range";

    #endregion
  }
}
