/*
 * Turns one per-currency summary row of the trade history into a set of display values.
 * UpdateByModel (or Reset) fills private decimal fields from a SummaryDataModel, then
 * UpdateAllFields calls RaisePropertyChanged for each display property that depends on them. The
 * properties hold no cached text; each one formats its field again on every read, mostly with
 * CurrencyFormat and the invariant culture. IsCashAccount chooses which figures go into the
 * summary text, the clipboard text and Comment. SummaryTransactionValueReportViewModel copies a
 * subset of these values from an existing instance and formats its cash summary in the system
 * region culture.
 */
using System;
using System.Globalization;
using System.Text;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.TradeHistory.Models;
using WPFLocalizeExtension.Engine;
using ZalraVo.Terminal.Common;

namespace ZalraVo.Terminal.TradeHistory.ViewModels
{
    /// <summary>
    /// Values are only read back through the computed properties, so a maintainer adding a field
    /// must also add it to UpdateByModel, Reset and UpdateAllFields to keep the three in step.
    /// </summary>
    public class SummaryTransactionViewModel : TransactionViewModel
    {
        /// <summary>
        /// Used only by TotalBalance: it keeps up to nine decimals and drops trailing zeros, so
        /// 85.50 becomes "85.5" and 85 becomes "85", whatever CurrencyFormat is.
        /// </summary>
        private const string _valStrFrmt = "0.#########";

        private bool _visible;
        /// <summary>
        /// Reset sets this to the inverse of IsCashAccount, so a trading summary starts visible and
        /// a cash summary starts hidden.
        /// </summary>
        public bool Visible
        {
            get { return _visible; }
            set
            {
                _visible = value;
                RaisePropertyChanged(() => Visible);
            }
        }

        private decimal _profitLoss;
        public decimal ProfitLossDecimal => _profitLoss;

        /// <summary>
        /// Shared by ProfitLoss and the non-cash Comment; keeping it separate lets Comment carry
        /// the bare number without the currency name.
        /// </summary>
        private string ProfitLossValueString => _profitLoss.ToString(CurrencyFormat, CultureInfo.InvariantCulture);

        /// <summary>
        /// With _profitLoss 12.5, CurrencyFormat "0.00" and DepoCurrencyName "USD" this reads
        /// "12.50 USD"; before SetDepoCurrencyName runs the name part is empty.
        /// </summary>
        public string ProfitLoss => $"{ProfitLossValueString} {DepoCurrencyName}";

        private decimal _credit;
        public decimal CreditDecimal => _credit;

        public string Credit => _credit.ToString(CurrencyFormat, CultureInfo.InvariantCulture);

        private decimal _deposit;
        public decimal DepositDecimal
        {
            // Math.Abs is applied after the precision adjustment, so a withdrawal-style negative
            // amount from the model still displays as a non-negative deposit total.
            get => Math.Abs(_deposit.ToDecimalDigitsMoreOrEqualDefined(CurrencyPrecision));
            protected set => _deposit = value;
        }

        /// <summary>
        /// Unlike most strings here this ignores CurrencyFormat; the digits shown come from the
        /// precision adjustment in DepositDecimal.
        /// </summary>
        public string Deposit => DepositDecimal.ToString(CultureInfo.InvariantCulture);

        private decimal _withdrawal;
        public decimal WithdrawalDecimal
        {
            get => Math.Abs(_withdrawal.ToDecimalDigitsMoreOrEqualDefined(CurrencyPrecision));
            protected set => _withdrawal = value;
        }

        public string Withdrawal => WithdrawalDecimal.ToString(CultureInfo.InvariantCulture);

        private decimal _commission;
        public decimal CommissionDecimal
        {
            get => _commission;
            protected set => _commission = value;
        }

        /// <summary>
        /// Has no display property of its own; it only feeds DeltaDecimal and is carried over by
        /// the copy constructor.
        /// </summary>
        private decimal _commissionDelta;
        private decimal _rebate;

        public override string Commission => _commission.ToString(CurrencyFormat, CultureInfo.InvariantCulture);
        
