/*
 * Backs a dialog for creating or editing a custom trading symbol, exposing the fields of a Symbol
 * model as bindable properties with per-field validation. Edits are written straight into Model.
 * Some getters also write defaults or normalized values back into Model as they read.
 * IDataErrorInfo validation reads several controller-fed inputs: the currency list from the
 * controller's currency storage and the custom symbol collection for name clashes. Controller and
 * collection events re-raise PropertyChanged so that the bindings re-query the indexer and show
 * fresh messages. The submit command sends a copy of Model to the custom collection, then either
 * raises CloseEvent or reports the failure through NotificationEvent.
 */
using Infragistics.Collections;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using System.Windows.Threading;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Interfaces.FeedStorage;
using ZalraVo.Terminal.Common.Reports;
using ZalraVo.Terminal.Common.Storages;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Misc.ViewModels;
using WPFLocalizeExtension.Engine;
using DevExpress.Mvvm;
using ZalraVo.Terminal.PagesCollection.Algo.Common;

namespace ZalraVo.Terminal.PagesCollection.FeedStorage.SymbolEditor
{
    /// <summary>
    /// Edits Model in place through its property setters, and does not touch the custom collection
    /// until SubmitCommand runs. Each setter returns early on an unchanged value, so
    /// PropertyChanged fires only on real changes.
    /// </summary>
    public class SymbolEditorViewModel : ViewModelBase<Symbol>, IDataErrorInfo
    {
        private readonly IController _controller;
        private readonly ISymbolCollection _customSymbols;
        private readonly ICurrencyProvider _currencyProvider;
        /// <summary>
        /// Fixed at construction. It switches the title, locks Name, enables the duplicate-name
        /// check, picks add versus update on submit, and decides whether removal of the edited
        /// symbol closes the editor.
        /// </summary>
        private readonly bool _isCreateNew;
        /// <summary>
        /// Set in the constructor only when the trade session reports Connected, and otherwise
        /// null. OnAccountInfo later replaces it whenever the accounting type changes.
        /// </summary>
        private AccountingType? _accountType;

        /// <summary>
        /// Display text for slippage modes: "%" for InPercent, and the localized "pips" string for
        /// every other mode.
        /// </summary>
        private static Func<SlippageType, string> _slippageConverter = type => type == SlippageType.InPercent ? "%" : LocalizeDictionary.GetLocalizedString("Strings", "pips");
        /// <summary>
        /// Takes the enum member's DescriptionAttribute text and uses it as the resource key in the
        /// "Strings" dictionary. The same lookup is used for swap types below.
        /// </summary>
        private static Func<ClientCommissionType, string> _commissionConverter = type => LocalizeDictionary.GetLocalizedString("Strings", type.GetAttributeOfType<DescriptionAttribute>().Description);
        private static Func<ClientSwapType, string> _swapConverter = type => LocalizeDictionary.GetLocalizedString("Strings", type.GetAttributeOfType<DescriptionAttribute>().Description);

        /// <summary>
        /// Mirrors the Currencies list for fast membership tests in the currency validators.
        /// InitCurrencies rebuilds both together.
        /// </summary>
        public System.Collections.Generic.HashSet<string> _currenciesSet = new System.Collections.Generic.HashSet<string>();
        /// <summary>
        /// Holds an error count that is set from outside through ViewValidationErrorCount. This
        /// view model never derives it from its own indexer.
        /// </summary>
        public int _viewValidationErrorCount;
        /// <summary>
        /// True while a submit is awaiting the collection. It blocks CanSubmit, so the command
        /// cannot run a second time concurrently.
        /// </summary>
        private bool _isLoading;
        private DelegateCommand _submitCommand;
        private DelegateCommand _closeCommand;

        public event Action CloseEvent;
        public event NotificationEventHandler2 NotificationEvent;

        public string Title => _isCreateNew ? LocalizeDictionary.GetLocalizedString("Strings", "addCustomSymbol") : LocalizeDictionary.GetLocalizedString("Strings", "editCustomSymbol");
        public ObservableCollectionExtended<string> Currencies { get; } = new ObservableCollectionExtended<string>();
        public bool IsCreateNew => _isCreateNew;
        public string Name
        {
            get => Model.UniqueName;
            set
            {
                // In edit mode the name cannot change: the setter silently ignores new values and
                // raises nothing.
                if (!_isCreateNew)
                    return;
                if (Model.UniqueName == value)
                    return;
                Model.UniqueName = value;
                RaisePropertyChanged(nameof(Name));
            }
        }
        public string Description
        {
            get => Model.Description;
            set
            {
                if (Model.Description == value)
                    return;
                Model.Description = value;
                RaisePropertyChanged(nameof(Description));
            }
        }

        /// <summary>
        /// Bounds are exposed as properties and also used by the indexer's range checks, so both
        /// read the same numbers.
        /// </summary>
        public int MinPrecision => 0;
        public int MaxPrecision => 15;
        public int Precision
        {
            get => Model.Precision;
            set
            {
                if (Model.Precision == value)
                    return;
                Model.Precision = value;
                RaisePropertyChanged(nameof(Precision));
            }
        }

