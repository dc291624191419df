/*
 * Wraps an AccountState model for data binding: the numeric properties read and write the model
 * and raise change notifications, while the AsString properties format those numbers with the
 * deposit-currency format in invariant culture. Localized titles come from the "Strings" resource
 * dictionary at construction and again whenever the attached Controller raises LanguageChanged.
 * The summary and caption strings combine those titles with the formatted values. Setting
 * DepoCurrencyPrecision derives the format and re-announces every formatted value. Net profit/loss
 * is summed in decimal from profit, commission, rebate and swap.
 */
using System;
using System.Text;
using ZalraVo.Terminal.Common;
using BusObj = ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using WPFLocalizeExtension.Engine;
using System.Globalization;

namespace ZalraVo.Terminal.Core.ViewModels
{
    public class AccountStateViewModel : Misc.ViewModels.ViewModelBase<BusObj.AccountState>
    {
        #region Members
        /// <summary>
        /// Localized labels used inside SummaryAsString and AutoHideTradeCaption. They are plain
        /// fields with no notification, so after they are refreshed the strings that embed them
        /// have to be re-announced (see OnLanguageChanged).
        /// </summary>
        protected string BalanceTitle;
        protected string EquityTitle;
        protected string MarginTitle;
        protected string FreeMarginTitle;
        protected string MarginLevelTitle;
        protected string NetPLTitle;
        #endregion

        #region Constructors

        public AccountStateViewModel(BusObj.AccountState model)
            : base(model)
        {
            // Titles are loaded straight away so the summary strings have labels even if no
            // Controller is ever attached.
            UpdateTitlesFromResources();
        }

        #endregion

        #region Fields
        public const string ControllerPropertyName = "Controller";
        private IController _controller;
        public IController Controller
        {
            get { return _controller; }
            set
            {
                // Assigning the controller already held returns here, so titles are not re-fetched
                // and no property change is raised.
                if (_controller == value)
                    return;

                // Detach from the previous controller first so that its LanguageChanged no longer
                // drives this instance.
                if (_controller != null)
                    _controller.LanguageChanged -= ControllerLanguageChanged;

                _controller = value;

                // Titles are refreshed on every real change of controller, including a change to
                // null.
                UpdateTitlesFromResources();

                if (_controller != null)
                    _controller.LanguageChanged += ControllerLanguageChanged;

                RaisePropertyChanged(ControllerPropertyName);
            }
        }

        /// <summary>
        /// Forwards the controller's event to the overridable hook; sender and args are not used.
        /// </summary>
        private void ControllerLanguageChanged(object sender, EventArgs e)
        {
            OnLanguageChanged();
        }

        /// <summary>
        /// Re-reads the titles, then announces the two strings that embed them. An override that
        /// skips the base call leaves the old-language titles in place.
        /// </summary>
        protected virtual void OnLanguageChanged()
        {
            UpdateTitlesFromResources();

            RaisePropertyChanged(SummaryAsStringPropertyName);
            RaisePropertyChanged(nameof(AutoHideTradeCaption));
        }

        public const string BalancePropertyName = "Balance";
        public double Balance
        {
            get { return Model.Balance; }
            set
            {
                Model.Balance = value;
                RaisePropertyChanged(BalancePropertyName);
            }
        }

        public const string EquityPropertyName = "Equity";
        public double Equity
        {
            get { return Model.Equity; }
            set
            {
                Model.Equity = value;
                RaisePropertyChanged(EquityPropertyName);
            }
        }

        public const string MarginPropertyName = "Margin";
        public double Margin
        {
            get { return Model.Margin; }
            set
            {
                Model.Margin = value;
                RaisePropertyChanged(MarginPropertyName);
            }
        }

        public const string ProfitPropertyName = "Profit";
        public double Profit
        {
            get { return Model.Profit; }
            set
            {
                Model.Profit = value;
                RaisePropertyChanged(ProfitPropertyName);
            }
        }

        public const string SwapPropertyName = "Swap";
        public double Swap
        {
            get { return Model.Swap; }
            set
            {
                Model.Swap = value;
                RaisePropertyChanged(SwapPropertyName);
            }
        }