        public override string Rebate => _rebate.ToString(CurrencyFormat, CultureInfo.InvariantCulture);

        /// <summary>
        /// A public field, filled only by the copy constructor; UpdateByModel and Reset leave it
        /// alone, and the value-report cash summary reads it in place of _rebate.
        /// </summary>
        public decimal RebateDecimal;

        public SummaryTransactionViewModel()
        {
        }

        /// <summary>
        /// Copies only the commission delta and the rebate; the derived report constructor copies
        /// the remaining cash figures through the protected setters.
        /// </summary>
        protected SummaryTransactionViewModel(SummaryTransactionViewModel vm)
        {
            _commissionDelta = vm._commissionDelta;
            RebateDecimal = vm._rebate;
        }

        private decimal _fee;
        public decimal FeeDecimal => _fee;

        public string Fee => _fee.ToString(CurrencyFormat, CultureInfo.InvariantCulture);

        private decimal _swap;
        public decimal SwapDecimal => _swap;

        public string Swap => _swap.ToString(CurrencyFormat, CultureInfo.InvariantCulture);

        private decimal _tax;
        public decimal TaxDecimal => _tax;

        public string Tax => _tax.ToString(CurrencyFormat, CultureInfo.InvariantCulture);

        private decimal _netDividends;

        public decimal NetDividendsDecimal => _netDividends;

        public string NetDividends => _netDividends.ToString(CurrencyFormat, CultureInfo.InvariantCulture);

        private decimal _tradedVolume;
        /// <summary>
        /// Floors to CurrencyPrecision before the precision adjustment, so the decimal matches the
        /// number shown by TradedVolume.
        /// </summary>
        public decimal TradedVolumeDecimal => _tradedVolume.Floor(CurrencyPrecision).ToDecimalDigitsMoreOrEqualDefined(CurrencyPrecision);

        private bool _isTradedVolumeIndicative;
        private const string TradedVolumeNoteSuffix = " *";

        /// <summary>
        /// With _tradedVolume 1500.129, precision 2, format "0.00" and the indicative flag set,
        /// this yields "1500.12 *"; without the flag the suffix is left off.
        /// </summary>
        public string TradedVolume
        {
            get
            {
                var tradeVolumeValueString = _tradedVolume.Floor(CurrencyPrecision).ToString(CurrencyFormat, CultureInfo.InvariantCulture);
                return _isTradedVolumeIndicative ? tradeVolumeValueString + TradedVolumeNoteSuffix : tradeVolumeValueString;
            }
        }

        public string TradedVolumeSuffix => string.Empty; // NOTE: Left like this to have consistent view with Summary above trades list

        public bool IsTradedVolumeIndicative => _isTradedVolumeIndicative;

        private decimal _balance;
        public decimal BalanceDecimal => _balance.ToDecimalDigitsMoreOrEqualDefined(CurrencyPrecision);

        public string Balance => BalanceDecimal.ToString(CultureInfo.InvariantCulture);

        /// <summary>
        /// Removes costs from the net balance: balance 10, commission -2, fee 0, swap 1, tax 0,
        /// rebate 0.5 gives 10 + 2 - 1 - 0.5 = 10.5.
        /// </summary>
        public decimal GrossPlDecimal => (_balance - _commission - _fee - _swap - _tax - _rebate).ToDecimalDigitsMoreOrEqualDefined(CurrencyPrecision);
        public string GrossPL => GrossPlDecimal.ToString(CultureInfo.InvariantCulture);

        public string DepoCurrencyName { get; private set; }
        public string Currency { get; set; }
        public string CurrencyFormat { get; set; }
        public int CurrencyPrecision { get; set; }
        /// <summary>
        /// Leads both the cash summary and the cash clipboard text, e.g. "EUR:".
        /// </summary>
        public string CurrencyColon => Currency + ":";

        private decimal _bought;
        public decimal BoughtDecimal
        {
            // The sign is dropped on read, so both bought and sold totals display as magnitudes;
            // DeltaDecimal supplies the direction.
            get => Math.Abs(_bought);
            protected set => _bought = value;
        }