        public string MarginCurrency
        {
            get => Model.MarginCurrency;
            set
            {
                if (Model.MarginCurrency == value)
                    return;
                Model.MarginCurrency = value;
                // Calls the model's InitCurrencies with the provider after each change of the
                // pair, as CreateDefault does after setting it.
                Model.InitCurrencies(_currencyProvider);
                RaisePropertyChanged(nameof(MarginCurrency));
                // Raises the other currency too, because both validators compare Margin against
                // Profit currency, and a change to one can clear or create the other's error.
                RaisePropertyChanged(nameof(ProfitCurrency));
            }
        }
        public string ProfitCurrency
        {
            get => Model.ProfitCurrency;
            set
            {
                if (Model.ProfitCurrency == value)
                    return;
                Model.ProfitCurrency = value;
                Model.InitCurrencies(_currencyProvider);
                RaisePropertyChanged(nameof(ProfitCurrency));
                RaisePropertyChanged(nameof(MarginCurrency));
            }
        }

        /// <summary>
        /// Bounds for ContractSize, both trade volumes and TradeAmountStep. The indexer treats
        /// MinAmount as exclusive and MaxAmount as inclusive.
        /// </summary>
        public double MinAmount => 0;
        public double MaxAmount => 1000000000000;
        public double ContractSize
        {
            get => Model.ContractSize;
            set
            {
                if (Model.ContractSize == value)
                    return;
                Model.ContractSize = value;
                RaisePropertyChanged(nameof(ContractSize));
            }
        }
        public double MinTradeVolume
        {
            get => Model.MinTradeVolume;
            set
            {
                if (Model.MinTradeVolume == value)
                    return;
                Model.MinTradeVolume = value;
                RaisePropertyChanged(nameof(MinTradeVolume));
                // Re-raising the partner property makes the binding re-validate it, so the Min >
                // Max error shows on or clears from both fields together.
                RaisePropertyChanged(nameof(MaxTradeVolume));
            }
        }
        public double MaxTradeVolume
        {
            get => Model.MaxTradeVolume;
            set
            {
                if (Model.MaxTradeVolume == value)
                    return;
                Model.MaxTradeVolume = value;
                RaisePropertyChanged(nameof(MaxTradeVolume));
                RaisePropertyChanged(nameof(MinTradeVolume));
            }
        }
        public double TradeAmountStep
        {
            get => Model.TradeAmountStep;
            set
            {
                if (Model.TradeAmountStep == value)
                    return;
                Model.TradeAmountStep = value;
                RaisePropertyChanged(nameof(TradeAmountStep));
            }
        }

        public double MinSlippage => 0;
        public double MinSlippageInPercent => 0;
        public double MaxSlippageInPercent => 100;
        /// <summary>
        /// The value shown to the user. In InPercent mode Model keeps a fraction and the UI shows
        /// it times 100. In any other mode the value is a whole number.
        /// </summary>
        public double Slippage
        {
            get
            {
                // A missing model value is replaced with 0 and written back, so reads never see
                // null.
                if (!Model.DefaultSlippage.HasValue)
                    Model.DefaultSlippage = 0;

                if (SlippageType == SlippageType.InPercent)
                    return Model.DefaultSlippage.Value * 100;

                // Outside percent mode the getter also rounds the stored value, writing back to
                // Model without raising PropertyChanged. For example, a stored 12.6 becomes 13.
                Model.DefaultSlippage = Math.Round(Model.DefaultSlippage.Value, 0);
                return Model.DefaultSlippage.Value;
            }
            set
            {
                // Converts UI input into the stored form before comparing. In percent mode, 5
                // becomes 0.05. Otherwise the value is rounded, so 12.4 becomes 12, and retyping a
                // value that rounds to the current one raises nothing.
                if (SlippageType == SlippageType.InPercent)
                    value = value / 100;
                else
                    value = Math.Round(value, 0);

                if (Model.DefaultSlippage == value)
                    return;
                Model.DefaultSlippage = value;
                RaisePropertyChanged(nameof(Slippage));
            }
        }

        /// <summary>
        /// One item for every SlippageType member, labelled through _slippageConverter.
        /// </summary>
        public IReadOnlyCollection<EnumViewModel<SlippageType>> SlippageTypes { get; } =
            Enum.GetValues(typeof(SlippageType)).OfType<SlippageType>().Select(t => new EnumViewModel<SlippageType>(t, _slippageConverter)).ToList();
        /// <summary>
        /// Returns "d" only for InPips and an empty string for every other mode.
        /// </summary>
        public string SlippageMask => SlippageType != SlippageType.InPips ? "" : "d";
        public SlippageType SlippageType
        {
            get { return Model.SlippageType; }
            set
            {
                if (Model.SlippageType == value)
                    return;

                // The model's mode is written first, so that the Slippage assignment in
                // OnSlippageTypeChanged is converted by the new mode's rules.
                Model.SlippageType = value;
                RaisePropertyChanged(nameof(SlippageType));
                RaisePropertyChanged(nameof(Slippage));
                RaisePropertyChanged(nameof(SlippageMask));
                // Replaces the value with that mode's preset whenever the mode changes, which
                // discards the user's previous slippage.
                OnSlippageTypeChanged(SlippageType);
            }
        }