        public const string CommissionPropertyName = "Commission";
        public double Commission
        {
            get { return Model.Commission; }
            set
            {
                Model.Commission = value;
                RaisePropertyChanged(CommissionPropertyName);
            }
        }

        /// <summary>
        /// Unlike its neighbours this property has no name constant; nameof yields the same text
        /// "Rebate" for the notification.
        /// </summary>
        public double Rebate
        {
            get { return Model.Rebate; }
            set
            {
                Model.Rebate = value;
                RaisePropertyChanged(nameof(Rebate));
            }
        }

        public const string MarginLevelPropertyName = "MarginLevel";
        /// <summary>
        /// Displayed as a percentage: MarginLevelAsString multiplies it by 100, and an infinite
        /// value leaves it out of SummaryAsString.
        /// </summary>
        public double MarginLevel
        {
            get { return Model.MarginLevel; }
            set
            {
                Model.MarginLevel = value;
                RaisePropertyChanged(MarginLevelPropertyName);
            }
        }

        public const string FreeMarginPropertyName = "FreeMargin";
        public double FreeMargin
        {
            get { return Model.FreeMargin; }
            set
            {
                Model.FreeMargin = value;
                RaisePropertyChanged(FreeMarginPropertyName);
            }
        }

        /// <summary>
        /// Set without change notification; it appears only after the balance in SummaryAsString.
        /// </summary>
        public string DepoCurrencyName { get; set; }

        private int _depoCurrencyPrecision;
        /// <summary>
        /// Each set recomputes DepoCurrencyFormat, even for an equal precision; the format setter
        /// then decides whether anything is announced.
        /// </summary>
        public int DepoCurrencyPrecision
        {
            get { return _depoCurrencyPrecision; }
            set
            {
                _depoCurrencyPrecision = value;
                DepoCurrencyFormat = BusObj.Currency.GetFormatByPrecision(value);
            }
        }