        public string Bought => BoughtDecimal.ToString(CurrencyFormat, CultureInfo.InvariantCulture);

        private decimal _sold;
        public decimal SoldDecimal
        {
            get => Math.Abs(_sold);
            protected set => _sold = value;
        }
        public string Sold => SoldDecimal.ToString(CurrencyFormat, CultureInfo.InvariantCulture);

        /// <summary>
        /// Deposit 100, withdrawal -30, bought 50, sold 20, commission delta -1 gives 100 - 30 + 50
        /// - 20 - 1 = 99. Absolute values make the result independent of the signs the model uses.
        /// </summary>
        public decimal DeltaDecimal => (Math.Abs(_deposit) - Math.Abs(_withdrawal) + Math.Abs(_bought) - Math.Abs(_sold) + _commissionDelta).ToDecimalDigitsMoreOrEqualDefined(CurrencyPrecision);
        public string Delta => DeltaDecimal.ToString(CultureInfo.InvariantCulture);

        /// <summary>
        /// Deposit 100, withdrawal 30, balance 5, credit 10 gives 85, written with _valStrFrmt as
        /// "85". UpdateAllFields does not include it, so bindings do not hear of changes to it.
        /// </summary>
        public string TotalBalance => (Math.Abs(_deposit) - Math.Abs(_withdrawal) + _balance + _credit).ToString(_valStrFrmt, CultureInfo.InvariantCulture);

        public bool IsCashAccount { get; set; }
        /// <summary>
        /// Labels are looked up on every read, so UpdateLanguage only needs to re-raise this
        /// property for the text to switch language. Parts are joined by two spaces and follow the
        /// same order as the cash clipboard text.
        /// </summary>
        public virtual string CashSummaryAsString
        {
            get
            {
                var sb = new StringBuilder();
                sb.AppendFormat("{0}", CurrencyColon);
                sb.Append("  ");
                sb.AppendFormat("{0} {1}", LocalizeDictionary.GetLocalizedString("Strings", "depositSum", null), Deposit);
                sb.Append("  ");
                sb.AppendFormat("{0} {1}", LocalizeDictionary.GetLocalizedString("Strings", "withdrawalSum", null), Withdrawal);
                sb.Append("  ");
                sb.AppendFormat("{0} {1}", LocalizeDictionary.GetLocalizedString("Strings", "boughtSum", null), Bought);
                sb.Append("  ");
                sb.AppendFormat("{0} {1}", LocalizeDictionary.GetLocalizedString("Strings", "soldSum", null), Sold);
                sb.Append("  ");
                sb.AppendFormat("{0} {1}", LocalizeDictionary.GetLocalizedString("Strings", "commissionSum", null), Commission);
                sb.Append("  ");
                sb.AppendFormat("{0} {1}", LocalizeDictionary.GetLocalizedString("Strings", "rebateSum", null), Rebate);
                sb.Append("  ");
                sb.AppendFormat("{0} {1}", LocalizeDictionary.GetLocalizedString("Strings", "deltaSum", null), Delta);

                return sb.ToString();
            }
        }

        /// <summary>
        /// Raises only ProfitLoss and Comment; other properties pick up the name the next time they
        /// are read.
        /// </summary>
        internal void SetDepoCurrencyName(string depoCurrencyName)
        {
            DepoCurrencyName = depoCurrencyName;
            RaisePropertyChanged(() => ProfitLoss);
            RaisePropertyChanged(() => Comment);
        }

        /// <summary>
        /// Changing the format changes nearly every string property, so all of them are re-raised
        /// at once.
        /// </summary>
        internal void SetCurrencyFormat(string currencyFormat, int precision)
        {
            CurrencyFormat = currencyFormat;
            CurrencyPrecision = precision;
            UpdateAllFields();
        }