        /// <summary>
        /// Uses the EnumViewModel constructor without a converter, unlike the slippage, commission
        /// and swap lists.
        /// </summary>
        public IReadOnlyCollection<EnumViewModel<MarginCalculationMode>> MarginModes { get; } =
            Enum.GetValues(typeof(MarginCalculationMode)).OfType<MarginCalculationMode>().Select(m => new EnumViewModel<MarginCalculationMode>(m)).ToList();
        public MarginCalculationMode MarginMode
        {
            get => Model.MarginMode;
            set
            {
                if (Model.MarginMode == value)
                    return;

                Model.MarginMode = value;
                RaisePropertyChanged(nameof(MarginMode));
            }
        }
        /// <summary>
        /// MarginHedged must lie in (0, 1]: 0.5 passes, while 0 and 1.2 fail.
        /// </summary>
        public double MinMarginHedged => 0;
        public double MaxMarginHedged => 1;
        public double MarginHedged
        {
            get => Model.MarginHedged;
            set
            {
                if (Model.MarginHedged == value)
                    return;

                Model.MarginHedged = value;
                RaisePropertyChanged(nameof(MarginHedged));
            }
        }
        /// <summary>
        /// MarginFactor must lie in (0, 1000000]. The default of 3 passes.
        /// </summary>
        public double MinMarginFactor => 0;
        public double MaxMarginFactor => 1000000;
        public double MarginFactor
        {
            get => Model.MarginFactor;
            set
            {
                if (Model.MarginFactor == value)
                    return;

                Model.MarginFactor = value;
                RaisePropertyChanged(nameof(MarginFactor));
            }
        }
        /// <summary>
        /// Both reduction factors must lie in (0, 1], so 1 is the largest accepted value and also
        /// the value used when none is set.
        /// </summary>
        public double MinMarginReduction => 0;
        public double MaxMarginReduction => 1;
        public double StopOrderMarginReduction
        {
            get
            {
                // A null reduction reads as 1 and is written back into Model. The same pattern is
                // used for the hidden-limit factor.
                if (!Model.StopOrderMarginReduction.HasValue)
                    Model.StopOrderMarginReduction = 1;

                return Model.StopOrderMarginReduction.Value;
            }
            set
            {
                if (Model.StopOrderMarginReduction == value)
                    return;

                Model.StopOrderMarginReduction = value;
                RaisePropertyChanged(nameof(StopOrderMarginReduction));
            }
        }
        public double HiddenLimitOrderMarginReduction
        {
            get
            {
                if (!Model.HiddenLimitOrderMarginReduction.HasValue)
                    Model.HiddenLimitOrderMarginReduction = 1;

                return Model.HiddenLimitOrderMarginReduction.Value;
            }
            set
            {
                if (Model.HiddenLimitOrderMarginReduction == value)
                    return;

                Model.HiddenLimitOrderMarginReduction = value;
                RaisePropertyChanged(nameof(HiddenLimitOrderMarginReduction));
            }
        }

        /// <summary>
        /// Passes every member through ConvertToSupportedType before Distinct, so the list holds
        /// only the supported types, each once.
        /// </summary>
        public IReadOnlyCollection<EnumViewModel<ClientCommissionType>> CommissionTypes { get; } = Enum.GetValues(typeof(ClientCommissionType)).OfType<ClientCommissionType>()
            .Select(t => ConvertToSupportedType(t)).Distinct().Select(t => new EnumViewModel<ClientCommissionType>(t, _commissionConverter)).ToList();
        public ClientCommissionType CommissionType
        {
            get
            {
                // Unsupported model values are coerced on read and written back without
                // PropertyChanged. An unsupported stored type shows and is saved as PerMillion.
                var supportedType = ConvertToSupportedType(Model.CommissionType);

                if (Model.CommissionType != supportedType)
                    Model.CommissionType = supportedType;

                return Model.CommissionType;
            }
            set
            {
                if (Model.CommissionType == value)
                    return;

                Model.CommissionType = value;
                RaisePropertyChanged(nameof(CommissionType));
            }
        }
        public double CommissionValue
        {
            get => Model.CommissionValue;
            set
            {
                if (Model.CommissionValue == value)
                    return;

                Model.CommissionValue = value;
                RaisePropertyChanged(nameof(CommissionValue));
                RaisePropertyChanged(nameof(CommissionValueForLimits));
            }
        }
        /// <summary>
        /// The maker fee (for limits) may not exceed the taker fee (CommissionValue). Each setter
        /// re-raises the other property, so both fields re-validate together.
        /// </summary>
        public double CommissionValueForLimits
        {
            get => Model.CommissionValueForLimits;
            set
            {
                if (Model.CommissionValueForLimits == value)
                    return;

                Model.CommissionValueForLimits = value;
                RaisePropertyChanged(nameof(CommissionValueForLimits));
                RaisePropertyChanged(nameof(CommissionValue));
            }
        }