        private string _depoCurrencyFormat;
        /// <summary>
        /// Only a real change re-announces the formatted strings; assigning an equal format raises
        /// nothing. NetPLAsString and the caption are included because both print amounts in this
        /// format.
        /// </summary>
        protected virtual string DepoCurrencyFormat
        {
            get { return _depoCurrencyFormat; }
            set 
            {
                if(_depoCurrencyFormat != value)
                {
                    _depoCurrencyFormat = value;

                    RaisePropertyChanged(nameof(BalanceAsString));
                    RaisePropertyChanged(nameof(EquityAsString));
                    RaisePropertyChanged(nameof(MarginAsString));
                    RaisePropertyChanged(nameof(FreeMarginAsString));
                    RaisePropertyChanged(nameof(NetPLAsString));
                    RaisePropertyChanged(nameof(AutoHideTradeCaption));
                }
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Each caption is looked up by key in the "Strings" dictionary through
        /// WPFLocalizeExtension, in whatever culture LocalizeDictionary has at the moment of the
        /// call.
        /// </summary>
        private void UpdateTitlesFromResources()
        {
            BalanceTitle = LocalizeDictionary.GetLocalizedString("Strings", "balance");
            EquityTitle = LocalizeDictionary.GetLocalizedString("Strings", "equity");
            MarginTitle = LocalizeDictionary.GetLocalizedString("Strings", "margin");
            FreeMarginTitle = LocalizeDictionary.GetLocalizedString("Strings", "freeMargin");
            MarginLevelTitle = LocalizeDictionary.GetLocalizedString("Strings", "marginLevel");
            NetPLTitle = LocalizeDictionary.GetLocalizedString("Strings", "netPL");
        }

        public const string SummaryAsStringPropertyName = "SummaryAsString";
        /// <summary>
        /// Balance is followed by the currency name, and each of the first four parts ends in
        /// padding spaces. The margin level with " %" is added only when it is finite. When it is
        /// not, the text ends in trailing spaces, which AutoHideTradeCaption trims.
        /// </summary>
        public virtual string SummaryAsString
        {
            get
            {
                var strBuilder = new StringBuilder();
                strBuilder.AppendFormat("{0}: {1} {2}  ", BalanceTitle, BalanceAsString, DepoCurrencyName);
                strBuilder.AppendFormat("{0}: {1}   ", EquityTitle, EquityAsString);
                strBuilder.AppendFormat("{0}: {1}   ", MarginTitle, MarginAsString);
                strBuilder.AppendFormat("{0}: {1}   ", FreeMarginTitle, FreeMarginAsString);
                if (!Double.IsInfinity(Model.MarginLevel))
                    strBuilder.AppendFormat("{0}: {1} %", MarginLevelTitle, MarginLevelAsString);
                return strBuilder.ToString();
            }
        }

        public string BalanceAsString
        {
            // With a null format, as before DepoCurrencyPrecision is first set, double.ToString
            // falls back to the general "G" format. Invariant culture always gives a dot as the
            // decimal separator, whatever the user's locale.
            get { return Model.Balance.ToString(DepoCurrencyFormat, CultureInfo.InvariantCulture); }
        }

        public string EquityAsString
        {
            get { return Model.Equity.ToString(DepoCurrencyFormat, CultureInfo.InvariantCulture); }
        }

        public string MarginAsString
        {
            get { return Model.Margin.ToString(DepoCurrencyFormat, CultureInfo.InvariantCulture); }
        }

        public string FreeMarginAsString
        {
            get { return Model.FreeMargin.ToString(DepoCurrencyFormat, CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// Example: a level of 1.5 is scaled to 150, and F2 prints it as "150.00". An infinite
        /// level yields an empty string.
        /// </summary>
        public string MarginLevelAsString
        {
            get 
            {
                if (!Double.IsInfinity(Model.MarginLevel))
                {
                    var level = Model.MarginLevel *100;
                    // The value goes to decimal for RoundingTools.Floor with 2 places and back to
                    // double for formatting.
                    level = (double)RoundingTools.Floor((decimal)level, 2);
                    return level.ToString("F2", CultureInfo.InvariantCulture);
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Three states: only false enables the full caption; true and null both show the bare
        /// label.
        /// </summary>
        public bool? IsCashLogic { get; set; }

        /// <summary>
        /// Each double is converted to decimal before adding, so the sum is done in decimal
        /// arithmetic. For example, 0.1 and 0.2 add to exactly 0.3 rather than 0.30000000000000004
        /// as in double. The explicit conversion throws OverflowException for NaN or infinite
        /// input.
        /// </summary>
        protected decimal ProfitRounded { get { return (decimal)Profit; } }
        protected decimal CommissionRounded { get { return (decimal)Commission; } }
        protected decimal RebateRounded { get { return (decimal)Rebate; } }
        protected decimal SwapRounded { get { return (decimal)Swap; } }
        public decimal NetPlAsDecimal
        {
            get { return ProfitRounded + CommissionRounded + RebateRounded + SwapRounded; }
        }
        public string NetPLAsString
        {
            get
            {
                return (NetPlAsDecimal).ToString(DepoCurrencyFormat, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// The label is looked up on every read rather than cached. When IsCashLogic is false the
        /// result is "label - summary   title: value". The summary's trailing spaces are removed
        /// first, so exactly three spaces come before the net P/L.
        /// </summary>
        public string AutoHideTradeCaption
        {
            get
            {
                string translatedLabel = LocalizeDictionary.GetLocalizedString("Strings", "trading");
                string separator = "   ";

                if (IsCashLogic == false)
                    return string.Format("{0} - {1}", translatedLabel, SummaryAsString.TrimEnd(' ') + separator + string.Format("{0}: {1}", NetPLTitle, NetPLAsString));

                return translatedLabel;
            }
        }

        public string SummaryAllInOne
        {
            // Five values joined by semicolons in a fixed order, with no titles. The margin-level
            // field is empty when the level is infinite, which leaves the text ending in ";". No
            // change notification is raised for this property.
            get { return string.Format("{0};{1};{2};{3};{4}", BalanceAsString, EquityAsString, MarginAsString, FreeMarginAsString, MarginLevelAsString); }
        }

        #endregion
    }
}