        /// <summary>
        /// Clears every model-backed field but leaves CurrencyFormat, CurrencyPrecision, Currency,
        /// DepoCurrencyName and RebateDecimal as they were.
        /// </summary>
        public void Reset()
        {
            _profitLoss = default(decimal);
            _credit = default(decimal);
            _deposit = default(decimal);
            _withdrawal = default(decimal);
            _balance = default(decimal);
            _commission = default(decimal);
            _commissionDelta = default(decimal);
            _rebate = default(decimal);
            _fee = default(decimal);
            _swap = default(decimal);
            _bought = default(decimal);
            _sold = default(decimal);
            _tax = default(decimal);
            _netDividends = default(decimal);
            _tradedVolume = default(decimal);
            _isTradedVolumeIndicative = false;
            // Reads IsCashAccount, so that flag must already be set before Reset runs.
            Visible = !IsCashAccount;
            IsAlwaysVisible = true;

            UpdateAllFields();
        }

        /// <summary>
        /// Because the display properties are computed on read, these calls are the only way
        /// bindings learn of new values. TotalBalance, Profit, CurrencyColon and the decimal-valued
        /// properties are not in the list.
        /// </summary>
        private void UpdateAllFields()
        {
            RaisePropertyChanged(() => ProfitLoss);
            RaisePropertyChanged(() => Credit);
            RaisePropertyChanged(() => Deposit);
            RaisePropertyChanged(() => Withdrawal);
            RaisePropertyChanged(() => Balance);
            RaisePropertyChanged(() => Commission);
            RaisePropertyChanged(() => Rebate);
            RaisePropertyChanged(() => Fee);
            RaisePropertyChanged(() => Swap);
            RaisePropertyChanged(() => Tax);
            RaisePropertyChanged(() => GrossPL);
            RaisePropertyChanged(() => Bought);
            RaisePropertyChanged(() => Sold);
            RaisePropertyChanged(() => Comment);
            RaisePropertyChanged(() => ProfitDecimalValue);
            RaisePropertyChanged(() => Delta);
            RaisePropertyChanged(() => NetDividends);
            RaisePropertyChanged(() => TradedVolume);
            RaisePropertyChanged(() => IsTradedVolumeIndicative);
            RaisePropertyChanged(() => Visible);
            RaisePropertyChanged(() => CashSummaryAsString);
        }

        /// <summary>
        /// The labels in CashSummaryAsString are the only localized text exposed as a bound
        /// property here.
        /// </summary>
        public void UpdateLanguage()
        {
            RaisePropertyChanged(() => CashSummaryAsString);
        }

        private bool _isAlwaysVisible;
        /// <summary>
        /// Backed by a plain field with no change notification; Reset forces it to true.
        /// </summary>
        public override bool IsAlwaysVisible
        {
            get
            {
                return _isAlwaysVisible;
            }

            set
            {
                _isAlwaysVisible = value;
            }
        }

        /// <summary>
        /// Always true for summary rows, whatever the account type.
        /// </summary>
        public override bool IsAsset2LogoVisible => true;

        /// <summary>
        /// All fields are overwritten, and the model values replace earlier ones rather than being
        /// added to them.
        /// </summary>
        public void UpdateByModel(SummaryDataModel summaryModel)
        {
            // A model with an empty or null format keeps the format and precision from the last
            // SetCurrencyFormat or model; both are taken together so they cannot get out of step.
            if (!string.IsNullOrEmpty(summaryModel.CurrencyFormat))
            {
                CurrencyFormat = summaryModel.CurrencyFormat;
                CurrencyPrecision = summaryModel.CurrencyPrecision;
            }

            _profitLoss = summaryModel.TradedProfitLoss;
            _credit = summaryModel.Credit;
            _deposit = summaryModel.Deposit;
            _withdrawal = summaryModel.Withdrawal;
            _balance = summaryModel.Balance;
            _commission = summaryModel.Commission;
            _commissionDelta = summaryModel.CommissionDelta;
            _rebate = summaryModel.Rebate;
            _fee = summaryModel.Fee;
            _swap = summaryModel.Swap;
            _tax = summaryModel.Tax;
            _bought = summaryModel.Bought;
            _sold = summaryModel.Sold;
            _netDividends = summaryModel.NetDividends;
            _tradedVolume = summaryModel.TradedVolume;
            _isTradedVolumeIndicative = summaryModel.IsTradedVolumeIndicative;

            UpdateAllFields();
        }