        /// <summary>
        /// Only stores the flag. The swap properties keep their values and validation whether it is
        /// on or off.
        /// </summary>
        public bool IsSwapEnabled
        {
            get => Model.IsSwapEnabled;
            set
            {
                if (Model.IsSwapEnabled == value)
                    return;

                Model.IsSwapEnabled = value;
                RaisePropertyChanged(nameof(IsSwapEnabled));
            }
        }
        public IReadOnlyCollection<EnumViewModel<ClientSwapType>> SwapTypes { get; } =
            Enum.GetValues(typeof(ClientSwapType)).OfType<ClientSwapType>().Select(t => new EnumViewModel<ClientSwapType>(t, _swapConverter)).ToList();
        public ClientSwapType SwapType
        {
            get { return Model.SwapType; }
            set
            {
                if (Model.SwapType == value)
                    return;

                Model.SwapType = value;
                RaisePropertyChanged(nameof(SwapType));
                // The swap sizes' range check depends on SwapType, so both sizes are re-raised to
                // re-run validation under the new type.
                RaisePropertyChanged(nameof(SwapSizeShort));
                RaisePropertyChanged(nameof(SwapSizeLong));
            }
        }

        /// <summary>
        /// Percent bounds are inclusive on both ends, giving [-100, 100]. They apply only when
        /// SwapType is PercentPerYear.
        /// </summary>
        public double MinSwapSizeInPercent => -100;
        public double MaxSwapSizeInPercent => 100;
        public double SwapSizeShort
        {
            get
            {
                // A null size reads as 0 and is written back into Model. SwapSizeLong does the
                // same.
                if (!Model.SwapSizeShort.HasValue)
                    Model.SwapSizeShort = 0;

                return Model.SwapSizeShort.Value;
            }
            set
            {
                if (Model.SwapSizeShort == value)
                    return;

                Model.SwapSizeShort = value;
                RaisePropertyChanged(nameof(SwapSizeShort));
            }
        }
        public double SwapSizeLong
        {
            get
            {
                if (!Model.SwapSizeLong.HasValue)
                    Model.SwapSizeLong = 0;

                return Model.SwapSizeLong.Value;
            }
            set
            {
                if (Model.SwapSizeLong == value)
                    return;

                Model.SwapSizeLong = value;
                RaisePropertyChanged(nameof(SwapSizeLong));
            }
        }
        public bool IsTripleSwapWednesdayEnabled
        {
            get
            {
                // Collapses any positive day to 3, writing back without notification. A stored day
                // of 5 therefore reads as true and becomes 3, and 0 or less reads as false.
                if (Model.TripleSwapDay > 0 && Model.TripleSwapDay != 3)
                    Model.TripleSwapDay = 3;

                return Model.TripleSwapDay > 0;
            }
            set
            {
                // The checkbox maps true to day 3 and false to day 0.
                var newVal = value ? 3 : 0;

                if (Model.TripleSwapDay == newVal)
                    return;

                Model.TripleSwapDay = newVal;
                RaisePropertyChanged(nameof(IsTripleSwapWednesdayEnabled));
            }
        }

        /// <summary>
        /// Header texts are computed on each read from the current language, so UpdateHeaders only
        /// has to raise change notifications for them.
        /// </summary>
        public string MarginCurrencyHeader => LocalizeDictionary.GetLocalizedString("Strings", "baseAsset");
        public string ProfitCurrencyHeader => LocalizeDictionary.GetLocalizedString("Strings", "quoteAsset");
        /// <summary>
        /// Joins the margin-factor and locked-volume labels into one header, with a line break
        /// after " /".
        /// </summary>
        public string StopOrderMarginReductionHeader => LocalizeDictionary.GetLocalizedString("Strings", "stopOrderMarginFactor") + " /" + Environment.NewLine + LocalizeDictionary.GetLocalizedString("Strings", "stopOrderLockedVolumeFactor");
        public string HiddenLimitOrderMarginReductionHeader => LocalizeDictionary.GetLocalizedString("Strings", "hiddenLimitOrderMarginFactor") + " /" + Environment.NewLine + LocalizeDictionary.GetLocalizedString("Strings", "hiddenLimitOrderLockedVolumeFactor");
        public string IsTripleSwapWednesdayEnabledHeader => string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrIndicativePrice"), LocalizeDictionary.GetLocalizedString("Strings", "tripleSwapDay"), LocalizeDictionary.GetLocalizedString("Strings", "wednesday"));

        /// <summary>
        /// Set from outside. A positive count disables CanSubmit, and a change also raises
        /// CanSubmit so that bound buttons update.
        /// </summary>
        public int ViewValidationErrorCount
        {
            get => _viewValidationErrorCount;
            set
            {
                if (_viewValidationErrorCount == value)
                    return;
                _viewValidationErrorCount = value;
                RaisePropertyChanged(nameof(ViewValidationErrorCount));
                RaisePropertyChanged(nameof(CanSubmit));
            }
        }

        /// <summary>
        /// Submit is allowed only when no errors are reported and no submit is running. Errors from
        /// the indexer are not counted here unless they reach this count from outside.
        /// </summary>
        public bool CanSubmit => ViewValidationErrorCount <= 0 && !IsLoading;

        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                if (_isLoading == value)
                    return;

