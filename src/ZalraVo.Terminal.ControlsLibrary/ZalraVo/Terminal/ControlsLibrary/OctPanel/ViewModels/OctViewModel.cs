/*
 * View model for a quote-and-trade panel that exposes an OctModel to XAML bindings. The
 * constructor subscribes fifteen handlers to model events, and each handler raises change
 * notifications for the properties that depend on that event, so the view re-reads values straight
 * from the model. Sell, buy, double-click, settings and top-grid commands forward to request
 * methods on the model. Reset detaches the same fifteen handlers; until it runs, the model's
 * events keep a reference to this view model.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Media;
using System.Xml.Serialization;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.ControlsLibrary.OctPanel.Models;
using ZalraVo.Terminal.ControlsLibrary.TwoColorSlider;
using ZalraVo.Terminal.DataModel.Extensions;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.ControlsLibrary.OctPanel.ViewModels
{
    public class OctViewModel : ZalraVo.Terminal.Misc.ViewModels.ViewModelBase
    {
        /// <summary>
        /// Every property reads through this model reference on each get; nothing here caches model
        /// values.
        /// </summary>
        public OctModel _dm;
        /// <summary>
        /// True only while DmOnArVolumeChanged is raising notifications, so the VolumeStr setter
        /// can tell binding-driven writes from user typing.
        /// </summary>
        private bool _isArVolumeInitialising;
        private DelegateCommand _topGridDblClickCmd;
        private DelegateCommand _sellDblClickCmd;
        private DelegateCommand _buyDblClickCmd;

        public VolumeToolTipViewModel VolumeToolTipVM { get; set; }
        public TwoColorSliderViewModel SentimentSliderViewModel { get; set; }
        public OctViewModel(OctModel dm)
        {
            _dm = dm;
            _dm.LastTickUpdated += Refresh;
            _dm.CloseBidUpdated += OnCloseBidUpdated;
            _dm.LastSymbolUpdated += OnLastSymbolUpdated;
            _dm.OnBackColorChanged += OnUpdateBackColor;
            _dm.VwapUpdated += OnVwapUpdated;
            _dm.ScaleChanged += OnScaleChanged;
            _dm.TradeEnabledChanged += OnTradeEnabledChanged;
            _dm.PriceLengthUpdated += OnPriceLengthUpdated;
            _dm.ArVolumeChanged += DmOnArVolumeChanged;
            _dm.VolumeChanged += DmOnVolumeChanged;
            _dm.SymbolChanged += DmOnSymbolChanged;
            _dm.SymbolUpdated += DmOnSymbolUpdated;
            _dm.AccountInfoUpdated += DmOnAccountInfoUpdated;
            _dm.IsCashAccountUpdated += DmOnIsCashAccountUpdated;
            _dm.SentimentsUpdated += DmOnSentimentsUpdated;

            // Sell acts on the bid and buy on the ask; a NaN original value means that side has no
            // price, and the command's can-execute predicate returns false.
            _sellCmd = new DelegateCommand(OnSell, () => !double.IsNaN(_dm.Bid.OriginalVal));
            _buyCmd = new DelegateCommand(OnBuy, () => !double.IsNaN(_dm.Ask.OriginalVal));

            _settingsCmd = new DelegateCommand(OnSettings);
            _topGridDblClickCmd = new DelegateCommand(OnTopGridDblClick);
            _sellDblClickCmd = new DelegateCommand(OnSellDblClick, () => !double.IsNaN(_dm.Bid.OriginalVal));
            _buyDblClickCmd = new DelegateCommand(OnBuyDblClick, () => !double.IsNaN(_dm.Ask.OriginalVal));

            SentimentSliderViewModel = new TwoColorSliderViewModel();

            // Building the tooltip here ensures VolumeToolTipVM is non-null before
            // DmOnSymbolUpdated calls UpdateToolTip on it.
            UpdateVolumeToolTip();
        }


        /// <summary>
        /// Replaces the tooltip view model with a new one for the current symbol; if no
        /// account-info callback is set, null is passed as the account info.
        /// </summary>
        public void UpdateVolumeToolTip()
        {
            VolumeToolTipVM = new VolumeToolTipViewModel(_dm.Symbol, _dm.GetAccountInfoCallBack?.Invoke(), false);
            RaisePropertyChanged(() => VolumeToolTipVM);
        }

        void UpdateSymbolToolTip()
        {
            RaisePropertyChanged(() => SymbolToolTipRows);
        }

        /// <summary>
        /// A different symbol needs a rebuilt tooltip and fresh sentiment values, not just a
        /// refresh.
        /// </summary>
        private void DmOnSymbolChanged()
        {
            UpdateVolumeToolTip();
            DmOnSentimentsUpdated();
        }

        /// <summary>
        /// The same symbol's data changed, so the existing tooltip is updated in place and every
        /// symbol-derived property is re-announced.
        /// </summary>
        private void DmOnSymbolUpdated()
        {
            VolumeToolTipVM.UpdateToolTip();
            RaisePropertyChanged(() => UniqueSymbolName);
            RaisePropertyChanged(() => SymbolName);
            RaisePropertyChanged(() => SymbolDescription);
            RaisePropertyChanged(() => IsShowISIN);
            RaisePropertyChanged(() => SymbolISIN);
            RaisePropertyChanged(() => IsTradeEnabledForSymbol);
            RaisePropertyChanged(() => TradingMode);
            UpdateSymbolToolTip();
            DmOnSentimentsUpdated();
        }

        /// <summary>
        /// The width and height arguments are ignored; bindings re-read ScaleCoefficient from the
        /// model.
        /// </summary>
        private void OnScaleChanged(double width, double height)
        {
            RaisePropertyChanged(() => ScaleCoefficient);
        }

        private void OnVwapUpdated()
        {
            RaisePropertyChanged(() => IsVWAP);
        }

        private void OnTradeEnabledChanged()
        {
            RaisePropertyChanged(() => IsTradeEnabled);
            RaisePropertyChanged(() => IsTradeDisabled);
        }

        private void OnPriceLengthUpdated()
        {
            RaisePropertyChanged(() => PriceLength);
        }

        private void DmOnVolumeChanged()
        {
            RaisePropertyChanged("Volume");
            RaisePropertyChanged(() => VolumeStr);
        }

        /// <summary>
        /// The flag brackets the notifications because rebinding the volume list can make the view
        /// write VolumeStr back; with the flag set, those writes are dropped instead of reaching
        /// the model.
        /// </summary>
        private void DmOnArVolumeChanged()
        {
            _isArVolumeInitialising = true;
            RaisePropertyChanged(() => ArVolume);
            RaisePropertyChanged("Volume");
            RaisePropertyChanged(() => VolumeStr);
            RaisePropertyChanged(() => MinTradeVolume);
            RaisePropertyChanged(() => MaxTradeVolume);
            RaisePropertyChanged(() => TradeAmountStep);
            _isArVolumeInitialising = false;
        }

        public bool IsCashAccount
        {
            get { 
                return _dm.IsCashAccount;
            }
        }
        public Symbol Symbol
        {
            get
            {
                return _dm.Symbol;
            }
        }
        [Description("Use this field only for XAML binding")]
        public String UniqueSymbolName => _dm.Symbol?.UniqueName;
        [Description("Use this field only for XAML binding")]
        public String SymbolName => _dm.Symbol?.DisplayName;
        /// <summary>
        /// Unlike UniqueSymbolName and SymbolName, the properties from here to SymbolToolTipRows
        /// dereference Symbol directly and assume it is set.
        /// </summary>
        public String MarginCurrency => _dm.Symbol.MarginCurrency;
        public String ProfitCurrency => _dm.Symbol.ProfitCurrency;
        public String SymbolDescription => _dm.Symbol.Description;
        public bool IsShowISIN => _dm.Symbol.GetIsShowISIN();
        public String SymbolISIN => _dm.Symbol.ISIN;
        public bool IsTradeEnabledForSymbol => _dm.Symbol.IsTradeEnabled;
        public TradingMode TradingMode => _dm.Symbol.TradingMode;
        /// <summary>
        /// Builds a new row list on every read, passing account and session info from the model's
        /// callbacks, or null where a callback is not set.
        /// </summary>
        public List<ToolTipRow> SymbolToolTipRows => _dm.Symbol.SymbolToolTipRows(_dm.GetAccountInfoCallBack?.Invoke(), _dm.GetTradeSessionInfoCallBack?.Invoke(), true, true, true);
        public bool IsVisible => _dm.IsVisible;
        public bool IsTradeEnabled => !_dm.IsTradeDisabled;
        public bool IsTradeDisabled => _dm.IsTradeDisabled;
        public bool IsVWAP => _dm.IsVWAP;
        /// <summary>
        /// Both overload flags read false whenever VWAP is off, whatever the model's overload
        /// values are.
        /// </summary>
        public bool IsSellVwapOverload => _dm.IsVWAP && _dm.IsSellVwapOverload;
        public bool IsBuyVwapOverload => _dm.IsVWAP && _dm.IsBuyVwapOverload;
        /// <summary>
        /// Each price is shown as three separately bound string parts taken from the model's bid
        /// and ask objects.
        /// </summary>
        public string SellLeftDigits => _dm.Bid.LeftPart;
        public string SellMiddleDigits => _dm.Bid.MiddlePart;
        public string SellRightDigits => _dm.Bid.RightPart;
        public string BuyLeftDigits => _dm.Ask.LeftPart;
        public string BuyMiddleDigits => _dm.Ask.MiddlePart;
        public string BuyRightDigits => _dm.Ask.RightPart;
        public string Spread => _dm.Spread;
        public string ChangeBidStr => _dm.ChangeBidStr;

        /// <summary>
        /// Reduces the bid change to its sign for styling, for example 0.0012 gives 1, -0.5 gives
        /// -1, and 0 or NaN gives 0.
        /// </summary>
        public int ChangeBidDirection
        {
            get
            {
                if (!double.IsNaN(_dm.ChangeBid))
                    return _dm.ChangeBid > 0 ? 1 : _dm.ChangeBid < 0 ? -1 : 0;

                return 0;
            }
        }

        public bool? IsAsk => _dm.IsAsk;
        public string LastTimeStr => _dm.LastTimeStr;
        public string LastPriceStr => _dm.LastPriceStr;
        public string LastVolumeStr => _dm.LastVolumeStr;
        public int BidIsGrowing => _dm.BidIsGrowing;
        public int AskIsGrowing => _dm.AskIsGrowing;
        public decimal MinTradeVolume => _dm.MinTradeVolume;
        public decimal MaxTradeVolume => _dm.MaxTradeVolume;
        public decimal TradeAmountStep => _dm.TradeAmountStep;
        public int PriceLength => _dm.PriceLength;

        /// <summary>
        /// Reads come from the model; writes reach the model only when the user types, not while
        /// ArVolume options are being rebound.
        /// </summary>
        public string VolumeStr
        {
            get { return _dm.VolumeStr; }
            set
            {
                //this field (Amount) is changing when XAML ctrl is binding values
                //we no need to update _dm if it is at that stage, we need update ONLY for user typing
                if (!_isArVolumeInitialising)
                {
                    _dm.VolumeStr = value;
                }
            }
        }

        public double ScaleCoefficient => _dm.ScaleCoefficient;
        /// <summary>
        /// Returns the model's volume presets as sorted strings, for example {5, 0.1, 1} becomes
        /// "0.1", "1", "5". The array is cloned so sorting leaves the model's order unchanged.
        /// InvariantCulture keeps the decimal separator a dot in every locale. A null array gives
        /// an empty one.
        /// </summary>
        public string[] ArVolume
        {
            get
            {
                if (_dm.ArVolume != null)
                {
                    var copy = (decimal[])_dm.ArVolume.Clone();
                    Array.Sort(copy);
                    var arValuesStr = new string[copy.Length];
                    for (int i = 0; i < copy.Length; i++)
                    {
                        arValuesStr[i] = copy[i].ToString(CultureInfo.InvariantCulture);
                    }
                    return arValuesStr;
                }
                else
                    return new string[] { };
            }
        }
        public SymbolSessionStatus SessionStatus
        {
            get { return _dm.SessionStatus; }
        }
        public DelegateCommand TopGridDblClickCmd
        {
            get { return _topGridDblClickCmd; }
            set { _topGridDblClickCmd = value; }
        }
        public DelegateCommand SellDblClickCmd
        {
            get { return _sellDblClickCmd; }
            set { _sellDblClickCmd = value; }
        }
        public DelegateCommand BuyDblClickCmd
        {
            get { return _buyDblClickCmd; }
            set { _buyDblClickCmd = value; }
        }
        /// <summary>
        /// Holds the command that asks the model to open settings; bound via SettingsCmd.
        /// </summary>
        private DelegateCommand _settingsCmd;
        public DelegateCommand SettingsCmd
        {
            get { return _settingsCmd; }
            set { _settingsCmd = value; }
        }
        void OnSettings()
        {
            _dm.OnSettingsRequest();
        }
        private DelegateCommand _sellCmd;
        private DelegateCommand _buyCmd;
        public DelegateCommand SellCmd
        {
            get { return _sellCmd; }
            set { _sellCmd = value; }
        }
        public DelegateCommand BuyCmd
        {
            get { return _buyCmd; }
            set { _buyCmd = value; }
        }
        /// <summary>
        /// In OnNewOrderRequest the first argument is true for buy and false for sell; the second
        /// is true for double-click.
        /// </summary>
        void OnSell()
        {
            _dm.OnNewOrderRequest(false, false);
        }

        void OnBuy()
        {
            _dm.OnNewOrderRequest(true, false);
        }

        void OnSellDblClick()
        {
            _dm.OnNewOrderRequest(false, true);
        }

        void OnBuyDblClick()
        {
            _dm.OnNewOrderRequest(true, true);
        }

        void OnTopGridDblClick()
        {
            _dm.OnTopPanelDblClick();
        }

        /// <summary>
        /// Runs on every tick. It ends with OnCloseBidUpdated because the change against the close
        /// depends on the new bid.
        /// </summary>
        public void Refresh()
        {
            RaisePropertyChanged(() => SellLeftDigits);
            RaisePropertyChanged(() => SellMiddleDigits);
            RaisePropertyChanged(() => SellRightDigits);
            RaisePropertyChanged(() => BuyLeftDigits);
            RaisePropertyChanged(() => BuyMiddleDigits);
            RaisePropertyChanged(() => BuyRightDigits);
            RaisePropertyChanged(() => Spread);
            RaisePropertyChanged(() => AskIsGrowing);
            RaisePropertyChanged(() => BidIsGrowing);
            RaisePropertyChanged(() => IsSellVwapOverload);
            RaisePropertyChanged(() => IsBuyVwapOverload);

            OnCloseBidUpdated();
        }

        void OnCloseBidUpdated()
        {
            RaisePropertyChanged(() => ChangeBidStr);
            RaisePropertyChanged(() => ChangeBidDirection);
        }

        /// <summary>
        /// Public so it can be called directly, and also attached to LastSymbolUpdated in the
        /// constructor.
        /// </summary>
        public void OnLastSymbolUpdated()
        {
            RaisePropertyChanged(() => IsAsk);
            RaisePropertyChanged(() => LastTimeStr);
            RaisePropertyChanged(() => LastPriceStr);
            RaisePropertyChanged(() => LastVolumeStr);
        }

        void OnUpdateBackColor()
        {
            RaisePropertyChanged(() => BackColor);
        }

        /// <summary>
        /// A new SolidColorBrush is created on each read from the model's current color.
        /// </summary>
        public Brush BackColor
        {
            get { return new SolidColorBrush(_dm.BackColor); }
        }

        /// <summary>
        /// New account info alters both the volume tooltip and the symbol tooltip rows, so both are
        /// rebuilt.
        /// </summary>
        void DmOnAccountInfoUpdated()
        {
            UpdateVolumeToolTip();
            UpdateSymbolToolTip();
        }
        void DmOnIsCashAccountUpdated()
        {
            RaisePropertyChanged(() => IsCashAccount);
        }
        /// <summary>
        /// No model event is attached to this in the constructor; it is invoked from outside this
        /// class and refreshes session status and the symbol tooltip.
        /// </summary>
        public void OnTradeSessionInfoUpdated()
        {
            RaisePropertyChanged(() => SessionStatus);
            UpdateSymbolToolTip();
        }

        /// <summary>
        /// Re-announces the currency properties so bound views re-read them after the logos change.
        /// </summary>
        public void OnAssetLogosUpdated()
        {
            RaisePropertyChanged(() => MarginCurrency);
            RaisePropertyChanged(() => ProfitCurrency);
        }

        /// <summary>
        /// Read from the global config on every get; OnAssetLogosVisibilityUpdated tells the view
        /// to re-read it.
        /// </summary>
        public bool IsAssetLogosVisible => Config.Instance.MiscellaneousConfig.ShowAssetIcons;

        public void OnAssetLogosVisibilityUpdated()
        {
            RaisePropertyChanged(() => IsAssetLogosVisible);
        }


        /// <summary>
        /// With no symbol the slider receives a null sentiment.
        /// </summary>
        void DmOnSentimentsUpdated()
        {
            SentimentSliderViewModel.UpdateValues(Symbol?.Sentiment);
        }

        /// <summary>
        /// Removes exactly the handlers added in the constructor; the commands and tooltip objects
        /// stay as they are.
        /// </summary>
        public void Reset()
        {
            if (_dm != null)
            {
                _dm.LastTickUpdated -= Refresh;
                _dm.CloseBidUpdated -= OnCloseBidUpdated;
                _dm.LastSymbolUpdated -= OnLastSymbolUpdated;
                _dm.OnBackColorChanged -= OnUpdateBackColor;
                _dm.VwapUpdated -= OnVwapUpdated;
                _dm.ScaleChanged -= OnScaleChanged;
                _dm.TradeEnabledChanged -= OnTradeEnabledChanged;
                _dm.PriceLengthUpdated -= OnPriceLengthUpdated;
                _dm.ArVolumeChanged -= DmOnArVolumeChanged;
                _dm.VolumeChanged -= DmOnVolumeChanged;
                _dm.SymbolChanged -= DmOnSymbolChanged;
                _dm.SymbolUpdated -= DmOnSymbolUpdated;
                _dm.AccountInfoUpdated -= DmOnAccountInfoUpdated;
                _dm.IsCashAccountUpdated -= DmOnIsCashAccountUpdated;
                _dm.SentimentsUpdated -= DmOnSentimentsUpdated;
            }
        }

        /// <summary>
        /// WPF font URI syntax: a folder location, then # and the font family name, here pointing
        /// at the configured fonts folder.
        /// </summary>
        public static string RobotoPath => "file:///" + Config.FontsDirectory + "\\#Roboto Condensed";
        public static string RobotoBoldPath => "file:///" + Config.FontsDirectory + "\\#Roboto Condensed Bold";

    }
}