        /// <summary>
        /// Appends one tab-separated line with no trailing newline, so the caller controls row
        /// separation. Cash accounts get the same figures as CashSummaryAsString; others get the
        /// trading breakdown.
        /// </summary>
        public override void AppendToClipboardString(StringBuilder sb)
        {
            if (IsCashAccount)
            {
                sb.AppendFormat("{0}", CurrencyColon);
                sb.AppendFormat("\t{0} {1}", LocalizeDictionary.GetLocalizedString("Strings", "depositSum", null), Deposit);
                sb.AppendFormat("\t{0} {1}", LocalizeDictionary.GetLocalizedString("Strings", "withdrawalSum", null), Withdrawal);
                sb.AppendFormat("\t{0} {1}", LocalizeDictionary.GetLocalizedString("Strings", "boughtSum", null), Bought);
                sb.AppendFormat("\t{0} {1}", LocalizeDictionary.GetLocalizedString("Strings", "soldSum", null), Sold);
                sb.AppendFormat("\t{0} {1}", LocalizeDictionary.GetLocalizedString("Strings", "commissionSum", null), Commission);
                sb.AppendFormat("\t{0} {1}", LocalizeDictionary.GetLocalizedString("Strings", "rebateSum", null), Rebate);
                sb.AppendFormat("\t{0} {1}", LocalizeDictionary.GetLocalizedString("Strings", "deltaSum", null), Delta);
            }
            else
            {
                // The first item has no leading tab; each later item starts with one.
                sb.AppendFormat("{0} {1}", LocalizeDictionary.GetLocalizedString("Strings", "tradedProfitLossColon", null), ProfitLoss);
                sb.AppendFormat("\t{0} {1}", LocalizeDictionary.GetLocalizedString("Strings", "tradedVolumeColon", null), TradedVolume);
                sb.AppendFormat("\t{0}: {1}", LocalizeDictionary.GetLocalizedString("Strings", "credit", null), Credit);
                sb.AppendFormat("\t{0}: {1}", LocalizeDictionary.GetLocalizedString("Strings", "deposit", null), Deposit);
                sb.AppendFormat("\t{0}: {1}", LocalizeDictionary.GetLocalizedString("Strings", "withdrawal", null), Withdrawal);
                sb.AppendFormat("\t{0}: {1}", LocalizeDictionary.GetLocalizedString("Strings", "dividends", null), NetDividends);
                sb.AppendFormat("\t{0}: {1}", LocalizeDictionary.GetLocalizedString("Strings", "grossDeltaPL", null), GrossPL);
                sb.AppendFormat("\t{0}: {1}", LocalizeDictionary.GetLocalizedString("Strings", "tax", null), Tax);
                sb.AppendFormat("\t{0}: {1}", LocalizeDictionary.GetLocalizedString("Strings", "commission", null), Commission);
                sb.AppendFormat("\t{0}: {1}", LocalizeDictionary.GetLocalizedString("Strings", "rebate", null), Rebate);
                sb.AppendFormat("\t{0}: {1}", LocalizeDictionary.GetLocalizedString("Strings", "fee", null), Fee);
                sb.AppendFormat("\t{0}: {1}", LocalizeDictionary.GetLocalizedString("Strings", "swap", null), Swap);
                // The net delta P/L label is paired with Balance, the same value that GrossPL
                // starts from before removing costs.
                sb.AppendFormat("\t{0}: {1}", LocalizeDictionary.GetLocalizedString("Strings", "netDeltaPL", null), Balance);
            }
        }

        /// <summary>
        /// Fields are separated by semicolons. The cash form starts with the Currency text. The
        /// non-cash form starts with the bare profit/loss number, leaving out the currency name.
        /// </summary>
        public override string Comment =>
            IsCashAccount
            ? $"{Currency};{Deposit};{Withdrawal};{Bought};{Sold};{Commission};{Delta};{GrossPL};{Commission};{Rebate};{Swap};{Balance}"
            : $"{ProfitLossValueString};{Credit};{Deposit};{Withdrawal};{NetDividends};{GrossPL};{Commission};{Rebate};{Fee};{Swap};{Tax};{Balance}";