                _isLoading = value;
                RaisePropertyChanged(nameof(IsLoading));
                RaisePropertyChanged(nameof(CanSubmit));
            }
        }

        public string LoadingStr => LocalizeDictionary.GetLocalizedString("Strings", "pleaseWait");


        /// <summary>
        /// With no model, the default symbol from CreateDefault is used. Otherwise the base
        /// receives the result of model.Clone(), so edits are made on that object and not on the
        /// instance passed in.
        /// </summary>
        public SymbolEditorViewModel(IController controller, Symbol model = null, bool isCreateNew = true) : base(model?.Clone() ?? CreateDefault(controller.GetCurrenciesDataStorage()))
        {
            _controller = controller;
            // Each subscription made here has a matching unsubscribe in OnDispose. Disposing the
            // view model is required to detach from the controller and the collection.
            _controller.SubscribeOnSymbolsUpdate(OnSymbolsUpdate);
            _controller.SubscribeOnAccountInfo(OnAccountInfo);
            _controller.LanguageChanged += OnLanguageChanged;

            _isCreateNew = isCreateNew;
            // The custom collection is used for duplicate-name checks, for add or update on
            // submit, and for the three change events below.
            _customSymbols = _controller.GetFeedStorageCatalog().CustomCollection;
            _customSymbols.SymbolAdded += CustomSymbolAdded;
            _customSymbols.SymbolRemoved += CustomSymbolRemoved;
            _customSymbols.SymbolUpdated += CustomSymbolUpdated;
            _currencyProvider = _controller.GetCurrenciesDataStorage();
            // Reads the accounting type only when a trade session exists and reports Connected. A
            // missing session or account leaves it null.
            _accountType = _controller.GetTradeSessionInfo()?.Trade?.ConnectionState.State == ConnectionState.Connected
                ? _controller.GetAccountInfo()?.AccountingType
                : null;

            // Runs after the fields are set, because it reads the controller's currency storage
            // and raises currency notifications.
            InitCurrencies();
        }

        /// <summary>
        /// Undoes every subscription made in the constructor, in the same grouping.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            _controller.UnsubscribeOnSymbolsUpdate(OnSymbolsUpdate);
            _controller.UnsubscribeOnAccountInfo(OnAccountInfo);
            _controller.LanguageChanged -= OnLanguageChanged;
            _customSymbols.SymbolAdded -= CustomSymbolAdded;
            _customSymbols.SymbolRemoved -= CustomSymbolRemoved;
            _customSymbols.SymbolUpdated -= CustomSymbolUpdated;
        }

        private void OnSymbolsUpdate(SymbolListReport symbolsListReport)
        {
            // Symbol updates may arrive off the UI thread, so the currency rebuild is queued on
            // the WPF dispatcher, which is where Currencies is changed.
            System.Windows.Application.Current.Dispatcher?.BeginInvoke(new Action(InitCurrencies));
        }

        /// <summary>
        /// Also queued on the dispatcher. Headers are re-raised only when the accounting type
        /// actually changes; an update with the same type does nothing.
        /// </summary>
        private void OnAccountInfo(AccountInfo prevAccInfo, AccountInfo accInfo)
        {
            System.Windows.Application.Current.Dispatcher?.BeginInvoke(new Action(() =>
            {
                if (!Equals(_accountType, accInfo?.AccountingType))
                {
                    _accountType = accInfo?.AccountingType;
                    UpdateHeaders();
                }
            }));
        }

        private void OnLanguageChanged(object sender, EventArgs e)
        {
            UpdateHeaders();
            // Raising each validated property makes WPF re-query the IDataErrorInfo indexer, which
            // rebuilds the error messages in the new language.
            UpdateValidationStrings();
            SlippageTypes.ForEach(type => type.UpdateLanguage());
            MarginModes.ForEach(type => type.UpdateLanguage());
            CommissionTypes.ForEach(type => type.UpdateLanguage());
            SwapTypes.ForEach(type => type.UpdateLanguage());
            RaisePropertyChanged(nameof(LoadingStr));
        }

        /// <summary>
        /// Adding, updating or removing a custom symbol can create or clear a name clash, so each
        /// of these handlers re-validates Name.
        /// </summary>
        private void CustomSymbolAdded(ISymbolData smb)
        {
            UpdateSymbolNameValidation();
        }

        private void CustomSymbolRemoved(ISymbolData smb)
        {
            // In edit mode, if the symbol being edited is removed elsewhere, the dialog closes
            // because there is nothing left to update. In create mode removals only re-validate.
            if (!_isCreateNew)
                if (smb?.Name == Name)
                    CloseEvent?.Invoke();
            UpdateSymbolNameValidation();
        }

        private void CustomSymbolUpdated(ISymbolData oldSymbol, ISymbolData newSymbol)
        {
            UpdateSymbolNameValidation();
        }

        /// <summary>
        /// Only per-property errors are reported. The object-level error is always null.
        /// </summary>
        public string Error => null;

        /// <summary>
        /// IDataErrorInfo lookup: returns a localized message for the named property, or null when
        /// it is valid or has no rule.
        /// </summary>
        public string this[string name]
        {
            get
            {
                string error = null;

                switch (name)
                {
                    // An empty or whitespace name always fails. A name clash with an existing
                    // custom symbol is checked only when creating, so editing a symbol does not
                    // clash with itself.
                    case nameof(Name):
                        if (string.IsNullOrWhiteSpace(Name))
                            error = LocalizeDictionary.GetLocalizedString("Strings", "ErrorMessageCode_RequiredButNotSet");
                        else if (_isCreateNew && _customSymbols.ContainsSymbol(Name))
                            error = LocalizeDictionary.GetLocalizedString("Strings", "symbolWithSuchNameAlreadyExists");
                        break;
                    case nameof(Precision):
                        // Precision must lie in [0, 15]. This case returns its message at once
                        // instead of going through error.
                        if (Precision < MinPrecision || Precision > MaxPrecision)
                            return string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrValueMustBeInRange"), $"[{MinPrecision}, {MaxPrecision}]");
                        break;
                    case nameof(MarginCurrency):
                        // Checks run in order: missing, equal to the other currency, then absent
                        // from the loaded currency list. Only the first failure is reported.
                        if (MarginCurrency == null)
                            error = LocalizeDictionary.GetLocalizedString("Strings", "ErrorMessageCode_RequiredButNotSet");
                        else if (MarginCurrency == ProfitCurrency)
                            error = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrStringsShouldDiffer"), MarginCurrencyHeader, ProfitCurrencyHeader);
                        else if (!_currenciesSet.Contains(MarginCurrency))
                            error = LocalizeDictionary.GetLocalizedString("Strings", "selectedCurrencyNotFound");
                        break;
                    case nameof(ProfitCurrency):
                        if (ProfitCurrency == null)
                            error = LocalizeDictionary.GetLocalizedString("Strings", "ErrorMessageCode_RequiredButNotSet");
                        else if (ProfitCurrency == MarginCurrency)
                            error = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrStringsShouldDiffer"), MarginCurrencyHeader, ProfitCurrencyHeader);
                        else if (!_currenciesSet.Contains(ProfitCurrency))
                            error = LocalizeDictionary.GetLocalizedString("Strings", "selectedCurrencyNotFound");
                        break;
                    case nameof(ContractSize):
                        // "(" in the message marks an exclusive bound and "]" an inclusive one,
                        // matching the checks. For example, 0 fails and 1000000000000 passes.
                        if (ContractSize <= MinAmount || ContractSize > MaxAmount)
                            error = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrValueMustBeInRange"), $"({MinAmount}, {MaxAmount}]");
                        break;
                    case nameof(MinTradeVolume):
                        // The range check comes before the ordering check. If both volumes are in
                        // range but Min exceeds Max, each field reports its own side of the
                        // relation.
                        if (MinTradeVolume <= MinAmount || MinTradeVolume > MaxAmount)
                            error = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrValueMustBeInRange"), $"({MinAmount}, {MaxAmount}]");
                        else if (MinTradeVolume > MaxTradeVolume)
                            error = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrMustBeLessThanOrEqualTo"), LocalizeDictionary.GetLocalizedString("Strings", "minTradeAmount"), LocalizeDictionary.GetLocalizedString("Strings", "maxTradeAmount"));
                        break;
                    case nameof(MaxTradeVolume):
                        if (MaxTradeVolume <= MinAmount || MaxTradeVolume > MaxAmount)
                            error = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrValueMustBeInRange"), $"({MinAmount}, {MaxAmount}]");
                        else if (MinTradeVolume > MaxTradeVolume)
                            error = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrMustBeGreaterThanOrEqualTo"), LocalizeDictionary.GetLocalizedString("Strings", "maxTradeAmount"), LocalizeDictionary.GetLocalizedString("Strings", "minTradeAmount"));
                        break;
                    case nameof(TradeAmountStep):
                        if (TradeAmountStep <= MinAmount || TradeAmountStep > MaxAmount)
                            error = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrValueMustBeInRange"), $"({MinAmount}, {MaxAmount}]");
                        break;
                    case nameof(Slippage):
                        // The percent case checks the UI value, 0 to 100, not the stored fraction.
                        // Pip slippage only has to be at least 0.
                        if (SlippageType == SlippageType.InPercent && (Slippage < MinSlippageInPercent || Slippage > MaxSlippageInPercent))
                            error = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrValueMustBeInRange"), $"[{MinSlippageInPercent}, {MaxSlippageInPercent}]");
                        else if (SlippageType == SlippageType.InPips && Slippage < MinSlippage)
                            error = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrValueBeGreaterThanOrEqualTo"), MinSlippage);
                        break;
                    case nameof(MarginHedged):
                        if (MarginHedged <= MinMarginHedged || MarginHedged > MaxMarginHedged)
                            error = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrValueMustBeInRange"), $"({MinMarginHedged}, {MaxMarginHedged}]");
                        break;
                    case nameof(MarginFactor):
                        if (MarginFactor <= MinMarginFactor || MarginFactor > MaxMarginFactor)
                            error = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrValueMustBeInRange"), $"({MinMarginFactor}, {MaxMarginFactor}]");
                        break;
                    case nameof(StopOrderMarginReduction):
                        if (StopOrderMarginReduction <= MinMarginReduction || StopOrderMarginReduction > MaxMarginReduction)
                            error = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrValueMustBeInRange"), $"({MinMarginReduction}, {MaxMarginReduction}]");
                        break;
                    case nameof(HiddenLimitOrderMarginReduction):
                        if (HiddenLimitOrderMarginReduction <= MinMarginReduction || HiddenLimitOrderMarginReduction > MaxMarginReduction)
                            error = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrValueMustBeInRange"), $"({MinMarginReduction}, {MaxMarginReduction}]");
                        break;
                    case nameof(CommissionValue):
                        // The same condition is reported on both fee fields with mirrored wording:
                        // taker must be at least maker, and maker at most taker.
                        if (CommissionValueForLimits > CommissionValue)
                            error = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrMustBeGreaterThanOrEqualTo"), LocalizeDictionary.GetLocalizedString("Strings", "takerFee"), LocalizeDictionary.GetLocalizedString("Strings", "makerFee"));
                        break;
                    case nameof(CommissionValueForLimits):
                        if (CommissionValueForLimits > CommissionValue)
                            error = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrMustBeLessThanOrEqualTo"), LocalizeDictionary.GetLocalizedString("Strings", "makerFee"), LocalizeDictionary.GetLocalizedString("Strings", "takerFee"));
                        break;
                    case nameof(SwapSizeShort):
                        // Swap sizes are range-checked only in PercentPerYear mode; money swaps have
                        // no bound here.
                        if (SwapType == ClientSwapType.PercentPerYear && (SwapSizeShort < MinSwapSizeInPercent || SwapSizeShort > MaxSwapSizeInPercent))
                            error = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrValueMustBeInRange"), $"[{MinSwapSizeInPercent}, {MaxSwapSizeInPercent}]");
                        break;
                    case nameof(SwapSizeLong):
                        // Mirrors the short-swap rule for the long side.
                        if (SwapType == ClientSwapType.PercentPerYear && (SwapSizeLong < MinSwapSizeInPercent || SwapSizeLong > MaxSwapSizeInPercent))
                            error = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrValueMustBeInRange"), $"[{MinSwapSizeInPercent}, {MaxSwapSizeInPercent}]");
                        break;
                }

                return error;
            }
        }

        /// <summary>
        /// Created lazily on first access and reused afterwards. It has no CanExecute, so the
        /// handler checks CanSubmit itself.
        /// </summary>
        public DelegateCommand SubmitCommand
        {
            get
            {
                if (_submitCommand == null)
                    _submitCommand = new DelegateCommand(OnSubmitCommand);
                return _submitCommand;
            }
        }

        /// <summary>
        /// async void: any exception from the awaited calls is caught below so that it does not
        /// escape to the dispatcher.
        /// </summary>
        private async void OnSubmitCommand()
        {
            if (!CanSubmit)
                return;

            // Setting IsLoading turns CanSubmit false for the duration of the call, so a repeated
            // click returns at the guard above.
            IsLoading = true;

            try
            {
                // Sends another Clone of Model, so the editor keeps its own instance. Create mode
                // adds the symbol and edit mode updates it; the Try methods' results are not
                // inspected.
                if (_isCreateNew)
                    await _customSymbols.TryAddSymbolAsync(Model.Clone());
                else
                    await _customSymbols.TryUpdateSymbolAsync(Model.Clone());

                // Success resets the loading flag and then asks the owner to close the dialog.
                IsLoading = false;
                CloseEvent?.Invoke();
            }
            catch (Exception ex)
            {
                // The log message names the operation that failed, add or update.
                if (_isCreateNew)
                    LoggerClass.Instance.ErrorFormat(LogSource.Terminal, "Failed to add custom symbol to feed storage: {0}", ex);
                else
                    LoggerClass.Instance.ErrorFormat(LogSource.Terminal, "Failed to update custom symbol in feed storage: {0}", ex);

                IsLoading = false;
                // The dialog stays open after a failure. The user sees the localized add or update
                // error with the exception message, under the dialog's title.
                NotificationEvent?.Invoke(string.Format(LocalizeDictionary.GetLocalizedString("Strings", _isCreateNew == true ? "fmtStrErrorAddingSymbol" : "fmtStrErrorUpdatingSymbol"), ex.Message), Title);
            }
        }

        /// <summary>
        /// Created lazily like SubmitCommand. It only raises CloseEvent.
        /// </summary>
        public DelegateCommand CloseCommand
        {
            get
            {
                if (_closeCommand == null)
                    _closeCommand = new DelegateCommand(OnCloseCommand);
                return _closeCommand;
            }
        }

        private void OnCloseCommand()
        {
            CloseEvent?.Invoke();
        }

        private void InitCurrencies()
        {
            // Casts the provider to TypeDataStorage and keeps the names of Currency values, sorted
            // without regard to case or culture, so "eur" and "EUR" order together.
            var currencies = ((TypeDataStorage)_controller.GetCurrenciesDataStorage()).Values.OfType<Currency>().Select(c => c.Name).OrderBy(c => c, StringComparer.InvariantCultureIgnoreCase).ToArray();

            // Clear followed by AddRange replaces the whole list on each call, so repeated symbol
            // updates do not add duplicates.
            Currencies.Clear();
            Currencies.AddRange(currencies);

            // The set is rebuilt from the same array, so validation and the dropdown always agree.
            _currenciesSet.Clear();
            currencies.ForEach(c => _currenciesSet.Add(c));

            // Re-raised so that the "selectedCurrencyNotFound" check re-runs against the new list.
            RaisePropertyChanged(nameof(MarginCurrency));
            RaisePropertyChanged(nameof(ProfitCurrency));
        }

        /// <summary>
        /// Headers have no backing fields, so raising their names is enough for bindings to re-read
        /// the localized text.
        /// </summary>
        private void UpdateHeaders()
        {
            RaisePropertyChanged(nameof(MarginCurrencyHeader));
            RaisePropertyChanged(nameof(ProfitCurrencyHeader));
            RaisePropertyChanged(nameof(StopOrderMarginReductionHeader));
            RaisePropertyChanged(nameof(HiddenLimitOrderMarginReductionHeader));
            RaisePropertyChanged(nameof(IsTripleSwapWednesdayEnabledHeader));
        }

        /// <summary>
        /// Only Name depends on the custom collection, so only Name is re-raised.
        /// </summary>
        private void UpdateSymbolNameValidation()
        {
            RaisePropertyChanged(nameof(Name));
        }

        /// <summary>
        /// Lists every property that has a validation rule in the indexer, except the two
        /// commission fees. A rule added to the indexer needs its name here to be re-localized on a
        /// language change.
        /// </summary>
        private void UpdateValidationStrings()
        {
            RaisePropertyChanged(nameof(Name));
            RaisePropertyChanged(nameof(Precision));
            RaisePropertyChanged(nameof(MarginCurrency));
            RaisePropertyChanged(nameof(ProfitCurrency));
            RaisePropertyChanged(nameof(ContractSize));
            RaisePropertyChanged(nameof(MinTradeVolume));
            RaisePropertyChanged(nameof(MaxTradeVolume));
            RaisePropertyChanged(nameof(TradeAmountStep));
            RaisePropertyChanged(nameof(Slippage));
            RaisePropertyChanged(nameof(MarginHedged));
            RaisePropertyChanged(nameof(MarginFactor));
            RaisePropertyChanged(nameof(StopOrderMarginReduction));
            RaisePropertyChanged(nameof(HiddenLimitOrderMarginReduction));
            RaisePropertyChanged(nameof(SwapSizeShort));
            RaisePropertyChanged(nameof(SwapSizeLong));
        }

        private void OnSlippageTypeChanged(SlippageType type)
        {
            // The presets pass through the Slippage setter under the new mode. Percent stores 5 as
            // 0.05, and pips stores 100. Any other mode keeps the current value.
            if (type == SlippageType.InPercent)
                Slippage = 5;
            else if (type == SlippageType.InPips)
                Slippage = 100;
        }

        private static Symbol CreateDefault(ICurrencyProvider currencyProvider)
        {
            // Every preset here satisfies the indexer's rules: hedged 0.5 is in (0, 1], maker fee
            // 0.001 is at most taker fee 0.0015, and money swaps are not range-checked. Slippage
            // 100 matches the pips preset.
            var symbol = new Symbol
            {
                UniqueName = "NewSymbol",
                DisplayName = "NewSymbol",
                MarginCurrency = "EUR",
                ProfitCurrency = "USD",

                DefaultSlippage = 100,

                MarginHedged = 0.5,
                MarginFactor = 3,
                StopOrderMarginReduction = 1,
                HiddenLimitOrderMarginReduction = 1,

                CommissionType = ClientCommissionType.PerMillion,
                CommissionValue = 0.0015,
                CommissionValueForLimits = 0.001,

                IsSwapEnabled = true,
                SwapType = ClientSwapType.Money,
                SwapSizeShort = 2.16,
                SwapSizeLong = -6.49,
                TripleSwapDay = 3
            };

            // Called after the currency pair is set, which the model's InitCurrencies reads
            // together with the provider.
            symbol.InitCurrencies(currencyProvider);
            return symbol;
        }

        /// <summary>
        /// Only PerMillion, Absolute and FixedPerTrade are offered; every other type falls back to
        /// PerMillion.
        /// </summary>
        private static ClientCommissionType ConvertToSupportedType(ClientCommissionType type)
        {
            // Supported types map to themselves. This keeps CommissionTypes and the CommissionType
            // getter in agreement about which values can appear.
            switch (type)
            {
                case ClientCommissionType.PerMillion:
                case ClientCommissionType.Absolute:
                case ClientCommissionType.FixedPerTrade:
                    return type;
                default:
                    return ClientCommissionType.PerMillion;
            }
        }
    }
}