        /// <summary>
        /// Empty for cash accounts, so a cash row shows no profit figure.
        /// </summary>
        public string Profit => IsCashAccount ? "" : Balance;
    }

    /// <summary>
    /// Used for value reports; it holds a snapshot taken at construction and is not meant to be
    /// refreshed through UpdateByModel.
    /// </summary>
    public class SummaryTransactionValueReportViewModel : SummaryTransactionViewModel
    {
        /// <summary>
        /// The source getters return absolute, precision-adjusted values, so the stored deposit,
        /// withdrawal, bought and sold fields of the copy are already non-negative. DeltaDecimal
        /// then works on them together with the commission delta copied by the base constructor.
        /// </summary>
        public SummaryTransactionValueReportViewModel(SummaryTransactionViewModel vm) : base(vm)
        {
            CurrencyPrecision = vm.CurrencyPrecision;
            Currency = vm.Currency;
            DepositDecimal = vm.DepositDecimal;
            WithdrawalDecimal = vm.WithdrawalDecimal;
            BoughtDecimal = vm.BoughtDecimal;
            SoldDecimal = vm.SoldDecimal;
            CommissionDecimal = vm.CommissionDecimal;
        }


        public override string CashSummaryAsString
        {
            get
            {
                // Numbers here follow the user's regional separators, while the base class writes
                // the same kinds of figures in the invariant culture.
                var cultureInfo = TimeCommon.GetSystemRegionCulture();
                var sb = new StringBuilder();
                sb.AppendFormat("{0}", CurrencyColon);
                sb.Append("  ");
                sb.AppendFormat(
                    "{0} {1}", 
                    LocalizeDictionary.GetLocalizedString("Strings", "depositSum", null),
                    DepositDecimal.ToDecimalWithTrailingZeros(CurrencyPrecision, true).ToString(cultureInfo)
                );
                sb.Append("  ");
                sb.AppendFormat(
                    "{0} {1}",
                    LocalizeDictionary.GetLocalizedString("Strings", "withdrawalSum", null),
                    WithdrawalDecimal.ToDecimalWithTrailingZeros(CurrencyPrecision, true).ToString(cultureInfo)
                );
                sb.Append("  ");
                sb.AppendFormat(
                    "{0} {1}",
                    LocalizeDictionary.GetLocalizedString("Strings", "boughtSum", null),
                    BoughtDecimal.ToDecimalWithTrailingZeros(CurrencyPrecision, true).ToString(cultureInfo)
                );
                sb.Append("  ");
                sb.AppendFormat(
                    "{0} {1}", 
                    LocalizeDictionary.GetLocalizedString("Strings", "soldSum", null),
                    SoldDecimal.ToDecimalWithTrailingZeros(CurrencyPrecision, true).ToString(cultureInfo)
                );
                sb.Append("  ");
                sb.AppendFormat(
                    "{0} {1}", 
                    LocalizeDictionary.GetLocalizedString("Strings", "commissionSum", null),
                    CommissionDecimal.ToDecimalWithTrailingZeros(CurrencyPrecision, true).ToString(cultureInfo)
                );
                sb.Append("  ");
                // Reads the field copied by the base constructor, because the copy's own _rebate
                // is never set.
                sb.AppendFormat(
                    "{0} {1}", 
                    LocalizeDictionary.GetLocalizedString("Strings", "rebateSum", null),
                    RebateDecimal.ToDecimalWithTrailingZeros(CurrencyPrecision, true).ToString(cultureInfo)
                );
                sb.Append("  ");
                // Computed from the copied magnitudes and commission delta, then padded to
                // CurrencyPrecision like the other figures.
                sb.AppendFormat(
                    "{0} {1}", 
                    LocalizeDictionary.GetLocalizedString("Strings", "deltaSum", null),
                    DeltaDecimal.ToDecimalWithTrailingZeros(CurrencyPrecision, true).ToString(cultureInfo)
                );

                return sb.ToString();
            }
        }
    }
}
